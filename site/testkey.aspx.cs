/*
 * Looks for a hardware lock through testkey.SoftKey and writes one of three status messages,
 * chosen by what CheckKeyByReadEprom returns.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security;
using System.Data.OleDb;
using System.Web.Mail;

/// <summary>
/// 类库  
/// </summary>
public class SoftKeyCheckPage : System.Web.UI.Page
{
    public static testkey.SoftKey LockKey;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, System.EventArgs e)
    {

        LockKey = new testkey.SoftKey(); //函数定义

        // 0 reports the lock found, 1 reports the function as not set when the code was generated,
        // and any other value reports the lock not found.
        int ret = LockKey.CheckKeyByReadEprom();
        if (ret == 1)
        {

            Response.Write("你生成加密代码时没有设置该函数");

        }
        else if (ret == 0)
        {

            Response.Write("找到指定的加密锁");

        }
        else
        {

            Response.Write("未能找到指定的加密锁");

        }



    }
}
