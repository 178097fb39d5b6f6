# Stand-in for pouet.net, which can't be reached from here: a small HTTP server that
# answers prod.php?which=N, asked through http_proxy as the scraper asks pouet.net,
# with prod N modulo the size of its own table, in the markup of pouet.net's prod pages.
# One slot is a deleted prod (404), one a prod without comments.
# Start: python3 stubs/pouet.py [PORT]   (8080 by default; 0 takes a free port)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs

PRODS = [
	("Rise", "Unique", ["Smooth flow &amp; great colours.<br/>Loved the end part!", "thumb up"]),
	("Spin", "Cubic Team", ["Nice tunnel, it&#039;s a keeper.<br />Music &amp; code by one guy?", "meh"]),
	("Paper", "Psychic Link", ["Stylish all the way &lt;3", "yes"]),
	None,
	("Lonely Intro", "Nobody", []),
]

class Pouet(BaseHTTPRequestHandler):
	def do_GET(self):
		url = urlparse(self.path)
		which = parse_qs(url.query).get("which", [""])[0]
		prod = PRODS[int(which) % len(PRODS)] if url.path == "/prod.php" and which.isdigit() else None
		if prod is None:
			self.send_error(404)
			return
		title, group, comments = prod
		page = "<html><head><title>%s by %s :: pouet.net</title></head><body>\n" % (title, group)
		for i, comment in enumerate(comments):
			page += "<div class='comment cite-%d' id='c%d'>\n<div class='content'>%s</div>\n</div>\n" % (i + 1, i + 1, comment)
		body = (page + "</body></html>\n").encode()
		self.send_response(200)
		self.send_header("Content-Type", "text/html; charset=utf-8")
		self.send_header("Content-Length", str(len(body)))
		self.end_headers()
		self.wfile.write(body)

server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Pouet)
print("pouet.net stand-in on port %d" % server.server_port, flush=True)
server.serve_forever()
