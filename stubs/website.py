# STAND-IN for the maker's website (http://127.0.0.1:8765, CONFIG WEBSITE_*): answers /latestversion.txt
# with the latest version, as plain text, and /upgrade.zip with the upgrade package, both made on each
# request from the package the build lays out in bin/Debug/net48/: the version is the MODULE row of
# its EOSSystem.accdb, the zip holds its files (but for debug symbols, archives and logs).
import http.server, io, os, sqlite3, zipfile

root = os.path.dirname(os.path.abspath(__file__))
package = os.path.join(root, "..", "bin", "Debug", "net48")
database = os.path.join(package, "EOSSystem.accdb")


class Website(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        if not os.path.exists(database) or self.path not in ("/latestversion.txt", "/upgrade.zip"):
            return self.send_error(404)
        if self.path == "/latestversion.txt":
            with sqlite3.connect(database) as connection:
                body = connection.execute("SELECT MODULEVERSION FROM [MODULE] WHERE MODULEID = 1").fetchone()[0].encode()
        else:
            data = io.BytesIO()
            with zipfile.ZipFile(data, "w", zipfile.ZIP_DEFLATED) as upgrade:
                for folder, _, names in os.walk(package):
                    for name in names:
                        if not name.endswith((".pdb", ".zip", ".log")):
                            upgrade.write(os.path.join(folder, name), os.path.relpath(os.path.join(folder, name), package))
            body = data.getvalue()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.ThreadingHTTPServer(("127.0.0.1", 8765), Website).serve_forever()
