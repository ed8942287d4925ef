#!/usr/bin/env bash
# Builds, starts the SQL Server stand-in on 127.0.0.1:14330 (database translations.db, made from
# stubs/SqlServer/schema.sql when absent) and opens the tool's window; Xvfb stands in for a display
# when there is none.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TranslationImportExport.sln -nologo -v q
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 14330 translations.db &
server=$!
trap 'kill $server' EXIT
sleep 2
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/TranslationImportExport.exe
else
    xvfb-run -a mono src/bin/Debug/net48/TranslationImportExport.exe
fi
