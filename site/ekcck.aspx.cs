/*
 * Lists stock rows from ta07kclb as a paged HTML table with filters, and exports the same filtered
 * rows to an Excel workbook. Page_Load first checks access, then fills the menu, title, user type,
 * dropdown HTML and default expiry that the page reads. flist takes paging from the posted form,
 * then the query string, and adds one SQL condition for each filter that is not empty. It runs the
 * query twice, once to count all rows and once for the current page, and returns table rows, a
 * filter form and a pager. Button1_Click calls flist only so that the sql field is set, reruns
 * that query without paging, and streams the rows as an .xls attachment. The static fields are
 * shared by every request in the application.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.IO;
using System.Linq;
using System.Text;

public partial class StockPage : System.Web.UI.Page
{
    public string tempnavmenu = "";  //头菜单
    /// <summary>
    /// Static and passed to GetFileName when the pager links are built, so every request sees the
    /// same value.
    /// </summary>
    public static string webfilename1 = "";//页面名称
    public string sql = "";        //SQL语句
    public static string temp = ""; //临时使用
    public string UserType = "";   //类型
    public string copystr = "";   //版权信息
    public string titlestr = "";   //系统标题
    public string ListOrder = "";   //频率刷新
    /// <summary>
    /// These three static fields are overwritten on every page load, so concurrent requests from
    /// different users share whichever value was written last.
    /// </summary>
    public static string ProductName = "";  //货品名称
    public static string ExpiryDate = "";  //有效期
    public static string fizrst = "";  //入库人
    /// <summary>
    /// Computed when the page object is created, so EncryptStr runs once for each request.
    /// </summary>
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("ekcckedit");//模块代码
    protected void Page_Load(object sender, EventArgs e)
    {
        // When PDTJSTR returns true, the request is redirected to the error page and ended before
        // any other work runs.
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("zerror.aspx?bz=accesserr"); Response.End(); }
        // ScanAdmin returns a redirect target when access is refused, and any result longer than
        // one character is treated as that URL.
        string errstr = QHDEDUPAGE.ScanAdmin("A");
        if (errstr.Length > 1)
        {
            Response.Redirect(errstr);
            Response.End();
        }
        // The menu and UserType both come from the same session key; UserType "1" adds the 出库
        // column in flist.
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qkfglfiyhlx"]));
        copystr = DatabaseHelper.WriteCopy();
        titlestr = DatabaseHelper.ReadTitle();
        UserType = Convert.ToString(HttpContext.Current.Session["qkfglfiyhlx"]);
        ProductName = DatabaseHelper.fvhpmc1list("0");
        DateTime d1 = DateTime.Now;
        // The default expiry is thirty days from the server's current time, formatted as
        // yyyy-MM-dd.
        ExpiryDate = d1.AddDays(30).ToString("yyyy-MM-dd");
        fizrst = DatabaseHelper.RListfizrst("0", "1");
    }
    public string flist()
    {
        // The default page size is the fisize column of the current user's ta01yhmd row, found by
        // session id, and it is read outside the try so that every fallback below reuses it.
        int ftimax1 = Convert.ToInt32(DatabaseHelper.GetIdContent("ta01yhmd", "fisize", " id=" + Convert.ToString(HttpContext.Current.Session["qkfglid"])));
        Int32 pagesize = ftimax1;
        Int32 pageinde = 1;
        // The posted form wins over the query string, and Convert.ToInt32 turns a missing value
        // into 0, so the code falls through to the next source.
        try
        {
            pagesize = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageSize"]);
            if (pagesize == 0)
            {
                pagesize = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageSize"]);
            }
            if (pagesize == 0)
            {
                pagesize = ftimax1;
            }
            pageinde = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageIndex"]);
            if (pageinde == 0)
            {
                pageinde = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageIndex"]);
                if (pageinde == 0)
                {
                    pageinde = 1;
                }
            }
        }
        catch
        {
            pagesize = ftimax1;
            pageinde = 1;
        }
        finally
        {
            // Negative values pass the zero checks above and are clamped here; for example,
            // PageSize=-5 becomes the user's fisize.
            if (pagesize < 1)
            {
                pagesize = ftimax1;
            }
            if (pageinde < 1)
            {
                pageinde = 1;
            }
        }
        /////////////////////////////////////////////////////////////
        string fvcode = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvcode"]);
        string fvhplb = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvhplb"]);
        string fvghsm = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvghsm"]);
        string fvscsm = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvscsm"]);
        string firkid = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firkid"]); 
        string fvrkbm1 = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrkbm1"]);
        string fvrkbm2 = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrkbm2"]);
        // 'A' stands in for '-' in the date, so yyyyAMMAdd becomes yyyy-MM-dd before it is parsed.
        string ftyxrq1 = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftyxrq"]);
        string up_date = "";
        if (ftyxrq1 == "" || ftyxrq1 == null)
        {
            ftyxrq1 = "";
            up_date = " ";
        }
        else
        {
            // Adding 23:59:59 makes the chosen day count in full, and a value that cannot be
            // parsed throws here.
            up_date = " and   ftyxrq<='" + Convert.ToDateTime(ftyxrq1.Replace("A", "-") + " 23:59:59") + "' ";
        }
        string up_fvcode = "";
        if (fvcode == "" || fvcode == null)
        {
            up_fvcode = "";
        }
        else
        {
            // The item code is matched with LIKE through a subquery on ta05hplb; the next three
            // filters use exact matches in the same subquery form, and each value goes through
            // MySqlHelper.EscapeString.
            up_fvcode = " and fihpid in (select id from ta05hplb where fvcode  like '%" + MySqlHelper.EscapeString(fvcode) + "%' )";
        }
        string up_fvhplb = "";
        if (fvhplb == "" || fvhplb == null)
        {
            up_fvhplb = "";
        }
        else
        {
            up_fvhplb = "  and fihpid in (select id from ta05hplb where fvhplb='" + MySqlHelper.EscapeString(fvhplb) + "' ) ";
        }
        string up_fvghsm = "";
        if (fvghsm == "" || fvghsm == null)
        {
            up_fvghsm = "";
        }
        else
        {
            up_fvghsm = "  and fihpid in (select id from ta05hplb where fvghsm='" + MySqlHelper.EscapeString(fvghsm) + "' ) ";
        }
        string up_fvscsm = "";
        if (fvscsm == "" || fvscsm == null)
        {
            fvscsm = "";
        }
        else
        {
            up_fvscsm = "  and fihpid in (select id from ta05hplb where fvscsm='" + MySqlHelper.EscapeString(fvscsm) + "' ) ";
        }
        string up_firkid = "";
        if (firkid == "" || firkid == null)
        {
            firkid = "";
        }
        else
        {
            // Convert.ToInt32 keeps this condition numeric, and text that is not numeric throws.
            up_firkid = " and   firkid=" + Convert.ToInt32(firkid) + " ";
        }
        string up_fvrkbm = "";
        if (fvrkbm1 == "" || fvrkbm1 == null)
        {
            fvrkbm1 = "";
            up_fvrkbm = " ";
        }
        else
        {
            // Only the digits are kept and 0000000001 is appended, so the lower bound is the first
            // code after that date; input with no digits gives fvrkbm>=0000000001.
            up_fvrkbm = " and   fvrkbm>=" + new string(fvrkbm1.Replace("A", "").Where(char.IsDigit).ToArray()) + "0000000001";
        }
        string up_fvrkbm1 = "";
        if (fvrkbm2 == "" || fvrkbm2 == null)
        {
            fvrkbm2 = "";
            up_fvrkbm1 = " ";
        }
        else
        {
            // 2359599999 is appended as the upper bound of the day, so for example digits D become
            // D2359599999 and the whole end day is included in the numeric comparison.
            up_fvrkbm1 = " and   fvrkbm<=" + new string(fvrkbm2.Replace("A", "").Where(char.IsDigit).ToArray()) + "2359599999";
        }
        string connstr = DatabaseHelper.GetConnstr();
        using MySqlConnection connection = new MySqlConnection(connstr);
        connection.Open();
        // "where 1=1" lets every condition start with " and"; empty filters add "" or " ", so they
        // do not change the query.
        sql = "select  * from ta07kclb  where 1=1 "+up_fvcode + up_fvhplb + up_fvrkbm + up_fvrkbm1 + up_fvghsm+ up_fvscsm + up_firkid+ up_date + " order by  id desc";
        MySqlDataAdapter sda = new MySqlDataAdapter(sql, connection);
        DataSet myDs = new DataSet();
        DataSet myDs1 = new DataSet();
        // The first fill loads every matching row only to count them in tm0, which drives the
        // totals line and the page count.
        sda.Fill(myDs1);
        string webstr = "";
        int tm0;
        tm0 = myDs1.Tables[0].Rows.Count;
        int i; //记录数
        // For example, page 3 of size 20 starts at row 40, and Fill returns how many rows it
        // placed, which is 0 past the end.
        int startx = pagesize * (pageinde - 1);
        int nCount = sda.Fill(myDs, startx, pagesize, "TEMP");
        int numPages;
        // This sum covers only the rows on the current page, while tm0 counts all the matching
        // rows.
        decimal fiszj = 0;   //总金额
        //循环读取查询结果
        for (i = 0; i < nCount; i++)
        {
            webstr = webstr + "<tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            // The row number continues across pages, so page 3 of size 20 begins at 41.
            webstr = webstr + "<td >" + Convert.ToString(pagesize*(pageinde - 1) + i + 1) + "</td>";
            webstr = webstr + "<td >" + (Convert.ToString(myDs.Tables[0].Rows[i]["id"])) + "</td>\r\n";
            // Each row makes its own GetIdContent call for the item name, and another call below
            // for the user name.
            webstr = webstr + "<td >" + HttpUtility.HtmlEncode(DatabaseHelper.GetIdContent("ta05hplb", "fvhpmc", " id=" + Convert.ToString(myDs.Tables[0].Rows[i]["fihpid"]))) + "</td>\r\n";
            webstr = webstr + "<td >" + (Convert.ToString(myDs.Tables[0].Rows[i]["fvrkbm"])) + "</td>\r\n";
            webstr = webstr + "<td align=\"right\" >" + (Convert.ToString(myDs.Tables[0].Rows[i]["fikcsl"])) + "</td>\r\n";
            webstr = webstr + "<td align=\"right\" >￥" + (Convert.ToString(myDs.Tables[0].Rows[i]["fdkcjz"])) + "</td>\r\n";
            // The amount is fikcsl as an integer times fdkcjz as a decimal; for example, 3 × 12.50
            // gives 37.50.
            webstr = webstr + "<td align=\"right\" >￥" + (Convert.ToInt32(myDs.Tables[0].Rows[i]["fikcsl"]) * Convert.ToDecimal(myDs.Tables[0].Rows[i]["fdkcjz"])) + "</td>\r\n";
            webstr = webstr + "<td >" + Convert.ToDateTime(myDs.Tables[0].Rows[i]["ftyxrq"]).ToString("yyyy-MM-dd") + "</td>\r\n";
            webstr = webstr + "<td >" + HttpUtility.HtmlEncode(DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + Convert.ToString(myDs.Tables[0].Rows[i]["firkid"]))) + "</td>\r\n";
            webstr = webstr + "<td >" + HttpUtility.HtmlEncode(Convert.ToString(myDs.Tables[0].Rows[i]["fvbzsm"])) + "</td>\r\n";
            fiszj=fiszj+ System.Convert.ToInt32(myDs.Tables[0].Rows[i]["fikcsl"])* System.Convert.ToDecimal(myDs.Tables[0].Rows[i]["fdkcjz"]);

            // Only UserType "1" gets the action cell; IsWap chooses a plain clickable cell or a
            // button, and both pass the row id to addUser.
            if (UserType == "1")
            {
                if (QHDEDUPAGE.IsWap())
                {
                    webstr = webstr + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('出库','" + Convert.ToString(myDs.Tables[0].Rows[i]["id"]) + "')\">出库</td>\r\n";
                }
                else
                {
                    webstr = webstr + "<td ><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"出库\" onclick=\"addUser('出库','" + Convert.ToString(myDs.Tables[0].Rows[i]["id"]) + "')\"/></td>\r\n";
                }
            }

            webstr = webstr + "</tr>";

        }//循环读取结束
        webstr = webstr + " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";
         // The colspan is 10 for UserType "0" and 11 otherwise, so the footer spans the extra
         // action column.
         webstr = webstr + "<td  colspan =\"" + (UserType == "0" ? "10" : "11") + "\" >\r\n";

         webstr = webstr + "共" + tm0 + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;总价值：￥" + fiszj + "元  &nbsp;&nbsp;&nbsp;&nbsp;";
          webstr = webstr + "<input name=\"button0\" type=\"button\" class=\"btn btn-primary\" id=\"button0\" value=\"全部库存\" onclick =\"javascript:return ZALLRZ()\"/>";
            webstr = webstr + "&nbsp;&nbsp;<input name=\"button5\" type=\"button\" class=\"btn btn-primary\" id=\"button5\" value=\"按条件查询\" onclick =\"javascript:return ZJLCX()\"/></br>\r\n";
        // Filter values are echoed back HTML-encoded, so the form shows the current search when it
        // is submitted again.
        webstr = webstr + "按助记码查询<input type=\"text\" size=\"26\" name=\"fvcode2\" id=\"fvcode2\" value=\"" + HttpUtility.HtmlEncode(fvcode) + "\"  />\r\n";
        webstr = webstr + "按类别查询  <select  id=\"fvhplb2\" name=\"fvhplb2\">" + DatabaseHelper.fvhplb1list(fvhplb) + "</select>";
       
        webstr = webstr + "<br>供货商查询  <select  id=\"fvghsm2\" name=\"fvghsm2\">" + DatabaseHelper.fvghsm1list(fvghsm) + "</select>";
        webstr = webstr + " 生产商查询  <select  id=\"fvscsm2\" name=\"fvscsm2\">" + DatabaseHelper.fvscsm1list(fvscsm) + "</select>";
        // 'A' is turned back into '-' so that the dates display in their normal form.
        webstr = webstr + "<br>有效期查询<input type=\"text\" size=\"20\"   name=\"ftyxrq2\" id=\"ftyxrq2\"  value=\"" + HttpUtility.HtmlEncode(ftyxrq1.Replace("A", "-")) + "\"  />\r\n";
        webstr = webstr + "入库人查询  <select  id=\"firkid2\" name=\"firkid2\">" + DatabaseHelper.RListfiryid(firkid) + "</select>";
        webstr = webstr + "<br>按时间段查询<input type=\"text\" size=\"20\"   name=\"fvrkbm1\" id=\"fvrkbm1\"  value=\"" + HttpUtility.HtmlEncode(fvrkbm1.Replace("A", "-")) + "\"  />至<input   type=\"text\" size=\"20\" name=\"fvrkbm2\" id=\"fvrkbm2\"  value=\"" + HttpUtility.HtmlEncode(fvrkbm2.Replace("A", "-")) + "\"  />\r\n";
         webstr = webstr + "</td>\r\n";
        webstr = webstr + " </tr>\r\n";




        string pagefilename = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);
        // This is a ceiling division; for example, 45 rows at 20 per page gives 2 with remainder
        // 5, which is 3 pages.
        numPages = tm0 / pagesize;//总页数
        if (tm0 % pagesize == 0)//总页数
        {
            numPages = tm0 / pagesize;//总页数
        }
        else
        {
            numPages = tm0 / pagesize + 1;//总页数
        }
        // The pager is rendered only when there is more than one page.
        if (tm0 > pagesize)
        {
            // The pager links carry only PageSize and PageIndex.
            string firststr = pagefilename + "?PageSize=" + pagesize + "&PageIndex=1";
            string frontstr = pagefilename + "?PageSize=" + pagesize + "&PageIndex=" + (pageinde - 1);
            string nextstr = pagefilename + "?PageSize=" + pagesize + "&PageIndex=" + (pageinde + 1);
            string laststr = pagefilename + "?PageSize=" + pagesize + "&PageIndex=" + (numPages);
            webstr = webstr + "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            webstr = webstr + "<td id=\"cstd\" colspan =\"" + (UserType == "0" ? "10" : "11") + "\"><div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + tm0 + " 条记录    共 " + (numPages) + " 页   当前为   " + (pageinde) + "   页" +
    " &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + firststr + "'>首页</a>  ";
            // On the first page, 上一页 is plain text instead of a link, and 下一页 behaves the same way
            // on the last page.
            if (pageinde <= 1)
            {
                webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;上一页";
            }
            else
            {
                webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + frontstr + "'>上一页</a>  ";
            }
            if (pageinde == numPages)
            {
                webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;下一页";
            }
            else
            {
                webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + nextstr + "'>下一页</a>  ";
            }
            webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + laststr + "'>尾页</a> ";
            webstr = webstr + "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + pagesize + "\"/>  条记录     转到：";
            // Changing the page submits form1, which posts PageIndex and PageSize; flist reads the
            // form before the query string.
            webstr = webstr + "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
            for (int pagenum = 1; pagenum <= numPages; pagenum++)
            {
                if (pageinde == pagenum)
                {
                    webstr = webstr + "<option value='" + pagenum + "' selected >" + pagenum + "</option>";
                }
                else
                {
                    webstr = webstr + "<option value='" + pagenum + "'>" + pagenum + "</option>";
                }
            }
            webstr = webstr + "</select>";
            webstr = webstr + "</div></td></tr>";
        }
        // The connection is also a using declaration, so it is disposed again when the method
        // exits.
        myDs.Dispose();
        myDs1.Dispose();
            sda.Dispose();
        connection.Close();
        connection.Dispose();
        return webstr;

    }
    //生成excel文件
    protected void Button1_Click(object sender, EventArgs e)
    {
        // HSSFWorkbook writes the older binary .xls format, which matches the file name and
        // content type set below.
        HSSFWorkbook workbook = new HSSFWorkbook();
        ISheet sheet1 = workbook.CreateSheet("货品库存表");
       //初始化表头   
     sheet1.CreateRow(0);
        List<string> list1 = new List<string>();
        list1.Add("序号");
        list1.Add("ID");
        list1.Add("货品名称");
        list1.Add("入库编码");
        list1.Add("库存数量");
        list1.Add("单价");
        list1.Add("金额");
        list1.Add("有效期");
        list1.Add("入库人");
        list1.Add("备注说明");
        // These are fallback column widths in characters, used only when AutoSizeColumn throws.
        List<string> list2 = new List<string>();
        list2.Add("6");
        list2.Add("6");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        list2.Add("30");
        // The title row is merged across all ten header columns.
        sheet1.AddMergedRegion(new CellRangeAddress(0, 0, 0, list1.Count - 1));
        //创建表头格式
        ICellStyle cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = VerticalAlignment.Center;
        cellstyle.Alignment = HorizontalAlignment.Center;
        IFont font1 = workbook.CreateFont();
        font1.FontHeightInPoints = (short)14; 
        font1.FontName = "微软雅黑";
        IFont font2 = workbook.CreateFont();
        font2.FontName = "微软雅黑";
        font1.Boldweight = 700;  //加粗
        cellstyle.SetFont(font1);
       
        //向excel里面写数据
        IRow row = sheet1.CreateRow(0);
        ICell cell0 = row.CreateCell(0);
        cell0.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw()+"货品库存表");
        cell0.CellStyle = cellstyle;
        // The variable now holds a new right-aligned style without a font, and the header and data
        // cells reuse it.
        cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = VerticalAlignment.Center;
        cellstyle.Alignment = HorizontalAlignment.Right;
        IRow rowtemp = sheet1.CreateRow(1);
        //标题
        ICell cell; //定义变量
        for (int i = 0; i < list1.Count; i++)
        {
            try
            {
                sheet1.AutoSizeColumn(i, true);
            }
            catch
            {
                // Widths are in 1/256 of a character, so 30 becomes 7680.
                sheet1.SetColumnWidth(i,Convert.ToInt32(list2[i])*256);
            }
            cell = rowtemp.CreateCell(i);
            cell.SetCellValue(list1[i]);
            cell.CellStyle = cellstyle;
        }
        //内容
        flist();//本次请求的查询语句
        string connstr = DatabaseHelper.GetConnstr();
        using MySqlConnection connection = new MySqlConnection(connstr);
        connection.Open();
        // sql was set by the flist call above from this request's filters, so the export holds the
        // same rows as the listing but across all pages.
        MySqlDataAdapter sda = new MySqlDataAdapter(sql, connection);
        DataSet myDs1 = new DataSet();
        sda.Fill(myDs1);
        int tm0 = myDs1.Tables[0].Rows.Count;
        decimal fiszj = 0;   //总金额
        // Data rows start at sheet row 2, after the title in row 0 and the header in row 1.
        for (int i = 0; i < tm0; i++)
        {
            list1 = new List<string>();
            list1.Add((i + 1).ToString());
            list1.Add(Convert.ToString(myDs1.Tables[0].Rows[i]["id"]));
            list1.Add(DatabaseHelper.GetIdContent("ta05hplb", "fvhpmc", " id=" + Convert.ToString(myDs1.Tables[0].Rows[i]["fihpid"])));
            list1.Add((Convert.ToString(myDs1.Tables[0].Rows[i]["fvrkbm"])));
            list1.Add((Convert.ToString(myDs1.Tables[0].Rows[i]["fikcsl"])));
            list1.Add("￥"+Convert.ToString((myDs1.Tables[0].Rows[i]["fdkcjz"])));
            // The amount is computed the same way as in flist, but it goes through strings before
            // the conversion.
            list1.Add("￥" + System.Convert.ToString(Convert.ToInt32(System.Convert.ToString(myDs1.Tables[0].Rows[i]["fikcsl"]))*System.Convert.ToDecimal(Convert.ToString(myDs1.Tables[0].Rows[i]["fdkcjz"]))));
            fiszj = fiszj + System.Convert.ToInt32(System.Convert.ToString(myDs1.Tables[0].Rows[i]["fikcsl"])) * System.Convert.ToDecimal(Convert.ToString(myDs1.Tables[0].Rows[i]["fdkcjz"]));

            list1.Add(Convert.ToDateTime(myDs1.Tables[0].Rows[i]["ftyxrq"]).ToString("yyyy-MM-dd"));
            list1.Add(DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + Convert.ToString(myDs1.Tables[0].Rows[i]["firkid"])));
            list1.Add(Convert.ToString(myDs1.Tables[0].Rows[i]["fvbzsm"]));
            rowtemp = sheet1.CreateRow(i + 2);
            for (int j = 0; j < list1.Count; j++)
            {
                try
                {
                    // Every column is re-sized after each data row, and failures are ignored, so
                    // the width from the last success remains.
                    sheet1.AutoSizeColumn(j, true);
                }
                catch
                {
                }
                cell = rowtemp.CreateCell(j);
                cell.SetCellValue(list1[j]);
                cell.CellStyle = cellstyle;
            }
        }
        myDs1.Dispose();
        sda.Dispose();
        connection.Close();
        connection.Dispose();
        //合计
        sheet1.AddMergedRegion(new CellRangeAddress(tm0 + 3, tm0 + 3, 0, list1.Count - 1));
        cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = VerticalAlignment.Center;
        cellstyle.Alignment = HorizontalAlignment.Right;
        font1 = workbook.CreateFont();
        font1.FontHeightInPoints = (short)10;
        font1.FontName = "微软雅黑";
        font2 = workbook.CreateFont();
        font2.FontName = "微软雅黑";
        font1.Boldweight = 700;  //加粗
        cellstyle.SetFont(font1);
        row = sheet1.CreateRow(tm0 + 3);
        cell0 = row.CreateCell(0);
        // The total here covers every exported row, unlike the listing footer, which sums only one
        // page.
        cell0.SetCellValue("总金额：￥"+fiszj.ToString()+ "元        生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell0.CellStyle = cellstyle;
        
        //输出
        string strFileName = TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw() + "货品库存表";
        // The workbook is written to memory and rewound, so the whole file can be sent as one byte
        // array.
        MemoryStream ms = new MemoryStream();
        workbook.Write(ms);
        ms.Seek(0, SeekOrigin.Begin);
        Response.Clear();
        // The file name is URL-encoded so that the non-ASCII title survives in the header.
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(strFileName + ".xls"));
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = System.Text.Encoding.UTF8;  //编译
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        // Response.End stops the request after the file, so no page markup is appended to the
        // download.
        Response.End();
    }
}
