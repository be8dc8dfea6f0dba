#!/usr/bin/env python3
"""Stand-in for the product's sign-in (SSO) server, on loopback only.

A plain replacement for a server this machine lacks: it answers the calls that the sign-in client
(050_DalnerixSSOClient) makes, from what it was sent. Accounts are given on the command line as
login:password; the program's SSO address setting points at the printed address.

    python3 stubs/auth/sso_standin.py [--port N] login:password ...

Calls: GET /ga/<service> (where the service's addressing is), POST /addressing (the addresses of the
cloud's services: all of them this stand-in), GET /api/v1/rid-connector (a new rid, as the Spring
API gives it), POST /sso-secured/secured/get-rid (a new rid), POST /login (password sign-in: tgt, alt,
userhash, or code 13 for a wrong password), POST /sso-public-api/authenticate/pre-login-alt (a
remembered alt is exchanged for a new one), POST /sso-public-api/authenticate/login-alt (the new
alt, with the old one, opens a session), POST /public/logs (log files sent to the log collector;
GET /public/logs lists what was received).
"""
import email
import email.policy
import hashlib
import json
import secrets
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

OK, UNAUTHORIZED, NO_AUTHORIZATION, INVALID_LOGIN_OR_PASSWORD = 0, 1, 2, 13

accounts = {}     # login -> password
rids = set()      # rids handed out
alts = {}         # alt -> login, for remembered sign-ins
pending = {}      # new alt -> (old alt, login), until login-alt confirms it
logs = []         # what POST /public/logs received, as GET /public/logs lists it


def user_hash(login):
    return hashlib.sha256(login.encode("utf-8")).hexdigest()


class Handler(BaseHTTPRequestHandler):
    def send(self, status, body):
        data = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")

    def new_rid(self):
        rid = secrets.token_hex(16)
        rids.add(rid)
        return rid

    def do_GET(self):
        path = self.path.split("?")[0]
        if path.startswith("/ga/"):
            service = path[len("/ga/"):]
            return self.send(200, {service: [{"proto": "http", "host": self.headers["Host"], "port": "", "uri": "/addressing"}]})
        if path == "/public/logs":
            return self.send(200, logs)
        if path == "/api/v1/rid-connector":
            return self.send(200, {"params": {"rid": self.new_rid()}})
        self.send(404, {"error": {"code": 404, "message": "Not found: " + path}})

    def do_POST(self):
        path = self.path.split("?")[0]
        if path == "/public/logs":
            length = int(self.headers.get("Content-Length") or 0)
            head = ("Content-Type: %s\r\n\r\n" % self.headers["Content-Type"]).encode("ascii")
            form = email.message_from_bytes(head + self.rfile.read(length), policy=email.policy.HTTP)
            sent = {"cookie": self.headers.get("Cookie"), "files": {}}
            for part in form.iter_parts():
                name, data = part.get_param("name", header="content-disposition"), part.get_payload(decode=True)
                if part.get_filename() is not None:
                    sent["files"][part.get_filename()] = data.decode("utf-8", "replace")
                else:
                    sent[name] = data.decode("utf-8")
            logs.append(sent)
            return self.send(200, {"code": OK})
        if path == "/addressing":
            self.body()
            host, _, port = self.headers["Host"].partition(":")
            here = lambda uri="": [{"proto": "http", "host": host, "port": port, "uri": uri}]
            names = ["rsync", "rsc", "ws", "sws", "sso", "csm", "profile", "event_server", "autoupdater",
                     "downloader", "uploader", "public_api"]
            addresses = {name: here() for name in names}
            addresses["sso_apps"] = here("/sso-secured/")
            return self.send(200, addresses)
        if path == "/sso-secured/secured/get-rid":
            return self.send(200, {"code": OK, "params": {"rid": self.new_rid()}})
        if path == "/login":
            form = {k: v[0] for k, v in parse_qs(self.body()).items()}
            if form.get("rid") not in rids:
                return self.send(200, {"code": UNAUTHORIZED, "params": {"tokenType": "Rid"}})
            login = form.get("e-mail", "")
            if login not in accounts or accounts[login] != form.get("password"):
                return self.send(200, {"code": INVALID_LOGIN_OR_PASSWORD, "message": "Invalid login or password"})
            alt = secrets.token_hex(16)
            alts[alt] = login
            return self.send(200, {"code": OK, "params": {"tgt": secrets.token_hex(16), "alt": alt, "userhash": user_hash(login)}})
        if path == "/sso-public-api/authenticate/pre-login-alt":
            data = json.loads(self.body())["authenticateData"]
            if data.get("rid") not in rids:
                return self.send(401, {"error": {"code": UNAUTHORIZED, "message": "rid", "params": {"tokenType": "Rid"}}})
            if data.get("alt") not in alts:
                return self.send(401, {"error": {"code": NO_AUTHORIZATION, "message": "Unknown alt"}})
            new_alt = secrets.token_hex(16)
            pending[new_alt] = (data["alt"], alts[data["alt"]])
            return self.send(200, {"Alt": new_alt})
        if path == "/sso-public-api/authenticate/login-alt":
            data = json.loads(self.body())["authenticateData"]
            old, login = pending.get(data.get("alt"), (None, None))
            if data.get("rid") not in rids or old != data.get("oldAlt"):
                return self.send(401, {"error": {"code": NO_AUTHORIZATION, "message": "Unknown alt"}})
            del pending[data["alt"]]
            alts.pop(old, None)
            alts[data["alt"]] = login
            return self.send(200, {"tgt": secrets.token_hex(16), "ssoHash": user_hash(login)})
        self.send(404, {"error": {"code": 404, "message": "Not found: " + path}})

    def log_message(self, *args):
        pass


def main(argv):
    port = 0
    if argv[:1] == ["--port"]:
        port, argv = int(argv[1]), argv[2:]
    for account in argv:
        login, _, password = account.partition(":")
        accounts[login] = password
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main(sys.argv[1:])
