#!/usr/bin/env python3
"""STAND-IN for the application server's OData services (the real server is not here).

A small HTTPS server on 127.0.0.1 (TLS 1.2 allowed) that does the real work on a root folder:
  GET  /                       200 (the agent's certificate check)
  GET  <path>                  the bytes of ROOT/files/<path>; 423 when ROOT/files/<path>.locked exists
  PATCH <path>                 stores the body as ROOT/files/<path>; 403 when <path>.forbidden exists
  GET  .../GetMacroCode(MacroId=<id>)      {"value": text of ROOT/macros/<id>}
  GET  .../GetCheckedOutFilename(DocClass='c',DocNo='n',DocSheet='s',DocRev='r')
                               {"value": text of ROOT/checkedout/c,n,s,r} or {"value": null}
Paths are URL-decoded. Every request is appended to ROOT/requests.log as one JSON line
(method, path, headers, body length). Anything else answers 404.
Usage: odata_server.py CERT.pem KEY.pem ROOT   (binds port 0 and prints the port)
"""
import json, os, re, ssl, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

CERT, KEY, ROOT = sys.argv[1:4]
ROOT = os.path.abspath(ROOT)


def odata_args(text):
    """Name='quoted' or Name=bare pairs of an OData key, quotes un-doubled."""
    return {m.group(1): (m.group(2).replace("''", "'") if m.group(2) is not None else m.group(3))
            for m in re.finditer(r"(\w+)=(?:'((?:[^']|'')*)'|([^,)]*))", text)}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, code, body=b"", ctype="application/octet-stream"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def json(self, value):
        self.answer(200, json.dumps({"value": value}).encode(), "application/json")

    def handle_any(self):
        path = urllib.parse.unquote(urllib.parse.urlsplit(self.path).path)
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        with open(os.path.join(ROOT, "requests.log"), "a") as log:
            log.write(json.dumps({"method": self.command, "path": path,
                                  "headers": dict(self.headers.items()), "length": len(body)}) + "\n")
        file = os.path.normpath(os.path.join(ROOT, "files", path.lstrip("/")))
        macro = re.search(r"/GetMacroCode\((.*)\)$", path)
        checked_out = re.search(r"/GetCheckedOutFilename\((.*)\)$", path)
        if self.command == "GET" and path == "/":
            self.answer(200, b"OK", "text/plain")
        elif self.command == "GET" and macro:
            name = os.path.join(ROOT, "macros", odata_args(macro.group(1)).get("MacroId", ""))
            if os.path.isfile(name):
                self.json(open(name, encoding="utf-8").read())
            else:
                self.answer(404)
        elif self.command == "GET" and checked_out:
            a = odata_args(checked_out.group(1))
            key = ",".join(a.get(k, "") for k in ("DocClass", "DocNo", "DocSheet", "DocRev"))
            name = os.path.join(ROOT, "checkedout", key)
            self.json(open(name, encoding="utf-8").read().strip() if os.path.isfile(name) else None)
        elif not file.startswith(os.path.join(ROOT, "files")):
            self.answer(404)
        elif self.command == "GET" and os.path.exists(file + ".locked"):
            self.answer(423)
        elif self.command == "GET" and os.path.isfile(file):
            self.answer(200, open(file, "rb").read())
        elif self.command == "PATCH" and os.path.exists(file + ".forbidden"):
            self.answer(403)
        elif self.command == "PATCH":
            os.makedirs(os.path.dirname(file), exist_ok=True)
            with open(file, "wb") as f:
                f.write(body)
            self.answer(204)
        else:
            self.answer(404)

    do_GET = do_PATCH = handle_any

    def log_message(self, *args):
        pass


server = ThreadingHTTPServer(("127.0.0.1", 0), Handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.minimum_version = ssl.TLSVersion.TLSv1_2
context.load_cert_chain(CERT, KEY)
server.socket = context.wrap_socket(server.socket, server_side=True)
print(server.server_address[1], flush=True)
server.serve_forever()
