#!/bin/bash
# Starts the SQL Server stand-in: a private PostgreSQL (socket only, in a folder under /tmp) with
# the staging tables made anew, then the TDS front in Program.cs on 127.0.0.1:1433 in the
# background. Does nothing where the stand-in already answers.
set -e
cd "$(dirname "$0")"
answers() { (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; }
answers && exit 0
ls /usr/lib/postgresql/*/bin/pg_ctl >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql; }
BIN=$(ls -d /usr/lib/postgresql/*/bin | tail -1)
DIR=$(grep -o 'Host=[^;]*' Postgres.cs | cut -d= -f2)
DB=$(grep -o 'Database=[^;]*' Postgres.cs | cut -d= -f2)
pg() { runuser -u postgres -- "$BIN/$@"; }
mkdir -p "$DIR" && chown postgres "$DIR"
[ -f "$DIR/data/PG_VERSION" ] || pg initdb -D "$DIR/data" -U postgres -A trust >/dev/null
# A server that does not answer on the socket is gone: its lock files are left over and go too.
pg pg_isready -q -h "$DIR" || { rm -f "$DIR/data/postmaster.pid" "$DIR"/.s.PGSQL.*;
    pg pg_ctl start -w -D "$DIR/data" -l "$DIR/postgres.log" -o "-k $DIR -c listen_addresses=''" >/dev/null; }
pg dropdb -h "$DIR" --if-exists "$DB"
pg createdb -h "$DIR" "$DB"
{ echo 'CREATE DOMAIN datetime AS timestamp;'; cat ../../sql/CreateTables.sql; } |
    pg psql -q -v ON_ERROR_STOP=1 -h "$DIR" -d "$DB"
dotnet build -c Release -o "$DIR/standin" --nologo -v q
nohup dotnet "$DIR/standin/SqlServer.dll" >"$DIR/standin.log" 2>&1 &
for i in $(seq 60); do answers && exit 0; sleep 1; done
echo "the stand-in did not answer; see $DIR/standin.log" >&2
exit 1
