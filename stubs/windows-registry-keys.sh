#!/usr/bin/env bash
# Stand-in for the keys that Windows ships with: creates them in Mono's registry, which stands in for
# the Windows registry here and starts empty. The editors read these keys and expect them to exist:
#   HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell
#   HKCR\Directory\Background\shell
# Mono keeps HKLM and HKCR under $MONO_REGISTRY_PATH (default /etc/mono/registry), one folder a key,
# with the key names in lower case.
set -eu
registry="${MONO_REGISTRY_PATH:-/etc/mono/registry}"
mkdir -p "$registry/LocalMachine/software/microsoft/windows/currentversion/explorer/commandstore/shell" \
         "$registry/ClassesRoot/directory/background/shell"
