-- Schema of SysData/#siteData.mdb for the SQLite stand-in of Jet OLE DB (see stubs/OleDb.cs).
CREATE TABLE myConfig (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT);
CREATE TABLE newsmulu (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT);
CREATE TABLE news (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT, classId INTEGER, title TEXT);
CREATE TABLE userManager (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT, userName TEXT, userPass TEXT);
