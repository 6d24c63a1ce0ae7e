#!/usr/bin/env python3
"""Stand-in for the Osciroi update server, which can't be had here (not the real server).

It holds what the server holds: site/version (the newest version number), site/update (the
update script dtpnupd.exe reads) and one payload folder per version (site/0464/ for `ver 0.464`).
On start it zips each payload folder as <digits>.zip with its top folder, as the updater expects,
then serves site/ on 127.0.0.1.

    python3 stubs/update-site/serve.py [PORT] [SITE_DIR]

PORT defaults to 8000 (the [update] url of data/config.ini); SITE_DIR defaults to site/ beside
this script.
"""
import functools
import http.server
import os
import sys
import zipfile

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
site = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(__file__), "site"))

for name in os.listdir(site):
    folder = os.path.join(site, name)
    if name.isdigit() and os.path.isdir(folder):
        with zipfile.ZipFile(os.path.join(site, name + ".zip"), "w") as z:
            for root, _, files in os.walk(folder):
                for f in files:
                    path = os.path.join(root, f)
                    z.write(path, os.path.relpath(path, site))

handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=site)
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
