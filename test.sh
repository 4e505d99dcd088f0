#!/usr/bin/env bash
# Builds everything and runs every test under Mono (under Xvfb when there is no display);
# ends with "N passed, N failed".
set -u
cd "$(dirname "$0")"
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a -s "-screen 0 1280x800x24" "$0" "$@"
fi
dotnet build tests/pfFolderSize.Tests/pfFolderSize.Tests.csproj -nologo -v q || exit 1
export MONO_IOMAP=all
rm -f TestResults.xml
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$runner" tests/pfFolderSize.Tests/bin/Debug/net48/pfFolderSize.Tests.dll -parallel none -noshadow -xml TestResults.xml "$@"
rc=$?
total=$(grep -o 'total="[0-9]*"' TestResults.xml 2>/dev/null | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' TestResults.xml 2>/dev/null | head -1 | grep -o '[0-9]*')
passed=$(grep -o 'passed="[0-9]*"' TestResults.xml 2>/dev/null | head -1 | grep -o '[0-9]*')
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$rc" -eq 0 ] && [ "${total:-0}" -gt 0 ]
