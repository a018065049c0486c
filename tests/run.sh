#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono (and Xvfb where there is no display).
# Last line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build SeldeRia.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null | head -1)
out=build/test-results.xml
rm -f "$out"
run=(timeout 2400 mono "$runner" build/Tests/Tests.dll -noappdomain -parallel none -xml "$out" "$@")
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then run=(xvfb-run -a "${run[@]}"); fi
"${run[@]}"
rc=$?
if [ -f "$out" ]; then
  passed=$(grep -o 'passed="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
  failed=$(grep -o 'failed="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
  errors=$(grep -o 'errors="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
  failed=$((failed + ${errors:-0}))
else
  passed=0; failed=1
fi
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
