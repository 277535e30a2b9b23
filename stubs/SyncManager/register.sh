#!/usr/bin/env bash
# Stand-in for the device sync manager's own setup (it is a host program that can't be had here):
# registers, in Mono's registry under $MONO_REGISTRY_PATH, the two values that the installer class
# reads: the sync manager's folder (InstalledDir) and its application manager (CEAPPMGR.EXE, the
# stand-in beside this script).
# Usage: MONO_REGISTRY_PATH=<registry folder> register.sh <sync manager folder>
set -eu
: "${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH}"
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
folder=$(cd "$1" && pwd)

value() { # key (as Mono stores it), value name, string
  mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/$1"
  printf '<values>\n<value name="%s"\ntype="string">%s</value>\n</values>\n' "$2" "$3" \
    > "$MONO_REGISTRY_PATH/LocalMachine/$1/values.xml"
}

value "software/microsoft/windows ce services" InstalledDir "$folder"
value "software/microsoft/windows/currentversion/app paths/ceappmgr.exe" "" "$here/CEAPPMGR.EXE"
echo "sync manager registered: $folder"
