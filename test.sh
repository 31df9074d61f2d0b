#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL, creates the Lanmenex database from db/, builds,
# starts the CREDITMAX web service stand-in and runs the tests. Run as root.
set -euo pipefail
cd "$(dirname "$0")"

packages="mono-devel libmono-system-data-linq4.0-cil libmono-system-web-services4.0-cil postgresql-15"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

# `status` trusts any live process with the stale pid file's PID; `start` checks that it is postgres (2: already running).
pg_ctlcluster 15 main start || [ $? -eq 2 ]
for _ in $(seq 60); do pg_isready -q && break; sleep 0.5; done
runuser -u postgres -- psql -q <<'SQL'
SELECT 'CREATE ROLE creditmax LOGIN PASSWORD ''creditmax''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'creditmax')\gexec
DROP DATABASE IF EXISTS "Lanmenex";
CREATE DATABASE "Lanmenex" OWNER creditmax ENCODING 'UTF8' TEMPLATE template0;
SQL
PGPASSWORD=creditmax psql -q -h 127.0.0.1 -U creditmax -d Lanmenex -v ON_ERROR_STOP=1 -f db/Lanmenex.sql -f db/Sample.sql

for project in tests/Tests.csproj example/Example.csproj stubs/CreditMaxService/CreditMaxService.csproj; do
    dotnet build -nologo -v q "$project"
done

mono stubs/CreditMaxService/bin/Debug/net48/CreditMaxService.exe &
service=$!
trap 'kill $service' EXIT
for _ in $(seq 100); do
    (exec 3<>/dev/tcp/127.0.0.1/7047) 2>/dev/null && break
    sleep 0.2
done

mono tests/bin/Debug/net48/Tests.exe
