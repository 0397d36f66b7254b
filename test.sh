#!/usr/bin/env bash
# Installs what is missing (Mono from Debian), builds the game, its stand-ins and the tests, and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete
fi
dotnet build Tests/Tests.csproj -nologo -v q -clp:NoSummary
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
# Mono's timer thread now and then crashes the runner at its shutdown, after the results are written: the results decide
results=Tests/bin/results.xml
rm -f "$results"
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" Tests/bin/Debug/net48/Tests.dll -noshadow -parallel none -appdomains denied -xml "$results" \
  || grep -q '<assembly [^>]* failed="0" [^>]*errors="0"' "$results"
