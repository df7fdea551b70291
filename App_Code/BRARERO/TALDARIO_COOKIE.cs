/*
 * Writes, reads and expires cookies for the current HTTP request through HttpContext.Current, so
 * each method needs an active request to work. SetCookies adds a cookie that lasts a year and
 * reports the outcome as the string "true" or "false". GetCookies returns the value the browser
 * sent, or null when the cookie is absent. delCookie replaces the named cookie with an empty one
 * dated in the past, and unlike the other two it is an instance method.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Data.SqlClient;
using System.Data.Sql;


namespace BRARERO
{
    /// <summary>
    ///内部功能： SetCookies 方法 ：创建一个程序的ＣＯＯＫＩＥ,
    ///内部功能： GetCookies 方法 ：读一个程序的ＣＯＯＫＩＥ
    ///注意事项：引用 TALDARIO_COOKIE
    /// </summary>
    /// 

    public class TALDARIO_COOKIE : System.Web.UI.WebControls.WebControl
    {

        #region 功能　创建cookies  ===  SetCookies
        public static string SetCookies(string strName, string strValue)
        {
            try
            {
                HttpCookie cookies = new HttpCookie(strName);
                // Expiry is 365 days after the server's local time, so the browser keeps the
                // cookie across sessions.
                cookies.Expires = System.DateTime.Now.AddDays(365);
                cookies.Value = strValue;
                HttpContext.Current.Response.Cookies.Add(cookies);
                return "true";
            }
            catch
            {
                return "false";
            }
        }
        #endregion


        #region 功能　读取cookies  ===  GetCookies
        public static string GetCookies(string strName)
        {

            HttpContext context = HttpContext.Current;
            HttpCookie cookies = context.Request.Cookies[strName];

            if (cookies != null)
            {
                return cookies.Value.ToString();
            }
            else { return null; }



        }
        #endregion


        #region 功能 : 删除指定cookie值
        /// <summary>
        /// Returns false only if building or adding the cookie throws, otherwise true.
        /// </summary>
        public bool delCookie(string strName)
        {
            try
            {


                HttpCookie cookies = new HttpCookie(strName);
                // An expiry one day in the past, with no value, makes the browser drop its stored
                // cookie of this name.
                cookies.Expires = System.DateTime.Now.AddDays(-1);

                HttpContext.Current.Response.Cookies.Add(cookies);
                return true;
            }
            catch
            {
                return false;
            }

        }
        #endregion



    }

}
