#!/usr/bin/env bash
# ./run.sh test  builds, starts what the tests need, runs the tests and stops what it started.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
RUN=$PWD/run
mkdir -p "$RUN"

pids=()
stop() { for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done; wait; }
trap stop EXIT
start() { "$@" >>"$RUN/$(basename "$1").log" 2>&1 & pids+=($!); }
wait_port() {
    for _ in $(seq 150); do (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done
    echo "nothing answers on 127.0.0.1:$1" >&2; exit 1
}

dotnet build src/DaldaTia.csproj
start python3 stubs/recaptcha.py 8091 local-recaptcha-secret
wait_port 8091

if [ "${1:-}" = test ]; then
    dotnet test tests/DaldaTia.Tests
fi
