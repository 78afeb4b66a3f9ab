#!/usr/bin/env bash
# Starts the brightness service with the stand-ins from stubs/ (see README); it runs until a
# client calls Quit or Ctrl-C.
set -euo pipefail
cd "$(dirname "$0")"

gcc -shared -fPIC -O2 -Wall -o stubs/monitors/libmonitors.so stubs/monitors/monitors.c
gcc -shared -fPIC -O2 -Wall -o stubs/sensor/libptyshim.so stubs/sensor/ptyshim.c -ldl
dotnet build -v q -nologo Bootstrap/Bootstrap.csproj

root=$PWD
# The light sensor stand-in: a serial port at /tmp/eyesavior-sensor reporting the lux value
# held in /tmp/eyesavior-lux.
stubs/sensor/start-device.sh /tmp/eyesavior-sensor /tmp/eyesavior-lux &
device=$!
trap 'kill $device' EXIT

cd Bootstrap/bin/Debug/net48
# The donation address comes from the local stand-in, not a remote server.
sed -i "s#key=\"DonationAddressUrl\" value=\"[^\"]*\"#key=\"DonationAddressUrl\" value=\"file://$root/stubs/donation/address.txt\"#" Bootstrap.exe.config
# The launcher takes the current local time, Base64 of its UTF-8 text, as the client passes it.
token=$(date '+%Y-%m-%d %H:%M:%S' | tr -d '\n' | base64)
LD_PRELOAD=$root/stubs/sensor/libptyshim.so xvfb-run -a mono Bootstrap.exe "$token"
