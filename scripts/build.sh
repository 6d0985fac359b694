#!/usr/bin/env bash
# Builds the native stand-ins (stubs/), VelsaRex, the DescargaReportes library, its example and the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
mkdir -p build/lib
for stub in stubs/*/*.c; do
    name=$(basename "$stub" .c)
    gcc -shared -fPIC -O2 -Wall -o "build/lib/lib$name.so" "$stub" -lm
done
for project in tests/*/*.csproj DescargaReportes/example/*.csproj; do
    [ -f "$project" ] && dotnet build -c Release -v quiet -nologo "$project"
done
# VelsaRex runs from its output folder, with the printer's library beside it.
cp build/lib/libMivolixFiscalInterface.so BriveNex/bin/Release/net48/ 2>/dev/null || true
