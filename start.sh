#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:$PORT/ until Ctrl-C: builds it when needed, makes its
# database from App_Data/zadmin.sql when missing, then runs fastcgi-mono-server4 behind nginx.
# Settings: SITE, the site folder (default: src/), and PORT (default: 8080).
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
site="$(cd "${SITE:-$root/src}" && pwd)"
port="${PORT:-8080}"

if [ ! -f "$site/Bin/ReflectionEase.dll" ] || [ ! -f "$site/scripts/jquery.min.js" ]; then
   "$root/build.sh" "$site"
fi
if [ ! -f "$site/App_Data/zadmin.db" ]; then
   sqlite3 "$site/App_Data/zadmin.db" < "$site/App_Data/zadmin.sql"
fi

run="$(mktemp -d)"
pids=""
trap 'kill $pids 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 130' INT TERM

# nginx started as root runs its workers as the user its config names.
user=""
if [ "$(id -u)" = 0 ]; then user="user root;"; fi
cat > "$run/nginx.conf" <<CONF
$user
worker_processes 1;
pid $run/nginx.pid;
events { worker_connections 256; }
http {
   include /etc/nginx/mime.types;
   access_log off;
   client_body_temp_path $run/body;
   fastcgi_temp_path $run/fastcgi;
   proxy_temp_path $run/proxy;
   uwsgi_temp_path $run/uwsgi;
   scgi_temp_path $run/scgi;
   server {
      listen 127.0.0.1:$port;
      root $site;
      rewrite ^/$ /Default.aspx last;
      rewrite ^/([^/.]+)$ /Pages.aspx?\$1 last;
      location / {
         include /etc/nginx/fastcgi_params;
         fastcgi_param PATH_INFO "";
         fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
         fastcgi_pass unix:$run/mono.sock;
      }
      location ^~ /scripts/ { }
      location ^~ /images/ { }
   }
}
CONF

fastcgi-mono-server4 --applications=/:"$site" --socket=unix:"$run/mono.sock" &
pids="$!"
nginx -p "$run" -c "$run/nginx.conf" -e stderr -g 'daemon off;' &
pids="$pids $!"
echo "Serving $site on http://127.0.0.1:$port/ (Ctrl-C stops it)"
wait -n
