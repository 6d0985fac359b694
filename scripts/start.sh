#!/usr/bin/env bash
# Starts VelsaRex from its output folder (so its Tools/ and the printer's library beside it are
# found), with the AFIP stand-in serving on 127.0.0.1. Build first with scripts/build.sh.
set -euo pipefail
cd "$(dirname "$0")/.."
root=$PWD
export LANG=es_AR.UTF-8 MONO_IOMAP=all LD_LIBRARY_PATH=$root/build/lib
port_file=$(mktemp)
python stubs/afip/afip_server.py --port-file "$port_file" &
trap 'kill $! 2>/dev/null || true; rm -f "$port_file"' EXIT
for _ in $(seq 50); do [ -s "$port_file" ] && break; sleep 0.2; done
export AFIP_WSAA_URL=http://127.0.0.1:$(cat "$port_file")/ws/services/LoginCms
export AFIP_PRESENTACION_URL=http://127.0.0.1:$(cat "$port_file")/setiws/webservices/uploadPresentacionService
cd BriveNex/bin/Release/net48
mono VelsaRex.exe
