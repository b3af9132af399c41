#!/bin/bash
# Starts the game: MariaDB (scripts/mariadb.sh), the game server stand-in when nothing listens on
# 127.0.0.1:24079 yet, then the example host at scene login, reading commands from standard input.
# The player's log goes to player.log. What this script started is stopped when the example ends.
set -e
cd "$(dirname "$0")/.."
scripts/mariadb.sh
dotnet build -v q --nologo example >/dev/null
dotnet build -v q --nologo stubs/GameServer >/dev/null
listening() { (exec 3<>/dev/tcp/127.0.0.1/24079) 2>/dev/null; }
if ! listening; then
    dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >server.log 2>&1 &
    trap "kill $!" EXIT
    until listening; do sleep 0.2; done
fi
dotnet example/bin/Debug/net10.0/Example.dll 2>>player.log
