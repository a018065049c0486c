#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono (and Xvfb where there is no display), one test class
# per process: the add-in is one per process (ExcelAddin.ThisAddin), as in Excel.
# Arguments are handed to the xunit runner (e.g. -class Tests.Host.HostTests runs only that class).
# Last line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build SeldeRia.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null | head -1)
results=build/test-results
rm -rf "$results"; mkdir -p "$results"
if [ $# -gt 0 ]; then
  runs=("$*")
else
  mapfile -t runs < <(python3 - <<'PY'
import glob, re
for f in sorted(glob.glob("tests/**/*.cs", recursive=True)):
    s = open(f, encoding="utf-8-sig").read()
    ns = re.search(r"^namespace\s+([\w.]+)", s, re.M)
    for c in re.findall(r"^\s*public\s+class\s+(\w+Tests)\b", s, re.M):
        print("-class " + ns.group(1) + "." + c)
PY
)
fi
rc=0
i=0
for args in "${runs[@]}"; do
  i=$((i + 1))
  run=(timeout 900 mono "$runner" build/Tests/Tests.dll -noappdomain -parallel none -xml "$results/$i.xml" $args)
  if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then run=(xvfb-run -a "${run[@]}"); fi
  # The tally comes from the results file; a run that wrote none (it hung or crashed mid-way) counts as failed.
  "${run[@]}"
  [ -f "$results/$i.xml" ] || { echo "no result: $args"; rc=1; }
done
passed=0; failed=0
for x in "$results"/*.xml; do
  [ -f "$x" ] || continue
  p=$(grep -o 'passed="[0-9]*"' "$x" | head -1 | grep -o '[0-9]*')
  f=$(grep -o 'failed="[0-9]*"' "$x" | head -1 | grep -o '[0-9]*')
  e=$(grep -o 'errors="[0-9]*"' "$x" | head -1 | grep -o '[0-9]*')
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0} + ${e:-0}))
done
[ "$rc" -eq 0 ] || [ "$failed" -gt 0 ] || failed=1
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
