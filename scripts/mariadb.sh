#!/bin/sh
# Installs MariaDB from Debian's package when it is missing, starts it when it is not running,
# creates the database (the first argument, default game) and the game's user, and loads
# src/schema.sql.
set -e
db=${1:-game}
cd "$(dirname "$0")/.."
sudo=; [ "$(id -u)" = 0 ] || sudo=sudo
if ! command -v mysqld_safe >/dev/null; then
    $sudo apt-get update -q >/dev/null
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q mariadb-server >/dev/null
fi
if ! $sudo mariadb-admin ping >/dev/null 2>&1; then
    [ -d /var/lib/mysql/mysql ] || $sudo mariadb-install-db --user=mysql >/dev/null
    $sudo mkdir -p /run/mysqld
    $sudo chown mysql /run/mysqld
    $sudo sh -c 'mysqld_safe --user=mysql --bind-address=127.0.0.1 >/dev/null 2>&1 &'
    for i in $(seq 60); do $sudo mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
$sudo mariadb -e "CREATE DATABASE IF NOT EXISTS $db CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'game'@'127.0.0.1' IDENTIFIED BY 'game';
    GRANT ALL ON $db.* TO 'game'@'127.0.0.1';"
$sudo mariadb "$db" < src/schema.sql
