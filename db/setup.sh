#!/usr/bin/env bash
# Makes sure PostgreSQL runs on localhost:5432 with the role and database user19.
# The schema and seed rows are loaded only into a database created here, so data is never wiped.
set -e
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
if [ -z "$(pg_lsclusters -h)" ]; then
    pg_createcluster "$(ls /usr/lib/postgresql | sort -V | tail -n 1)" main
fi
read -r version cluster port status _ < <(pg_lsclusters -h | awk '$3 == 5432')
[ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
as_postgres() { runuser -u postgres -- psql -p 5432 -v ON_ERROR_STOP=1 -qtA "$@"; }
if [ -z "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'user19'")" ]; then
    as_postgres -c "CREATE ROLE user19 LOGIN PASSWORD 'user19'"
fi
if [ -z "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'user19'")" ]; then
    as_postgres -c "CREATE DATABASE user19 OWNER user19"
    PGPASSWORD=user19 psql -h localhost -p 5432 -U user19 -d user19 -v ON_ERROR_STOP=1 -q -f schema.sql
fi
