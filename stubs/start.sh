#!/usr/bin/env bash
# Starts BootISP against the device stand-in (stubs/IspDevice): a socat pty pair, the chip's
# bootloader on one end, the program on /dev/ttyS_ISP with the pty shim preloaded.
# Usage: stubs/start.sh [product name]
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
product=${1:-DEMO-32K}
exe=$root/src/bin/Debug/net48/BootISP.exe
device=$root/stubs/IspDevice/bin/Debug/net48/IspDevice.exe
[ -f "$exe" ] && [ -f "$device" ] || dotnet build "$root/stubs/IspDevice/IspDevice.csproj" >/dev/null
gcc -shared -fPIC -o "$root/stubs/ptyshim.so" "$root/stubs/ptyshim.c" -ldl

socat pty,rawer,link=/dev/ttyS_ISP pty,rawer,link=/dev/isp_device &
socat_pid=$!
trap 'kill $device_pid $socat_pid 2>/dev/null || true' EXIT
for _ in $(seq 50); do [ -e /dev/isp_device ] && break; sleep 0.1; done
MONO_IOMAP=all mono "$device" /dev/isp_device "$product" &
device_pid=$!

run=(env MONO_IOMAP=all LD_PRELOAD="$root/stubs/ptyshim.so" mono "$exe")
if [ -z "${DISPLAY:-}" ]; then
    xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" "${run[@]}"
else
    "${run[@]}"
fi
