using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.OleDb;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Security.Cryptography;


using TALRIMEX;
public class BackupPage : System.Web.UI.Page
{
    protected HtmlGenericControl JS_div;
    protected HtmlGenericControl StatusMessage;
    protected ListBox ListBox1;
    protected HtmlForm form1;

	public string tempnavmenu = "";
    public string copystr ="";
	public string titlestr = "";

    public string strweekdate = "";
    public string WebAct = TALDARIO_PUBLIC.EncryptStr("dxtszedit");
    public string HistoryCountOptions = "";
    public string fisize = "";
    public string fitsts = "";
    public string ConfigValue = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR())
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }
        // A result longer than one character is a redirect target. Anything shorter lets the page
        // continue.
        string jsl = QHDEDUPAGE.ScanAdmin("0");
        if (jsl.Length > 1)
        {
            Response.Redirect(jsl);
            Response.End();
        }
		tempnavmenu=TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qkfglfiyhlx"]));  
		copystr=DatabaseHelper.WriteCopy();
		titlestr=DatabaseHelper.ReadTitle();
		int i, i2, i3; 
        string strrfilename;  
		// Builds options 1 to 120 and selects the stored value, which is fetched again on every
		// pass. A null value converts to 0 and selects nothing.
		for (i = 1; i <121; i++) 		  
        {
            HistoryCountOptions = HistoryCountOptions + " <option value =\"" + i + "\" " +(Convert.ToInt32(DatabaseHelper.GetIdContent("ta02xtpz", "fidhsx", " id=1")) == i ? " selected=\"selected\" " : "") + " >" + i + "</option>" + "\r\n";
		}
		for (i2 = 1; i2 <121; i2++) 		  
        {
            fitsts = fitsts + " <option value =\"" + i2 + "\" " + (Convert.ToInt32(DatabaseHelper.GetIdContent("ta02xtpz", "fitsts", " id=1")) == i2 ? " selected=\"selected\" " : "") + " >" + i2 + "</option>" + "\r\n";
		} 
		// Options 1 to 29 for the signed-in user's fisize, the default page size that flist reads
		// on the user page.
		for (i3 = 1; i3 <30; i3++) 		  
        {
            fisize = fisize + " <option value =\"" + i3 + "\" " + (Convert.ToInt32(DatabaseHelper.GetIdContent("ta01yhmd", "fisize", " id=" + Convert.ToString(HttpContext.Current.Session["qkfglid"]))) == i3 ? " selected=\"selected\" " : "") + " >" + i3 + "</option>" + "\r\n";
		}
        ConfigValue = DatabaseHelper.GetIdContent("ta02xtpz", "fvtzxx", " id=1");
		webfilename1 = Request.CurrentExecutionFilePath;   
		strrfilename = HttpContext.Current.Server.MapPath("~") + "/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/";
        // Items are cleared and refilled on every request, postbacks included, so the posted
        // selection is lost here. Button9_Click reads the chosen name from Request.Form instead.
        ListBox1.Items.Clear();
        DirectoryInfo d = new DirectoryInfo(strrfilename);
        FileInfo[] infos = d.GetFiles();
        foreach (FileInfo fileinfo in infos)
        {
            // Matches ".sql" or ".zip" anywhere in the lower-cased name, not only as the
            // extension, so "a.sql.bak" is listed too.
            if (fileinfo.Name.ToLower().IndexOf(".sql")>-1 || fileinfo.Name.ToLower().IndexOf(".zip") > -1)
			{ 
                this.ListBox1.Items.Add(fileinfo.Name);
            }
        }
		// Page_Load runs before click handlers, so Button9_Click's result replaces this blank
		// placeholder.
		StatusMessage.InnerHtml = "&nbsp;&nbsp;&nbsp;&nbsp;";
        if (QHDEDUPAGE.IsWap()) {
            ListBox1.Height = 60;
        }
        else {
            ListBox1.Height = 200;
        }

    }


    protected void Button9_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Server.MapPath("~") + "/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/";
        ListItem picked = ListBox1.Items.FindByValue(Convert.ToString(Request.Form[ListBox1.UniqueID]));//选中的备份文件
        if (picked == null)
        {
            StatusMessage.InnerHtml = "请选择备份文件";
            return;
        }
        string filenameuse1 = path + picked.Text;
        EmailSender email = new EmailSender("backup@mail.example", "数据备份服务", "系统备份文件", "邮件内容:系统备份文件，ASPX发送邮件:" + Convert.ToString(HttpContext.Current.Request.ServerVariables["HTTP_REFERER"]), filenameuse1, "backup-copy@mail.example");
        bool sendresult = email.Send();
        if (sendresult == true)
        {
            StatusMessage.InnerHtml = "发送成功";
        }
        else
        {
            StatusMessage.InnerHtml = "发送失败";
        }
    }
    public static string webfilename1 = "";
}
