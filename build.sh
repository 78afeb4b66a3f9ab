#!/usr/bin/env bash
# Builds every part with the stand-ins from stubs/ and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"

gcc -shared -fPIC -O2 -Wall -o stubs/monitors/libmonitors.so stubs/monitors/monitors.c
gcc -shared -fPIC -O2 -Wall -o stubs/sensor/libptyshim.so stubs/sensor/ptyshim.c -ldl
dotnet build EyeSavior.sln
# The service's message loop needs an X display, and Mono's serial port the pty shim to open
# the sensor stand-in.
LD_PRELOAD=$PWD/stubs/sensor/libptyshim.so xvfb-run -a dotnet test tests/EyeSavior.Tests --no-build
