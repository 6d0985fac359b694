#!/usr/bin/env bash
# On a clean checkout: installs what is missing, builds everything and runs the tests under Xvfb,
# against the stand-ins in stubs/, with a HOME of their own.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash scripts/build.sh
root=$PWD
runner=$(ls "$HOME"/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
work=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null || true; rm -rf "$work"' EXIT
export HOME=$work/home LANG=es_AR.UTF-8 MONO_IOMAP=all LD_LIBRARY_PATH=$root/build/lib
export MIVOLIX_STUB_DIR=$work/mivolix SAM4S_STUB_DIR=$work/sam4s AFIP_STUB_DIR=$work/afip
mkdir -p "$HOME"
if [ -f stubs/afip/afip_server.py ]; then
    python stubs/afip/afip_server.py --port-file "$work/afip.port" & 
    for _ in $(seq 50); do [ -s "$work/afip.port" ] && break; sleep 0.2; done
    port=$(cat "$work/afip.port")
    export AFIP_WSAA_URL=http://127.0.0.1:$port/ws/services/LoginCms
    export AFIP_PRESENTACION_URL=http://127.0.0.1:$port/setiws/webservices/uploadPresentacionService
fi
status=0
for tests in tests/*/bin/Release/net48/*.Tests.dll; do
    (cd "$(dirname "$tests")" && xvfb-run -a mono "$runner" "$(basename "$tests")" -parallel none -noshadow -xml "$work/$(basename "$tests").xml") || status=1
done
python - "$work" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
passed = failed = 0
for f in glob.glob(sys.argv[1] + "/*.xml"):
    for a in ET.parse(f).getroot().iter("assembly"):
        passed += int(a.get("passed")); failed += int(a.get("failed")) + int(a.get("errors", 0))
print("Tests: %d passed, %d failed" % (passed, failed))
PY
exit $status
