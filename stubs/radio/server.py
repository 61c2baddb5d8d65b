# Stand-in for the radio.example server, which can't be reached here: serves the files of this
# folder by path, whatever host the request names, on a free port of 127.0.0.1 that it prints first.
import functools, http.server, os, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # A proxied request names the whole URL; only its path picks the file.
        return super().translate_path(urllib.parse.urlsplit(path).path)


handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
server = http.server.ThreadingHTTPServer(("127.0.0.1", 0), handler)
print(server.server_address[1], flush=True)
server.serve_forever()
