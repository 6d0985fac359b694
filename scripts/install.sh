#!/usr/bin/env bash
# Installs from Debian's packages what building and running the project needs and the machine lacks.
set -euo pipefail
need=()
command -v mono >/dev/null 2>&1 || need+=(mono-complete)
command -v xvfb-run >/dev/null 2>&1 || need+=(xvfb xauth)
command -v python >/dev/null 2>&1 || need+=(python-is-python3)
command -v gcc >/dev/null 2>&1 || need+=(gcc)
[ -x /usr/bin/openssl ] || need+=(openssl)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi
