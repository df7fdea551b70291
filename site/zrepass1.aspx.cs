/*
 * Prepares a password-reset form from encrypted query-string values and sets istime to false only
 * when the link's timestamp has not yet passed. On the first request it writes client-side
 * validation script for the form fields. It decrypts the account, the record id and the timestamp
 * on every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;

public partial class zrepass1 : System.Web.UI.Page
{
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zrepass1") ;//模块代码
    public string titlestr = "";                  //系统标题
    public string SystemName = "";
    public string UserAccount = "";	//用户工号
    public string RecordId = "";	//id
    public string DecryptedId = "";	//id1
    public string Remark = "";
    public string usertime = "";	//用户时间戳
    public bool istime = true;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("zerror.aspx?bz=accesserr"); Response.End(); }
        //执行生成JS
        if (!IsPostBack)
        {
        // The field names in this rule string must match the names of the form inputs.
        string webstr = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,id|16|页面错误！,usertime|16|页面错误！,fvyhmm|4|密码须8位以上|8,fvyhmm1|4|请确认新密码！|8,tyzm|0|请输入验证码！,fvyhmm|7|新密码和确认密码必须相同|fvyhmm1");
        JS_div.InnerHtml = webstr;
        }
        titlestr = DatabaseHelper.ReadTitle();
        UserAccount = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(Convert.ToString(HttpContext.Current.Request.QueryString["fvyhgh"]));
        RecordId = Convert.ToString(HttpContext.Current.Request.QueryString["id"]); 
        DecryptedId = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])); 
        usertime = Convert.ToString(HttpContext.Current.Request.QueryString["usertime"]);
        // The timestamp is lowercased after decryption, so the comparisons below match its
        // lowercase form.
        usertime = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(usertime).ToLower();
        istime = true;
        // A missing or undecryptable account or timestamp leaves istime true.
        if (usertime == ""||UserAccount==""||UserAccount==null||UserAccount=="密钥错误")
        {
            istime = true;
        }
        else
        {
            // Convert.ToDateTime runs last, so it is reached only when the earlier checks pass,
            // and text that is not a date throws.
            if (DecryptedId == "密钥错误" || Convert.ToString(HttpContext.Current.Request.QueryString["id"]) == null || Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "" || usertime == "密钥错误" || Convert.ToDateTime(usertime) < DateTime.Now)
            {
                istime = true;
            }
            else
            {
                // istime is false only when every value decrypts and the timestamp lies in the
                // future.
                istime = false;
            }
        }
    }
}
