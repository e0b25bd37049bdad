#!/usr/bin/env python3
"""Stand-in for Google's reCAPTCHA verify service (siteverify), for running the site here.

Usage: python3 stubs/recaptcha.py PORT SECRET
Serves POST with the form fields secret and response on 127.0.0.1:PORT. A response passes
when the secret is SECRET and the response is not empty."""
import json, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

PORT, SECRET = int(sys.argv[1]), sys.argv[2]


class Verify(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        form = parse_qs(self.rfile.read(length).decode("utf-8"))
        errors = []
        if form.get("secret", [""])[0] != SECRET:
            errors.append("invalid-input-secret")
        if not form.get("response", [""])[0]:
            errors.append("missing-input-response")
        answer = {"success": True} if not errors else {"success": False, "error-codes": errors}
        body = json.dumps(answer).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


HTTPServer(("127.0.0.1", PORT), Verify).serve_forever()
