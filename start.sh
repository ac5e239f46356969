#!/usr/bin/env bash
# Starts the game: the game server stand-in with its sample data on port 8080 (the endpoint in
# 001_GalsaNia/config.xml), then the player stand-in running Bootstrap. Arguments go to the player,
# e.g. ./start.sh --seconds 5. Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/GameServer -v q -nologo >/dev/null
dotnet build stubs/UnityPlayer -v q -nologo >/dev/null
mono stubs/GameServer/bin/Debug/net48/GameServer.exe 8080 &
server=$!
trap 'kill $server' EXIT
sleep 1
mono stubs/UnityPlayer/bin/Debug/net48/UnityPlayer.exe "$@"
