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
# The user's own changes to the shipped catalogue: a brand and a thread added, one of each changed and deleted.
sqlite3 "$dir/userdata/EOSUser.accdb" <<'SQL'
INSERT INTO BRAND VALUES (500001, 1, 'NW Cotton 12', 'Northwind Cotton 12', 201, 301, 403, 'Heavy cotton', 1, 0, 'ADD');
INSERT INTO BRAND VALUES (2, 1, 'NW Rayon 40', 'Northwind Rayon Classic', 202, 303, 403, 'Rayon embroidery, 40 wt', 1, 0, 'CHANGE');
INSERT INTO BRAND VALUES (4, 3, 'Fabrikam Silk 30', 'Fabrikam Silk', 204, 302, 401, 'Filament silk, 30 wt', 1, 1, 'DELETE');
INSERT INTO THREAD VALUES (500001, 500001, 101, '1201', 'Poppy', 230, 40, 50, 0, '230,40,50', 0, 'ADD');
INSERT INTO THREAD VALUES (1002, 1, 104, '1002', 'Forest Green', 30, 110, 50, 0, '30,110,50', 0, 'CHANGE');
INSERT INTO THREAD VALUES (1005, 1, 108, '1005', 'Jet Black', 10, 10, 10, 0, '10,10,10', 1, 'DELETE');
SQL
echo "export MONO_REGISTRY_PATH=\"$dir/registry\""
# The older suite's program files: its program (stubs/suite-program.sh), a library and an image that
# the new version no longer ships.
mkdir -p "$dir/program/Images"
cp "$root/stubs/suite-program.sh" "$dir/program/EasyOrganizerSuite.exe"
echo "library of the older version" > "$dir/program/EOSOld.dll"
cp "$root/data/Images/Logo.jpg" "$dir/program/Images/OldLogo.jpg"
# With a 4th argument "old": the user's data as a suite before 4.0 left it. The user database lacks
# the chart link tables and column of data/EOSUser.sql, and the user-data folder holds two thread
# charts, encrypted by the program's own FileFunctions (needs the built bin/Debug/net48/Upgrade.exe).
if [ "$4" = old ]; then
sqlite3 "$dir/userdata/EOSUser.accdb" "DROP TABLE DESIGNCHARTTHREAD; DROP TABLE DESIGNCHARTCOLUMN; ALTER TABLE DESIGNCHART DROP COLUMN FILEPATH;"
csharp -r:"$root/bin/Debug/net48/Upgrade.exe" > /dev/null <<CS
var files = new QuanoLix.easySuite.IOFunctions.FileFunctions();
files.SaveFile("$dir/userdata/Rose Garden.ptn", "<CHARTS><CHART CHARTNAME='Rose Garden' PATTERNNAME='Roses' DESIGNEDBY='Pat Smith' COMPANY='Pat Stitches' COPYRIGHT='2009' NOTES='Red roses on a trellis' IMAGEFILENAME='' EMBEDDEDIMAGE='' SORT='1' />"
	+ "<THREADS><THREAD THREADTYPEID='1' THREADID='1001' MATCHTHREADTYPEID='2' MATCHTHREADID='2001' /><THREAD THREADTYPEID='1' THREADID='1002' MATCHTHREADTYPEID='3' MATCHTHREADID='3004' /><THREAD THREADTYPEID='1' THREADID='1004' MATCHTHREADTYPEID='' MATCHTHREADID='' /></THREADS>"
	+ "<COLUMNS><COLUMN COLUMNID='1' COLUMNMAPPINGNAME='THREADTYPEDISPLAYNAME' COLUMNNAME='Brand' COLUMNWIDTH='120' COLUMNALIGNMENT='Left' /><COLUMN COLUMNID='2' COLUMNMAPPINGNAME='THREADNAME' COLUMNNAME='Thread #' COLUMNWIDTH='70' COLUMNALIGNMENT='Left' /></COLUMNS></CHARTS>", true);
files.SaveFile("$dir/userdata/Tulips.ptn", "<CHARTS><CHART CHARTNAME='Tulips' PATTERNNAME='Spring Tulips' DESIGNEDBY='Pat Smith' COMPANY='Pat Stitches' COPYRIGHT='2010' NOTES='Tulip border' IMAGEFILENAME='' EMBEDDEDIMAGE='' SORT='2' />"
	+ "<THREADS><THREAD THREADTYPEID='2' THREADID='2002' MATCHTHREADTYPEID='1' MATCHTHREADID='1001' /><THREAD THREADTYPEID='2' THREADID='2004' MATCHTHREADTYPEID='4' MATCHTHREADID='4002' /></THREADS>"
	+ "<COLUMNS><COLUMN COLUMNID='1' COLUMNMAPPINGNAME='THREADTYPEDISPLAYNAME' COLUMNNAME='Brand' COLUMNWIDTH='120' COLUMNALIGNMENT='Left' /><COLUMN COLUMNID='2' COLUMNMAPPINGNAME='THREADCOLOR' COLUMNNAME='Color' COLUMNWIDTH='110' COLUMNALIGNMENT='Left' /></COLUMNS></CHARTS>", true);
CS
fi
