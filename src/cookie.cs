/*
 * Stores, reads, expires and checks browser cookies, each holding one URL-encoded value under the
 * "_value" subkey of a cookie named by key. setCookie encodes on write and getCookie decodes on
 * read, so both must be used as a pair.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace common {
    public class cookie {
        public static void setCookie(string key, string _value) {
            _value = HttpUtility.UrlEncode(_value);//去空格

            HttpCookie cookie = new HttpCookie(key);
            // The cookie lives 24 hours from when it is set.
            cookie.Expires = DateTime.Now.Add(new TimeSpan(24, 0, 0));//cookie存储时间  
            cookie.Values.Add("_value", _value);
            HttpContext.Current.Response.AppendCookie(cookie);
        }

        public static string getCookie(string key) {
            // "err" is returned when no cookie with this key arrived; if the cookie exists without
            // a "_value" subkey, null is returned.
            string r = "err";
            if (HttpContext.Current.Request.Cookies[key] != null)
                r = HttpContext.Current.Request.Cookies[key].Values["_value"];
            r = HttpUtility.UrlDecode(r);//还原去空格
            return r;
        }

        public static void clearCookie(string key) {
            try {
                // An absent cookie makes mycookie null; the exception is swallowed, so clearing a
                // missing cookie does nothing.
                HttpCookie mycookie = HttpContext.Current.Request.Cookies[key];
                mycookie.Values.Remove("_value");
                // An expiry in the past makes the browser drop the cookie.
                mycookie.Expires = System.DateTime.Now.AddDays(-1);
                HttpContext.Current.Response.Cookies.Add(mycookie);
            } catch {
            }
        }

        public static bool checkCookie(string key) {
            // Checks only that the request carries the cookie, not its value.
            if (HttpContext.Current.Request.Cookies[key] != null)
                return true;
            else
                return false;
        }
    }
}
