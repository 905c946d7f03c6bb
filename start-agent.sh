#!/usr/bin/env bash
# Builds and starts the tray agent under Xvfb with the stand-ins around it (services.sh).
# Type one JSON request per line; the context url is printed below; Ctrl-D ends the agent.
set -euo pipefail
cd "$(dirname "$0")"
W=$(mktemp -d)
trap 'for p in "${PIDS[@]:-}"; do kill "$p" 2>/dev/null || true; done' EXIT
source ./services.sh
dotnet build 004_LansaBex/LansaBex.csproj -c Release -nologo -v q >&2
OUT=004_LansaBex/bin/Release/net48
echo "$ODATA_URL,$ODATA_THUMBPRINT" > "$OUT/allowed_hosts.txt"
echo "context url: $ODATA_URL/main/  svc: $ODATA_URL/main/files/Files.svc  stand-in folder: $ODATA_ROOT" >&2
mono "$OUT/LansaBex.exe"
