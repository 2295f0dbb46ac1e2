#!/bin/sh
# Serves the built site (BakalarkaSql/src, or $SITE) on http://127.0.0.1:$PORT (8080 unless
# set) through nginx and fastcgi-mono-server4, which stand in for IIS here. Ctrl+C stops both.
set -e
root=$(cd "$(dirname "$0")" && pwd)
site=$(cd "${SITE:-$root/BakalarkaSql/src}" && pwd)
port=${PORT:-8080}
fcgi_port=${FCGI_PORT:-$((port + 1))}
run=${RUN_DIR:-$(mktemp -d)}
mkdir -p "$run"
cat > "$run/nginx.conf" <<CONF
daemon off;
user root;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    charset utf-8;
    client_body_temp_path $run/client_body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fcgi_port;
        }
    }
}
CONF
# ASP.NET compiles the views under TMPDIR; SQLite's native library is found in bin/native.
export TMPDIR="$run"
export LD_LIBRARY_PATH="$site/bin/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi_port > "$run/mono.log" 2>&1 &
mono_pid=$!
trap 'kill $mono_pid 2>/dev/null' EXIT
trap 'exit 130' INT TERM
echo "Serving $site on http://127.0.0.1:$port/"
nginx -e "$run/nginx-error.log" -p "$run" -c "$run/nginx.conf"
