#!/usr/bin/env bash
# 食堂库房管理系统: build, start, stop and test the site.
#   bash run.sh start   build; start MariaDB (loading the schema when the database is absent), the mail catcher,
#                       fastcgi-mono-server4 and nginx; the site answers on http://127.0.0.1:$PORT/index.aspx
#   bash run.sh stop    end the mail catcher, fastcgi-mono-server4 and nginx
#   bash run.sh test    build; bring up a copy of the site with tests/site/ in it over a fresh test database,
#                       run dotnet test against it, and end what it started
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${KKFGL_PORT:-8080}                  # the site's port; the test site takes PORT+10
RUN=$ROOT/.run
SMTP_PORT=$(sed -n 's/.*<network host="127.0.0.1" port="\([0-9]*\)".*/\1/p' site/web.config)
MNCONN=$(sed -n 's/.*key="mnconn" value="\([^"]*\)".*/\1/p' site/web.config)
IFS='|' read -r _ DBHOST DBUSER DBPASS DBNAME _ <<< "$MNCONN"
mkdir -p "$RUN"

build() {
    dotnet build kkfgl.csproj -c Release -o site/bin -nologo -v q
    npm install --no-audit --no-fund >/dev/null
    mkdir -p site/js/layer site/backup site/App_Data/temp
    cp node_modules/jquery/dist/jquery.min.js site/js/
    cp -r node_modules/layer-src/dist/* site/js/layer/
}

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

mariadb_up() {
    if ! mysqladmin ping >/dev/null 2>&1; then
        service mariadb start >/dev/null
        touch "$RUN/mariadb.started"
    fi
    # MySql.Data 6.9 reads every id of SHOW COLLATION as a number (MariaDB 10.10+ lists some as NULL unless told not to)
    # and knows no charset named utf8mb3, which MariaDB makes of "utf8" unless told not to
    mysql -e "SET GLOBAL old_mode='NO_NULL_COLLATION_IDS'"
}

database() {   # $1: database name
    mariadb_up
    if ! mysql -e "USE $1" 2>/dev/null; then
        sed "s/kkfgl20190610/$1/g" site/kkfgl20190610.sql | mysql
    fi
    for host in localhost 127.0.0.1; do
        mysql -e "CREATE USER IF NOT EXISTS '$DBUSER'@'$host' IDENTIFIED BY '$DBPASS';
                  GRANT ALL ON \`$1\`.* TO '$DBUSER'@'$host'; GRANT RELOAD, PROCESS ON *.* TO '$DBUSER'@'$host';"
    done
}

serve() {   # $1: site folder, $2: port
    local fport=$(($2 + 1))
    if ! listening "$SMTP_PORT"; then
        /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$RUN/mail" \
            > "$RUN/smtp.log" 2>&1 &
        echo $! > "$RUN/smtp-$2.pid"
    fi
    fastcgi-mono-server4 /applications=/:"$1" /socket=tcp:127.0.0.1:$fport > "$RUN/fcgi-$2.log" 2>&1 &
    echo $! > "$RUN/fcgi-$2.pid"
    mkdir -p "$RUN/nginx-$2"
    cat > "$RUN/nginx-$2/nginx.conf" <<EOF
pid $RUN/nginx-$2/nginx.pid;
error_log $RUN/nginx-$2/error.log;
events {}
http {
    access_log off;
    client_max_body_size 50m;
    client_body_temp_path $RUN/nginx-$2;
    fastcgi_temp_path $RUN/nginx-$2;
    server {
        listen 127.0.0.1:$2;
        root $1;
        location / {
            index index.aspx;
            fastcgi_index index.aspx;
            fastcgi_pass 127.0.0.1:$fport;
            fastcgi_param QUERY_STRING \$query_string;
            fastcgi_param REQUEST_METHOD \$request_method;
            fastcgi_param CONTENT_TYPE \$content_type;
            fastcgi_param CONTENT_LENGTH \$content_length;
            fastcgi_param SCRIPT_NAME \$fastcgi_script_name;
            fastcgi_param REQUEST_URI \$request_uri;
            fastcgi_param DOCUMENT_URI \$document_uri;
            fastcgi_param DOCUMENT_ROOT \$document_root;
            # HTTP/1.0 to Mono: on 1.1 it frames a flushed response in chunks of its own, which FastCGI hands on as body
            fastcgi_param SERVER_PROTOCOL HTTP/1.0;
            fastcgi_param REMOTE_ADDR \$remote_addr;
            fastcgi_param REMOTE_PORT \$remote_port;
            fastcgi_param SERVER_ADDR \$server_addr;
            fastcgi_param SERVER_PORT \$server_port;
            fastcgi_param SERVER_NAME \$host;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
EOF
    nginx -c "$RUN/nginx-$2/nginx.conf" -e "$RUN/nginx-$2/error.log"
    for _ in $(seq 1 120); do
        if curl -sf -o /dev/null "http://127.0.0.1:$2/index.aspx"; then return 0; fi
        sleep 1
    done
    echo "the site on port $2 did not answer" >&2
    return 1
}

halt() {   # $1: port
    if [ -f "$RUN/nginx-$1/nginx.pid" ]; then nginx -c "$RUN/nginx-$1/nginx.conf" -e "$RUN/nginx-$1/error.log" -s stop || true; fi
    for f in "$RUN/fcgi-$1.pid" "$RUN/smtp-$1.pid"; do
        if [ -f "$f" ]; then kill "$(cat "$f")" 2>/dev/null || true; rm -f "$f"; fi
    done
}

case "${1:-}" in
    start)
        build
        database "$DBNAME"
        serve "$ROOT/site" "$PORT"
        echo "食堂库房管理系统: http://127.0.0.1:$PORT/index.aspx  (bash run.sh stop to end it)"
        ;;
    stop)
        halt "$PORT"
        ;;
    test)
        build
        TESTPORT=$((PORT + 10))
        TESTDB=${DBNAME}test
        TESTSITE=$RUN/testsite
        rm -rf "$TESTSITE" "$RUN/mariadb.started"
        trap 'halt "$TESTPORT"; if [ -f "$RUN/mariadb.started" ]; then service mariadb stop >/dev/null; fi' EXIT
        cp -r site "$TESTSITE"
        cp tests/site/* "$TESTSITE/"
        sed -i "s/|$DBNAME|/|$TESTDB|/" "$TESTSITE/web.config"
        sed -i 's/key="mnkey" value="[^"]*"/key="mnkey" value="TESTKEY1TESTIV01"/' "$TESTSITE/web.config"   # a key of its own
        mariadb_up
        mysql -e "DROP DATABASE IF EXISTS \`$TESTDB\`"
        database "$TESTDB"
        serve "$TESTSITE" "$TESTPORT"
        set +e
        KKFGL_URL="http://127.0.0.1:$TESTPORT/" KKFGL_SITE="$TESTSITE" KKFGL_MAIL="$RUN/mail" \
            dotnet test tests/kkfgl.Tests.csproj -nologo | tee "$RUN/test.log"
        status=${PIPESTATUS[0]}
        sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$RUN/test.log"
        exit "$status"
        ;;
    *)
        sed -n '2,7p' "$0"
        exit 2
        ;;
esac
