#!/bin/sh
# STAND-IN for the suite's unzip tool (FILENAME 'Unzip'), which the Unzip page runs from the
# wizard's folder as: unzip.sh ZIPFILE FOLDER. Unpacks ZIPFILE into FOLDER; exit code 0 on success.
exec python3 -m zipfile -e "$1" "$2"
