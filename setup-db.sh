#!/usr/bin/env bash
# Installs Debian's mariadb-server where it is missing (it serves as the MySQL server), starts it,
# lets root in over TCP with the empty password, creates sr23 and applies the EF migrations.
# It can run again.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -uroot -e "ALTER USER root@localhost IDENTIFIED VIA mysql_native_password USING PASSWORD('') OR unix_socket;
  CREATE DATABASE IF NOT EXISTS sr23;"
dotnet tool restore
dotnet ef database update --project lansalio/src
