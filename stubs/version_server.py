#!/usr/bin/env python3
"""Stand-in for the vendor's version server (not to be had). It answers GET /LCD_AppVersion.php with the
JSON that ClassII_Server.AppVersion binds, {"AppVer": "...", "FwVer": "..."}, the two versions given on
the command line. Point the AppVersionUrl setting of CHIONE-CAST.exe.config at it (see README).

    python3 stubs/version_server.py 1.0.0.0 1.18 [--port 8080]
"""
import argparse
import json
from http.server import BaseHTTPRequestHandler, HTTPServer


def main():
    parser = argparse.ArgumentParser(description="Answers /LCD_AppVersion.php with the given versions.")
    parser.add_argument("app_ver", help="the newest program version, e.g. 1.0.0.0")
    parser.add_argument("fw_ver", help="the newest firmware version, e.g. 1.18")
    parser.add_argument("--port", type=int, default=8080)
    args = parser.parse_args()
    body = json.dumps({"AppVer": args.app_ver, "FwVer": args.fw_ver}).encode("utf-8")

    class Handler(BaseHTTPRequestHandler):
        def do_GET(self):
            if self.path.split("?")[0] != "/LCD_AppVersion.php":
                self.send_error(404)
                return
            self.send_response(200)
            self.send_header("Content-Type", "application/json")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

    HTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
