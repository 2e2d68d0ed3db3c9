# Stand-in for the Satin server: takes satin-ticket-set's form posts and keeps the sites in a JSON file.
import json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

port, store = int(sys.argv[1]), sys.argv[2]


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers['Content-Length'])).decode()
        form = {k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()}
        sites = json.load(open(store)) if os.path.exists(store) else {}
        if form.get('action') == 'update-site':
            sites[form['site']] = {'update': form['update'], 'name': form['name']}
        elif form.get('action') == 'update-site-delete':
            sites.pop(form['site'], None)
        else:
            return self.reply(400, 'unknown action')
        json.dump(sites, open(store, 'w'))
        self.reply(200, 'ok')

    def reply(self, status, text):
        self.send_response(status)
        self.end_headers()
        self.wfile.write(text.encode())


HTTPServer(('127.0.0.1', port), Handler).serve_forever()
