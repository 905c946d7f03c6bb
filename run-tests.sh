#!/usr/bin/env bash
# Builds everything and runs all tests with the services they need; prints "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
W=$(mktemp -d)
trap 'for p in "${PIDS[@]:-}"; do kill "$p" 2>/dev/null || true; done' EXIT
source ./services.sh
dotnet build EnterpriseApplications.sln -c Release -nologo -v q
set +e
dotnet test EnterpriseApplications.sln -c Release --no-build -m:1 --blame-hang-timeout 5m \
  --logger trx --results-directory "$W/tr"
rc=$?
set -e
p=0; f=0
for t in "$W"/tr/*.trx; do
  [ -e "$t" ] || continue
  c=$(grep -o '<Counters [^>]*>' "$t" || true)
  p=$((p + $(sed -n 's/.* passed="\([0-9]*\)".*/\1/p' <<<"$c" | head -1 | grep . || echo 0)))
  f=$((f + $(sed -n 's/.* failed="\([0-9]*\)".*/\1/p' <<<"$c" | head -1 | grep . || echo 0)))
done
echo "$p passed, $f failed"
[ "$p" -gt 0 ] || rc=1
exit $rc
