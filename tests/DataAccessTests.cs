/*
 * Checks DataAccess against fresh data files. Each test gets a new file from Db helpers and checks
 * results by the ids returned. Db.news gives rows ids 1, 2, 3 … with classId 1, 2, 1 …, and every
 * expected id list below follows from that pattern.
 */
using System;
using common;
using Xunit;

public class DataAccessTests {
    [Fact]
    public void OpensAndClosesTheSiteAndFormDataFiles() {
        DataAccess site = Db.open(dbConfig.dbConfig1(), "siteData.sql", tableName.userManager);
        DataAccess forms = Db.open(dbConfig.dbConfig2(), "biaodan.sql", tableName.bdList);
        site.insert();
        forms.insert();
        site.close();
        forms.close();
        // New DataAccess objects read the rows written before close, from two separate files.
        Assert.Equal(1, new DataAccess(dbConfig.dbConfig1()).returnTable("select * from userManager").Rows.Count);
        Assert.Equal(1, new DataAccess(dbConfig.dbConfig2()).returnTable("select * from bdList").Rows.Count);
    }

    [Fact]
    public void RunsSql() {
        DataAccess db = Db.news();
        db.ExeSql("insert into news(title) values('a')");
        Assert.Equal("a", db.returnTable("select title from news").Rows[0]["title"]);
    }

    [Fact]
    public void InsertReturnsTheNewIdWithItsTime() {
        DataAccess db = Db.news("a");
        // One seeded row means the insert gets id 2, and insert also fills oTime.
        Assert.Equal("2", db.insert());
        Assert.NotEqual("", db.getDtById("2").Rows[0]["oTime"].ToString());
    }

    [Fact]
    public void ReadsRecords() {
        DataAccess db = Db.news("a", "b", "c");
        Assert.Equal("b", db.getDtById("2").Rows[0]["title"]);
        Assert.True(db.ExistsById("3"));
        Assert.False(db.ExistsById("4"));
        // Rows a and c have classId 1, so their ids are 1 and 3.
        Assert.Equal("1,3", Db.ids(db.selectByKey("classId", 1)));
        Assert.Equal("3", Db.ids(db.selectByKey("title", "c")));
        Assert.Equal("1,3", Db.ids(db.selectIn("1,3")));
        Assert.Equal("2", Db.ids(db.selectIn("classId", "2")));
        // An empty id list returns no rows rather than all rows.
        Assert.Equal(0, db.selectIn("").Rows.Count);
        Assert.Equal(0, db.selectIn("classId", "").Rows.Count);
    }

    [Fact]
    public void ChangesRecords() {
        DataAccess db = Db.news("a", "b", "c");
        db.modify("1", "title", "x");
        db.modify("1", "classId", 5);
        db.modify("2", "title", 2.5);
        // Row 1 now has classId 5 from the line above, so only it moves to classId 6.
        db.modify("classId", 5, "classId", 6);
        Assert.Equal("x", db.getDtById("1").Rows[0]["title"]);
        Assert.Equal("2.5", db.getDtById("2").Rows[0]["title"]);
        Assert.Equal("1", Db.ids(db.selectByKey("classId", 6)));
        db.modifyAll("2,3", "title", "y");
        db.modifyAll("2,3", "classId", 7);
        // getListAll lists newest first by default, hence 3 before 2.
        Assert.Equal("3,2", Db.ids(db.getListAll("title", "y")));
        Assert.Equal("3,2", Db.ids(db.getListAll("classId", 7)));
    }

    [Fact]
    public void DeletesRecords() {
        DataAccess db = Db.news("a", "b", "c", "d", "e", "f", "g");
        db.delete("1");
        db.delete("title", "b");
        db.delete("classId", 1);
        // Of ids 1 to 7, these calls remove 1, then 2 (title b), then 3, 5 and 7 (classId 1),
        // leaving 6 and 4.
        Assert.Equal("6,4", Db.ids(db.getListAll()));
        db.deleteAll("4");
        db.deleteAll("classId", "2");
        Assert.Equal(0, db.getListAll().Rows.Count);
    }

