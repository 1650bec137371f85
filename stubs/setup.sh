#!/bin/sh
# STAND-IN for the package's setup program (setup.exe, the Windows Installer, which cannot be had
# here). The build puts it beside Upgrade.exe as setup.exe, and the Run Setup page runs it from there;
# run, it adds to setup.log beside it a line with the arguments it was given.
echo "$(date '+%F %T') setup.exe $*" >> "$(dirname "$0")/setup.log"
