#!/usr/bin/env bash
# Builds everything, installs the Podpisuj stand-in where the add-in looks for it in a new HOME, and runs the tests
# with Mono under Xvfb (unless a display is set). Ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
home="$(mktemp -d)"
dotnet build PodpisujWordAddin.sln -c Release -nologo -v q -clp:ErrorsOnly || exit 1
dotnet build stubs/Podpisuj -c Release --no-restore -nologo -v q -clp:ErrorsOnly -p:InstallDir="$home/.local/share/Programs/Podpisuj" || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"

export HOME="$home" PATH="$PWD/stubs/Explorer:$PATH"
unset XDG_DATA_HOME XDG_CONFIG_HOME
if [ -z "${DISPLAY:-}" ]; then
  display=77
  while [ -e "/tmp/.X$display-lock" ]; do display=$((display + 1)); done
  Xvfb ":$display" -screen 0 1280x800x24 >/dev/null 2>&1 &
  xvfb=$!
  export DISPLAY=":$display"
  sleep 2
fi

mono "$runner" tests/PodpisujWordAddin.Tests/bin/Release/net48/PodpisujWordAddin.Tests.dll -noshadow -parallel none -xml "$HOME/results.xml" "$@"
status=$?
[ -n "${xvfb:-}" ] && kill "$xvfb"
python3 - "$HOME/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
except Exception:
    print("0 passed, 1 failed")
PY
rm -rf "$home"
exit $status
