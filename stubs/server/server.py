#!/usr/bin/env python3
"""Stand-in for the jalnelin.com server, which can't be had: the launcher XML-RPC interface, the
update file with its installer, and the images, with real state kept in memory.

The update's file to install is the installer stand-in of stubs/installer, once built.
The program reaches it as its HTTP proxy, so requests arrive with absolute URLs and it answers for
every host the program names. Start it with:

    python3 stubs/server/server.py --port 8080 [--update-version 1.1.0]
"""
import argparse
import hashlib
import os
import re
import struct
import sys
import threading
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit
from xmlrpc.client import Fault
from xmlrpc.server import SimpleXMLRPCDispatcher

FAULT_LOGIN = 801
FAULT_NICKNAME_TAKEN = 802
FAULT_CHECKSUM = 803
FAULT_SESSION = 806
UNKNOWN_COORDINATE = 999.0

PLAZE_CLASSES = ["Other", "Home", "Office", "Cafe", "Hotel", "Airport", "University"]
TECH_CLASSES = ["Unknown", "LAN", "WiFi"]
COUNTRIES = {"AT": "Austria", "CH": "Switzerland", "DE": "Germany", "ES": "Spain", "FR": "France",
             "GB": "United Kingdom", "IT": "Italy", "NL": "Netherlands", "US": "United States"}


def blank_png():
    """A light grey PNG, the placeholder for every picture."""
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    width, height = 160, 90
    rows = (b"\x00" + b"\xee" * 3 * width) * height
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


class Jalnelin:
    """The server's state: users, sessions and the Plazes tagged for MAC addresses."""

    def __init__(self):
        self.lock = threading.Lock()
        self.users = {}
        self.sessions = {}
        self.plazes = {}
        self.host = "jalnelin.example"

    # helpers
    def check(self, checksum):
        if not re.fullmatch(r"[0-9a-fA-F]{32}", checksum):
            raise Fault(FAULT_CHECKSUM, "Invalid checksum")

    def session(self, session, checksum):
        self.check(checksum)
        if session not in self.sessions:
            raise Fault(FAULT_SESSION, "Your session has expired")
        return self.sessions[session]

    def plaze_info(self, mac_id):
        info = {"url": "", "plazeurl": "", "plazehash": "", "name": "", "city": "", "country": "",
                "zip": "", "description": "", "techclass": 0, "plazeclass": 0, "otherclass": "",
                "ispublic": 0, "street": "", "state": "", "timezone": "",
                "lat": UNKNOWN_COORDINATE, "lon": UNKNOWN_COORDINATE, "rss": "", "image": "",
                "mapimage": ""}
        if mac_id == "":
            info["name"] = "plazeless"
            return info
        plaze = self.plazes.get(mac_id)
        if plaze is None:
            return info
        base = "http://%s/" % self.host
        info.update({k: plaze[k] for k in ("url", "name", "city", "zip", "description", "techclass",
                                           "plazeclass", "otherclass", "ispublic", "street",
                                           "state", "timezone", "lat", "lon")})
        info.update({"plazehash": plaze["hash"], "country": COUNTRIES.get(plaze["countrycode"], ""),
                     "plazeurl": base + "plaze/" + plaze["hash"], "rss": base + "rss/" + plaze["hash"],
                     "image": base + "images/plaze_%s.png" % plaze["hash"],
                     "mapimage": base + "images/map_%s.png" % plaze["hash"]})
        return info

    @staticmethod
    def radius(mine, theirs):
        if not mine["plazehash"] or not theirs["plazehash"]:
            return "unknown", "Somewhere"
        if mine["plazehash"] == theirs["plazehash"]:
            return "plaze", "At this Plaze"
        if mine["country"] == theirs["country"] and mine["city"].lower() == theirs["city"].lower():
            return "city", "In this city"
        if mine["country"] == theirs["country"]:
            return "country", "In this country"
        return "world", "Elsewhere"

    # launcher.*
    def register(self, nickname, passwort, email, newsletter, developerkey, checksum):
        self.check(checksum)
        with self.lock:
            if nickname.lower() in (n.lower() for n in self.users):
                raise Fault(FAULT_NICKNAME_TAKEN, "The nickname '%s' is already taken" % nickname)
            self.users[nickname] = {"id": len(self.users) + 1, "password": passwort, "email": email,
                                    "newsletter": newsletter == "1", "macid": "", "messages": 0}
            return self.users[nickname]["id"]

    def login(self, nickname, passwort, macid, developerkey, checksum):
        self.check(checksum)
        with self.lock:
            user = self.users.get(nickname)
            if user is None or user["password"] != passwort:
                raise Fault(FAULT_LOGIN, "Wrong nickname or password")
            user["macid"] = macid
            session = hashlib.md5(("%s/%d" % (nickname, len(self.sessions))).encode()).hexdigest()
            self.sessions[session] = {"nickname": nickname, "seen": {}}
            return session

    def logoff(self, session, developerkey, checksum):
        with self.lock:
            self.session(session, checksum)
            del self.sessions[session]
            return True

    def plazeinfo(self, session, macID, developerkey, checksum):
        with self.lock:
            self.session(session, checksum)
            return self.plaze_info(macID)

    def tag(self, session, macID, name, plazeKindOf, plazekindOfFree, networkKindOf, url, isPublic,
            timezone, countryCode, state, zip, city, street, description, lat, lon, developerkey,
            checksum):
        with self.lock:
            self.session(session, checksum)
            old = self.plazes.get(macID)
            self.plazes[macID] = {
                "hash": hashlib.sha1(macID.encode()).hexdigest()[:12],
                "version": old["version"] + 1 if old else 1,
                "name": name, "plazeclass": int(plazeKindOf or 0), "otherclass": plazekindOfFree,
                "techclass": int(networkKindOf or 0), "url": url, "ispublic": int(isPublic or 0),
                "timezone": timezone, "countrycode": countryCode.upper(), "state": state, "zip": zip,
                "city": city, "street": street, "description": description,
                "lat": float(lat or UNKNOWN_COORDINATE), "lon": float(lon or UNKNOWN_COORDINATE)}
            return self.plaze_info(macID)

    def update(self, session, macID, developerkey, checksum):
        with self.lock:
            state = self.session(session, checksum)
            plaze = self.plazes.get(macID)
            version = plaze["version"] if plaze else 0
            changed = state["seen"].get(macID, 0) != version
            state["seen"][macID] = version
            return {"update": 1 if changed else 0,
                    "editurl": "http://%s/plaze/%s/edit" % (self.host, plaze["hash"]) if plaze else "",
                    "messages": self.users[state["nickname"]]["messages"]}

    def buddies(self, session, macID, developerkey, checksum):
        with self.lock:
            state = self.session(session, checksum)
            mine = self.plaze_info(macID)
            result = []
            for nickname, user in sorted(self.users.items()):
                if nickname == state["nickname"]:
                    continue
                theirs = self.plaze_info(user["macid"])
                short, pretty = self.radius(mine, theirs)
                base = "http://%s/" % self.host
                result.append({"radius_short_name": short, "radius_pretty": pretty, "name": nickname,
                               "image": base + "images/user_%d.png" % user["id"],
                               "userurl": base + "people/" + nickname,
                               "messageurl": base + "messages/send/" + nickname,
                               "plazename": theirs["name"], "plazeurl": theirs["plazeurl"],
                               "city": theirs["city"], "country": theirs["country"]})
            return result

    def getPlazeClasses(self, developerkey):
        return [{"id": i, "description": d} for i, d in enumerate(PLAZE_CLASSES)]

    def getPlazeTechClasses(self, developerkey):
        return [{"id": i, "description": d} for i, d in enumerate(TECH_CLASSES)]

    def getCountryCodes(self, developerkey):
        return [{"code": c, "country": n} for c, n in sorted(COUNTRIES.items())]

    # outside the client's interface, for runs and tests
    def addMessage(self, nickname):
        with self.lock:
            self.users[nickname]["messages"] += 1
            return self.users[nickname]["messages"]


