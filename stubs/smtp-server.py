#!/usr/bin/env python3
"""STAND-IN for the mail server CONFIG EMAIL_SMTPSERVER names (127.0.0.1:2525), which can't be had here.

A small SMTP server: it takes each message it is sent and stores it in FOLDER as one file
(<time>.eml): X-Envelope-From and X-Envelope-To lines, then the message as it arrived.

Usage: smtp-server.py PORT FOLDER
"""
import os
import socketserver
import sys
import time

FOLDER = sys.argv[2]


class Session(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())

    def handle(self):
        sender, recipients = "", []
        self.reply("220 127.0.0.1 SMTP stand-in ready")
        for line in self.rfile:
            command = line.decode("utf-8", "replace").rstrip("\r\n")
            verb = command[:4].upper()
            if verb == "EHLO":
                self.reply("250 127.0.0.1")
            elif verb == "MAIL":
                sender, recipients = command.split(":", 1)[1].strip(), []
                self.reply("250 OK")
            elif verb == "RCPT":
                recipients.append(command.split(":", 1)[1].strip())
                self.reply("250 OK")
            elif verb == "DATA":
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                data = []
                for line in self.rfile:
                    if line.rstrip(b"\r\n") == b".":
                        break
                    data.append(line[1:] if line.startswith(b"..") else line)
                self.store(sender, recipients, b"".join(data))
                self.reply("250 OK stored")
            elif verb == "QUIT":
                self.reply("221 Bye")
                break
            else:
                self.reply("502 Command not implemented")

    def store(self, sender, recipients, message):
        os.makedirs(FOLDER, exist_ok=True)
        envelope = "X-Envelope-From: %s\r\nX-Envelope-To: %s\r\n" % (sender, ", ".join(recipients))
        with open(os.path.join(FOLDER, "%d.eml" % time.time_ns()), "wb") as file:
            file.write(envelope.encode() + message)


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(("127.0.0.1", int(sys.argv[1])), Session).serve_forever()
