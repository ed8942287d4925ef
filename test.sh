#!/usr/bin/env bash
# Installs what is missing (Mono, libgdiplus, Xvfb), builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
if ! dpkg -s mono-devel libgdiplus xvfb xauth >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libgdiplus xvfb xauth >/dev/null
fi
dotnet build TranslationImportExport.sln -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/net48/TranslationImportExport.Tests.dll | tee /tmp/translation-tests.log
status=${PIPESTATUS[0]}
set -e
awk '/Total:/ { gsub(",", ""); print $3 - $5 - $7 - $9 " passed, " $5 + $7 " failed, " $9 " skipped" }' /tmp/translation-tests.log
exit "$status"
