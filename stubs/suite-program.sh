#!/bin/bash
# STAND-IN for the suite's program (CONFIG FILE_PROGRAM, EasyOrganizerSuite.exe: a Windows program that
# cannot be had here). The upgrade package installs it under that name; started, it adds to
# started.log beside it the module version and build of the system database it finds there.
dir=$(cd "$(dirname "$0")" && pwd)
echo "$(date '+%F %T') $(sqlite3 "$dir/EOSSystem.accdb" "SELECT MODULENAME || ' ' || MODULEVERSION || ' build ' || MODULEBUILD FROM [MODULE] WHERE MODULEID = 1;")" >> "$dir/started.log"
