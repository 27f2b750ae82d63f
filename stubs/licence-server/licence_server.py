#!/usr/bin/env python3
# Stand-in for the online activation server that OnlineActivator posts its registration form to
# (IActivationConfig.OnlineActivationURL). There is no such server for this machine, so this one
# listens on 127.0.0.1 and refuses every request with 403; each refusal is logged to stderr.
# Usage: python3 licence_server.py [port]   (default 8750)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Refuse(BaseHTTPRequestHandler):
    def refuse(self):
        length = int(self.headers.get("Content-Length") or 0)
        self.rfile.read(length)
        body = b"activation refused: no licence server on this machine\n"
        self.send_response(403)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    do_GET = do_POST = do_PUT = do_DELETE = refuse


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8750
    HTTPServer(("127.0.0.1", port), Refuse).serve_forever()
