"""Presents a file to AFIP's presentation service: calls upload with the WSAA token and sign.

Usage: python presentar.py <token> <sign> <cuit> <file name> <file>
The service's address is the environment variable AFIP_PRESENTACION_URL. Prints
PYTHON-PRESENTAR-OK and the transaction number between the TRANSACTION_NUMBER markers, or
PYTHON-PRESENTAR-ERROR with the reason."""
import base64
import sys
from xml.sax.saxutils import escape

import soap


def main(args):
    if len(args) != 5:
        raise soap.SoapError("se esperaban token, sign, cuit, nombre de archivo y archivo; llegaron %d argumentos" % len(args))
    token, sign, cuit, file_name, path = args
    with open(path, "rb") as presented:
        data = base64.b64encode(presented.read()).decode("ascii")
    body = soap.call("AFIP_PRESENTACION_URL",
                     '<ws:upload xmlns:ws="http://ws.presentacion.seti.osiris.afip.gov/">'
                     '<token>%s</token><sign>%s</sign><cuit>%s</cuit>'
                     '<presentacion><fileName>%s</fileName><presentacionDataHandler>%s</presentacionDataHandler></presentacion>'
                     '</ws:upload>' % (escape(token), escape(sign), escape(cuit), escape(file_name), data))
    number = soap.find(body, "return")
    if number is None or not (number.text or "").strip().isdigit():
        raise soap.SoapError("la respuesta no trae el número de transacción")
    print("PYTHON-PRESENTAR-OK")
    print("PYTHON-PRESENTAR-TRANSACTION_NUMBER-BEGIN:")
    print(number.text.strip())
    print("PYTHON-PRESENTAR-TRANSACTION_NUMBER-END.")


if __name__ == "__main__":
    try:
        main(sys.argv[1:])
    except Exception as error:
        print("PYTHON-PRESENTAR-ERROR: %s" % error)
        sys.exit(1)
