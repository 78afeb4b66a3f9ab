#!/usr/bin/env bash
# Builds every part with the stand-ins from stubs/ and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"

gcc -shared -fPIC -O2 -Wall -o stubs/monitors/libmonitors.so stubs/monitors/monitors.c
dotnet build EyeSavior.sln
# The service's message loop and the launcher tests need an X display.
xvfb-run -a dotnet test tests/EyeSavior.Tests --no-build
