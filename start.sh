#!/usr/bin/env bash
# Starts the program: builds what is missing, starts the report server stand-in on 127.0.0.1 (a free port),
# points the add-in's server setting at it and starts the Excel host example, which loads the add-in.
# The server stops when the host exits. Everything of a run is kept in build/run/ (add-in settings and data
# under config/, the reports and templates the server stand-in keeps under server/).
set -euo pipefail
cd "$(dirname "$0")"
[ -f build/ExcelHost/ExcelHost.exe ] || dotnet build example/ExcelHost/ExcelHost.csproj -nologo -v q
[ -f build/TalsarixServer/TalsarixServer.exe ] || dotnet build stubs/TalsarixServer/TalsarixServer.csproj -nologo -v q
run=$PWD/build/run
mkdir -p "$run/config" "$run/server"
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mono build/TalsarixServer/TalsarixServer.exe "$port" build/TalsarixServer/data "$run/server" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# The add-in reads its server address from AddinSettings.xml in <ApplicationData>/SeldeRia (AddinSettings.ReadServInfo);
# under Mono ApplicationData is $XDG_CONFIG_HOME.
export XDG_CONFIG_HOME=$run/config MONO_IOMAP=all
# The browser the add-in starts by name (IExplore.exe) is a stand-in on PATH (stubs/Browser).
export PATH=$PWD/stubs/Browser:$PATH
# The add-in picks its ribbon and strings by the UI culture; with no locale set (C/POSIX) Mono has none: use English.
case "${LC_ALL:-${LANG:-C}}" in C|C.*|POSIX) export LANG=en_US.UTF-8; unset LC_ALL ;; esac
python3 - "$run/config/SeldeRia/AddinSettings.xml" "http://127.0.0.1:$port" <<'EOF'
import os, sys, xml.etree.ElementTree as ET
path, url = sys.argv[1], sys.argv[2]
root = ET.parse(path).getroot() if os.path.exists(path) else ET.Element("AddinSettings")
for key in ("ServerUrl", "ServerList"):
    entry = root.find("Entry[@key='%s']" % key)
    if entry is None:
        entry = ET.SubElement(root, "Entry", key=key)
    entry.set("value", url)
os.makedirs(os.path.dirname(path), exist_ok=True)
ET.ElementTree(root).write(path, encoding="utf-8", xml_declaration=True)
EOF
host=(mono build/ExcelHost/ExcelHost.exe)
if [ -z "${DISPLAY:-}" ]; then host=(xvfb-run -a "${host[@]}"); fi
"${host[@]}"
