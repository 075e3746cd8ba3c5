#!/bin/bash
# Builds every part, stand-in and the tests into out/, runs the tests under Mono + Xvfb and
# prints a plain "N passed, N failed" line. Exits non-zero when the build or a test fails, or no test ran.
set -u
cd "$(dirname "$0")"
dotnet build Lifextender.slnx -nologo -v q || exit 1
# The runner runs from out/, so that the program finds its helpers beside itself as it does when started.
cp -n "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.* out/
# The tests run in the runner's process, so its config names the update feed that UpdateTests writes.
grep -q AutoUpdateFeed out/xunit.console.exe.config || sed -i 's#<configuration>#<configuration><appSettings><add key="AutoUpdateFeed" value="/tmp/lifextender-tests-update.xml" /></appSettings>#' out/xunit.console.exe.config
rm -f out/results.xml
export MONO_EVENTLOG_TYPE="local:$PWD/out/eventlog"
# A run that hangs (a window waiting for a click) is stopped and counts as a failure.
timeout -k 30 300 xvfb-run -a mono out/xunit.console.exe out/Lifextender.Tests.dll -parallel none -noappdomain -xml out/results.xml
RC=$?
[ $RC -eq 124 ] || [ $RC -eq 137 ] && { echo "the test run did not end within 5 minutes"; rm -f out/results.xml; }
P=$(grep -o 'passed="[0-9]*"' out/results.xml 2>/dev/null | head -1 | tr -dc 0-9)
F=$(grep -o 'failed="[0-9]*"' out/results.xml 2>/dev/null | head -1 | tr -dc 0-9)
E=$(grep -o 'errors="[0-9]*"' out/results.xml 2>/dev/null | head -1 | tr -dc 0-9)
echo "${P:-0} passed, ${F:-0} failed"
# Judged by the results: under Mono, Windows Forms' X11 driver may throw while the process ends.
[ -n "$P" ] && [ "$P" -gt 0 ] && [ "${F:-1}" -eq 0 ] && [ "${E:-1}" -eq 0 ]
