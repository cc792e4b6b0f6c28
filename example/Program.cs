/*
 * Runs one news request from the command line and writes the resulting HTML to the console. It
 * builds an HttpContext from the URL argument, opens the site data file, and runs the schema on it
 * only if the file is new. If the query has a title, it adds a news row. It then writes one page
 * of rows and the pager. FunLib and fenye read the request through HttpContext.Current, so the
 * context is set first.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using common;

//One request to a news page of the back end, e.g. "news.aspx?classId=1&page=2", the response written to the console
class Program {
    static void Main(string[] args) {
        // Splitting into at most two parts keeps any later '?' in the query; "news.aspx" with no
        // '?' gives one part and an empty query.
        string[] url = args[0].Split(new[] { '?' }, 2);
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/" + url[0], url.Length > 1 ? url[1] : ""), new HttpResponse(Console.Out));
        HttpResponse Response = HttpContext.Current.Response;

        dbConfig dc = dbConfig.dbConfig1();
        string file = AppDomain.CurrentDomain.BaseDirectory + dc.dbFileName;
        // Checked before DataAccess touches the file, so the schema runs only for a file that was
        // absent.
        bool isNew = !File.Exists(file);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        DataAccess db = new DataAccess(dc);
        if (isNew) {//the site's data file, made from the schema of the SQLite stand-in
            db.ExeSql(File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "SysData/siteData.sql"));
        }
        db.tName = tableName.news;

        string classId = FunLib.RequestQS("classId", "");
        string title = FunLib.RequestQS("title", "");
        if (title != "") {
            // insert returns the new row's id as a string; int.Parse on a non-numeric classId
            // throws before classId is set.
            string id = db.insert();
            db.modify(id, "title", title);
            if (classId != "") {
                db.modify(id, "classId", int.Parse(classId));
            }
        }

        int pageSize = 5;
        // A non-numeric page falls back to the default "1", so int.Parse gets a number.
        int page = int.Parse(FunLib.RequestQS("page", 1));
        DataTable dt = db.getDtFenYe(classId, FunLib.RequestQS("skey", ""), pageSize, page);
        foreach (DataRow row in dt.Rows) {
            Response.Write(row["id"] + " " + row["title"] + "<br />\n");
        }
        // Reads the RecordCount that the getDtFenYe call above set, so this must follow it.
        Response.Write(fenye.createFenYe(db.RecordCount, pageSize, page) + "\n");
        db.close();
        Response.Flush();
    }
}
