#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1 and the player (the engine stand-in), which reads the
# player's commands from standard input. Settings: GAME_SERVER_PORT, GAME_DATA_DIR, GAME_DEBUG_BUILD.
set -euo pipefail
cd "$(dirname "$0")/.."
port=${GAME_SERVER_PORT:-5080}
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet build stubs/Player/Player.csproj -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
export GAME_HOST_OVERRIDE=${GAME_HOST_OVERRIDE:-http://127.0.0.1:$port}
export GAME_DATA_DIR=${GAME_DATA_DIR:-$PWD/data}
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
