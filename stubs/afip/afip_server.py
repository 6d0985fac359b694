"""STAND-IN for AFIP's two web services (its sign-in service WSAA and the presentation service,
government servers that can't be had here), serving both on 127.0.0.1 over SOAP 1.1:

  POST /ws/services/LoginCms                            loginCms(in0)
  POST /setiws/webservices/uploadPresentacionService    upload(token, sign, cuit, presentacion)

loginCms verifies the CMS (openssl cms -verify -noverify gives the TRA back), checks that the TRA
asks for the service VelsaRex names and has not expired, and answers a loginTicketResponse with a
new random token and sign valid for 12 hours. upload accepts only a token and sign it issued that
have not expired, an 11-digit CUIT and a non-empty file; it keeps the file and answers the next
transaction number. Anything else gets a SOAP fault with the reason.

Usage: python afip_server.py [--port N] [--port-file F]   (port 0, the default, takes a free one)
Setting: AFIP_STUB_DIR, the folder of its issued tokens, transaction counter and presented files
(default ~/.afip-stub)."""
import argparse
import base64
import binascii
import datetime
import json
import os
import secrets
import subprocess
import tempfile
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SERVICE = "djprocessorcontribuyente_cf"
STATE_DIR = os.environ.get("AFIP_STUB_DIR") or os.path.join(os.path.expanduser("~"), ".afip-stub")
STATE_FILE = os.path.join(STATE_DIR, "estado.json")
LOCK = threading.Lock()


class Fault(Exception):
    pass


def local(tag):
    return tag.rsplit("}", 1)[-1]


def text_of(element, name):
    for child in element.iter():
        if local(child.tag) == name:
            return (child.text or "").strip()
    return ""


def now():
    return datetime.datetime.now().astimezone()


def load_state():
    try:
        with open(STATE_FILE) as f:
            return json.load(f)
    except (OSError, ValueError):
        return {"tokens": {}, "last_transaction": 100000}


def save_state(state):
    os.makedirs(STATE_DIR, exist_ok=True)
    with open(STATE_FILE, "w") as f:
        json.dump(state, f, indent=1)


def login_cms(operation):
    try:
        cms = base64.b64decode(text_of(operation, "in0"), validate=True)
    except (binascii.Error, ValueError):
        raise Fault("in0 no es base64 válido")
    with tempfile.NamedTemporaryFile(suffix=".cms") as signed:
        signed.write(cms)
        signed.flush()
        result = subprocess.run(["openssl", "cms", "-verify", "-noverify", "-inform", "DER", "-in", signed.name],
                                capture_output=True)
    if result.returncode != 0:
        raise Fault("CMS inválido: no se pudo verificar la firma del TRA")
    try:
        tra = ET.fromstring(result.stdout)
    except ET.ParseError:
        raise Fault("el TRA firmado no es XML válido")
    service = text_of(tra, "service")
    if service != SERVICE:
        raise Fault("servicio no autorizado en el TRA: '%s'" % service)
    try:
        expiration = datetime.datetime.fromisoformat(text_of(tra, "expirationTime"))
    except ValueError:
        raise Fault("expirationTime del TRA inválido")
    if expiration.tzinfo is None:
        expiration = expiration.astimezone()
    if expiration <= now():
        raise Fault("TRA vencido: expirationTime %s" % expiration.isoformat())

    issued = now()
    expires = issued + datetime.timedelta(hours=12)
    token = base64.b64encode(secrets.token_bytes(48)).decode()
    sign = base64.b64encode(secrets.token_bytes(32)).decode()
    with LOCK:
        state = load_state()
        state["tokens"][token] = {"sign": sign, "expires": expires.isoformat()}
        save_state(state)
    ticket = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n<loginTicketResponse version="1.0">'
              '<header><source>CN=wsaa stand-in</source><destination>%s</destination><uniqueId>%d</uniqueId>'
              '<generationTime>%s</generationTime><expirationTime>%s</expirationTime></header>'
              '<credentials><token>%s</token><sign>%s</sign></credentials></loginTicketResponse>'
              % (escape(text_of(tra, "uniqueId")), secrets.randbelow(10 ** 9), issued.isoformat(timespec="milliseconds"),
                 expires.isoformat(timespec="milliseconds"), token, sign))
    return ('<loginCmsResponse xmlns="http://wsaa.view.sua.dvadac.desein.afip.gov">'
            '<loginCmsReturn>%s</loginCmsReturn></loginCmsResponse>' % escape(ticket))


def upload(operation):
    token, sign, cuit = text_of(operation, "token"), text_of(operation, "sign"), text_of(operation, "cuit")
    file_name = os.path.basename(text_of(operation, "fileName"))
    with LOCK:
        state = load_state()
        issued = state["tokens"].get(token)
        if not issued or issued["sign"] != sign:
            raise Fault("token o sign no emitidos por WSAA")
        if datetime.datetime.fromisoformat(issued["expires"]) <= now():
            raise Fault("token vencido")
        if len(cuit) != 11 or not cuit.isdigit():
            raise Fault("CUIT inválido: '%s'" % cuit)
        try:
            data = base64.b64decode(text_of(operation, "presentacionDataHandler"), validate=True)
        except (binascii.Error, ValueError):
            raise Fault("presentacionDataHandler no es base64 válido")
        if not data or not file_name:
            raise Fault("archivo vacío o sin nombre")
        state["last_transaction"] += 1
        number = state["last_transaction"]
        folder = os.path.join(STATE_DIR, "presentaciones", cuit)
        os.makedirs(folder, exist_ok=True)
        with open(os.path.join(folder, "%d_%s" % (number, file_name)), "wb") as kept:
            kept.write(data)
        save_state(state)
    return ('<ns2:uploadResponse xmlns:ns2="http://ws.presentacion.seti.osiris.afip.gov/">'
            '<return>%d</return></ns2:uploadResponse>' % number)


OPERATIONS = {
    "/ws/services/LoginCms": ("loginCms", login_cms),
    "/setiws/webservices/uploadPresentacionService": ("upload", upload),
}


class Handler(BaseHTTPRequestHandler):
    def log_message(self, format, *args):
        pass

    def do_POST(self):
        status, body = 200, ""
        try:
            expected, operation_of = OPERATIONS.get(self.path, (None, None))
            if operation_of is None:
                raise Fault("no hay servicio en %s" % self.path)
            try:
                envelope = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            except ET.ParseError:
                raise Fault("el mensaje no es XML válido")
            operations = [child for element in envelope.iter() if local(element.tag) == "Body" for child in element]
            if not operations or local(operations[0].tag) != expected:
                raise Fault("operación desconocida; se esperaba %s" % expected)
            body = operation_of(operations[0])
        except Fault as fault:
            status = 500
            body = ("<soapenv:Fault><faultcode>soapenv:Server</faultcode><faultstring>%s</faultstring></soapenv:Fault>"
                    % escape(str(fault)))
        reply = ('<?xml version="1.0" encoding="UTF-8"?><soapenv:Envelope '
                 'xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/"><soapenv:Body>%s</soapenv:Body>'
                 '</soapenv:Envelope>' % body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    parser.add_argument("--port", type=int, default=0)
    parser.add_argument("--port-file")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    if args.port_file:
        with open(args.port_file, "w") as f:
            f.write(str(server.server_address[1]))
    print("AFIP stand-in on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
