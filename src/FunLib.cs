/*
 * Static helpers for ASP.NET pages: they write small script blocks into the current response, add
 * client-side handlers to controls, read query-string values with a fallback default, and hash
 * text with MD5. Each one works on the current HttpContext or on the control passed in, and none
 * keeps state between calls.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace common {
    public class FunLib {
        #region 常用
        /// <summary>
        /// 显示信息
        /// </summary>
        public static void Msg(string msg) {
            // The message goes into the script text verbatim; the second script reloads the page
            // at its own address after the alert.
            HttpContext.Current.Response.Write("<script language=javascript> window.alert('" + msg + "'); </script>");
            HttpContext.Current.Response.Write("<script language=javascript> location.href=location.href; </script>");
        }

        /// <summary>
        /// 显示信息后转到相应页面
        /// </summary>
        public static void openPage(string msg, string url) {
            // Alerts, then navigates to url.
            HttpContext.Current.Response.Write("<script language=javascript> window.alert('" + msg + "');location.href='" + url + "'; </script>");
        }

        public static string addOne(string n) {
            // Convert.ToInt32 turns null into 0, so addOne(null) gives "1"; non-numeric text
            // throws FormatException.
            int a = Convert.ToInt32(n);
            a = a + 1;
            return a.ToString();
        }

        public static void bindButtonOnClick(Button btn, string sayStr) {
            // Returning false from confirm cancels the click, so the button's postback only
            // happens when the user accepts.
            btn.Attributes.Add("onClick", "javascript:return confirm('" + sayStr + "');");
        }

        public static void bindButton(TextBox tb, string ClientIDstr) {
            // Enter (key code 13) clicks the element with the given client id and returns false so
            // the browser does not also submit the form.
            tb.Attributes.Add("onkeypress", "if(event.keyCode==13) {document.getElementById('" + ClientIDstr + "').click();return false;}");
        }

        public static bool isNum(string n) {
            // True only for one or more digits; an empty string gives false, and .NET \d also
            // accepts non-ASCII digits.
            return System.Text.RegularExpressions.Regex.IsMatch(n, @"^\d+$");
        }

        public static string RequestQS(string keyName, int keyDValue) {
            string mukeyValue = "";
            if (HttpContext.Current.Request.QueryString[keyName] != null) {
                mukeyValue = HttpContext.Current.Request.QueryString[keyName];
                // Missing or non-digit values both fall back to the default, e.g. page=abc returns
                // keyDValue as text.
                if (!isNum(mukeyValue)) {//判断传入是否为数字 
                    mukeyValue = keyDValue.ToString();
                }
            } else {
                mukeyValue = keyDValue.ToString();
            }

            return mukeyValue;
        }
        public static string RequestQS(string keyName, string keyDValue) {
            string mukeyValue = "";
            if (HttpContext.Current.Request.QueryString[keyName] != null) {
                // No check here: any present value is returned as sent.
                mukeyValue = HttpContext.Current.Request.QueryString[keyName];
            } else {
                mukeyValue = keyDValue;
            }
            return mukeyValue;
        }

        public static string ComputeMd5(string strValue) {
            System.Security.Cryptography.MD5CryptoServiceProvider md5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();
            //该函数需要一个byte类型的参数，所以先把字符串转化成byte类型的
            byte[] str = System.Text.Encoding.Default.GetBytes(strValue);
            // Encoding.Default is the machine's default code page, so non-ASCII input can hash
            // differently on another server; the result is 32 lowercase hex characters.
            byte[] resultHash = md5CSP.ComputeHash(str);

            //BitConverter.ToString()函数把字节数组转换为字符串
            return BitConverter.ToString(resultHash).Replace("-", "").ToLower();
        }
        #endregion
    }
}
