#!/bin/bash
# Starts the stand-in servers on 127.0.0.1 in the background, one line each (a server whose port
# already listens is skipped), and returns once each listens.
cd "$(dirname "$0")"
listens() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
start() { port=$1; shift; listens "$port" && return; nohup "$@" >/dev/null 2>&1 & for i in $(seq 100); do listens "$port" && return; sleep 0.1; done; }
start 8765 python3 website.py
