#!/bin/bash
# Builds every part, stand-in and the tests into out/, runs the tests under Mono + Xvfb and
# prints a plain "N passed, N failed" line. Exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
dotnet build Lifextender.slnx -nologo -v q || exit 1
# The runner runs from out/, so that the program finds its helpers beside itself as it does when started.
cp -n "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.* out/
export MONO_EVENTLOG_TYPE="local:$PWD/out/eventlog"
xvfb-run -a mono out/xunit.console.exe out/Lifextender.Tests.dll -parallel none -xml out/results.xml
rc=$?
P=$(grep -o 'passed="[0-9]*"' out/results.xml 2>/dev/null | head -1 | tr -dc 0-9)
F=$(grep -o 'failed="[0-9]*"' out/results.xml 2>/dev/null | head -1 | tr -dc 0-9)
echo "${P:-0} passed, ${F:-0} failed"
[ -n "$P" ] || exit 1
exit $rc
