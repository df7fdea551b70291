/*
 * Static helpers for ASP.NET pages that read the current HttpContext: a session-based access check
 * that returns an error-page URL, a keyword scan of query-string values, a builder for a
 * layer.alert script block, a user-agent test for mobile clients, and two readers of the client
 * address. The class keeps no state of its own, and each method reads Session, Request or its
 * arguments at call time, so the methods work only while a request is being handled.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

using MySql.Data;
using MySql.Data.MySqlClient;

/// <summary>
/// QHDEDUPAGE 的摘要说明
/// </summary>
public class QHDEDUPAGE
{
    /// <summary>
    /// Returns an empty string when access is allowed, or a relative error-page URL with bz=1 (not
    /// signed in) or bz=2 (role not permitted) for the caller to redirect to.
    /// </summary>
    public static string ScanAdmin(string QXID)
    {
        string returnvalue = "";
        // Convert.ToString turns a missing session value into an empty string, so the first test
        // already covers null.
        if (Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhgh"]) == "" || System.Web.HttpContext.Current.Session["qkfglfvyhgh"] == null)
        {
            returnvalue = "zerror.aspx?bz=1";
            return returnvalue;
        }

        if (QXID != "A") //学生跳过
        {
            
                // QXID is treated as a string of allowed role codes, and the session role passes
                // when it appears anywhere inside it.
                if (QXID.IndexOf(Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfiyhlx"])) > -1)
                {
                    returnvalue = "";
                }
                else
                {
                    returnvalue = "zerror.aspx?bz=2";
                }
            
        }
        return returnvalue;
    }


    /// <summary>
    /// Returns true when any query-string value, lowercased, contains any entry of the list below;
    /// with no query-string values it returns false.
    /// </summary>
    public static bool PDTJSTR()
    {
        string Ar = "net user|varchar|/add|select|count|asc|char|mid|insert|delete|drop|truncate|frame|script|%|-|+|and|or|cast|declare|mouseover|mousemove|alert|prompt|'|root|onmouse|..|web-inf|../|\r|\n|>|(|)";


        string str = Ar;
        string[] strArray = str.Split('|');
        bool found = false;

        int hitCount, i, j;
        string value;

        hitCount = 0;

        // hitCount never resets between values, so once one value matches, found stays true for
        // every later value.
        for (i = 1; i <= HttpContext.Current.Request.QueryString.Count; i++)
        {
            //值转换为字符串    
            value = Convert.ToString(HttpContext.Current.Request.QueryString[i - 1]).ToLower();
            //从头查找字符串    
            j = 0;
            for (j = 0; j < strArray.Length; j++)
            {
                // Matching is by plain substring, so a value such as "color" counts as a hit
                // through the entry "or".
                if (value.IndexOf(strArray[j]) > -1)
                {
                    hitCount += 1;
                    break;
                }
            }
            if (hitCount > 0)
            {
                found = true;
            }
            else {
                found = false;
            }

        }

        return found;
    }

    /// <summary>
    /// The message is inserted verbatim inside single quotes in the script, so it must not contain
    /// a single quote or a line break; the page must already load layer.
    /// </summary>
    public static string edumsg1(string msgtemp, string tempweb, string bz)
    {
        string str = "";
        str = str + "\r\n";
        str = str + "<script language=\"javascript\" >";
        str = str + "\r\n";
        str = str + "layer.alert('" + msgtemp + "', {\r\n";
        str = str + "    closeBtn: 1    // 是否显示关闭按钮\r\n";
        str = str + "    ,anim: 1 //动画类型\r\n";
        str = str + "    ,btn: ['确定'] //按钮\r\n";
        str = str + "    ,icon: 5    // icon\r\n";
        str = str + "    ,yes:function(){\r\n";
        // Only the exact string "true" makes the OK button navigate to tempweb.
        if (bz == "true") {//返回登录
            str = str + "window.location.href=\"" + tempweb + "\"\r\n";
        } else {
            str = str + " layer.msg('" + msgtemp + "<br>已经转到错误页')\r\n";
        }

        str = str + "    }\r\n";
        str = str + "    });";


        str = str + "</script>";

        return str;
    }


    /// <summary>  
    /// 根据客户端浏览器参数判断是否是手机访问  
    /// </summary>  
    /// <returns>true: 手机访问 false：电脑访问</returns>  
    public static bool IsWap()
    {
        //全部变成小写字母  
        string UserAgent = (HttpContext.Current.Request.UserAgent ?? "").ToLower();  //取得用户代理字符串
        //判断  
        if (UserAgent.Trim().IndexOf("windows") != -1 || UserAgent.IndexOf("macintosh") != -1 || UserAgent.IndexOf("x11") != -1)
        {
            // Any agent naming windows, macintosh or x11 counts as a computer; everything else
            // counts as mobile, including an empty agent.
            return false;
        }
        else {
            return true;
        }

        
    }

    //获取访问客户端的IP

    public static string getIpAddr() {
        System.Web.HttpRequest Request = System.Web.HttpContext.Current.Request;


        string userIP = Request.ServerVariables["HTTP_X_FORWARDED_FOR"];//是否使用过代理？如果是，取代理地址

        if (string.IsNullOrEmpty(userIP))
            userIP = Request.ServerVariables["REMOTE_ADDR"];
        if (string.IsNullOrEmpty(userIP))
            userIP = Request.UserHostAddress;
        if (string.IsNullOrEmpty(userIP))
            userIP = "0.0.0.0";

        // The X-Forwarded-For header is returned as sent, so it may hold several comma-separated
        // addresses; REMOTE_ADDR is used when the header is missing or empty.
        string ip = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null && HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != string.Empty ?
                    HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] : HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];

        return ip;
    }



    public static string getIpAddr1()
    {
        string userIP = "";//是否使用过代理？如果是，取代理地址

        if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null && HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != string.Empty)
        {
            userIP = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
        }
        else {
            userIP = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }

        return userIP;
    }


}
