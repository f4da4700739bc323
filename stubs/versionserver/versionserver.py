#!/usr/bin/env python3
# Stand-in for the game's web server as VersionManager.checkForUpdate asks it: answers the GET of
# http://localhost/brushwoodbuddies/main/version.php with the newest version, "MAIN;BALANCING;MINOR".
# Start beside the program or its tests (port 80 needs root): python3 stubs/versionserver/versionserver.py [VERSION]
# VERSION defaults to 1;1;6, one newer than the game's 1.1.5, so the main menu shows the update notice.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

answer = (sys.argv[1] if len(sys.argv) > 1 else "1;1;6").encode()


class VersionHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        found = self.path == "/brushwoodbuddies/main/version.php"
        self.send_response(200 if found else 404)
        self.end_headers()
        if found:
            self.wfile.write(answer)


HTTPServer(("localhost", 80), VersionHandler).serve_forever()
