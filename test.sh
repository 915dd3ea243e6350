#!/usr/bin/env bash
# The test command: installs what is missing, builds everything, runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
missing=()
dpkg -s mono-complete >/dev/null 2>&1 || missing+=(mono-complete)
command -v xvfb-run >/dev/null 2>&1 || missing+=(xvfb)
command -v xauth >/dev/null 2>&1 || missing+=(xauth)
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi
dotnet build tests/Tests.csproj -nologo -v q
out=tests/bin/Debug/net48
status=0
xvfb-run -a mono "$out/runner/xunit.console.exe" "$out/Tests.dll" -noshadow -xml TestResults.xml || status=$?
summary=$(grep -o '<assembly [^>]*' TestResults.xml || true)
passed=$(echo "$summary" | grep -oE ' passed="[0-9]+"' | grep -oE '[0-9]+' || echo 0)
failed=$(echo "$summary" | grep -oE ' failed="[0-9]+"' | grep -oE '[0-9]+' || echo 0)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
