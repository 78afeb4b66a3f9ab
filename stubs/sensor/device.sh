#!/usr/bin/env bash
# Stand-in for the serial light sensor device, run by socat on the far side of a pty (see
# start-device.sh). It answers the first line it receives, the session request, with
# "<that line>=1", ignores every later line, then sends "lux=<value>" once a second, the value
# read from the file given as its argument.
lux_file=$1
IFS= read -r request
printf '%s=1\n' "${request%$'\r'}"
cat > /dev/null &
while sleep 1; do
    printf 'lux=%s\n' "$(cat "$lux_file")"
done
