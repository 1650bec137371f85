-- EOSSystem: SQLite stand-in for the Access system database (EOSSystem.accdb).
-- Tables and columns are those read by UpgradeDAO (GetSystemDataTable)
-- and SystemDAO (easySuiteSQLDAO_Handler.GetSystemDataTable).
-- Types: ids/numbers INTEGER, Access Yes/No BIT (0/1, read back as System.Boolean),
-- dates TEXT, memo TEXT. Shipped ids stay below 500000 (user-added rows use ids above 500000).
-- Numeric columns are never NULL: the User* save scripts write them unquoted, so NULL would
-- produce invalid SQL.

CREATE TABLE CONFIG (
    KEYID    INTEGER PRIMARY KEY,
    MODULEID INTEGER,
    KEYNAME  TEXT,
    KEYVALUE TEXT
);

CREATE TABLE MODULEPACK (
    MODULEPACKID              INTEGER PRIMARY KEY,
    MODULEPACKNAME            TEXT,
    MODULEPACKSHORTCUT        TEXT,
    MODULEPACKIMAGEINDEXVALUE INTEGER,
    MODULEPACKISACTIVE        BIT
);

-- UpgradeDAO Modules reads FROM [MODULE] without MODULEPACKID; SystemDAO Modules also reads MODULEPACKID.
CREATE TABLE [MODULE] (
    MODULEID              INTEGER PRIMARY KEY,
    MODULEPACKID          INTEGER,
    MODULENAME            TEXT,
    MODULEDESCRIPTION     TEXT,
    MODULEIMAGEINDEXVALUE INTEGER,
    MODULESHORTCUT        TEXT,
    MODULECOMPONENTNAME   TEXT,
    MODULESEQUENCE        INTEGER,
    MODULETRIALFILENAME   TEXT,
    MODULEVERSION         TEXT,
    MODULEBUILD           TEXT,
    MODULEISINCLUDED      BIT,
    MODULEISACTIVE        BIT
);

-- SystemDAO BundlePacks reads the first five columns and ISACTIVE; UpgradeDAO BundlePacks reads all twelve.
CREATE TABLE BUNDLEPACK (
    BUNDLEPACKID                                    INTEGER PRIMARY KEY,
    BUNDLEPACKNAME                                  TEXT,
    BUNDLEPACKSHORTCUT                              TEXT,
    BUNDLEPACKIMAGEINDEXVALUE                       INTEGER,
    BUNDLEPACKISINCLUDED                            BIT,
    BUNDLEPACKISACTIVE                              BIT,
    BUNDLEPACKLICENSEFORMAT_STANDARD                TEXT,
    BUNDLEPACKLICENSEFORMAT_EDITIONUPGRADE          TEXT,
    BUNDLEPACKLICENSEFORMAT_PRO                     TEXT,
    BUNDLEPACKCONFIRMATIONCODEFORMAT_STANDARD       TEXT,
    BUNDLEPACKCONFIRMATIONCODEFORMAT_EDITIONUPGRADE TEXT,
    BUNDLEPACKCONFIRMATIONCODEFORMAT_PRO            TEXT
);

-- Key and confirmation-code formats (patterns only, X = letter or digit).
CREATE TABLE ACTIVATIONKEYFORMAT (
    ACTIVATIONKEYFORMATID               INTEGER PRIMARY KEY,
    ACTIVATIONKEYFORMATPACKTYPEID       INTEGER,
    ACTIVATIONKEYFORMATPACKID           INTEGER,
    ACTIVATIONKEYFORMATKEYTYPEID        INTEGER,
    ACTIVATIONKEYFORMATACTIVATIONKEY    TEXT,
    ACTIVATIONKEYFORMATCONFIRMATIONCODE TEXT
);

CREATE TABLE FILENAME (
    FILENAMEID INTEGER PRIMARY KEY,
    NAME       TEXT,
    VALUE      TEXT
);

CREATE TABLE WEBSITEURL (
    WEBSITEURLID    INTEGER PRIMARY KEY,
    WEBSITEURLNAME  TEXT,
    WEBSITEURLVALUE TEXT
);

-- Looked up by name: COLORFAMILY, THREADTYPE, THREADWEIGHT, THREADSPOOL.
CREATE TABLE CATEGORY (
    CATEGORYID          INTEGER PRIMARY KEY,
    CATEGORYNAME        TEXT,
    CATEGORYDESCRIPTION TEXT,
    CATEGORYPARENTID    INTEGER,
    CATEGORYISDELETED   BIT
);

