/*
 * Builds pager HTML and reads one page of rows. The constructor derives PageNum from RecordCount
 * and PageSize; retFenYeStr returns template pieces with $...$ placeholders, retfenyeFront fills
 * the head, retSeleLoopStr makes one drop-down option per page, and createFenYe joins them with
 * the closing tag. Links come from retUrl, which rewrites the page parameter of the current
 * request URL. getDtFenYeCore slices a page in memory and records the total row count in
 * RecordCount.
 */
using System.Data;
using System.Web;
//retFenYeStr() 返回分页



namespace common {
    public class fenye {
        //初始值
        public int RecordCount = 120;//记录数
        public int PageSize = 10;//每页显示记录数
        public int CurrPage = 1;//当前页数
        public int PageNum = 1;//总页数
        /// <summary>
        /// Name of the query-string parameter that carries the page number.
        /// </summary>
        private string fyKey = "page";//对应grid的name


        public fenye() { }
        #region 调用的分页方法getDtFenYeCore
        /// <param name="curPage">当前页</param>
        /// <param name="biaoname">表名</param>
        /// <param name="biaoidname">表的主键</param>
        /// <param name="orderName">排序</param>
        /// <param name="pagesize">每页显示数量</param>
        public DataTable getDtFenYeCore(int curPage, string biaoname, string biaoidname, string orderName, int pagesize, string tiaojian, dbConfig dc) {
            // Opens its own connection for this call and closes it before returning.
            DataAccess mydb = new DataAccess(dc);//对象
            DataTable mydt;//结果
            string allsql, allsql1;//所有数据的sql，和一半数据的sql
            DataTable dt1;//一半数据的dt
            string allsql2;//所有数据
            //page1:如果是第一页，就直接看数据表中的前几条
            if (curPage == 1) {
                allsql = "select top " + pagesize + " * from " + biaoname + " where " + tiaojian + "  order by " + orderName;//执行sql语句
                mydt = mydb.returnTable(allsql);//执行sql语句
            } else {
                // Fetches every row up to the end of the requested page, e.g. pagesize 10 and
                // curPage 3 fetch the top 30, so any ORDER BY, join or distinct works.
                allsql1 = "select top " + (pagesize * curPage) + " * from " + biaoname + " where " + tiaojian + "  order by " + orderName;//获取前面大部分数据

                dt1 = mydb.returnTable(allsql1);//查询

                // Keeps only the last page of that result, rows 20 to 29 in the example above.
                mydt = retFyDataTableCore(dt1, pagesize, curPage);//截取当前页的数据
            }

            allsql2 = "select * from " + biaoname + " where " + tiaojian;//all数据
            DataTable dt2 = mydb.returnTable(allsql2);//查询
            // Counts by loading all matching rows with a separate query.
            RecordCount = dt2.Rows.Count;//总记录数

            mydb.close();

            return mydt;
        }
        #endregion



        /// <summary>
        /// 根据传入值返回分页。主要用在 aspx.cs里
        /// </summary>
        public fenye(int _RecordCount, int _PageSize, int curPage) {
            this.RecordCount = _RecordCount;
            this.PageSize = _PageSize;
            this.CurrPage = curPage;

            // Exact multiples divide evenly, e.g. 20 records at 10 per page give 2 pages.
            if (RecordCount % PageSize == 0 && RecordCount != 0) {
                PageNum = RecordCount / PageSize;
            } else {
                // Otherwise one page is added for the remainder, e.g. 25 records give 3; 0 records
                // also land here and give 1 page; a PageSize of 0 throws DivideByZeroException.
                PageNum = (RecordCount / PageSize) + 1;
            }//计算页数
        }

        public string[] retFenYeStr() {
            string[] fenyeString = new string[3];//分页的字符串
            // Piece 0 is the head, piece 1 is the option template repeated per page, piece 2
            // closes the select.
            fenyeString[0] += "第$dijiye$页 ";
            fenyeString[0] += "<a href=\"$shouye$\">首页</a> ";
            fenyeString[0] += "<a href=\"$shangyiye$\">上一页</a> ";
            fenyeString[0] += "<a href=\"$xiayiye$\">下一页</a> ";
            fenyeString[0] += "<a href=\"$weiye$\">尾页</a> ";
            fenyeString[0] += "每页$PageSize$条记录 共$RecordCount$页 跳转至";
            fenyeString[0] += "<select name=\"menu1\" onchange=\"window.location=this.value;\">";

            fenyeString[1] = "<option value=\"$rawUrl$\" $selected$>第$numN$页</option>";

            fenyeString[2] = "</select>";

            return fenyeString;
        }

