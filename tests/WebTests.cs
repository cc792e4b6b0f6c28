/*
 * Checks fenye, FunLib and cookie against a request that Db.request builds over a StringWriter, so
 * each test sees what a page would send. Pager tests seed news rows with Db.news, close the file,
 * and let fenye open it by the same config.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using common;
using Xunit;

public class WebTests {
    [Fact]
    public void PagesByTable() {
        dbConfig dc = Db.fresh();
        Db.news(dc, new[] { "a", "b", "c", "d", "e" }).close();
        fenye fy = new fenye();
        // Pages of two in id descending order: page 1 is 5,4, page 2 is 3,2, and RecordCount
        // counts every row the condition matches.
        Assert.Equal("5,4", Db.ids(fy.getDtFenYeCore(1, "news", "id", "id desc", 2, "id <> 0", dc)));
        Assert.Equal("3,2", Db.ids(fy.getDtFenYeCore(2, "news", "id", "id desc", 2, "id <> 0", dc)));
        Assert.Equal(5, fy.RecordCount);
        // classId 1 rows are 1, 3 and 5, so page 2 holds only id 1.
        Assert.Equal("1", Db.ids(fy.getDtFenYeCore(2, "news", "id", "id desc", 2, "classId = 1", dc)));
        Assert.Equal(3, fy.RecordCount);
    }

    [Fact]
    public void WritesThePager() {
        Db.request("/news.aspx", "classId=1&page=2");
        // 25 records at 10 per page make 3 pages. Links keep the request's query with page
        // replaced, and '&' is written as &amp;.
        string pager = fenye.createFenYe(25, 10, 2);
        Assert.StartsWith("第2页 <a href=\"/news.aspx?classId=1&amp;page=1\">首页</a> <a href=\"/news.aspx?classId=1&amp;page=1\">上一页</a> <a href=\"/news.aspx?classId=1&amp;page=3\">下一页</a> <a href=\"/news.aspx?classId=1&amp;page=3\">尾页</a> 每页10条记录 共3页", pager);
        Assert.EndsWith("<option value=\"/news.aspx?classId=1&amp;page=2\" selected=\"selected\">第2页</option><option value=\"/news.aspx?classId=1&amp;page=3\" >第3页</option></select>", pager);
        Db.request("/news.aspx", "");
        // With 5 records on one page, the next-page link stays on page 1.
        Assert.Contains("<a href=\"/news.aspx?page=1\">下一页</a>", fenye.createFenYe(5, 10, 1));
        // With no records, the last page is still 1.
        Assert.Contains("<a href=\"/news.aspx?page=1\">下一页</a> <a href=\"/news.aspx?page=1\">尾页</a>", fenye.createFenYe(0, 10, 1));
        Db.request("/news.aspx", "classId=1&q=say\"hi\"");
        // Query values are HTML-encoded inside the href, while the added page parameter follows a
        // bare '&'.
        Assert.Contains("<a href=\"/news.aspx?classId=1&amp;q=say&quot;hi&quot;&page=2\">下一页</a>", fenye.createFenYe(11, 10, 1));
    }

    [Fact]
    public void WritesPageScripts() {
        StringWriter page = Db.request("/a.aspx", "");
        FunLib.Msg("saved");
        FunLib.openPage("done", "list.aspx");
        // The scripts appear in the writer only after Flush.
        HttpContext.Current.Response.Flush();
        Assert.Equal("<script language=javascript> window.alert('saved'); </script><script language=javascript> location.href=location.href; </script>"
            + "<script language=javascript> window.alert('done');location.href='list.aspx'; </script>", page.ToString());
        Button btn = new Button();
        FunLib.bindButtonOnClick(btn, "sure?");
        // Clicking runs a confirm, and the click goes ahead only if it returns true.
        Assert.Equal("javascript:return confirm('sure?');", btn.Attributes["onClick"]);
        TextBox tb = new TextBox();
        FunLib.bindButton(tb, "btn1");
        // Enter in the text box clicks the element with that id and cancels the key.
        Assert.Equal("if(event.keyCode==13) {document.getElementById('btn1').click();return false;}", tb.Attributes["onkeypress"]);
    }

    [Fact]
    public void ReadsTheQueryString() {
        Db.request("/news.aspx", "page=12&classId=x&skey=a%20b");
        Assert.Equal("12", FunLib.RequestQS("page", 1));
        // With a numeric default, a non-numeric value gives back the default.
        Assert.Equal("1", FunLib.RequestQS("classId", 1));
        Assert.Equal("3", FunLib.RequestQS("id", 3));
        // With a string default, the value comes back URL-decoded.
        Assert.Equal("a b", FunLib.RequestQS("skey", ""));
        Assert.Equal("none", FunLib.RequestQS("id", "none"));
        Assert.True(FunLib.isNum("12"));
        // The minus sign makes "-1" fail isNum.
        Assert.False(FunLib.isNum("-1"));
        Assert.Equal("13", FunLib.addOne(FunLib.RequestQS("page", 1)));
    }

    [Fact]
    public void HashesMd5() {
        // Lowercase hex of the standard MD5 of "abc".
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FunLib.ComputeMd5("abc"));
    }

    [Fact]
    public void KeepsCookies() {
        Db.request("/a.aspx", "");
        // A missing cookie reads as "err".
        Assert.Equal("err", cookie.getCookie("user"));
        Assert.False(cookie.checkCookie("user"));
        cookie.setCookie("user", "a b&c");
        HttpCookie sent = HttpContext.Current.Response.Cookies["user"];
        // The cookie is set to expire more than 23 hours ahead.
        Assert.True(sent.Expires > DateTime.Now.AddHours(23));

        Db.request("/a.aspx", "");//the browser sends it back
        // A new request with the sent value added returns the text with its space and '&'
        // unchanged.
        HttpContext.Current.Request.Cookies.Add(new HttpCookie("user", sent.Value));
        Assert.True(cookie.checkCookie("user"));
        Assert.Equal("a b&c", cookie.getCookie("user"));
        cookie.clearCookie("user");
        HttpCookie cleared = HttpContext.Current.Response.Cookies["user"];
        // Clearing sets an expiry in the past and leaves no "_value" entry.
        Assert.True(cleared.Expires < DateTime.Now);
        Assert.Null(cleared.Values["_value"]);
    }
}