CREATE TABLE MODULECATEGORY (
    MODULECATEGORYMODULEID   INTEGER,
    MODULECATEGORYCATEGORYID INTEGER
);

CREATE TABLE CATEGORYITEM (
    CATEGORYITEMID            INTEGER PRIMARY KEY,
    CATEGORYITEMCATEGORYID    INTEGER,
    CATEGORYITEMNAME          TEXT,
    CATEGORYITEMDESCRIPTION   TEXT,
    CATEGORYITEMPARENTID      INTEGER,
    CATEGORYITEMLASTUPDATED   TEXT,
    CATEGORYITEMIMAGEFILENAME TEXT,
    CATEGORYITEMEMBEDDEDIMAGE TEXT,
    CATEGORYITEMISDELETED     BIT
);

CREATE TABLE MANUFACTURER (
    MANUFACTURERID          INTEGER PRIMARY KEY,
    MANUFACTURERNAME        TEXT,
    MANUFACTURERWEBSITEURL  TEXT,
    MANUFACTURERDESCRIPTION TEXT,
    MANUFACTURERISDELETED   BIT
);

-- BRANDTYPEID/WEIGHTID/SPOOLID point at CATEGORYITEM rows of THREADTYPE/THREADWEIGHT/THREADSPOOL
-- (Brands.cs inner-joins all three and MANUFACTURER).
CREATE TABLE BRAND (
    BRANDID             INTEGER PRIMARY KEY,
    BRANDMANUFACTURERID INTEGER,
    BRANDNAME           TEXT,
    BRANDDISPLAYNAME    TEXT,
    BRANDTYPEID         INTEGER,
    BRANDWEIGHTID       INTEGER,
    BRANDSPOOLID        INTEGER,
    BRANDDESCRIPTION    TEXT,
    BRANDISINCLUDED     BIT,
    BRANDISDELETED      BIT
);

-- THREADNAME = colour number, THREADCOLOR = colour name, COLORFAMILYID -> CATEGORYITEM (COLORFAMILY),
-- THREADSWATCH = "r,g,b" or "r,g,b/r,g,b/..." for variegated threads.
CREATE TABLE THREAD (
    THREADID      INTEGER PRIMARY KEY,
    THREADBRANDID INTEGER,
    COLORFAMILYID INTEGER,
    THREADNAME    TEXT,
    THREADCOLOR   TEXT,
    RED           INTEGER,
    GREEN         INTEGER,
    BLUE          INTEGER,
    ISVARIEGATED  BIT,
    THREADSWATCH  TEXT
);

CREATE TABLE CHARTTYPE (
    CHARTTYPEID          INTEGER PRIMARY KEY,
    CHARTTYPENAME        TEXT,
    CHARTTYPEDESCRIPTION TEXT
);

-- Default chart columns per chart type; COLUMNMAPPINGNAME is a field of the chart's thread table.
CREATE TABLE [COLUMN] (
    COLUMNID          INTEGER PRIMARY KEY,
    COLUMNCHARTTYPEID INTEGER,
    COLUMNMAPPINGNAME TEXT,
    COLUMNNAME        TEXT,
    COLUMNWIDTH       INTEGER,
    COLUMNALIGNMENT   TEXT
);

---------------------------------------------------------------------------------------------------
-- Rows
---------------------------------------------------------------------------------------------------

