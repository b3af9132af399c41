#!/bin/sh
# Builds everything and runs the tests against MariaDB's database game_test.
set -e
cd "$(dirname "$0")/.."
scripts/mariadb.sh game_test
dotnet test Game.slnx
