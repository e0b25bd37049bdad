#!/usr/bin/env bash
# ./run.sh       builds and starts the site and what it needs in the background; Ctrl-C stops them.
# ./run.sh test  starts the same, runs the tests and stops what it started.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
RUN=$PWD/run
export DALDATIA_MAILDIR=$RUN/Maildir DALDATIA_MAILLOG=$RUN/logMails.jsonl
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
start /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$DALDATIA_MAILDIR"
start python3 stubs/sqlserver.py 14330 src/App_Data/logMails.sql "$DALDATIA_MAILLOG"
start fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9001
start nginx -p "$PWD" -c conf/nginx.conf -g "daemon off; pid $RUN/nginx.pid; error_log $RUN/nginx.log;"
for port in 8091 2525 14330 9001 8080; do wait_port $port; done

if [ "${1:-}" = test ]; then
    dotnet test tests/DaldaTia.Tests
else
    for page in AboneFormu BilgiEdinmeFormu ContactForm UsulsuzlukBildirimiFormu Masterpages/WebForm1; do
        echo "http://127.0.0.1:8080/$page.aspx"
    done
    echo "Mail lands in $DALDATIA_MAILDIR/new, its log rows in $DALDATIA_MAILLOG. Ctrl-C stops the site."
    wait
fi