    [Fact]
    public void ListsRecords() {
        DataAccess db = Db.news("a", "b", "c", "d", "e");
        // The two newest of five rows are 5 and 4.
        Assert.Equal("5,4", Db.ids(db.getListTopn("2")));
        Assert.Equal("3", Db.ids(db.getListTopn("5", "title", "c")));
        // Rows 1, 3 and 5 have classId 1, and the top two by id descending are 5 and 3.
        Assert.Equal("5,3", Db.ids(db.getListTopn("2", "classId", 1)));
        Assert.Equal("4", Db.ids(db.getListTopn("2", "classId", 2, "id", 4)));
        db.orderByStr = "title";
        Assert.Equal("1,2,3,4,5", Db.ids(db.getListAll()));
        Assert.Equal("1,3,5", Db.ids(db.getListAll("classId", 1)));
        // A single string is taken as the order: classId 2 rows (2, 4) come first, then classId 1
        // rows (1, 3, 5).
        Assert.Equal("2,4,1,3,5", Db.ids(db.getListAll("classId desc, id")));
    }

    [Fact]
    public void PagesTheNewsList() {
        DataAccess db = Db.news("a1", "b", "a2", "b", "a3", "b");
        // classId 1 holds ids 1, 3 and 5; two per page puts 5 and 3 on page 1 and 1 alone on page
        // 2.
        Assert.Equal("5,3", Db.ids(db.getDtFenYe("1", "", 2, 1)));
        Assert.Equal("1", Db.ids(db.getDtFenYe("1", "", 2, 2)));
        Assert.Equal(3, db.RecordCount);
        Assert.Equal("6,5", Db.ids(db.getDtFenYe("", "", 2, 1)));
        Assert.Equal("2,1", Db.ids(db.getDtFenYe("", "", 2, 3)));
        // skey matches titles a1, a2 and a3 (ids 1, 3, 5), so page 2 holds id 1 and RecordCount is
        // 3.
        Assert.Equal("1", Db.ids(db.getDtFenYe("", "a", 2, 2)));
        Assert.Equal(3, db.RecordCount);
    }

    [Fact]
    public void ChecksTheBackEndLogin() {
        DataAccess db = Db.open(Db.fresh(), "siteData.sql", tableName.userManager);
        db.ExeSql("insert into userManager(userName, userPass) values('admin', '" + FunLib.ComputeMd5("secret") + "')");
        // Both the name and the MD5 hex of the password must match the stored row.
        Assert.True(db.userIsExt("userName", "userPass", "admin", FunLib.ComputeMd5("secret")));
        Assert.False(db.userIsExt("userName", "userPass", "admin", FunLib.ComputeMd5("guess")));
        // Quote-laden text given as the password matches no row.
        Assert.False(db.userIsExt("userName", "userPass", "admin", "' or '1'='1"));
    }

    [Fact]
    public void RefusesANonNumericIdBeforeAnySqlRuns() {
        DataAccess db = Db.news("a", "b");
        Assert.Throws<FormatException>(() => db.delete("1 or 1=1"));
        Assert.Throws<FormatException>(() => db.deleteAll("1,2)"));
        Assert.Throws<FormatException>(() => db.deleteAll("classId", "1,2)"));
        Assert.Throws<FormatException>(() => db.selectIn("classId", "1,2)"));
        Assert.Throws<FormatException>(() => db.modify("1 or 1=1", "title", "x"));
        Assert.Throws<FormatException>(() => db.getDtFenYe("1 or 1=1", "", 10, 1));
        // The rows are unchanged after the calls above threw, so each id was checked before any
        // SQL ran.
        Assert.Equal("2,1", Db.ids(db.getListAll()));
        Assert.Equal("a", db.getDtById("1").Rows[0]["title"]);
    }

    [Fact]
    public void KeepsAQuoteInsideItsValue() {
        DataAccess db = Db.news("a", "b", "c");
        // The value holds quotes and a parenthesis, which the SQL text must keep inside the value
        // for it to read back equal.
        db.modify("2", "title", "it's \"(q\"");
        db.modifyAll("3", "title", "it's \"(q\"");
        Assert.Equal("it's \"(q\"", db.getDtById("2").Rows[0]["title"]);
        Assert.Equal("2,3", Db.ids(db.selectByKey("title", "it's \"(q\"")));
        // Both rows match; getListTopn lists them newest first, while selectByKey above gave 2,3.
        Assert.Equal("3,2", Db.ids(db.getListTopn("5", "title", "it's \"(q\"")));
        // The key matches rows 2 and 3; one per page, newest first, puts id 2 on page 2.
        Assert.Equal("2", Db.ids(db.getDtFenYe("", "s \"(", 1, 2)));
        db.delete("title", "it's \"(q\"");
        Assert.Equal("1", Db.ids(db.getListAll()));
    }
}
