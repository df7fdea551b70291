/*
 * Serves AJAX calls through one static method. The method reads an act code from the query string,
 * checks the host and referer, and then requires either a one-time session verification code or an
 * existing login. It then dispatches on the act to handle logins, passwords, users, canteens,
 * goods, stock movements, backups and mail. Session keys starting with qkfgl carry the login:
 * checklogin fills them, logout blanks them, and later acts read qkfglid as the acting user. Each
 * branch leaves its reply in str and any log message in callbackstr, which is logged at the end.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class myadmin_beduajax : System.Web.UI.Page
{

    /// <summary>
    /// Returns the reply text for one AJAX request. Every refusal from the origin, input and
    /// session checks returns before the database connection is opened. All input is read from
    /// HttpContext.Current, so the method only works inside a request. Exceptions from conversions
    /// such as Convert.ToInt32 or Split on bad input are not caught here and reach the caller.
    /// </summary>
    public static string EDULAjax()
    {

        // The act parameter is passed through DecryptStr and then lowercased, so the all-lowercase
        // case labels below are matched against that result. An act that matches no label falls to
        // the default branch and returns an empty string.
        string act_qkfgl = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["act"]);
        act_qkfgl = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(act_qkfgl).ToLower();

        // jsondata only carries the mysqldump command text built in the dxtszsjbf2 branch.
        string jsondata;

        //AJAX防非法提交  对判断值与网站域名进行比较

        if (System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"] == null)
            return "A不允许从非本站页面进行提交SERVER_NAME";

        // A request without a Referer header stops here, before any session or database work.
        if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"] == null)
            return "B不允许从非本站页面进行提交HTTP_REFERER";


        string srvName = System.Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"]);
        string srvRef = System.Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"]);
        // Both appSettings keys must exist, because ToString on a missing setting throws
        // NullReferenceException instead of producing a refusal message.
        string srvProxyStr = System.Configuration.ConfigurationManager.AppSettings["repoxy"].ToString();
        string httpStr = System.Configuration.ConfigurationManager.AppSettings["httpstr"].ToString();
        // urlHost comes from the request URL, while srvName comes from the SERVER_NAME variable;
        // the checks below need the two to agree.
        string urlHost = System.Web.HttpContext.Current.Request.Url.Host;



        // IndexOf tests substring containment, so the host passes if it appears anywhere inside
        // either setting; a host that is only part of a longer listed name also passes. The
        // refusal messages from here on echo the compared values back to the caller.
        if ((srvProxyStr.IndexOf(urlHost) <= -1) && (httpStr.IndexOf(urlHost) <= -1))
            return srvProxyStr + "--" + urlHost + "：D不允许从非本站页面进行提交" + urlHost;

        // SERVER_NAME must equal the URL host exactly, as an ordinal, case-sensitive string
        // comparison.
        if (srvName != urlHost)
            return urlHost + "：E不允许从非本站页面进行提交" + srvName;

        // The referer passes when the server name occurs anywhere in it, not only in its host
        // part.
        if (srvRef.IndexOf(srvName) <= -1)
            return srvRef + "：C不允许从非本站页面进行提交" + srvName;

        // This check runs after the origin checks and before the session checks. When PDTJSTR
        // returns true, the request is refused with the illegal-characters message and nothing
        // else runs.
        if (QHDEDUPAGE.PDTJSTR())
        {
            return "C禁止提交非法字符: ";
        }
        //检测会话是否成功
        if ((act_qkfgl == "checklogin") || (act_qkfgl == "zlostpass") || (act_qkfgl == "zrepass1") || (act_qkfgl == "zreg1") || (act_qkfgl == "zreg2"))
        {
            // These five acts are the only ones allowed without a login. Each must instead carry a
            // tyzm parameter matching the code stored in Session["qkfglverify"]. Because zrepass1
            // is in this list, the password reset form must also submit a verification code.
            string tyzm1;
            tyzm1 = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["tyzm"]);
            // Convert.ToString yields an empty string for a missing session value, so a session
            // with no stored code is refused here rather than compared.
            if ((Convert.ToString(System.Web.HttpContext.Current.Session["qkfglverify"]) == "") || (Convert.ToString(System.Web.HttpContext.Current.Session["qkfglverify"]) == null))
            {
                return "服务器无法支持Session验证码";
            }

            // The comparison ignores case, so "AbC" matches a stored "abc", and a missing tyzm
            // compares unequal and is refused. On a mismatch the stored code stays in the session;
            // it is blanked only after a successful match.
            if (string.Compare(Convert.ToString(System.Web.HttpContext.Current.Session["qkfglverify"]), tyzm1, true) != 0)
            {
                return "验证码错误!";
            }
            //验证码只可使用一次
            System.Web.HttpContext.Current.Session["qkfglverify"] = "";

        }
        else
        {
            // Every act outside the five above needs a non-empty Session["qkfglfvyhgh"].
            // checklogin sets it and logout blanks it, so before any login or after logout these
            // acts, logout included, get the re-login message.
            if ((Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhgh"]) == "") || (Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhgh"]) == null))
            {
                return "操作失败，请重新登录!";
            }
            //系统设置类(d开头)仅限管理员
            if (act_qkfgl.StartsWith("d") && QHDEDUPAGE.ScanAdmin("0").Length > 1)
            {
                // Acts beginning with d are refused when ScanAdmin("0") returns a string longer
                // than one character. Acts beginning with e or z need only the login check above.
                return "操作失败，越权越位!";
            }
        }
        //连接库
        string connstr;
        // The connection is opened only after all checks pass. The using declaration disposes it
        // when the method returns, including on the paths that break out of the switch early.
        connstr = DatabaseHelper.GetConnstr();
        using MySql.Data.MySqlClient.MySqlConnection cn = new MySql.Data.MySqlClient.MySqlConnection(connstr);
        cn.Open();
        string sql;
        sql = "select * from ta01yhmd ";
        // This first query loads the whole ta01yhmd table into ds. Only checklogin replaces da and
        // ds with its own query, and whichever pair is current is disposed at the end.
        MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, cn);
        DataSet ds = new DataSet();
        da.Fill(ds);
        int p;
        // str is the text returned to the caller. When callbackstr is non-empty after the switch
        // it is written to the log, so a branch leaves it empty to skip logging.
        string str = "";
        string callbackstr = "";

        string remark = "";
        bool b;
        string remarkintro = "";

        // retnum holds the counts that the DatabaseHelper calls return. Branches compare it with
        // 0, or with 2 where two writes are summed.
        int retnum;
        string strsql;
        strsql = "";
        switch (act_qkfgl)
        {

            case "checklogin":
                // The submitted fvyhgh parameter is matched against both the fvyhgh and fvyhyx
                // columns, so a user may log in with either value. The stored fvyhmm is compared
                // with GetMd5Str of the submitted password. Rows with fiyhlx equal to 100, or with
                // fbsfky other than 1, never match.
                strsql = "select  * from ta01yhmd where fiyhlx<>100  and fbsfky=1 and (fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "'  or fvyhyx='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "' ) and fvyhmm='" + TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"])) + "'";
                sql = strsql;

                da = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, cn);
                ds = new DataSet();
                da.Fill(ds);

                // When several rows match, the first row in the result supplies the session
                // values.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The rest of the handler reads these five session keys. qkfglfvyhgh gates
                    // access, qkfglid identifies the acting user in updates and stock records,
                    // qkfglfvyhmm is compared by zmmxg, and qkfglfvyhxm appears in messages and
                    // log text.
                    System.Web.HttpContext.Current.Session["qkfglfvyhgh"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhgh"]);
                    System.Web.HttpContext.Current.Session["qkfglfvyhmm"] = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]));
                    System.Web.HttpContext.Current.Session["qkfglid"] = System.Convert.ToString(ds.Tables[0].Rows[0]["id"]);
                    System.Web.HttpContext.Current.Session["qkfglfvyhxm"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhxm"]);
                    System.Web.HttpContext.Current.Session["qkfglfiyhlx"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fiyhlx"]);
                    //自动登录，需要记住状态
                    if (System.Convert.ToBoolean(System.Web.HttpContext.Current.Request.QueryString["auto"]))
                    {
                        // This runs when Convert.ToBoolean reads auto as true. It accepts "true"
                        // in any letter case, reads a missing auto as false, and throws
                        // FormatException for a value such as "1". Three cookies are set with 365
                        // as the lifetime argument, each value passed through EncryptStr; qkfglmm
                        // holds the encrypted password hash, not the password itself.
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglauto", TALRIMEX.TALDARIO_PUBLIC.EncryptStr("true"), 365);
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglgh", TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhgh"])), 365);
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglmm", TALRIMEX.TALDARIO_PUBLIC.EncryptStr(TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]))), 365);

                    }
                    else
                    {
                        // When auto is off, the same three cookie names are written with empty
                        // values and 0, the same calls logout makes.
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglauto", "", 0);
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglgh", "", 0);
                        str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglmm", "", 0);
                    }
                    // Only the returned reply differs for IsWap; the logged callbackstr uses the
                    // same wording in both cases.
                    if (QHDEDUPAGE.IsWap())
                    {
                        str = System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"]) + "  手机登录成功!";
                    }
                    else
                    {
                        str = System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"]) + "  登录成功!";
                    }
                    callbackstr = System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"]) + "  登录成功!";
                }
                else
                {
                    // A failed login leaves callbackstr empty, so no log entry is written for it.
                    callbackstr = "";
                    str = "密码或帐号错误!";
                }
                break;

            //退出登录
            case "logout":
                // Logout blanks the session keys rather than removing them, which the login check
                // near the top treats as logged out. Because logout is not in the
                // verification-code list, it can only be reached with an existing login.
                System.Web.HttpContext.Current.Session["qkfglfvyhgh"] = "";
                System.Web.HttpContext.Current.Session["qkfglfvyhmm"] = "";
                System.Web.HttpContext.Current.Session["qkfglid"] = "";
                System.Web.HttpContext.Current.Session["qkfglfvyhxm"] = "";
                System.Web.HttpContext.Current.Session["qkfglfiyhlx"] = "";
                str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglauto", "", 0);
                str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglgh", "", 0);
                str = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qkfglmm", "", 0);
                // Each SetCookies call above reassigned str; only this final message is returned.
                str = "成功退出登录!";
                break;

            //找回密码
            case "zlostpass":
                // The account and the email must belong to the same row: Countrecord counts
                // ta01yhmd rows matching both conditions.
                string fieldstr = "ta01yhmd";
                strsql = " fvyhyx='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "' and fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "' ";
                retnum = DatabaseHelper.Countrecord(fieldstr, strsql);
                if (retnum == 0)
                {
                    str = "帐号与邮箱不匹配,申请重置密码不成功!";

                }
                else
                {
                    // Here callbackstr holds the HTML body of the mail, not a log message. Both
                    // outcomes below clear it, so a reset request is never logged.
                    callbackstr = "<p>找回密码邮件，请不必回复</p>";
                    callbackstr = callbackstr + "<p>用户名：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "</p>";
                    callbackstr = callbackstr + "<p>邮  箱：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "</p>";
                    callbackstr = callbackstr + "<p>请点击下方链接。进行密码重置（10分钟内有效）</p>";
                    // sql is reused here to hold the id of the matching row, which goes into the
                    // reset link.
                    sql = DatabaseHelper.GetIdContent("ta01yhmd", "id", " fvyhyx='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "' and fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "' ");
                    // The link carries three EncryptStr values: the account, an expiry moment ten
                    // minutes from now as DateTime.ToString renders it, and the row id. zrepass1
                    // decrypts usertime and parses it with DateTime.TryParse, so both steps rely
                    // on the server culture formatting and reading dates the same way.
                    callbackstr = callbackstr + "<p><a href=\"http://" + System.Convert.ToString(System.Web.HttpContext.Current.Request.Url.Host) + "/zrepass1.aspx?fvyhgh=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) +  "&usertime=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(System.DateTime.Now.AddMinutes(10))) + "&id=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(sql) + "\"  target=_blank >请点击此链接进行密码重置</a>,密码重置仅限于十分钟内完成！</p>";
                    string tomail, title, subject;
                    tomail = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]);
                    title = "用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]);
                    subject = "用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "----通过" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "申请重置密码邮件：";
                    // The fifth constructor argument is left empty here; the dxtszmail branch
                    // passes an attachment path in that slot.
                    EmailSender sendemail = new EmailSender(tomail, title, subject, callbackstr, "", "service@mail.example");
                    b = sendemail.Send();
                    if (b)
                    {
                        str = "重置密码申请发送成功!";
                        // This overwrites the line above, so the reply names the email address and
                        // the ten-minute limit.
                        str = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "<br/>请进入您的邮箱修改密码<br/>（10分钟内有效）";
                        callbackstr = "";
                    }
                    else
                    {
                        str = "重置密码申请发送失败!";
                        callbackstr = "";
                    }
                }
                break;
            //修改密码
            case "zrepass1":
                //重置链接十分钟内有效
                DateTime linktime;
                // The reset is refused when usertime does not decrypt to a parseable date or when
                // that moment has already passed; for example, a link opened eleven minutes after
                // the request fails. The break leaves callbackstr empty.
                if (!DateTime.TryParse(TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["usertime"])), out linktime) || linktime < System.DateTime.Now)
                {
                    str = "重置密码失败，链接已超过十分钟";
                    break;
                }
                // The new password hash is stored on the row whose id comes from the decrypted
                // link. SqlNumber turns a non-numeric decrypted id into 0, so the update then
                // targets id=0.
                sql = "  fvyhmm = '" + TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"])) + "'   ";
                retnum = DatabaseHelper.UpdateRecord("ta01yhmd", sql, "   id=" + SqlNumber(TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))));
                if (retnum > 0)
                {
                    // The session hash is refreshed so that a later zmmxg in the same session
                    // compares against the new password.
                    System.Web.HttpContext.Current.Session["qkfglfvyhmm"] = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]));
                    str = "成功重置密码";
                    callbackstr = "";
                }
                else
                {
                    str = "重置密码失败";
                    callbackstr = "";
                }
                break;


            //修改密码
            case "zmmxg":

                string oldpass, newpass2;
                // Both passwords are hashed first. The old one is checked against the hash saved
                // in the session at login, not re-read from the table.
                oldpass = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["oldpass"]));
                newpass2 = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["newpass2"]));
                if (Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhmm"]) != oldpass)
                {
                    str = "原密码错误";
                    callbackstr = "";
                }
                else
                {
                    sql = "  fvyhmm = '" + newpass2 + "'   ";
                    // The row updated is the one whose id is the logged-in user's session id.
                    retnum = DatabaseHelper.UpdateRecord("ta01yhmd", sql, "   id=" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]));
                    if (retnum > 0)
                    {
                        System.Web.HttpContext.Current.Session["qkfglfvyhmm"] = newpass2;
                        str = "成功修改密码";
                        // Two lookups by the same id supply the account and the name for the log
                        // text, in the form account【name】.
                        callbackstr = DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"])) + "【" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"])) + "】  成功修改密码!";
                    }
                    else
                    {
                        str = "修改失败";
                        callbackstr = "";
                    }
                }
                break;
            //修改资料
            case "zzlxg":
                // The four columns fvyhsj, fisize, fizrst and fvyhyx are set in one list, and only
                // the last item has no trailing comma. Text values go through SqlText and numbers
                // through SqlNumber, so a non-numeric fisize is stored as 0.
                sql = "  fvyhsj = '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsj"])) + "',   ";
                sql = sql + " fisize =" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fisize"])) + ",    ";
                sql = sql + " fizrst =" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"])) + ",    ";

                sql = sql + "  fvyhyx = '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "'  ";
                retnum = DatabaseHelper.UpdateRecord("ta01yhmd", sql, "   id=" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]));
                if (retnum > 0)
                {
                    str = "成功修改资料";
                    callbackstr = DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"])) + "【" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"])) + "】  成功修改资料!";
                }
                else
                {
                    str = "修改失败";
                    callbackstr = "";
                }
                break;

            //判断手机号是否可以修改
            case "zzlxgfvyhsj":

                fieldstr = "ta01yhmd";
                // Counts other users with the same phone value by excluding the caller's own id,
                // so keeping one's current number reports it as available. Neither outcome sets
                // callbackstr, so these lookups are not logged.
                strsql = " fvyhsj='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsj"])) + "' and id<>" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ";
                retnum = DatabaseHelper.Countrecord(fieldstr, strsql);
                if (retnum != 0)
                {
                    str = "此电话已经存在!" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]);

                }
                else
                {
                    str = "此电话可用" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]);

                }
                break;

            //判断邮箱是否可以修改
            case "zzlxgfvyhyx":
                fieldstr = "ta01yhmd";
                strsql = " fvyhyx='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "' and id<>" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ";
                retnum = DatabaseHelper.Countrecord(fieldstr, strsql);
                if (retnum != 0)
                {
                    str = "此邮箱已经存在!";
                }
                else
                {
                    str = "此邮箱可用";

                }
                break;

            //删除日志记录

            case "drzjldele":
                string IdList;
                // SELEID is a '|' separated list of log ids; "3|7" deletes rows 3 and 7. Each item
                // goes through Convert.ToInt32, so an empty item, such as the one after a trailing
                // '|', throws FormatException. A missing SELEID fails at Split.
                IdList = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["SELEID"]);
                string[] IdArray = IdList.Split('|');

                for (p = 0; p < IdArray.Length; p++)
                {

                    retnum = DatabaseHelper.DeleteRecord("ta03rzjl", " id=" + Convert.ToInt32(IdArray[p]) + " ");
                }
                // The completion message is returned however many rows each delete removed.
                str = "删除记录完成!";
                callbackstr = "";
                break;

            //修改系统设置
            case "dxtszedit":
                // The setting text comes from the raw request body, not the query string. For the
                // body "x=abc%20d&bigdata2=1", splitting on '=' gives "x", "abc%20d&bigdata2" and
                // "1". Element 1 without "&bigdata2" is "abc%20d", which UrlDecode turns into "abc
                // d". A literal '=' in the value cuts it short, while an encoded %3D survives
                // because decoding happens after the split; a body with no '=' throws
                // IndexOutOfRangeException.
                System.IO.Stream str2 = System.Web.HttpContext.Current.Request.InputStream;
                System.IO.StreamReader myStreamReader = new System.IO.StreamReader(str2);
                string myStr = myStreamReader.ReadToEnd();
                string[] myY;
                string myX;
                myX = myStr;
                myY = myX.Split('=');
                myX = myY[1];
                myX = myX.Replace("&bigdata2", "");
                myX = System.Web.HttpContext.Current.Server.UrlDecode(myX);


                sql = " fvtzxx ='" + SqlText(myX) + "'   ";
                // Closing the StreamReader also closes the input stream it wraps, so the next
                // Close is a repeat call on that stream.
                myStreamReader.Close();
                str2.Close();
                // The decoded text is stored in the fvtzxx column of the ta02xtpz row with id 1.
                retnum = DatabaseHelper.UpdateRecord("ta02xtpz", sql, "  id=1");
                if (retnum > 0)
                {
                    str = "成功修改系统设置";
                    callbackstr = "成功修改系统设置";
                }
                else
                {
                    str = "修改失败";
                }
                break;

            //备份数据
            case "dxtszsjbf2":
                string fileurll2;
                // The dump file name comes from DateToFileName with "edu.sql" and "BD". The file
                // is written into the folder named by the mnpath setting under the site root.
                fileurll2 = TALRIMEX.TALDARIO_PUBLIC.DateToFileName("edu.sql", "BD");

                // When GetMysqlPath returns anything other than "linux", that value prefixes the
                // mysqldump command, the command runs through StartCmd, and success is reported
                // without checking a result. The linux branch runs the bare command through
                // Startshell and treats any non-zero return as failure.
                if (DatabaseHelper.GetMysqlPath() != "linux")
                {
                    // callbackstr briefly holds the full output path while the command is built;
                    // the success message replaces it before logging.
                    callbackstr = System.Web.HttpContext.Current.Server.MapPath("/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/") + fileurll2;
                    jsondata = DatabaseHelper.GetMysqlPath() + "mysqldump -u " + DatabaseHelper.GetuserSaName() + "  -p" + DatabaseHelper.GetPassword() + "    " + DatabaseHelper.GetMysqlName() + "  >" + callbackstr;
                    DatabaseHelper.StartCmd("", jsondata);
                    str = "备份成功！" + fileurll2;
                    callbackstr = "备份成功！" + fileurll2;
                }
                else
                {
                    callbackstr = System.Web.HttpContext.Current.Server.MapPath("/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/") + fileurll2;
                    jsondata = "mysqldump -u " + DatabaseHelper.GetuserSaName() + "  -p" + DatabaseHelper.GetPassword() + "    " + DatabaseHelper.GetMysqlName() + "  >" + callbackstr;
                    if (DatabaseHelper.Startshell(jsondata) != 0)
                    {
                        str = "备份数据失败！";
                        callbackstr = "";
                        break;
                    }
                    str = "备份成功！" + fileurll2;
                    callbackstr = "备份成功！" + fileurll2;
                }


                break;

            case "dxtszsjbf1":
                string fileurll;
                fileurll = TALRIMEX.TALDARIO_PUBLIC.DateToFileName("edu.sql", "BD");
                // Unlike dxtszsjbf2, this branch writes to the fixed name qhdeduwggl.sql in the
                // mnpath folder. The file gets a comment header followed by whatever CreateSql1
                // returns for the condition " 1=1 ".
                callbackstr = System.Web.HttpContext.Current.Server.MapPath("~//" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/qhdeduwggl.sql");
                str = "# 全站  仅数据 \r\n\r\n";
                str += "#  文件名：qhdeduwggl.sql \r\n\r\n";
                str = str + "#  备份时间：" + System.DateTime.Now + " \r\n\r\n";
                str = str + " \r\n " + DatabaseHelper.CreateSql1(" 1=1 ");
                // A WriteFile return of 1 counts as success. On any other value callbackstr still
                // holds the full file path, so that path is what gets logged.
                retnum = TALRIMEX.TALDARIO_PUBLIC.WriteFile(callbackstr, str);
                if (retnum == 1)
                {
                    str = "备份成功！qhdeduwggl.sql";
                    callbackstr = "备份成功！qhdeduwggl.sql";
                }
                else
                {
                    str = "备份数据失败！";
                }

                break;


            //删除文件操作
            case "dxtszdele":
                // FILENAME is appended to the mnpath folder and mapped to a physical path. Only a
                // file that exists is deleted; otherwise the reply says it may not have been
                // uploaded yet.
                remark = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/" + System.Web.HttpContext.Current.Request.QueryString["FILENAME"];
                remarkintro = System.Web.HttpContext.Current.Server.MapPath(remark);
                System.IO.FileInfo theDel = new System.IO.FileInfo(remarkintro);
                if (theDel.Exists)
                {
                    theDel.Delete();

                    // The connection is closed here already, and the closing calls at the end of
                    // the method plus the using disposal run on it again.
                    cn.Close();
                    cn.Dispose();

                    str = "删除成功";

                    callbackstr = "删除成功！" + System.Web.HttpContext.Current.Request.QueryString["FILENAME"];
                }
                else
                {
                    str = "此文件不存在，可能还没有上传";
                }
                break;


            //初始密码
            case "dyhglcsmm":

                // The reset password is the hash of the account value written twice: for the
                // account "ab", GetMd5Str("abab") is stored. The add path of dyhgledit uses the
                // same rule, so a reset user and a new user start from the same password form.
                remark = DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                remark = remark + remark;
                remark = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(remark);
                sql = "  fvyhmm = '" + remark + "'   ";
                retnum = DatabaseHelper.UpdateRecord("ta01yhmd", sql, "   id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                if (retnum > 0)
                {

                    str = "成功初始密码";
                    callbackstr = "成功初始密码：" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))) + "【" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))) + "】";

                }
                else
                {
                    str = "初始密码失败";
                    callbackstr = "";
                }
                break;


            //删除用户
            case "dyhgldele":

                // Only the exact string "0" is refused here. The same id value means "add" in
                // dyhgledit.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {
                    str = "不可删除管理员!";
                }
                else
                {
                    // The log text is built before the delete, while the account and name can
                    // still be read from the row.
                    remark = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))) + "【" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))) + "】";
                    retnum = DatabaseHelper.DeleteRecord("ta01yhmd", "id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                    if (retnum > 0)
                    {
                        str = "成功删除用户!";
                        callbackstr = "成功删除用户：" + remark;
                    }
                    else
                    {
                        str = "删除用户失败(可能是此用户有数据)!";
                    }
                }
                break;

            //添加

            case "dyhgledit":


                // An id of "0" adds a user, and any other id edits that row. Both paths first
                // count rows with the same fvyhgh, with the edit path excluding its own id, so
                // account values stay unique.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")//添加
                {
                    //确认是否有相同工号
                    if (DatabaseHelper.Countrecord("ta01yhmd", " fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "'") > 0)
                    {
                        str = "已有相同工号!";
                    }
                    else
                    {
                        sql = "";
                        // The values list is positional and must follow the column order of
                        // ta01yhmd. The order is NULL for the id, fiyhlx, fvyhgh, the password
                        // hash, fvyhxm, fvyhsj, fvyhyx, the current time as text, 0, 12, fvyhsm
                        // and the fbsfky bit.
                        sql = "( NULL, ";

                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fiyhlx"])) + ",  ";

                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "',  ";
                        // A new user's password is the hash of the account value doubled, the same
                        // rule dyhglcsmm uses for resets.
                        sql = sql + " '" + TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsj"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "',  ";
                        // DateTime.Now is inserted as text in the server's current culture format.
                        sql = sql + " '" + System.DateTime.Now + "',  ";
                        sql = sql + " 0,  ";//没有登录过
                        sql = sql + " 12,  ";//默认1级管理人员
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsm"])) + "',  ";
                        // Only the exact string "true" enables the account; "True", "1" or a
                        // missing value all store b'0'.
                        if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfky"]) != "true")
                        {
                            sql = sql + " b'0' ";//默认可用性
                        }
                        else
                        {
                            sql = sql + " b'1'  ";//默认可用性
                        }

                        sql = sql + " )  ";


                        retnum = DatabaseHelper.InsertTable1("ta01yhmd", sql);
                        if (retnum > 0)
                        {
                            str = "成功添加用户";
                            callbackstr = "成功添加用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) + "】";
                        }
                        else
                        {
                            str = "添加用户失败";
                        }
                    }
                }
                else
                { //修改
                    if (DatabaseHelper.Countrecord("ta01yhmd", " id<>" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + " and  fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "'") > 0)
                    {
                        str = "已有相同工号!";
                    }
                    else
                    {
                        sql = "";
                        // The edit path leaves the password column unchanged.
                        sql = sql + " fvyhgh='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"])) + "',  ";
                        sql = sql + " fvyhxm='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"])) + "',  ";
                        sql = sql + " fvyhsj='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsj"])) + "',  ";
                        sql = sql + " fvyhyx='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"])) + "',  ";
                        sql = sql + " fvyhsm='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsm"])) + "',  ";
                        if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfky"]) != "true")
                        {
                            sql = sql + " fbsfky=b'0',  ";//默认可用性
                        }
                        else
                        {
                            sql = sql + " fbsfky=b'1',  ";//默认可用性
                        }
                        // Here fiyhlx goes through Convert.ToInt32 rather than SqlNumber. A
                        // missing value becomes 0, and a value such as "1.5" throws
                        // FormatException.
                        sql = sql + " fiyhlx=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fiyhlx"]) + "  ";
                        retnum = DatabaseHelper.UpdateRecord("ta01yhmd", sql, "   id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                        if (retnum > 0)
                        {
                            str = "成功修改用户";
                            callbackstr = "成功修改用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) + "】";
                        }
                        else
                        {
                            str = "修改用户失败";
                        }
                    }
                }
                break;

            case "dyhglget":
                // Returns seven fields joined by '|' in this order: fvyhgh, fvyhxm, fiyhlx,
                // fvyhsj, fvyhyx, fbsfky, fvyhsm. Each field is a separate lookup by the same id,
                // and a '|' inside a value would shift the fields the caller splits out. Nothing
                // is logged.
                str = DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fiyhlx", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhsj", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhyx", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fbsfky", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhsm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                break;

            //邮件发送备份文件

            case "dxtszmail":
                remark = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/" + System.Web.HttpContext.Current.Request.QueryString["filename"];
                // An empty or missing filename sends the mail with an empty attachment path.
                // Otherwise the file in the mnpath folder is mapped to a physical path and passed
                // as the fifth constructor argument.
                if ((System.Web.HttpContext.Current.Request.QueryString["filename"] == "") || (System.Web.HttpContext.Current.Request.QueryString["filename"] == null))
                {
                    remarkintro = "";
                }
                else
                {
                    remarkintro = System.Web.HttpContext.Current.Server.MapPath(remark);
                }


                // The recipient and sender are fixed values, and the mail body includes the
                // request's referer.
                EmailSender sendemail1 = new EmailSender("backup@mail.example", "landenix", "易得优系统备份文件", "邮件内容:系统备份文件，ASPX发送邮件:" + System.Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"]), remarkintro, "service@mail.example");
                b = sendemail1.Send();
                if (b)
                {
                    str = "邮件发送成功!";
                    callbackstr = "";
                }
                else
                {
                    str = "邮件发送失败!";
                    callbackstr = "";
                }


                break;


            //修改

            case "dztszedit":


                // dztszedit updates a canteen row by id without the duplicate-name check that
                // dstszedit runs before its own edits.
                sql = "";
                sql = sql + " fvstmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"])) + "',  ";
                sql = sql + " fvcode='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"])) + "',  ";
                sql = sql + " fiplsx=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fiplsx"])) + "  ";
                retnum = DatabaseHelper.UpdateRecord("ta04stsz", sql, "  id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                if (retnum > 0)
                {
                    str = "成功修改食堂";
                    callbackstr = "成功修改食堂：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"]) + "】";
                }
                else
                {
                    str = "修改食堂失败";
                }
                break;


            case "dstszdele":
                // The log text records the id and the name read before the row is deleted.
                remark = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" + DatabaseHelper.GetIdContent("ta04stsz", "fvstmc", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                retnum = DatabaseHelper.DeleteRecord("ta04stsz", "id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                if (retnum > 0)
                {
                    str = "成功删除食堂!";
                    callbackstr = "成功删除食堂：" + remark;
                }
                else
                {
                    str = "删除食堂失败(可能是此食堂有数据)!";
                }
                break;

            case "dstszget":
                // Returns fvstmc, fvcode and fiplsx joined by '|'.
                str = DatabaseHelper.GetIdContent("ta04stsz", "fvstmc", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta04stsz", "fvcode", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta04stsz", "fiplsx", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                break;


            //添加
            case "dstszedit":


                // The same add-or-edit split as dyhgledit applies: id "0" inserts and any other id
                // updates. In both paths, an fvstmc already held by another row is refused.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")//添加
                {
                    //确认是否有相同食堂
                    if (DatabaseHelper.Countrecord("ta04stsz", " fvstmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"])) + "'") > 0)
                    {
                        str = "已有相同食堂!";
                    }
                    else
                    {
                        sql = "";
                        // The list holds four positional values: NULL for the id, fvstmc, fvcode
                        // and fiplsx.
                        sql = "( NULL, ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"])) + "',  ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fiplsx"])) + "  ";

                        sql = sql + " )  ";


                        retnum = DatabaseHelper.InsertTable1("ta04stsz", sql);
                        if (retnum > 0)
                        {

                            str = "成功添加食堂";
                            callbackstr = "成功添加食堂：【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"]) + "】";
                        }
                        else
                        {
                            str = "添加食堂失败";
                        }
                    }
                }
                else
                { //修改
                    if (DatabaseHelper.Countrecord("ta04stsz", " id<>" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + " and  fvstmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"])) + "'") > 0)
                    {
                        str = "已有相同食堂!";
                    }
                    else
                    {
                        sql = "";
                        sql = sql + " fvstmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"])) + "',  ";
                        sql = sql + " fvcode='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"])) + "',  ";
                        // The edit path converts fiplsx with Convert.ToInt32, while the insert
                        // path uses SqlNumber. So "1.5" inserts as 1.5 but makes the edit throw
                        // FormatException.
                        sql = sql + " fiplsx=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fiplsx"]) + "  ";
                        retnum = DatabaseHelper.UpdateRecord("ta04stsz", sql, "   id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                        if (retnum > 0)
                        {
                            str = "成功修改食堂";
                            callbackstr = "成功修改食堂：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvstmc"]) + "】";
                        }
                        else
                        {
                            str = "修改食堂失败";
                        }
                    }
                }
                break;
            //取拼音简码
            case "dstszget1":
                // The hz parameter goes through GetSpellCode and the result is lowercased; nothing
                // is written or logged.
                str = TALRIMEX.TALDARIO_PUBLIC.GetSpellCode(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["hz"])).ToLower();
                break;

            //货品


            case "dhpszget":
                // Returns eleven goods fields joined by '|': fvhpmc, fvcode, fvhplb, fvghsm,
                // fvscsm, fvdwmc, fikcsx, fikcxx, fishid, fvszda and fvbzsm.
                str = DatabaseHelper.GetIdContent("ta05hplb", "fvhpmc", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));

                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvcode", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvhplb", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvghsm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvscsm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvdwmc", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fikcsx", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fikcxx", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fishid", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvszda", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta05hplb", "fvbzsm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                break;


            //添加
            case "dhpszedit":


                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")//添加
                {
                    //确认是否有相同货品名称
                    if (DatabaseHelper.Countrecord("ta05hplb", " fvhpmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + "'") > 0)
                    {
                        str = "已有相同货品名称!";
                    }
                    else
                    {
                        sql = "";
                        // The list holds thirteen positional values: NULL for the id, six text
                        // fields, fikcsx, fikcxx and fishid as integers, fvszda, the current time
                        // as text, and fvbzsm. Convert.ToInt32 turns a missing number into 0 and
                        // throws on text that is not an integer.
                        sql = "( NULL, ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + "',  ";

                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhplb"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvghsm"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvscsm"])) + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdwmc"])) + "',  ";
                        sql = sql + " " + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fikcsx"]) + ",  ";
                        sql = sql + " " + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fikcxx"]) + ",  ";
                        sql = sql + " " + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fishid"]) + ",  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvszda"])) + "',  ";
                        sql = sql + " '" + System.DateTime.Now + "',";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "'  ";


                        sql = sql + " )  ";


                        retnum = DatabaseHelper.InsertTable1("ta05hplb", sql);
                        if (retnum > 0)
                        {
                            str = "成功添加货品名称";
                            callbackstr = "成功添加货品名称：【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"]) + "】";
                        }
                        else
                        {
                            str = "添加货品名称失败";
                        }
                    }
                }
                else
                { //修改
                    if (DatabaseHelper.Countrecord("ta05hplb", " id<>" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + " and  fvhpmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + "'") > 0)
                    {
                        str = "已有相同货品名称!";
                    }
                    else
                    {
                        sql = "";
                        // The edit keeps the stored time column and rewrites only the fields
                        // listed here.
                        sql = sql + " fvhpmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + "',  ";
                        sql = sql + " fvcode='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"])) + "',  ";
                        sql = sql + " fvhplb='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhplb"])) + "',  ";
                        sql = sql + " fvghsm='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvghsm"])) + "',  ";
                        sql = sql + " fvscsm='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvscsm"])) + "',  ";
                        sql = sql + " fvdwmc='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdwmc"])) + "',  ";
                        sql = sql + " fikcsx=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fikcsx"]) + ",  ";
                        sql = sql + " fikcxx=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fikcxx"]) + ",  ";
                        sql = sql + " fishid=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fishid"]) + ",  ";
                        sql = sql + " fvszda='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvszda"])) + "',  ";

                        sql = sql + " fvbzsm='" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "'  ";

                        retnum = DatabaseHelper.UpdateRecord("ta05hplb", sql, "   id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                        if (retnum > 0)
                        {

                            str = "成功修改货品名称";
                            callbackstr = "成功修改货品名称：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"]) + "】";
                        }
                        else
                        {
                            str = "修改货品名称失败";
                        }
                    }
                }
                break;


            case "dhpszdele":
                // As in the other delete branches, the log text captures the name before the row
                // is removed.
                remark = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" + DatabaseHelper.GetIdContent("ta05hplb", "fvhpmc", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                retnum = DatabaseHelper.DeleteRecord("ta05hplb", "id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                if (retnum > 0)
                {
                    str = "成功删除货品!";
                    callbackstr = "成功删除货品：" + remark;
                }
                else
                {
                    str = "删除货品失败！";
                }
                break;

            //判断是否相同的条形码

            case "erkczget":
                // Looks up goods whose fvcode equals the zjm parameter. The reply is the id
                // GetIdContent returns, or "0" when no row matches, so the caller can tell
                // existing goods from new ones.
                if (DatabaseHelper.Countrecord("ta05hplb", " fvcode='" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["zjm"])) + "'") >= 1)
                {
                    //已经存在货品
                    str = DatabaseHelper.GetIdContent("ta05hplb", "id", " fvcode='" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["zjm"])) + "'");
                }
                else
                {
                    str = "0";//没有相关记录
                }
                break;

            //入库
            case "erkczedit":

                DateTime nowTime = System.DateTime.Now;
                // The batch code is the current time down to ten-thousandths of a second, 18
                // digits in yyyyMMddHHmmssffff form. If a ta06rklb row already has that code, the
                // request is refused and has to be sent again, which produces a new code.
                string fvrkbm = nowTime.ToString("yyyyMMddHHmmssffff");
                if (DatabaseHelper.Countrecord("ta06rklb", " fvrkbm='" + fvrkbm + "'") >= 1)
                {
                    str = "请再进行提交";
                }
                else
                {
                    str = "";
                    sql = "( NULL, ";
                    // fvhpmc goes through SqlNumber, so the client sends a numeric goods id under
                    // that name.
                    sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + ",  ";
                    sql = sql + " '" + fvrkbm + "',  ";
                    // Dates arrive with 'A' in place of '-', the form ekcckget produces from
                    // yyyy-MM-dd, and are turned back before insertion.
                    sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]).Replace("A", "-")) + "',";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ,  ";
                    sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firksl"])) + " ,";

                    sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fdjhjz"])) + " ,";
                    sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "' ";

                    sql = sql + " )  ";
                    retnum = DatabaseHelper.InsertTable1("ta06rklb", sql);

                    // When fizrst is exactly "0", the batch is also stored in ta07kclb with the
                    // same values as the ta06rklb row. Any other value records it in ta08cklb
                    // instead, with the batch code in both code columns, fizrst, and the literal 4
                    // in the slot after the date, where ekcckedit puts 3 or fizrst.
                    if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"]) == "0")//入库
                    {
                        sql = "( NULL, ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + ",  ";
                        sql = sql + " '" + fvrkbm + "',  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]).Replace("A", "-")) + "',";
                        sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ,  ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firksl"])) + " ,";

                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fdjhjz"])) + " ,";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "' ";

                        sql = sql + " )  ";
                        retnum = retnum + DatabaseHelper.InsertTable1("ta07kclb", sql);
                    }
                    else//直入直出
                    {
                        sql = "( NULL, ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"])) + ",  ";
                        sql = sql + " '" + fvrkbm + "',  ";
                        sql = sql + " '" + fvrkbm + "',  ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"])) + ",  ";
                        sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ,  ";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]).Replace("A", "-")) + "',";
                        sql = sql + " 4,  ";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firksl"])) + " ,";
                        sql = sql + " " + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fdjhjz"])) + " ,";
                        sql = sql + " '" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "' ";
                        sql = sql + " )  ";
                        retnum = retnum + DatabaseHelper.InsertTable1("ta08cklb", sql);
                    }


                    // Success needs both inserts to report one row each: 1 + 1 = 2. The inserts
                    // are separate calls, so if the second one fails the ta06rklb row stays while
                    // the reply says the operation failed.
                    if (retnum == 2)
                    {
                        if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"]) == "0")//入库
                        {

                            str = "成功入库";
                            callbackstr = "成功入库：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"]) + "--" + fvrkbm + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firksl"]) + "】";
                        }
                        else
                        {
                            str = "成功入库(直入直出)";
                            callbackstr = "成功入库(直入直出)：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhpmc"]) + "--" + fvrkbm + "【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firksl"]) + "】";
                        }
                    }
                    else
                    {
                        str = "入库失败";
                    }
                }


                break;

            //删除进货货品
            case "erkczdele":
                // id7 names the ta07kclb row and id6 the ta06rklb row. Success means one row was
                // removed from each table: 1 + 1 = 2.
                retnum = DatabaseHelper.DeleteRecord("ta07kclb", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id7"])));
                retnum = retnum + DatabaseHelper.DeleteRecord("ta06rklb", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id6"])));
                if (retnum == 2)
                {
                    str = "成功删除入库货品!";
                    callbackstr = "成功删除入库货品同时删除库存：";
                }
                else
                {
                    str = "删除进货失败!";
                }
                break;


            //ekcck----------------------------------------

            case "ekcckget":
                // The stock row's fihpid is used to read the goods name. The reply is the name,
                // fihpid, date, fvrkbm, fikcsl and fdkcjz joined by '|', with the date written as
                // yyyy-MM-dd and '-' replaced by 'A'; the edit branches turn the 'A' back into
                // '-'.
                remarkintro = DatabaseHelper.GetIdContent("ta07kclb", "fihpid", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = DatabaseHelper.GetIdContent("ta05hplb", "fvhpmc", " id=" + remarkintro);
                str = str + "|" + remarkintro;
                str = str + "|" + System.Convert.ToDateTime(DatabaseHelper.GetIdContent("ta07kclb", "ftyxrq", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])))).ToString("yyyy-MM-dd").Replace("-", "A");
                str = str + "|" + DatabaseHelper.GetIdContent("ta07kclb", "fvrkbm", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + DatabaseHelper.GetIdContent("ta07kclb", "fikcsl", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));

                str = str + "|" + DatabaseHelper.GetIdContent("ta07kclb", "fdkcjz", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));

                break;

            //出库
            case "ekcckedit":
                // The client sends the fikcsl it displayed. If that text differs from the
                // currently stored count, the request is refused before anything is written, and
                // the same value guards the stock write below.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fikcsl"]) != DatabaseHelper.GetIdContent("ta07kclb", "fikcsl", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))))
                {
                    str = "库存有变化，请刷新页面再出库！";
                }
                else
                {
                    nowTime = System.DateTime.Now;
                    // A fresh code from the current time identifies this outbound row; the
                    // rollback below finds the row by that code.
                    fvrkbm = nowTime.ToString("yyyyMMddHHmmssffff");



                    sql = "( NULL, ";
                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"])) + ",  ";
                    // The stored row carries the client's original batch code in one column and
                    // the new outbound code in the next.
                    sql = sql + " '" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrkbm"])) + "',  ";
                    sql = sql + " '" + fvrkbm + "',  ";
                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"])) + ",  ";
                    sql = sql + " " + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ,  ";
                    sql = sql + " '" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]).Replace("A", "-")) + "',";

                    // A fizrst above 2 is stored as 3 in this slot; for example, 5 becomes 3,
                    // while values of 2 or less are stored as sent. The earlier fizrst column
                    // keeps the value as sent. A missing fizrst converts to 0, and non-integer
                    // text throws FormatException.
                    if (Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fizrst"]) > 2)
                    {
                        sql = sql + " 3,  ";
                    }
                    else
                    {
                        sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizrst"])) + ",  ";
                    }

                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ficksl"])) + " ,";

                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fdkcjz"])) + " ,";
                    sql = sql + " '" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvbzsm"])) + "' ";
                    sql = sql + " )  ";
                    retnum = DatabaseHelper.InsertTable1("ta08cklb", sql);

                    // The new stock count is the client's sysl, written only if the row still
                    // holds the fikcsl checked above. A sysl of 0 deletes the stock row under the
                    // same condition instead. Convert.ToInt32 turns a missing sysl into 0, which
                    // also takes the delete path.
                    if (Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["sysl"]) != 0)
                    {
                        sql = " fikcsl=" + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["sysl"]) + "  ";
                        retnum = DatabaseHelper.UpdateRecord("ta07kclb", sql, "   id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + " and fikcsl=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fikcsl"])));
                    }
                    else
                    {
                        retnum = DatabaseHelper.DeleteRecord("ta07kclb", "id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + " and fikcsl=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fikcsl"])));
                    }
                    //库存在检查之后被别人改动，没有扣成：撤回这条出库记录
                    if (retnum <= 0)
                    {
                        // The outbound row is found by the code generated above, and limit 1 caps
                        // the delete at one row. The break returns the refresh message with no log
                        // entry.
                        DatabaseHelper.DeleteRecord("ta08cklb", " fvckbm='" + fvrkbm + "' limit 1");
                        str = "库存有变化，请刷新页面再出库！";
                        break;
                    }

                    // Records the current time as text in the goods row's ftjhsj column; the count
                    // from this update does not change the reply.
                    sql = " ftjhsj='" + System.DateTime.Now + "'  ";
                    retnum = DatabaseHelper.UpdateRecord("ta05hplb", sql, "   id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"])));

                    str = "成功出库!";
                    callbackstr = "成功出库：" + Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"]) + "--" + fvrkbm + "【" + Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ficksl"]) + "】";
                }
                break;
            //回库
            case "eckcxedit":

                // Looks for a stock row with the same goods id and batch code. An empty result is
                // treated as no such row, and the else branch then inserts a new one.
                string fiipid = DatabaseHelper.GetIdContent("ta07kclb", "id", " fihpid=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"])) + " and fvrkbm='" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrkbm"])) + "'");
                if (fiipid != "")
                {
                    int kczzl;
                    kczzl = Convert.ToInt32(DatabaseHelper.GetIdContent("ta07kclb", "fikcsl", " id=" + fiipid));
                    // The returned quantity is added to the stored count; for example, 7 in stock
                    // plus a ficksl of 3 stores 10. fvbzsm is overwritten with who returned how
                    // much and when. The count is read, added to and written back in separate
                    // steps.
                    sql = " fikcsl=" + (kczzl + Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["ficksl"])) + " , ";
                    sql = sql + "  fvbzsm='" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + "--" + SqlText(System.Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"])) + "于" + System.DateTime.Now + "  回库" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ficksl"])) + "' ";
                    retnum = DatabaseHelper.UpdateRecord("ta07kclb", sql, "   id=" + fiipid);
                    // The outbound row named by ckid is deleted on both paths, and the reply
                    // reports success whatever the counts are.
                    retnum = DatabaseHelper.DeleteRecord("ta08cklb", " id=" + SqlNumber(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ckid"])));
                    
                    str = "成功回库!";
                    callbackstr = "成功回库：" + Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"]) + ":" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + "--" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"]) + "于" + System.DateTime.Now + "  回库" + Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ficksl"]) + " ";

                }
                else
                {
                    // When no stock row matches, a new one is inserted with the returned quantity
                    // as its count, fdckdj in the value column, and the return note in fvbzsm.
                    sql = "( NULL, ";

                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"])) + ",  ";
                    sql = sql + " '" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrkbm"])) + "',  ";
                    sql = sql + " '" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]).Replace("A", "-")) + "',";
                    sql = sql + " " + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + " ,  ";
                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ficksl"])) + " ,";
                    sql = sql + " " + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fdckdj"])) + " ,";

                    sql = sql + " '" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + "--" + SqlText(Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"])) + "于" + System.DateTime.Now + "  回库' ";


                    sql = sql + " )  ";
                    retnum = DatabaseHelper.InsertTable1("ta07kclb", sql);
                    retnum = DatabaseHelper.DeleteRecord("ta08cklb", " id=" + SqlNumber(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ckid"])));
                    str = "成功回库!";
                    callbackstr = "成功回库：" + Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fihpid"]) + ":" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + "--" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfvyhxm"]) + "于" + System.DateTime.Now + "  回库 ";
                }
                break;

            //ekcck-end------------------


            default:
                // An unknown act returns an empty string and writes nothing.
                str = "";
                break;
        }

        //写记录
        if (callbackstr != "")
        {
            // Each branch that left a non-empty callbackstr gets one log entry through
            // Writeta03rzjl.
            b = DatabaseHelper.Writeta03rzjl(callbackstr);
        }

        // Releases the data set and adapter, either the first whole-table pair or checklogin's
        // replacements, and closes the connection before the method returns.
        ds.Dispose();
        da.Dispose();
        cn.Close();
        cn.Dispose();


        return str;

    }

    //SQL字符串转义
    private static string SqlText(string value)
    {
        // Passes the value to MySqlHelper.EscapeString, which escapes quotes and other special
        // characters so the value can sit between single quotes in MySQL text. A null value
        // becomes an empty string, so a missing parameter is stored as ''.
        return MySql.Data.MySqlClient.MySqlHelper.EscapeString(value ?? "");
    }

    //SQL数值校验
    private static string SqlNumber(string value)
    {
        decimal number;
        // Parses with NumberStyles.Float and the invariant culture. "12", " 12 ", "-3.5" and "1e3"
        // are accepted, the last giving 1000. "1,000", "abc", null and the overflowing "1e30" all
        // return "0". Parsed values are written back with a '.' decimal point and never in
        // exponent form, so the result is always a plain number literal.
        if (decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
            return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        return "0";
    }
}
