#!/usr/bin/env bash
# Builds pfFolderSize and starts it under Mono; an optional first argument is a folder to scan.
set -e
cd "$(dirname "$0")"
dotnet build src/pfFolderSize/pfFolderSize.csproj -nologo -v q
export MONO_IOMAP=all
exec mono src/pfFolderSize/bin/Debug/net48/pfFolderSize.exe "$@"
