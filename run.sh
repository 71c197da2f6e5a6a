#!/bin/sh
# Serves the site at http://127.0.0.1:${1:-8080}/ : Mono's FastCGI server runs the application and nginx serves HTTP in front of it.
cd "$(dirname "$0")/src" || exit 1
[ -f App_Data/FenlaTro.db ] || sqlite3 App_Data/FenlaTro.db < App_Data/FenlaTro.sql
port=${1:-8080}
conf=$(mktemp)
cat > "$conf" <<EOF2
daemon off; pid $conf.pid; error_log stderr; events {}
http { access_log off; client_body_temp_path /tmp; fastcgi_temp_path /tmp;
  server { listen 127.0.0.1:$port; root $(pwd); client_max_body_size 10m;
    location / { include /etc/nginx/fastcgi.conf; fastcgi_index Home; fastcgi_param PATH_INFO ""; fastcgi_pass 127.0.0.1:$((port + 1)); } } }
EOF2
fastcgi-mono-server4 /applications=/:"$(pwd)" /socket=tcp:127.0.0.1:$((port + 1)) & fcgi=$!
nginx -c "$conf" & web=$!
trap 'kill $fcgi $web' INT TERM
wait
