#!/usr/bin/env python3
"""Stand-in for the validation server that Quaravel calls (a sign-in and licence service).

Not the real service: it holds no accounts and makes no keys, so every sign-in is refused.
Quaravel reaches it as an HTTP proxy (http_proxy=http://127.0.0.1:PORT, or
WebRequest.DefaultWebProxy), so the request line carries the absolute URL; it answers by
the URL's path:

  ver.asp          the version number (VERSION, else 1.0)
  update.asp       0: user name or password refused, whatever they are
  checklogin.asp   pattern=1: 0 (refused); pattern=2: empty (logged out)
  servertime.asp   its local time, yyyy-MM-dd HH:mm:ss
  ipaddress.asp    the caller's address
  anything else    404

Usage: python3 stubs/validate-server.py PORT [VERSION]
"""
import sys
import time
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

VERSION = sys.argv[2] if len(sys.argv) > 2 else "1.0"


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        page = url.path.rsplit("/", 1)[-1].lower()
        query = parse_qs(url.query)
        if page == "ver.asp":
            body = VERSION
        elif page == "update.asp":
            body = "0"
        elif page == "checklogin.asp":
            body = "0" if query.get("pattern") == ["1"] else ""
        elif page == "servertime.asp":
            body = time.strftime("%Y-%m-%d %H:%M:%S")
        elif page == "ipaddress.asp":
            body = self.client_address[0]
        else:
            self.send_error(404)
            return
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
