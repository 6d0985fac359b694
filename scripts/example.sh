#!/usr/bin/env bash
# Runs the DescargaReportes example against the Sam4s printer stand-in, on the serial port given
# (default 1), from its output folder, where the library writes its 'descargas' folder.
# Build first with scripts/build.sh.
set -euo pipefail
cd "$(dirname "$0")/.."
export LANG=es_AR.UTF-8 MONO_IOMAP=all LD_LIBRARY_PATH=$PWD/build/lib
cd DescargaReportes/example/bin/Release/net48
mono Ejemplo.exe "${1:-1}"
