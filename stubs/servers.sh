#!/bin/bash
# Starts the stand-in servers in the background on 127.0.0.1, skipping one whose port already
# listens, and returns once each listens.
cd "$(dirname "$0")"
start() { # PORT COMMAND...
	port=$1; shift
	listens() { (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; }
	listens && return
	nohup "$@" >/dev/null 2>&1 &
	for i in $(seq 50); do listens && return; sleep 0.1; done
	echo "stand-in on port $port did not start: $*" >&2; return 1
}
start 8765 python3 website.py
start 8766 python3 licence-server.py 8766
start 2525 python3 smtp-server.py 2525 "${TMPDIR:-/tmp}/upgrade-stand-ins/mail"
