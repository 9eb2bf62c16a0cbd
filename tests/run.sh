#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono on an X display.
# The runner is copied beside the tests, so Application.StartupPath is the folder that holds the
# program's templates and stand-ins. Device tests mount FUSE file systems, so they run as root.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/ElroTo.Tests -nologo -v q
out=tests/ElroTo.Tests/bin/Debug/net48
cp -r "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* "$out"/
if [ -z "$DISPLAY" ]; then
    Xvfb :98 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    trap "kill $! 2>/dev/null" EXIT
    export DISPLAY=:98
    sleep 1
fi
export MONO_IOMAP=all
mono --debug "$out/xunit.console.exe" "$out/ElroTo.Tests.dll" -noappdomain "$@"
