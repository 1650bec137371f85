# STAND-IN for the maker's website (http://127.0.0.1:8765, CONFIG WEBSITE_*): serves the files in
# stubs/website/ (latestversion.txt: the latest version, as plain text) and /upgrade.zip, the upgrade
# package zipped on each request from the files the build puts in bin/Debug/net48/.
import http.server, io, os, zipfile

root = os.path.dirname(os.path.abspath(__file__))
package = os.path.join(root, "..", "bin", "Debug", "net48")
PACKAGE_FILES = ["Upgrade.exe", "EOSSystem.accdb"]


class Website(http.server.SimpleHTTPRequestHandler):
    def __init__(self, *args, **kwargs):
        super().__init__(*args, directory=os.path.join(root, "website"), **kwargs)

    def do_GET(self):
        if self.path != "/upgrade.zip" or not all(os.path.exists(os.path.join(package, f)) for f in PACKAGE_FILES):
            return super().do_GET()
        data = io.BytesIO()
        with zipfile.ZipFile(data, "w", zipfile.ZIP_DEFLATED) as upgrade:
            for name in PACKAGE_FILES:
                upgrade.write(os.path.join(package, name), name)
        self.send_response(200)
        self.send_header("Content-Type", "application/zip")
        self.send_header("Content-Length", str(len(data.getvalue())))
        self.end_headers()
        self.wfile.write(data.getvalue())


http.server.ThreadingHTTPServer(("127.0.0.1", 8765), Website).serve_forever()