        public string retfenyeFront(string[] o) {
            string myFenyeString = o[0];

            //如果是首页
            myFenyeString = myFenyeString.Replace("$dijiye$", CurrPage.ToString());
            myFenyeString = myFenyeString.Replace("$shouye$", retUrl("1"));
            // On page 1 the previous link points to page 1 itself.
            if (CurrPage == 1) {
                myFenyeString = myFenyeString.Replace("$shangyiye$", retUrl("1"));
            } else {
                int n = CurrPage - 1;
                myFenyeString = myFenyeString.Replace("$shangyiye$", retUrl(n.ToString()));
            }

            // On the last page the next link points to the last page itself.
            if (CurrPage == PageNum) {
                myFenyeString = myFenyeString.Replace("$xiayiye$", retUrl(PageNum.ToString()));
            } else {
                int n = CurrPage + 1;
                myFenyeString = myFenyeString.Replace("$xiayiye$", retUrl(n.ToString()));
            }
            myFenyeString = myFenyeString.Replace("$weiye$", retUrl(PageNum.ToString()));
            myFenyeString = myFenyeString.Replace("$PageSize$", PageSize.ToString());
            // This placeholder receives the page count, which is how the template text labels it.
            myFenyeString = myFenyeString.Replace("$RecordCount$", PageNum.ToString());

            return myFenyeString;
        }

        public string retSeleLoopStr(string[] o) {
            string seleRetStr = "";
            string myFenStr = "";
            // One option per page from 1 to PageNum, with the current page marked selected.
            for (int n = 1; n < (PageNum + 1); n++) {
                myFenStr = o[1];
                myFenStr = myFenStr.Replace("$rawUrl$", retUrl(n.ToString()));
                myFenStr = myFenStr.Replace("$selected$", this.retSelectStr(n));
                myFenStr = myFenStr.Replace("$numN$", n.ToString());
                seleRetStr = seleRetStr + myFenStr;
            }
            return seleRetStr;
        }

        public string retSelectStr(int i) {
            if (CurrPage == i)
                return "selected=\"selected\"";
            else
                return "";
        }

        public string retUrl(string n) {
            // The raw URL is attribute-encoded first, so & becomes &amp; before the page parameter
            // is looked for or added.
            string R_url = HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.RawUrl);
            if (regEx.Contains(R_url, "?")) {
                if (regEx.Contains(R_url, fyKey + "=")) {//如果有.aspx?page= 261
                    // Replaces every "page=" followed by digits, e.g. ?classId=2&amp;page=3 with n
                    // 5 becomes ?classId=2&amp;page=5.
                    return regEx.modiFenYeStr(R_url, fyKey + "=", n);
                } else {
                    return (R_url + "&" + fyKey + "=" + n);
                }
            } else {
                // No query string yet, so the page parameter starts one, e.g. /list.aspx becomes
                // /list.aspx?page=5.
                return (R_url + "?" + fyKey + "=" + n);
            }
        }

        //static 直接使用
        public static string createFenYe(int RecordCount, int PageSize, int curPage) {
            fenye myFenYe = new fenye(RecordCount, PageSize, curPage);
            string[] tFenYeStr = myFenYe.retFenYeStr();
            string fenyeFront = myFenYe.retfenyeFront(tFenYeStr);
            string fenyeSeleLoop = myFenYe.retSeleLoopStr(tFenYeStr);
            string fenyeEnd = tFenYeStr[2];
            return (fenyeFront + fenyeSeleLoop + fenyeEnd);
        }


        /// <summary>
        /// 截取。返回前pagesize * pagenum条记录的内容。
        /// 适用：因为access没有适合的语句，只能通过截取。用于对含有联合查询或者distinct修饰时
        /// </summary>
        /// <param name="dt">原datatable</param>
        /// <param name="_pageNum">第几页</param>
        /// <returns></returns>
        public DataTable retFyDataTableCore(DataTable dt, int _pageSize, int _pageNum) {
            DataTable ndt = dt.Clone();
            // Copies rows from (page-1)*size up to page*size or the end of dt, whichever comes
            // first; Clone gives the same columns with no rows, so a short dt returns a partial or
            // empty page.
            for (int i = (_pageNum - 1) * _pageSize; (i < dt.Rows.Count) && (i < (_pageNum * _pageSize)); i++) {
                ndt.ImportRow(dt.Rows[i]);
            }
            return ndt;
        }


    }
}
