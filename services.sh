#!/usr/bin/env bash
# Starts what the MES needs on this machine, each on 127.0.0.1: MariaDB (database mes, user mes/mes,
# db/*.sql loaded in order) and the MQTT broker mosquitto on port 1883. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"

if ! mysqladmin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe >/tmp/mysqld_safe.log 2>&1 &)
  for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -e "CREATE DATABASE IF NOT EXISTS mes CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'mes'@'127.0.0.1' IDENTIFIED BY 'mes'; GRANT ALL ON mes.* TO 'mes'@'127.0.0.1';
  CREATE USER IF NOT EXISTS 'mes'@'localhost' IDENTIFIED BY 'mes'; GRANT ALL ON mes.* TO 'mes'@'localhost';"
for f in db/*.sql; do mysql --default-character-set=utf8mb4 mes < "$f"; done
echo "MariaDB up, db/ loaded"

pgrep -x mosquitto >/dev/null || mosquitto -d
echo "mosquitto up on 127.0.0.1:1883"
