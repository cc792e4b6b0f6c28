-- Schema of SysData/#biaodan.mdb for the SQLite stand-in of Jet OLE DB (see stubs/OleDb.cs).
CREATE TABLE bdList (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT);
CREATE TABLE biaodan (id INTEGER PRIMARY KEY AUTOINCREMENT, oTime TEXT);
