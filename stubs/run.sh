#!/usr/bin/env bash
# Starts the stand-in server (stubs/server.py), makes Mono trust its certificate, runs COMMAND...
# with http_proxy pointing at it, and stops the stand-in afterwards. Exits with COMMAND's status.
set -u
here=$(cd "$(dirname "$0")" && pwd)
export STUB_PORT=${STUB_PORT:-18080}
export STUB_STATE=${STUB_STATE:-$here/state}
python3 "$here/server.py" >"${STUB_OUT:-/dev/null}" 2>&1 &
pid=$!
trap 'kill $pid 2>/dev/null' EXIT
python3 - <<PY || { echo "stand-in did not start" >&2; exit 1; }
import time, urllib.request
for _ in range(300):
    try:
        urllib.request.urlopen("http://127.0.0.1:$STUB_PORT/__test__/ping", timeout=1); break
    except OSError:
        time.sleep(0.1)
else:
    raise SystemExit(1)
PY
kill -0 $pid 2>/dev/null || { echo "stand-in could not start (is port $STUB_PORT taken?)" >&2; exit 1; }
cert-sync --user --quiet "$STUB_STATE/ca.pem" >/dev/null
export http_proxy=http://127.0.0.1:$STUB_PORT https_proxy=http://127.0.0.1:$STUB_PORT
"$@"
