/*
 * Wraps one OleDb connection to an Access (Jet) database file and builds SQL text for the table
 * named in tName. The constructor joins the application base directory with the configured file
 * name and opens the connection. Every query method then goes through returnTable or ExeSql, which
 * reopen the connection if it is closed, so it stays open across calls until close() is called.
 * String ids and id lists are rebuilt as plain integers by numStr and numListStr, and text values
 * have their quotes doubled to match the quote style of their literal. Table names, column names
 * and orderByStr go into the SQL as given, and getDtFenYeCore also sets RecordCount as a side
 * effect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Globalization;

namespace common {
    public class DataAccess {
        /// <summary>
        /// The one connection shared by every query on this instance; it is opened in the
        /// constructor, reopened on demand and closed only by close().
        /// </summary>
        private OleDbConnection oleConnection;
        /// <summary>
        /// The file name is appended directly to the application base directory, so a relative name
        /// from dbConfig resolves under the site's own folder.
        /// </summary>
        private string dbStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data source=" + System.AppDomain.CurrentDomain.BaseDirectory;//数据库连接地址
        private string dbFileName = "";

        //默认
        public string tName = ""; //操作的表
        /// <summary>
        /// Pasted after "order by" in getListTopn, getListAll and paging; later pages in
        /// getDtFenYeCore match this default descending id order.
        /// </summary>
        public string orderByStr = "id desc";//分页时的排序
        /// <summary>
        /// Total matching rows from the last getDtFenYeCore call; stays 0 until then.
        /// </summary>
        public int RecordCount = 0;

        #region 初始化  构造器
        /// <summary>
        /// If Open throws, the error is swallowed and the connection stays closed; returnTable and
        /// ExeSql try Open again on first use, and the failure surfaces there.
        /// </summary>
        public DataAccess(dbConfig dbconfig) {
            this.dbFileName = dbconfig.dbFileName;
            dbStr += dbFileName;
            oleConnection = new OleDbConnection(dbStr);
            try {
                oleConnection.Open();
            } catch {
            }
        }
        public void close() {
            oleConnection.Close();
        }
        #endregion

        #region 常用语句封装
        /// <summary>
        /// Fills a fresh DataSet and returns its first table, so sqlstr is expected to be a single
        /// select; the connection is left open afterwards.
        /// </summary>
        public DataTable returnTable(string sqlstr) {
            DataSet ds = new DataSet();
            if (oleConnection.State == ConnectionState.Closed)
                oleConnection.Open();
            OleDbCommand oleCommand = new OleDbCommand(sqlstr, oleConnection);
            OleDbDataAdapter oleAdapter = new OleDbDataAdapter();
            oleAdapter.SelectCommand = oleCommand;
            oleAdapter.Fill(ds);
            return ds.Tables[0];
        }

        //增删改
        public void ExeSql(string sqlstr) {
            // Same reopen check as returnTable; the affected-row count from ExecuteNonQuery is
            // discarded.
            if (oleConnection.State == ConnectionState.Closed)
                oleConnection.Open();
            OleDbCommand oleCommand = new OleDbCommand(sqlstr, oleConnection);
            oleCommand.ExecuteNonQuery();
        }

        //单引号字符串转义
        private static string escStr(string v) {
            // Doubles single quotes so the value stays inside a '...' literal, e.g. O'Neil becomes
            // O''Neil; a null passes through and concatenates as empty text.
            return v == null ? null : v.Replace("'", "''");
        }

        //双引号字符串转义
        private static string escDqStr(string v) {
            // The same doubling for values placed in "..." literals, e.g. say "hi" becomes say
            // ""hi"".
            return v == null ? null : v.Replace("\"", "\"\"");
        }

        //数字值规范化
        private static string numStr(string v) {
            // Parses with invariant culture and writes the number back, e.g. " 42" gives "42" and
            // "007" gives "7"; non-integer text throws FormatException, values beyond long throw
            // OverflowException.
            return long.Parse(v, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        //逗号分隔的数字列表规范化
        private static string numListStr(string v) {
            // Normalizes each comma-separated part, e.g. "1, 2,3" gives "1,2,3"; an empty string
            // or a trailing comma leaves an empty part and numStr throws.
            string[] parts = v.Split(',');
            for (int i = 0; i < parts.Length; i++) {
                parts[i] = numStr(parts[i]);
            }
            return string.Join(",", parts);
        }
        #endregion

        #region 新增 update数据
        public DataTable getDtById(string id) {
            // A non-integer id throws before any query runs.
            return returnTable("select * from " + tName + " where id = " + numStr(id));
        }

        public DataTable selectByKey(string keyStr, int keyValue) {
            // The column name is inserted as given and the int value unquoted.
            string sqlstr = "select * from " + tName + " where " + keyStr + " = " + keyValue.ToString();
            return returnTable(sqlstr);
        }

        public DataTable selectByKey(string keyStr, string keyValue) {
            // The value goes in a double-quoted literal; a null keyValue throws
            // NullReferenceException at ToString.
            string sqlstr = "select * from " + tName + " where " + keyStr + " = \"" + escDqStr(keyValue.ToString()) + "\"";
            return returnTable(sqlstr);
        }

        public void modify(string id, string keyStr, string keyValue) {//修改数据 , keyStr不能用中文（否则com组件会得到?）
            string sqlstr;

            // The value is double-quoted after escaping; an id that does not parse as an integer
            // throws before the update runs.
            sqlstr = "update " + tName + " set " + keyStr + " = \"" + escDqStr(keyValue) + "\" where id = " + numStr(id);

            ExeSql(sqlstr);
        }
        public void modify(string id, string keyStr, int keyValue) {

            string sqlstr;

            sqlstr = "update " + tName + " set " + keyStr + " = " + keyValue.ToString() + " where id = " + numStr(id);

            ExeSql(sqlstr);
        }
        public void modify(string id, string keyStr, double keyValue) {

            string sqlstr;

            // Invariant culture keeps a dot as decimal separator, e.g. 1.5 stays "1.5" even where
            // the current culture writes "1,5".
            sqlstr = "update " + tName + " set " + keyStr + " = " + keyValue.ToString(CultureInfo.InvariantCulture) + " where id = " + numStr(id);

            ExeSql(sqlstr);
        }

        public void modify(string whereKeyStr, int whereKeyValue, string keyStr, int keyValue) {
            string sqlstr;
            // Filters on any column instead of id; both values are ints, so neither is quoted.
            sqlstr = "update " + tName + " set " + keyStr + " = " + keyValue.ToString() + " where " + whereKeyStr + " = " + whereKeyValue.ToString();
            ExeSql(sqlstr);//执行sql语句
        }
        #endregion

        #region 批量修改 字符串和数字形式
        public void modifyAll(string ids, string keyStr, string keyValue) {
            // Updates every row whose id is in the normalized list, e.g. "3,5,8"; the value is
            // single-quoted after escaping.
            ExeSql("update " + tName + " set " + keyStr + " = '" + escStr(keyValue) + "' where id in(" + numListStr(ids) + ")");
        }
        public void modifyAll(string ids, string keyStr, int keyValue) {
            // The int is concatenated unquoted.
            ExeSql("update " + tName + " set " + keyStr + " = " + keyValue + " where id in(" + numListStr(ids) + ")");
        }
        #endregion

        #region 其他常用函数
        public bool ExistsById(string id) {
            // Fetches all columns of the matching row just to count it; true when at least one row
            // is found.
            DataTable nameDT = returnTable("select * from " + tName + " where id = " + numStr(id));
            if (nameDT.Rows.Count != 0) {
                return true;
            } else {
                return false;
            }
        }

        //+不能为null 和 空 自动的赋值 
        public string insert() { //插入数据
            // Only oTime is set, written by DateTime.Now.ToString() in the current culture's
            // format, so every other column of tName must accept being left to its default.
            ExeSql("insert into " + tName + "(oTime) VALUES('" + DateTime.Now.ToString() + "')");
            // Must run on the same open connection right after the insert, since @@IDENTITY is
            // tracked per connection; ExeSql and returnTable share oleConnection for this.
            return returnTable("select @@IDENTITY as id").Rows[0]["id"].ToString();//返回本连接刚插入的记录id
        }
        #endregion

        #region 删除数据
        public void delete(string id) {
            // The id is normalized first, so non-integer text throws and nothing is deleted.
            ExeSql("delete from " + tName + " where id = " + numStr(id));
        }

        /// <summary>
        /// 通过keyStr "id='"+id+"'"形式
        /// </summary>
        public void delete(string keyStr, string id) {
            // The value is compared as a single-quoted text literal.
            ExeSql("delete from " + tName + " where " + keyStr + " = '" + escStr(id) + "'");
        }
        public void delete(string keyStr, int id) {
            ExeSql("delete from " + tName + " where " + keyStr + " = " + id);
        }

        public void deleteAll(string ids) { //批量删除
            // An empty ids string throws in numListStr and nothing is deleted.
            ExeSql("delete from " + tName + " where id in(" + numListStr(ids) + ")");
        }

        public void deleteAll(string keyStr, string ids) { //批量删除   
            // Same list rule as deleteAll(ids), applied to the given column.
            ExeSql("delete from " + tName + " where " + keyStr + " in(" + numListStr(ids) + ")");
        }
        #endregion

        #region 按id列表取数据
        public DataTable selectIn(string ids) {
            // The empty check returns a table with no columns instead of letting numListStr("")
            // throw; a null ids still reaches numListStr.
            if (ids != "") {
                return returnTable("select * from " + tName + " where id in(" + numListStr(ids) + ")");
            } else {
                return (new DataTable());
            }
        }
        public DataTable selectIn(string keyStr, string ids) {
            if (ids != "") {
                return returnTable("select * from " + tName + " where " + keyStr + " in(" + numListStr(ids) + ")");
            } else {
                return (new DataTable());
            }
        }

        #endregion

        #region 重写
        public DataTable getListTopn(string n) {
            // n is normalized as an integer before going after "top".
            string sqlstr = "select top " + numStr(n) + " * from " + tName + " order by " + orderByStr;
            return returnTable(sqlstr);
        }

        /// <summary>
        ///  keyStr  keyValue 加单引号 
        /// </summary>
        /// <param name="n">top n</param>
        /// <param name="keyValue">加单引号</param>
        /// <returns></returns>
        public DataTable getListTopn(string n, string keyStr, string keyValue) {
            // The value is single-quoted after escaping, unlike the int overloads below.
            string sqlstr = "select top " + numStr(n) + " * from " + tName + " where " + keyStr + " = '" + escStr(keyValue) + "' order by " + orderByStr;
            return returnTable(sqlstr);
        }

        /// <summary>
        ///  keyStr  keyValue 不加单引号 
        /// </summary>
        /// <param name="n">top n</param>
        /// <returns></returns>
        public DataTable getListTopn(string n, string keyStr, int keyValue) {
            string sqlstr = "select top " + numStr(n) + " * from " + tName + " where " + keyStr + " = " + keyValue.ToString() + " order by " + orderByStr;
            return returnTable(sqlstr);
        }

        /// <summary>
        ///  keyStr  keyValue 不加单引号 （一个表多关联) 动态关联2表
        /// </summary>
        /// <param name="n">top n</param>
        /// <returns></returns>
        public DataTable getListTopn(string n, string keyStr, int keyValue, string keyStr2, int keyValue2) {
            // Both conditions must hold; both values are unquoted ints.
            string sqlstr = "select top " + numStr(n) + " * from " + tName + " where " + keyStr + " = " + keyValue + " and " + keyStr2 + " = " + keyValue2.ToString() + " order by " + orderByStr;
            return returnTable(sqlstr);
        }

        public DataTable getListAll() {
            string sqlstr = "select * from " + tName + " order by " + orderByStr;
            return returnTable(sqlstr);
        }

        public DataTable getListAll(string orderByKeyStr) {
            // The caller's order text replaces orderByStr for this call only.
            string sqlstr = "select * from " + tName + " order by " + orderByKeyStr;
            return returnTable(sqlstr);
        }

        public DataTable getListAll(string keyStr, string keyValue) {
            // Double-quoted value, as in selectByKey(string, string).
            string sqlstr = "select * from " + tName + " where " + keyStr + " = \"" + escDqStr(keyValue) + "\" order by " + orderByStr;
            return returnTable(sqlstr);
        }
        public DataTable getListAll(string keyStr, int keyValue) {
            string sqlstr = "select * from " + tName + " where " + keyStr + " = " + keyValue + " order by " + orderByStr;
            return returnTable(sqlstr);
        }
        #endregion

        #region 前台分页功能   ==================================
        //getDtFenYe==》getDtFenYeCore
        public DataTable getDtFenYe(string classId, string skey, int pageSize, int curPage) {
            // Seed condition so each later clause can be appended with " and ".
            string tiaojian = "id <> 0";
            //第ID栏目的新闻
            if (classId != "") {
                // classId must parse as an integer, otherwise FormatException.
                tiaojian = tiaojian + " and classId = " + numStr(classId); //拼出查询第一栏目的前10条记录的sql语句
            }
            //前台搜索处理
            if (skey != "") {//查询
                // The search text is escaped for the '...' literal and wrapped for a contains
                // match on title.
                tiaojian = tiaojian + " and title like '%" + escStr(skey) + "%'";
            }

            return getDtFenYeCore(pageSize, tiaojian, curPage);//执行分页
        }

        /// <summary>
        /// 分页核心 适用：新增，修改，新闻工具 pagesize 和 tiaojian 由调用者设定
        /// </summary>
        /// <returns></returns>
        public DataTable getDtFenYeCore(int pagesize, string tiaojian, int curPage) {
            // Pages after the first keep rows whose id is below the smallest id of the first
            // pagesize*(curPage-1) rows in orderByStr order, e.g. pagesize 10 and curPage 3 take
            // the ids below the lowest of the first 20 ids; with the default "id desc" that is
            // exactly page 3.
            string orderName = "id";// 前10条中含有的显示顺序  (id是按时间的先后顺序排列的)
            string allsql;//所有数据的sql

            if (curPage == 1) { //page1:如果是第一页，就直接看数据表中的前几条0
                // Page 1 needs no boundary, just the first pagesize rows.
                allsql = "select top " + pagesize + " * from " + tName + " where " + tiaojian + "  order by " + orderByStr;//执行sql语句
            } else {
                //公式 select top 4 * from 表 where ID not in(select top 5 ID from 表 order by ID desc) order by ID desc
                allsql = "select top " + pagesize + " * from " + tName + " where " + tiaojian + " and " + orderName + " <(select min(" + orderName + ") from (select top " + (pagesize * (curPage - 1)) + " " + orderName + " from " + tName + " where " + tiaojian + " order by " + orderByStr + ") as t) order by " + orderByStr;//page分页原理
            }

            //====处理
            string allsql2 = "select * from " + tName + " where " + tiaojian;//所有数据
            // Counts by loading every matching row and reading Rows.Count, before the page query
            // runs.
            RecordCount = returnTable(allsql2).Rows.Count;//总记录数

            return returnTable(allsql);
        }
        #endregion

        #region 用户后台
        public bool userIsExt(string t_user, string t_pass, string v_user, string v_pass) {
            // Both column names are inserted as given and both values single-quoted after
            // escaping; true when at least one row matches the pair.
            string allsql = "select * from " + tName + " where " + t_user + " = '" + escStr(v_user) + "' and " + t_pass + " = '" + escStr(v_pass) + "'";
            DataTable mydt = returnTable(allsql);
            if (mydt.Rows.Count != 0) {
                return true;
            }
            return false;
        }
        #endregion

    }
}