-- One row per Config_System FIELD_* constant (read with Configs.Find(KEYNAME)), and the product
-- codes UpgradeManager.GetProductCode reads (PRODUCTCODE_1 the installed program's, _2 the previous installation's).
INSERT INTO CONFIG (KEYID, MODULEID, KEYNAME, KEYVALUE) VALUES
    ( 1, 1, 'COMPANYNAME',                  'QuanoLix'),
    ( 2, 1, 'PROGRAMNAME',                  'Easy Organizer Suite'),
    ( 3, 1, 'COPYRIGHT',                    'Copyright (C) QuanoLix. All rights reserved.'),
    ( 4, 1, 'WARNING',                      'This program is protected by copyright law and international treaties.'),
    ( 5, 1, 'PHONE_CUSTOMERSERVICE',        '555-0100'),
    ( 6, 1, 'TRIALPERIODDAYS',              '30'),
    ( 7, 1, 'CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_BRONZE', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    ( 8, 1, 'CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_SILVER', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    ( 9, 1, 'CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_GOLD',   'XXXXX-XXXXX-XXXXX-XXXXX'),
    (10, 1, 'DIRECTORY_TRIALFILE',          'Trial/'),
    (11, 1, 'EMAIL_ACTIVATION',             'activation@support.example'),
    (12, 1, 'EMAIL_CUSTOMERSERVICE',        'customerservice@support.example'),
    (13, 1, 'EMAIL_SALES',                  'sales@support.example'),
    (14, 1, 'EMAIL_SMTPSERVER',             '127.0.0.1:2525'),
    (15, 1, 'EMAIL_SUPPORT',                'support@support.example'),
    (16, 1, 'EMAIL_UNKNOWN',                'unknown@support.example'),
    (17, 1, 'EXTENSION_IMAGEFILES',         '*.jpg'),
    (18, 1, 'FILE_PROGRAM',                 'EasyOrganizerSuite.exe'),
    (19, 1, 'FILE_HELP',                    'EasyOrganizerSuite.chm'),
    (20, 1, 'FILE_ERRORLOG',                'ErrorLog.txt'),
    (21, 1, 'FILE_REPAIRERRORLOG',          'RepairErrorLog.txt'),
    (22, 1, 'FILE_UPDATECONFIG',            'UpdateConfig.xml'),
    (23, 1, 'FILE_UPDATEERRORLOG',          'UpdateErrorLog.txt'),
    (24, 1, 'FILE_UPGRADECONFIG',           'UpgradeConfig.xml'),
    (25, 1, 'FILE_UPGRADEERRORLOG',         'UpgradeErrorLog.txt'),
    (26, 1, 'FILE_USERLICENSE',             'UserLicense.eth'),
    (27, 1, 'LICENSEFORMAT_BRONZE',         'XXXXX-XXXXX-XXXXX-XXXXX'),
    (28, 1, 'LICENSEFORMAT_SILVER',         'XXXXX-XXXXX-XXXXX-XXXXX'),
    (29, 1, 'LICENSEFORMAT_GOLD',           'XXXXX-XXXXX-XXXXX-XXXXX'),
    (30, 1, 'WEBSITE_ACTIVATE',             'http://127.0.0.1:8766/activate'),
    (31, 1, 'WEBSITE_CHECKFORUPDATES',      'http://127.0.0.1:8765/latestversion.txt'),
    (32, 1, 'WEBSITE_DATACOLLECTIONPOLICY', 'http://127.0.0.1:8765/datacollectionpolicy'),
    (33, 1, 'WEBSITE_DOWNLOADUPDATE',       'http://127.0.0.1:8765/upgrade.zip'),
    (34, 1, 'WEBSITE_HOME',                 'http://127.0.0.1:8765/'),
    (35, 1, 'WEBSITE_PURCHASE',             'http://127.0.0.1:8765/purchase'),
    (36, 1, 'WEBSITE_PURCHASEEDITIONUPGRADE',   'http://127.0.0.1:8765/purchaseeditionupgrade'),
    (37, 1, 'WEBSITE_PURCHASESERVICEAGREEMENT', 'http://127.0.0.1:8765/purchaseserviceagreement'),
    (38, 1, 'WEBSITE_REGISTER',             'http://127.0.0.1:8765/register'),
    (39, 1, 'WEBSITE_UPDATES',              'http://127.0.0.1:8765/updates'),
    (40, 1, 'PRODUCTCODE_1',                '{615BFDB4-18F6-4F0D-9057-3FF1235E60A4}'),
    (41, 1, 'PRODUCTCODE_2',                '{F4687A38-B316-49A5-B0D5-8A0DCE01631C}');

INSERT INTO MODULEPACK (MODULEPACKID, MODULEPACKNAME, MODULEPACKSHORTCUT, MODULEPACKIMAGEINDEXVALUE, MODULEPACKISACTIVE) VALUES
    (1, 'Organizer Pack', 'CtrlO', 0, 1),
    (2, 'Chart Pack',     'CtrlP', 1, 1);

-- Module 1 is the suite; 4.0 build 200 is the version this upgrade package brings.
INSERT INTO [MODULE] (MODULEID, MODULEPACKID, MODULENAME, MODULEDESCRIPTION, MODULEIMAGEINDEXVALUE, MODULESHORTCUT,
                      MODULECOMPONENTNAME, MODULESEQUENCE, MODULETRIALFILENAME, MODULEVERSION, MODULEBUILD,
                      MODULEISINCLUDED, MODULEISACTIVE) VALUES
    (1, 1, 'Easy Organizer Suite',   'Organizes threads, inventories, favorites and thread charts.', 0, 'CtrlE',
        'EasyOrganizerSuite',   1, 'EOSTrial.dat', '4.0', '200', 1, 1),
    (2, 1, 'Thread Organizer',       'Thread inventories, favorites and colour matching.',          1, 'CtrlT',
        'ThreadOrganizer',      2, 'EOTTrial.dat', '4.0', '200', 1, 1),
    (3, 2, 'Design Chart Organizer', 'Thread charts for embroidery designs.',                       2, 'CtrlD',
        'DesignChartOrganizer', 3, 'EODTrial.dat', '4.0', '200', 1, 1);

INSERT INTO BUNDLEPACK VALUES
    (1, 'Easy Organizer Suite Bundle', 'CtrlB', 0, 1, 1,
        'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX',
        'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (2, 'Thread Chart Bundle',         'CtrlH', 1, 1, 1,
        'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX',
        'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX');

-- PACKTYPEID: 1 module, 2 module pack, 3 bundle pack.
-- KEYTYPEID: 1 standard, 2 edition upgrade, 3 pro, 4 service agreement.
INSERT INTO ACTIVATIONKEYFORMAT VALUES
    (1, 1, 1, 1, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (2, 1, 1, 2, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (3, 1, 1, 3, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (4, 1, 1, 4, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (5, 2, 1, 1, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX'),
    (6, 3, 1, 1, 'XXXXX-XXXXX-XXXXX-XXXXX', 'XXXXX-XXXXX-XXXXX-XXXXX');

-- 'Unzip' is the unzip tool stand-in script.
INSERT INTO FILENAME (FILENAMEID, NAME, VALUE) VALUES
    (1, 'Upgrade',        'Upgrade.exe'),
    (2, 'Unzip',          'unzip.sh'),
    (3, 'Program',        'EasyOrganizerSuite.exe'),
    (4, 'Help',           'EasyOrganizerSuite.chm'),
    (5, 'SystemDatabase', 'EOSSystem.accdb'),
    (6, 'UserDatabase',   'EOSUser.accdb'),
    (7, 'UpgradeErrorLog','UpgradeErrorLog.txt');

INSERT INTO WEBSITEURL (WEBSITEURLID, WEBSITEURLNAME, WEBSITEURLVALUE) VALUES
    ( 1, 'Home',                     'http://127.0.0.1:8765/'),
    ( 2, 'CheckForUpdates',          'http://127.0.0.1:8765/latestversion.txt'),
    ( 3, 'DownloadUpgrade',          'http://127.0.0.1:8765/upgrade.zip'),
    ( 4, 'Activate',                 'http://127.0.0.1:8766/activate'),
    ( 5, 'Purchase',                 'http://127.0.0.1:8765/purchase'),
    ( 6, 'PurchaseEditionUpgrade',   'http://127.0.0.1:8765/purchaseeditionupgrade'),
    ( 7, 'PurchaseServiceAgreement', 'http://127.0.0.1:8765/purchaseserviceagreement'),
    ( 8, 'Register',                 'http://127.0.0.1:8765/register'),
    ( 9, 'Updates',                  'http://127.0.0.1:8765/updates'),
    (10, 'DataCollectionPolicy',     'http://127.0.0.1:8765/datacollectionpolicy');

INSERT INTO CATEGORY (CATEGORYID, CATEGORYNAME, CATEGORYDESCRIPTION, CATEGORYPARENTID, CATEGORYISDELETED) VALUES
    (1, 'COLORFAMILY',  'Colour family of a thread', 0, 0),
    (2, 'THREADTYPE',   'Fibre type of a brand',     0, 0),
    (3, 'THREADWEIGHT', 'Weight of a brand',         0, 0),
    (4, 'THREADSPOOL',  'Spool type of a brand',     0, 0);

INSERT INTO MODULECATEGORY (MODULECATEGORYMODULEID, MODULECATEGORYCATEGORYID) VALUES
    (1, 1), (1, 2), (1, 3), (1, 4),
    (2, 1), (2, 2), (2, 3), (2, 4),
    (3, 1);

INSERT INTO CATEGORYITEM (CATEGORYITEMID, CATEGORYITEMCATEGORYID, CATEGORYITEMNAME, CATEGORYITEMDESCRIPTION,
                          CATEGORYITEMPARENTID, CATEGORYITEMLASTUPDATED, CATEGORYITEMIMAGEFILENAME,
                          CATEGORYITEMEMBEDDEDIMAGE, CATEGORYITEMISDELETED) VALUES
    (101, 1, 'Red',       'Reds',             0, '2010-01-01 00:00:00', '', '', 0),
    (102, 1, 'Orange',    'Oranges',          0, '2010-01-01 00:00:00', '', '', 0),
    (103, 1, 'Yellow',    'Yellows',          0, '2010-01-01 00:00:00', '', '', 0),
    (104, 1, 'Green',     'Greens',           0, '2010-01-01 00:00:00', '', '', 0),
    (105, 1, 'Blue',      'Blues',            0, '2010-01-01 00:00:00', '', '', 0),
    (106, 1, 'Purple',    'Purples',          0, '2010-01-01 00:00:00', '', '', 0),
    (107, 1, 'Brown',     'Browns',           0, '2010-01-01 00:00:00', '', '', 0),
    (108, 1, 'Black',     'Blacks and greys', 0, '2010-01-01 00:00:00', '', '', 0),
    (109, 1, 'White',     'Whites',           0, '2010-01-01 00:00:00', '', '', 0),
    (110, 1, 'Pink',      'Pinks',            0, '2010-01-01 00:00:00', '', '', 0),
    (201, 2, 'Cotton',    'Cotton thread',    0, '2010-01-01 00:00:00', '', '', 0),
    (202, 2, 'Rayon',     'Rayon thread',     0, '2010-01-01 00:00:00', '', '', 0),
    (203, 2, 'Polyester', 'Polyester thread', 0, '2010-01-01 00:00:00', '', '', 0),
    (204, 2, 'Silk',      'Silk thread',      0, '2010-01-01 00:00:00', '', '', 0),
    (301, 3, '12 wt',     'Heavy',            0, '2010-01-01 00:00:00', '', '', 0),
    (302, 3, '30 wt',     'Medium heavy',     0, '2010-01-01 00:00:00', '', '', 0),
    (303, 3, '40 wt',     'Standard',         0, '2010-01-01 00:00:00', '', '', 0),
    (304, 3, '50 wt',     'Fine',             0, '2010-01-01 00:00:00', '', '', 0),
    (401, 4, 'Spool',     'Small spool',      0, '2010-01-01 00:00:00', '', '', 0),
    (402, 4, 'Mini King', 'Mid-size spool',   0, '2010-01-01 00:00:00', '', '', 0),
    (403, 4, 'Cone',      'Large cone',       0, '2010-01-01 00:00:00', '', '', 0);

INSERT INTO MANUFACTURER (MANUFACTURERID, MANUFACTURERNAME, MANUFACTURERWEBSITEURL, MANUFACTURERDESCRIPTION, MANUFACTURERISDELETED) VALUES
    (1, 'Northwind Threads', 'http://127.0.0.1:8765/manufacturers/northwind', 'Cotton and rayon embroidery threads', 0),
    (2, 'Contoso Fibers',    'http://127.0.0.1:8765/manufacturers/contoso',   'Polyester embroidery threads',        0),
    (3, 'Fabrikam Mills',    'http://127.0.0.1:8765/manufacturers/fabrikam',  'Silk threads',                        0);

INSERT INTO BRAND (BRANDID, BRANDMANUFACTURERID, BRANDNAME, BRANDDISPLAYNAME, BRANDTYPEID, BRANDWEIGHTID, BRANDSPOOLID,
                   BRANDDESCRIPTION, BRANDISINCLUDED, BRANDISDELETED) VALUES
    (1, 1, 'NW Cotton 50',    'Northwind Cotton',  201, 304, 401, 'Mercerized cotton, 50 wt',  1, 0),
    (2, 1, 'NW Rayon 40',     'Northwind Rayon',   202, 303, 403, 'Rayon embroidery, 40 wt',   1, 0),
    (3, 2, 'Contoso Poly 40', 'Contoso Polyester', 203, 303, 402, 'Trilobal polyester, 40 wt', 1, 0),
    (4, 3, 'Fabrikam Silk 30','Fabrikam Silk',     204, 302, 401, 'Filament silk, 30 wt',      1, 0);

INSERT INTO THREAD (THREADID, THREADBRANDID, COLORFAMILYID, THREADNAME, THREADCOLOR, RED, GREEN, BLUE, ISVARIEGATED, THREADSWATCH) VALUES
    (1001, 1, 101, '1001', 'Cherry Red',   200,  20,  40, 0, '200,20,40'),
    (1002, 1, 104, '1002', 'Leaf Green',    40, 150,  60, 0, '40,150,60'),
    (1003, 1, 105, '1003', 'Royal Blue',    30,  60, 180, 0, '30,60,180'),
    (1004, 1, 109, '1004', 'Snow White',   250, 250, 250, 0, '250,250,250'),
    (1005, 1, 108, '1005', 'Jet Black',     10,  10,  10, 0, '10,10,10'),
    (2001, 2, 101, '2001', 'Scarlet',      220,  30,  30, 0, '220,30,30'),
    (2002, 2, 103, '2002', 'Sunflower',    250, 210,  40, 0, '250,210,40'),
    (2003, 2, 105, '2003', 'Sky Blue',     110, 170, 230, 0, '110,170,230'),
    (2004, 2, 106, '2004', 'Violet',       130,  60, 170, 0, '130,60,170'),
    (2005, 2, 104, '2005', 'Spring Mix',   120, 190,  90, 1, '80,160,60/160,220,120/200,230,90'),
    (3001, 3, 102, '3001', 'Tangerine',    245, 130,  30, 0, '245,130,30'),
    (3002, 3, 107, '3002', 'Chestnut',     120,  70,  40, 0, '120,70,40'),
    (3003, 3, 110, '3003', 'Rose Pink',    240, 150, 180, 0, '240,150,180'),
    (3004, 3, 104, '3004', 'Emerald',       20, 130,  80, 0, '20,130,80'),
    (4001, 4, 101, '4001', 'Garnet',       150,  20,  40, 0, '150,20,40'),
    (4002, 4, 105, '4002', 'Midnight Blue', 25,  35,  90, 0, '25,35,90'),
    (4003, 4, 109, '4003', 'Ivory',        245, 240, 220, 0, '245,240,220');

INSERT INTO CHARTTYPE (CHARTTYPEID, CHARTTYPENAME, CHARTTYPEDESCRIPTION) VALUES
    (1, 'Design Chart',   'Threads used by an embroidery design, with matches'),
    (2, 'Inventory',      'Threads kept in an inventory'),
    (3, 'Favorites',      'Favorite thread combinations');

INSERT INTO [COLUMN] (COLUMNID, COLUMNCHARTTYPEID, COLUMNMAPPINGNAME, COLUMNNAME, COLUMNWIDTH, COLUMNALIGNMENT) VALUES
    ( 1, 1, 'BRANDDISPLAYNAME',       'Brand',          120, 'Left'),
    ( 2, 1, 'THREADNAME',             'Thread #',        70, 'Left'),
    ( 3, 1, 'THREADCOLOR',            'Color',          110, 'Left'),
    ( 4, 1, 'THREADSWATCH',           'Swatch',          60, 'Center'),
    ( 5, 1, 'COLORFAMILYDISPLAYNAME', 'Color Family',    90, 'Left'),
    ( 6, 1, 'MATCHBRANDDISPLAYNAME',  'Match Brand',    120, 'Left'),
    ( 7, 1, 'MATCHTHREADNAME',        'Match Thread #',  70, 'Left'),
    ( 8, 1, 'MATCHTHREADCOLOR',       'Match Color',    110, 'Left'),
    ( 9, 1, 'MATCHTHREADSWATCH',      'Match Swatch',    60, 'Center'),
    (10, 1, 'ISININVENTORY',          'In Inventory',    60, 'Center'),
    (11, 2, 'BRANDDISPLAYNAME',       'Brand',          120, 'Left'),
    (12, 2, 'THREADNAME',             'Thread #',        70, 'Left'),
    (13, 2, 'THREADCOLOR',            'Color',          110, 'Left'),
    (14, 2, 'THREADSWATCH',           'Swatch',          60, 'Center'),
    (15, 2, 'INVENTORYTHREADAMOUNT',  'Amount',          60, 'Right'),
    (16, 2, 'INVENTORYTHREADLOCATION','Location',       100, 'Left'),
    (17, 3, 'BRANDDISPLAYNAME',       'Brand',          120, 'Left'),
    (18, 3, 'THREADNAME',             'Thread #',        70, 'Left'),
    (19, 3, 'THREADCOLOR',            'Color',          110, 'Left'),
    (20, 3, 'THREADSWATCH',           'Swatch',          60, 'Center');
