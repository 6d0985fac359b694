"""Signs in to AFIP's WSAA: calls loginCms with a signed TRA (CMS in base64).

Usage: python wsaalogin.py <signed TRA in base64>
The service's address is the environment variable AFIP_WSAA_URL. Prints PYTHON-WSAALOGIN-OK and
the loginTicketResponse between the TRA_OUT markers, or PYTHON-WSAALOGIN-ERROR with the reason."""
import sys
from xml.sax.saxutils import escape

import soap


def main(args):
    if len(args) != 1 or not args[0].strip():
        raise soap.SoapError("falta el TRA firmado en base64")
    body = soap.call("AFIP_WSAA_URL",
                     '<wsaa:loginCms xmlns:wsaa="http://wsaa.view.sua.dvadac.desein.afip.gov">'
                     '<in0>%s</in0></wsaa:loginCms>' % escape(args[0].strip()))
    ticket = soap.find(body, "loginCmsReturn")
    if ticket is None or not (ticket.text or "").strip():
        raise soap.SoapError("la respuesta no trae loginCmsReturn")
    print("PYTHON-WSAALOGIN-OK")
    print("PYTHON-WSAALOGIN-TRA_OUT-BEGIN:")
    print(ticket.text.strip())
    print("PYTHON-WSAALOGIN-TRA_OUT-END.")


if __name__ == "__main__":
    try:
        main(sys.argv[1:])
    except Exception as error:
        print("PYTHON-WSAALOGIN-ERROR: %s" % error)
        sys.exit(1)
