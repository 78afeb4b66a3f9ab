#!/usr/bin/env bash
# Stand-in for the serial light sensor device, run by socat on the far side of a pty (see
# start-device.sh). The first line it receives is the session request: it answers it, and every
# later line equal to it, with "<that line>=1", so each new session is acknowledged; other lines
# are ignored. It sends "lux=<value>" once a second, the value read from the file given as its
# argument.
lux_file=$1
# A command started with & reads /dev/null unless given the pty's input explicitly.
exec 3<&0
IFS= read -r request <&3
request=${request%$'\r'}
printf '%s=1\n' "$request"
while IFS= read -r line <&3; do
    [ "${line%$'\r'}" = "$request" ] && printf '%s=1\n' "$request"
done &
while sleep 1; do
    printf 'lux=%s\n' "$(cat "$lux_file")"
done
