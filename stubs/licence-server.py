#!/usr/bin/env python3
"""STAND-IN for the suite maker's activation website / licence server (CONFIG WEBSITE_ACTIVATE,
http://127.0.0.1:8766/activate), which can't be had here.

It reads each request the wizard posts (REQUEST=ACTIVATE or CONFIRM, MODULEID, ACTIVATIONKEY,
CONFIRMATIONCODE) and always refuses it, answering as the website does in NAME=value lines:
ERRORCODE=403 and an ERRORMESSAGE naming what it refused. It never activates a key or confirms a code.

Usage: licence-server.py PORT
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        # Line breaks in what it echoes would add lines to its answer, so they become spaces.
        form = {name: " ".join(values[0].splitlines()) for name, values in parse_qs(self.rfile.read(length).decode()).items()}
        key = form.get("ACTIVATIONKEY", "")
        if form.get("REQUEST") == "CONFIRM":
            message = "The Confirmation Code %s was not issued for the Activation Key %s." % (form.get("CONFIRMATIONCODE", ""), key)
        else:
            message = "The Service Agreement Activation Key %s is not registered." % key
        body = ("ERRORCODE=403\nERRORMESSAGE=%s\n" % message).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
