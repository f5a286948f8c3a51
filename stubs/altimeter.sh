#!/usr/bin/env bash
# Stand-in for the altimeter: socat makes a pseudo-terminal PTY whose other end answers each request line
# with FILE's lines. Usage: stubs/altimeter.sh FILE [PTY, /tmp/ttyFly by default]
file=$(realpath "$1")
cd "$(dirname "$0")"
[ -f ptyfix.so ] || gcc -shared -fPIC -o ptyfix.so ptyfix.c -ldl
pty=${2:-/tmp/ttyFly}
echo "$pty"
exec socat PTY,link="$pty",raw,echo=0 SYSTEM:"while read -r line; do cat '$file'; done"
