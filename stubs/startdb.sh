#!/usr/bin/env bash
# Starts the database stand-in for the report service: Debian's PostgreSQL on this machine (installed where
# missing), a role and a database "intex" (password intex), loaded with intexdb.sql. Safe to run twice.
set -eu
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main >/dev/null
pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start
as_postgres() { su postgres -c "$*"; }
as_postgres "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'intex'\"" | grep -q 1 ||
  as_postgres "psql -qc \"CREATE ROLE intex LOGIN PASSWORD 'intex'\""
as_postgres "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'intex'\"" | grep -q 1 ||
  as_postgres "createdb -O intex intex"
PGPASSWORD=intex PGOPTIONS="-c client_min_messages=warning" psql -q -h localhost -U intex -d intex -v ON_ERROR_STOP=1 -f intexdb.sql
