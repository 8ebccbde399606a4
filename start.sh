#!/usr/bin/env bash
# Builds the service and starts it on 127.0.0.1: the MII stand-in, fastcgi-mono-server4 behind nginx.
# Ports are settings: MES_PORT (nginx, the service address) and FASTCGI_PORT; the MII stand-in's port is the one
# Web.config's XacuteWS endpoints name. MII_LOG is the stand-in's request log.
# Ctrl-C stops everything it started.
set -eu
cd "$(dirname "$0")"
MES_PORT=${MES_PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
ROOT=$PWD/src/FenreZa
MII_PORT=$(grep -o '127.0.0.1:[0-9]*/XacuteWS' "$ROOT/Web.config" | head -1 | sed 's/127.0.0.1:\([0-9]*\).*/\1/')
MII_LOG=${MII_LOG:-$ROOT/App_Data/Log/mii-standin.log}
mkdir -p "$(dirname "$MII_LOG")"
RUN=$(mktemp -d /tmp/fenreza.XXXXXX)

dotnet build src/FenreZa/FenreZa.csproj -nologo -v q >"$RUN/build.log" || { cat "$RUN/build.log"; exit 1; }

cat >"$RUN/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    server {
        listen 127.0.0.1:$MES_PORT;
        root $ROOT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF

pids=()
stop() { trap - INT TERM EXIT; kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; rm -rf "$RUN"; }
trap stop INT TERM EXIT

mono "$ROOT/bin/Stubs.dll" "$MII_PORT" "$MII_LOG" &
pids+=($!)
fastcgi-mono-server4 --applications=/:"$ROOT" --socket=tcp:127.0.0.1:"$FASTCGI_PORT" >"$RUN/fastcgi.log" 2>&1 &
pids+=($!)
nginx -c "$RUN/nginx.conf" &
pids+=($!)

echo "FenreZa MES service: http://127.0.0.1:$MES_PORT/Service1.asmx"
wait -n "${pids[@]}" || true
echo "a process stopped; see $RUN" >&2
