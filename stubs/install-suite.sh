#!/bin/bash
# STAND-IN for the suite's installer (which cannot be had here). Lays out an installed suite:
#   stubs/install-suite.sh FOLDER VERSION BUILD
# FOLDER/registry   Mono's file registry; run the wizard with MONO_REGISTRY_PATH=FOLDER/registry
#                   (HKLM\SOFTWARE\QuanoLix\Easy Organizer Suite: InstallDirectory, UserDataDirectory)
# FOLDER/program/   the installed program with EOSSystem.accdb at VERSION/BUILD
# FOLDER/userdata/  the user-data folder with EOSUser.accdb
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$1"; dir=$(cd "$1" && pwd); version=$2; build=$3
key="$dir/registry/LocalMachine/software/quanolix/easy organizer suite"
rm -rf "$dir/program" "$dir/userdata"
mkdir -p "$key" "$dir/program" "$dir/userdata"
cat > "$key/values.xml" <<XML
<values>
<value name="InstallDirectory" type="string">$dir/program/</value>
<value name="UserDataDirectory" type="string">$dir/userdata/</value>
</values>
XML
sqlite3 "$dir/program/EOSSystem.accdb" < "$root/data/EOSSystem.sql"
sqlite3 "$dir/program/EOSSystem.accdb" "UPDATE MODULE SET MODULEVERSION = '$version', MODULEBUILD = '$build' WHERE MODULEID = 1;"
sqlite3 "$dir/userdata/EOSUser.accdb" < "$root/data/EOSUser.sql"
echo "export MONO_REGISTRY_PATH=\"$dir/registry\""
