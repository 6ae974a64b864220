#!/usr/bin/env python3
# Stand-in for the AvrWiz update server (updates.wizard-home.example), which can't be had here.
# At its start it reads every file of FOLDER; then it answers GET /download.php?id=N with the
# text of the file named N, and "this id is not used" for any other id, on 127.0.0.1:PORT.
# Usage: update-server.py FOLDER [PORT]   (PORT defaults to 8012)
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

folder = sys.argv[1]
port = int(sys.argv[2]) if len(sys.argv) > 2 else 8012
answers = {}
for name in os.listdir(folder):
    with open(os.path.join(folder, name), "rb") as f:
        answers[name] = f.read()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        n = parse_qs(url.query).get("id", [""])[0]
        body = answers.get(n, b"this id is not used") if url.path == "/download.php" else b"this id is not used"
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
