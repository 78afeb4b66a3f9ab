#!/usr/bin/env bash
# Starts the serial light sensor stand-in: a pty linked at PORT (default /tmp/eyesavior-sensor)
# with device.sh on its far side, reporting the lux value held in LUX_FILE (default
# /tmp/eyesavior-lux, created with 250). Runs until stopped.
set -euo pipefail
port=${1:-/tmp/eyesavior-sensor}
lux_file=${2:-/tmp/eyesavior-lux}
[ -f "$lux_file" ] || echo 250 > "$lux_file"
exec socat "PTY,link=$port,raw,echo=0" "EXEC:$(dirname "$(readlink -f "$0")")/device.sh $lux_file"
