#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono on an X display.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/ElroTo.Tests -nologo -v q
if [ -z "$DISPLAY" ]; then
    Xvfb :98 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    trap "kill $! 2>/dev/null" EXIT
    export DISPLAY=:98
    sleep 1
fi
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/ElroTo.Tests/bin/Debug/net48/ElroTo.Tests.dll "$@"
