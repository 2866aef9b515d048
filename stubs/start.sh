#!/usr/bin/env bash
# Starts the loyalty API stand-in on 127.0.0.1 and the phone stand-in running the program against it.
# Usage: bash stubs/start.sh [phone data folder]   (then type phone commands; `help` lists them)
set -euo pipefail
cd "$(dirname "$0")/.."
PORT="${API_PORT:-5080}"
ROOT="http://127.0.0.1:$PORT"
DATA="${1:-phone-data}"
dotnet build stubs/Device/Device.csproj -v q -nologo >/dev/null
dotnet build stubs/LoyaltyApi/LoyaltyApi.csproj -v q -nologo >/dev/null
dotnet run --no-build --project stubs/LoyaltyApi -- --urls "$ROOT" > "${API_LOG:-/tmp/loyalty-api.log}" 2>&1 &
API=$!
trap 'kill $API 2>/dev/null' EXIT
until curl -s -o /dev/null "$ROOT/"; do sleep 0.3; done
dotnet run --no-build --project stubs/Device -- --data "$DATA" --set "ServicesRoot=$ROOT"
