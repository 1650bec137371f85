#!/bin/sh
# STAND-IN for the suite's unzip tool (FILENAME 'Unzip'), which the Unzip page runs from the
# wizard's folder as: unzip.sh ZIPFILE FOLDER. Unpacks ZIPFILE into FOLDER, keeping the files'
# modes (so the package's programs stay runnable); exit code 0 on success.
exec python3 -c '
import os, sys, zipfile
with zipfile.ZipFile(sys.argv[1]) as archive:
	for entry in archive.infolist():
		path = archive.extract(entry, sys.argv[2])
		if entry.external_attr >> 16:
			os.chmod(path, entry.external_attr >> 16 & 0o777)
' "$1" "$2"
