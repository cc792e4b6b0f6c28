using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using common;

//A fresh data file from the shipped schema, where DataAccess looks for it (xunit's BaseDirectory has no
//trailing '/', so the files land beside the output folder), and a request for the web jobs
static class Db {
    public static DataAccess open(dbConfig dc, string schema, string table) {
        string file = AppDomain.CurrentDomain.BaseDirectory + dc.dbFileName;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.Delete(file);
        DataAccess db = new DataAccess(dc);
        db.ExeSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysData", schema)));
        db.tName = table;
        return db;
    }

    public static dbConfig fresh() {
        return new dbConfig("SysData/" + Guid.NewGuid() + ".mdb");
    }

    public static DataAccess news(params string[] titles) {
        return news(fresh(), titles);
    }

    public static DataAccess news(dbConfig dc, string[] titles) {
        DataAccess db = open(dc, "siteData.sql", tableName.news);
        for (int i = 0; i < titles.Length; i++) {//ids 1, 2, 3 ... in classId 1, 2, 1 ...
            db.ExeSql("insert into news(classId, title) values(" + (i % 2 + 1) + ", '" + titles[i] + "')");
        }
        return db;
    }

    public static string ids(DataTable dt) {
        return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r["id"].ToString()));
    }

    public static StringWriter request(string path, string query) {
        StringWriter writer = new StringWriter();
        AppDomain.CurrentDomain.SetData(".appVPath", "/");//as ASP.NET's host sets it, for HttpCookie
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost" + path, query), new HttpResponse(writer));
        return writer;
    }
}
