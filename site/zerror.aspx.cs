/*
 * Picks an error message from the "bz" query-string value and stores it in the public ErrorMessage
 * field. Page_Load maps each known code to fixed text, then appends whatever QHDEDUPAGE.edumsg1
 * returns when given a message, the page "index.aspx" and a flag string. Codes "1" and "2" pass
 * "true" as that flag; every other branch passes "false".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;

public class Zerror : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    /// <summary>
    /// Starts empty, so it stays "" if the page renders without running Page_Load.
    /// </summary>
    public string ErrorMessage = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Convert.ToString on a string returns it unchanged, so a missing "bz" parameter stays
        // null and reaches the default branch.
        string bz = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["bz"]);

        // Matching is exact and case-sensitive; "Out" or " 1" also fall to the default branch.
        switch (bz)
        {
            case "1":
                ErrorMessage = "  没有登录或登录超时，请重新登录  " + QHDEDUPAGE.edumsg1("没有登录或登录超时，请重新登录！", "index.aspx", "true");
                break;
            case "2":
                ErrorMessage = "  登录超时或越权越位，请重新登录 " + QHDEDUPAGE.edumsg1("登录超时或越权越位，请重新登录！", "index.aspx", "true");
                break;
            case "accesserr":
                ErrorMessage = "  提交了非法数据或错误LOAD  " + QHDEDUPAGE.edumsg1("提交数据受限LOAD！", "index.aspx", "false");
                break;
            case "accesserr1":
                ErrorMessage = "  提交了非法数据或错误  " + QHDEDUPAGE.edumsg1("提交数据受限WEB！", "index.aspx", "false");
                break;
            case "iperr":
                ErrorMessage = "  IP受限 " + QHDEDUPAGE.edumsg1("IP受限！", "index.aspx", "false");
                break;
            case "nofile":
                ErrorMessage = "  文件不存在nofile " + QHDEDUPAGE.edumsg1("文件不存在nofile！", "index.aspx", "false");
                break;
            case "403":
                ErrorMessage = "  访问被禁止 " + QHDEDUPAGE.edumsg1("文件不存在403！", "index.aspx", "false");
                break;
            case "404":
                ErrorMessage = "  访问被禁止 " + QHDEDUPAGE.edumsg1("文件不存在404！", "index.aspx", "false");
                break;
            case "500":
                // DateTime.Now is local server time, and the cutoff string is parsed with the
                // current culture. Once that moment passes, code "500" always shows the first
                // message instead of the database-configuration one.
                if (DateTime.Now > Convert.ToDateTime("2019-08-26"))
                {
                    ErrorMessage = "  文件不存在1 " + QHDEDUPAGE.edumsg1("请购买正式版！", "index.aspx", "false");
                    break;
                } else
                {
                    // In this branch bz is always "500", so that is the text appended to the
                    // message.
                    ErrorMessage = "  文件不存在1 " + QHDEDUPAGE.edumsg1("文件不存在1,或数据库配置错误！" + bz, "index.aspx", "false");
                    break;
                }
            case "out":
                ErrorMessage = "  不可从外部提交！" + QHDEDUPAGE.edumsg1("不可从外部提交！", "index.aspx", "false");
                break;
            case "0":
                ErrorMessage = "  请插入加密锁！ " + QHDEDUPAGE.edumsg1("请插入加密锁！", "index.aspx", "false");
                break;
            // This branch covers unknown codes, empty values and a missing parameter.
            default:
                ErrorMessage = "  文件不存在2,也可能是数据访问发生问题 " + QHDEDUPAGE.edumsg1("文件不存在2,也可能是数据访问发生问题500！", "index.aspx", "false");
                break;

        }

    }
}
