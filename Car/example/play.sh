#!/usr/bin/env bash
# The one start command: builds, starts the game server stand-in on 127.0.0.1:8085, plays typed commands from stdin.
set -e
cd "$(dirname "$0")/../.."
dotnet build -nologo -v q stubs/GameServer/GameServer.csproj >&2
dotnet build -nologo -v q Car/example/Host.csproj >&2
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8085 >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q listening "$log"; do
    kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
    sleep 0.1
done
export GAME_SERVER=http://127.0.0.1:8085 PLAYER_ID=${PLAYER_ID-1234} PLAYER_NAME=${PLAYER_NAME-Player}
dotnet Car/example/bin/Debug/net10.0/Host.dll
