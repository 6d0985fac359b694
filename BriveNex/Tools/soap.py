"""SOAP 1.1 calls for VelsaRex's tools, with Python's standard library only.

Each service's address is a setting: the environment variable the caller names."""
import os
import urllib.error
import urllib.request
import xml.etree.ElementTree as ET

ENVELOPE = ('<?xml version="1.0" encoding="UTF-8"?>'
            '<soapenv:Envelope xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/">'
            '<soapenv:Body>{}</soapenv:Body></soapenv:Envelope>')


class SoapError(Exception):
    pass


def local(tag):
    return tag.rsplit("}", 1)[-1]


def find(element, name):
    """First element at any depth whose local name is name, or None."""
    for child in element.iter():
        if local(child.tag) == name:
            return child
    return None


def call(setting, body):
    """Posts body inside an envelope to the address in the environment variable setting and
    returns the reply's Body element. A missing address, a failed connection, an unreadable
    reply or a SOAP fault raise SoapError with the reason."""
    url = os.environ.get(setting, "").strip()
    if not url:
        raise SoapError("falta la dirección del servicio (variable de entorno %s)" % setting)
    request = urllib.request.Request(url, data=ENVELOPE.format(body).encode("utf-8"),
                                     headers={"Content-Type": "text/xml; charset=utf-8", "SOAPAction": '""'})
    try:
        with urllib.request.urlopen(request, timeout=120) as response:
            reply = response.read()
    except urllib.error.HTTPError as error:
        reply = error.read()
    except (urllib.error.URLError, OSError) as error:
        raise SoapError("no se pudo conectar con %s: %s" % (url, getattr(error, "reason", error)))
    try:
        root = ET.fromstring(reply)
    except ET.ParseError:
        raise SoapError("respuesta no válida de %s: %r" % (url, reply[:200]))
    fault = find(root, "Fault")
    if fault is not None:
        text = find(fault, "faultstring")
        raise SoapError("SOAP Fault: %s" % (text.text if text is not None else ET.tostring(fault, "unicode")))
    body_element = find(root, "Body")
    if body_element is None:
        raise SoapError("respuesta sin cuerpo SOAP de %s" % url)
    return body_element