def make_handler(jalnelin, update_version, installer, log):
    dispatcher = SimpleXMLRPCDispatcher(allow_none=False, encoding="utf-8")
    for name in ("register", "login", "logoff", "plazeinfo", "tag", "update", "buddies",
                 "getPlazeClasses", "getPlazeTechClasses", "getCountryCodes"):
        dispatcher.register_function(getattr(jalnelin, name), "launcher." + name)
    dispatcher.register_function(jalnelin.addMessage, "stub.addMessage")
    png = blank_png()

    class Handler(BaseHTTPRequestHandler):
        def reply(self, status, body, content_type):
            self.send_response(status)
            self.send_header("Content-Type", content_type)
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

        def do_POST(self):
            body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
            if not urlsplit(self.path).path.endswith("/api/renvera/xmlrpc"):
                return self.reply(404, b"not found", "text/plain")
            self.reply(200, dispatcher._marshaled_dispatch(body), "text/xml")

        def do_GET(self):
            url = urlsplit(self.path)
            host = url.netloc or self.headers.get("Host", jalnelin.host)
            if url.path.endswith("/software/updates/pc/updates.ini"):
                ini = "[Renvera]\r\nVersion=%s\r\nUrl=http://%s/software/updates/pc/Renvera-%s.exe\r\n" % (
                    update_version, host, update_version)
                return self.reply(200, ini.encode(), "text/plain")
            if re.search(r"/software/updates/pc/Renvera-[0-9.]+\.exe$", url.path) and os.path.exists(installer):
                with open(installer, "rb") as f:
                    return self.reply(200, f.read(), "application/octet-stream")
            if url.path.endswith(".png"):
                return self.reply(200, png, "image/png")
            self.reply(404, b"not found", "text/plain")

        def log_message(self, format, *args):
            if log:
                sys.stderr.write("server: %s\n" % (format % args))

    return Handler


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--update-version", default="0.9.0",
                        help="the version the update file offers (default: older than the program)")
    parser.add_argument("--installer", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "..",
                        "installer", "bin", "Debug", "net48", "RenveraSetup.exe"),
                        help="the file the update offers to install (default: the installer stand-in)")
    parser.add_argument("--quiet", action="store_true", help="log no requests")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port),
                                 make_handler(Jalnelin(), args.update_version, args.installer, not args.quiet))
    server.daemon_threads = True
    print("jalnelin.com stand-in on 127.0.0.1:%d" % args.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
