using System;
using System.Text.RegularExpressions;


namespace common {
    public class regEx {


        public regEx() {
         
        }

        /// <summary>
        /// 检索字符是否包含字符
        /// </summary>
        /// <param name="allStr">检索字符</param>
        /// <param name="keyStr">包含字符</param>
        /// <returns></returns>
        public static bool Contains(string allStr, string keyStr) {
            // Uses culture-sensitive IndexOf. An empty keyStr always counts as contained, and a
            // null allStr throws.
            if (allStr.IndexOf(keyStr) == -1) { 
                return false;
            } else { 
                return true;
            }
        }


        /// <summary>
        /// 修改字符中的数字
        /// </summary>
        /// <param name="allStr">总字符</param>
        /// <param name="_s1">匹配规则</param>
        /// <param name="n">正则全部替换</param>
        /// <returns></returns>
        public static string modiFenYeStr(string allStr, string _s1, string n) {
            // _s1 is used as a regex pattern without escaping, e.g. "list.aspx?page=3" with n "4"
            // becomes "list.aspx?page=4".
            return Regex.Replace(allStr, (_s1 + @"\d+"), (_s1 + n));
        }
    }



}
