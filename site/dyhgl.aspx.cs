using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;

using System.Data.OleDb;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using System.Net.Mail;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;

using NPOI.SS.UserModel;
using NPOI.SS.Util;


using NPOI.XSSF.Util;

public partial class UserManagePage : System.Web.UI.Page
{
    // 初始
    public static string webfilename1 = "";
    /// <summary>
    /// tempnavmenu, copystr and titlestr are set in Page_Load on every request, postbacks included,
    /// so they always reflect the current request.
    /// </summary>
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string fvxymc = "";// 学校名称

    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhgledit");
    # region "页面功能"
    //用于导入导出
    private string fileName;
    /// <summary>
    /// workbook and fs are set only by Buttonup_Click while it reads the uploaded file; fs is
    /// closed there after the last row is read.
    /// </summary>
    private IWorkbook workbook = null;
    private FileStream fs = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        // 防止偷盗连接
        if (QHDEDUPAGE.PDTJSTR())
        {
            // Redirect followed by End stops the request here, so neither the admin check nor
            // anything after it runs.
            Response.Redirect("zerror.aspx?bz=accesserr"); Response.End();
        }

        // 有效性验证
        string st = QHDEDUPAGE.ScanAdmin("0");
        // ScanAdmin signals success with a string of at most one character; anything longer is
        // treated as the URL to send the user to.
        if (st.Length > 1) { Response.Redirect(st); Response.End(); }


        // 提交表单的JS
        if (!IsPostBack)
        {

            // Built only on the first GET; each comma-separated entry gives a form field name, a
            // check code and a message, and some entries carry a trailing number.
            string ss = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！" +
                ",id|16|页面错误id！," +
                "fvyhgh|4|" + "工号需4位以上" + "|4" +
                ",fvyhxm|0|请输入姓名！"+
                ",fiyhlx|1|请选择权限类型！" +
                ",fvyhsj|3|请输入手机号！|11" +
                ",fvyhyx|5|请输入邮箱！" +
                ",fvyhsm|0|说明可为“无”！" +
                ",fbsfky|12|请选择");
            //输出验证表单
            JS_div.InnerHtml = ss;
        }


        // 为页面菜单赋值
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(System.Web.HttpContext.Current.Session["qkfglfiyhlx"]));

        // 为版权赋值
        copystr = DatabaseHelper.WriteCopy();
        // 为标题赋值
        titlestr = DatabaseHelper.ReadTitle();
    }

    // 用户列表
    public string flist()
    {
        // The default page size comes from the fisize column of the ta01yhmd row whose id is the
        // session's qkfglid, so each admin keeps a personal page size.
        int ixunh = Convert.ToInt32(DatabaseHelper.GetIdContent("ta01yhmd", "fisize", " id=" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"])));

        int pageSize = ixunh;
        int pageIndex = 1;
        try
        {
            // Form values win over query string values: the page selector posts form1, while pager
            // links carry PageSize and PageIndex in the URL. A missing value converts to 0 and
            // falls through to the next source; non-numeric text throws, and the catch restores
            // the defaults.
            pageSize = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageSize"]);
            if (pageSize == 0)
            {
                pageSize = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageSize"]);
            }
            if (pageSize == 0)
            {
                pageSize = ixunh;//每一页显示记录
            }

            pageIndex = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageIndex"]);
            if (pageIndex == 0)
            {
                pageIndex = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageIndex"]);
                if (pageIndex == 0)
                {
                    pageIndex = 1;
                }
            }
        }
        catch
        {
            pageSize = ixunh;//每一页显示记录
            pageIndex = 1;
        }
        finally
        {
            // Clamps whatever the try left behind, e.g. PageSize=-5 becomes the stored default and
            // PageIndex=-2 becomes 1.
            if (pageSize < 1)
            {
                pageSize = ixunh;//每一页显示记录
            }
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
        }


        // 获得查询工号
        // 获得查询姓名
        string tsql1 = Convert.ToString( System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]);
        // Search filters come only from the query string, so they survive paging because the pager
        // links re-append them URL-encoded.
        string tsql2 = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]);


        string ut1 = "";
        if (tsql1 == "" || tsql1 == null)
        {
            ut1 = "";
        }
        else
        {
            // Both filters are substring matches combined with AND, e.g. fvyhgh=12 with an empty
            // fvyhxm keeps every account whose fvyhgh contains 12.
            ut1 = " and   fvyhgh  like '%" + MySqlHelper.EscapeString(tsql1) + "%' ";
        }

        string ut2 = "";
        if (tsql2 == "" || tsql2 == null)
        {
            ut2 = "";
        }
        else
        {
            ut2 = " and  fvyhxm  like '%" + MySqlHelper.EscapeString(tsql2) + "%' ";
        }


        string conn = DatabaseHelper.GetConnstr();
        using MySqlConnection myconnection = new MySqlConnection(conn);
        myconnection.Open();

        // Sets the shared sql field, which Button1_Click re-runs for the export; rows with fiyhlx
        // 100 are left out, and rows are sorted by fiyhlx, then by highest id first.
        sql = "select  * from ta01yhmd  where  fiyhlx<>100  " + ut1 + ut2 + " order by  fiyhlx asc,id desc";


        MySqlDataAdapter mycommand = new MySqlDataAdapter(sql, myconnection);
        DataSet ds = new DataSet();

        DataSet ds1 = new DataSet();
        // This first Fill loads every matching row only so they can be counted for the totals and
        // the page count.
        mycommand.Fill(ds1);
        string r = "";
        int iicount = ds1.Tables[0].Rows.Count;
        // Zero-based offset of the page's first row: PageSize 20 and PageIndex 3 give start 40, so
        // rows 40–59 are read and numbered 41–60 in the first column. A page past the end yields
        // an empty TEMP table, leaving only the footer rows.
        int start = pageSize * (pageIndex - 1);

        mycommand.Fill(ds, start, pageSize, "TEMP");
        int recordCount = ds.Tables["TEMP"].Rows.Count;

        for (int i = 0; i < recordCount; i++)
        {
            // ds.Tables[0] is the TEMP table, the only table in ds. This rebuilds the initial
            // password hash that the import stores: the last four characters of fvyhgh are doubled
            // and MD5-hashed, so a value ending 1234 hashes 12341234. A match with fvyhmm means
            // the stored password still equals that initial value.
            string mystring0 = TALRIMEX.TALDARIO_PUBLIC.GetLastStr(Convert.ToString(ds.Tables[0].Rows[i]["fvyhgh"]), 4);
            string mystring0A = mystring0 + mystring0;
            mystring0A = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(mystring0A);

            // The tooltip stacks fvyhsj, fvyhyx and fvyhsm on separate lines, HTML-encoded
            // together as one string.
            r = r + "<tr title=\"" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvyhsj"]) + "\r\n" + Convert.ToString(ds.Tables[0].Rows[i]["fvyhyx"]) + "\r\n" + Convert.ToString(ds.Tables[0].Rows[i]["fvyhsm"])) + "\" bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            r = r + "<td >" + Convert.ToString(pageSize * (pageIndex - 1) + i + 1) + "</td>";
            r = r + "<td >" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "</td>\r\n";
            r = r + "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvyhgh"])) + "</td>\r\n";
            // The name is shown in red unless fbsfky is exactly "1", the same value the export
            // labels 可登录.
            r = r + "<td style=\"word-wrap:break-word;\"><font  color=\"" + ("1" == Convert.ToString(ds.Tables[0].Rows[i]["fbsfky"]) ? "" : "red") + "\">" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvyhxm"])) + "</font></td>\r\n";
            r = r + "<td style=\"word-wrap:break-word;\">" + TALRIMEX.TALDARIO_PUBLIC.Readfiyhlx(Convert.ToString(ds.Tables[0].Rows[i]["fiyhlx"])) + "</td>\r\n";
          
            // Mobile requests get clickable cells instead of buttons; both variants call the same
            // FYHGLCSMM, addUser and ZDELESELE handlers with the row id.
            if (QHDEDUPAGE.IsWap())
            {

                r = r + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick =\"javascript:return  FYHGLCSMM(" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\">" + (mystring0A == Convert.ToString(ds.Tables[0].Rows[i]["fvyhmm"]) ? "未改" : "初密") + "</td>\r\n";
                r = r + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('修改用户','" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\">编辑</td>\r\n";
                r = r + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick =\"javascript:return  ZDELESELE(" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\">删除</td>\r\n";
            }
            else
            {
                r = r + "<td style=\"word-wrap:break-word;\"><input name=\"button1\" type=\"button\" class=\"extbut\"  id=\"button1\" value=\"" + (mystring0A == Convert.ToString(ds.Tables[0].Rows[i]["fvyhmm"]) ? "未改" : "初密") + "\" onclick =\"javascript:return  FYHGLCSMM(" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\"/></td>\r\n";
                r = r + "<td style=\"word-wrap:break-word;\"><input name=\"button0\" type=\"button\" class=\"extbut\" id=\"button0\" value=\"编辑\"  onclick=\"addUser('修改用户','" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\"/></td>\r\n";
                r = r + "<td style=\"word-wrap:break-word;\"><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"删除\"  onclick =\"javascript:return  ZDELESELE(" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\"/></td>\r\n";

            }
          


            r = r + "</tr>";
        }
      
            //添加最下面的行
            r = r + " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";
            // colspan 8 matches the eight cells written for each data row above.
            r = r + "<td  colspan =\"8\" >\r\n";
            r = r + "共" + iicount + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
            r = r + "<input name=\"button3\" type=\"button\" class=\"btn btn-primary\" id=\"button3\" value=\"全部记录\" onclick =\"javascript:return ZALLRZ()\"/>&nbsp;&nbsp;<input name=\"button4\" type=\"button\" class=\"btn btn-primary\" id=\"button4\" value=\"按条件查询\" onclick =\"javascript:return ZJLCX()\"/></br>\r\n";
            // The search boxes are refilled with the current filters, HTML-encoded.
            r = r + "按工号查询<input type=\"text\" size=\"20\" name=\"fvyhgh1\" id=\"fvyhgh1\" value=\"" + HttpUtility.HtmlEncode(tsql1) + "\"  />\r\n";
            r = r + "按姓名查询<input type=\"text\" size=\"20\" name=\"fvyhxm1\" id=\"fvyhxm1\" value=\"" + HttpUtility.HtmlEncode(tsql2) + "\"  /></br>\r\n";


            r = r + "</td>\r\n";
            r = r + " </tr>\r\n";

            string fileurl = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);
            // Ceiling division: 45 records at 20 per page give 45/20 = 2 with remainder 5, so 3
            // pages. pageSize is at least 1 by now, so there is no division by zero.
            int pageCount = iicount / pageSize;
            if (iicount % pageSize == 0)
            {
                pageCount = iicount / pageSize;
            }
            else
            {
                pageCount = iicount / pageSize + 1;
            }

            // 加尾部导航行
            if (iicount > pageSize)
            {
                string url1 = fileurl + "?fvyhgh=" + HttpUtility.UrlEncode(tsql1) + "&fvyhxm=" + HttpUtility.UrlEncode(tsql2) + "&PageSize=" + pageSize + "&PageIndex=" + 1;
                string url2 = fileurl + "?fvyhgh=" + HttpUtility.UrlEncode(tsql1) + "&fvyhxm=" + HttpUtility.UrlEncode(tsql2) + "&PageSize=" + pageSize + "&PageIndex=" + (pageIndex - 1);
                string url3 = fileurl + "?fvyhgh=" + HttpUtility.UrlEncode(tsql1) + "&fvyhxm=" + HttpUtility.UrlEncode(tsql2) + "&PageSize=" + pageSize + "&PageIndex=" + (pageIndex + 1);
                string url4 = fileurl + "?fvyhgh=" + HttpUtility.UrlEncode(tsql1) + "&fvyhxm=" + HttpUtility.UrlEncode(tsql2) + "&PageSize=" + pageSize + "&PageIndex=" + pageCount;

                r = r + "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
                r = r + "<td id=\"cstd\" colspan =\"8\"><div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + iicount + " 条记录    共 " + pageCount + " 页   当前为   " + pageIndex + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + url1 + "'>首页</a>  ";
                // The previous link is plain text on page 1; url2 is linked only when pageIndex is
                // above 1.
                if (pageIndex <= 1)
                {
                    r = r + "&nbsp;&nbsp;&nbsp;&nbsp;上一页";
                }
                else
                {
                    // 指向上一页
                    r = r + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + url2 + "'>上一页</a>  ";
                }
                // Next is plain text when pageIndex equals pageCount.
                if (pageIndex == pageCount)
                {
                    r = r + "&nbsp;&nbsp;&nbsp;&nbsp;下一页";
                }
                else
                {
                    // 指向下一页
                    r = r + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + url3 + "'>下一页</a>  ";
                }
                r = r + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + url4 + "'>尾页</a> ";
                // These inputs reuse the names PageSize and PageIndex, so picking a page posts
                // form1 and the Form branch at the top of this method reads them.
                r = r + "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + pageSize + "\"/>" + "  条记录     转到：";
                r = r + "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
                for (int i = 1; i <= pageCount; i++)
                {
                    if (pageIndex == i)
                    {
                        r = r + "<option value='" + i + "' selected >" + i + "</option>";
                    }
                    else
                    {
                        r = r + "<option value='" + i + "'>" + i + "</option>";
                    }
                }
                r = r + "</select>";
                r = r + "</div></td></tr>";
            }


            // myconnection is also disposed by its using declaration at method exit; the explicit
            // Close and Dispose release it before the HTML is returned.
            ds.Dispose();
            ds1.Dispose();
            mycommand.Dispose();
            myconnection.Close();
            myconnection.Dispose();

            return r;
    }

    ///方法：导出基本信息
    protected void Button1_Click(object sender, System.EventArgs e)
    {

        // Sheet layout: row 0 holds a merged title, row 1 the headers, and data starts at row 2,
        // followed by one blank row and a merged generation-time line.
        HSSFWorkbook hssfworkbook = new HSSFWorkbook();

        ISheet sheet = hssfworkbook.CreateSheet("用户表");
        sheet.CreateRow(0);

        List<string> resultHeadStr = new List<string>();
        resultHeadStr.Add("序号");
        resultHeadStr.Add("id");
        resultHeadStr.Add("工号");
        resultHeadStr.Add("姓名");
        resultHeadStr.Add("用户类型");
        resultHeadStr.Add("电话");
        resultHeadStr.Add("邮箱");
        resultHeadStr.Add("登录权限");
        resultHeadStr.Add("说明");

        List<string> resultHeadStr1 = new List<string>();
        // Fallback column widths in characters, one per header, used only when AutoSizeColumn
        // throws; SetColumnWidth takes units of 1/256 of a character, so 6 becomes 1536.
        resultHeadStr1.Add("6");
        resultHeadStr1.Add("8");
        resultHeadStr1.Add("10");
        resultHeadStr1.Add("10");
        resultHeadStr1.Add("10");
        resultHeadStr1.Add("15");
        resultHeadStr1.Add("20");
        resultHeadStr1.Add("15");
        resultHeadStr1.Add("20");

        //合并单元格
        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, resultHeadStr.Count - 1));



        //为sheet填冲样式
        ICellStyle headCellStyle = hssfworkbook.CreateCellStyle();
        headCellStyle.VerticalAlignment = VerticalAlignment.Center; //垂直居中
        headCellStyle.Alignment = HorizontalAlignment.Center;     // 水平居中
        IFont font = hssfworkbook.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        IFont font1 = hssfworkbook.CreateFont();
        font1.FontName = "微软雅黑";
        font.Boldweight = 700; //加粗

        headCellStyle.SetFont(font);
        IRow row0 = sheet.CreateRow(0);

        ICell cell00 = row0.CreateCell(0);
        cell00.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw() + "用户表");

        cell00.CellStyle = headCellStyle;

        // A fresh style without the bold font is used for the header cells.
        headCellStyle = hssfworkbook.CreateCellStyle();
        headCellStyle.VerticalAlignment = VerticalAlignment.Center; //垂直居中
        headCellStyle.Alignment = HorizontalAlignment.Center;     // 水平居中

        IRow row = sheet.CreateRow(1);
        // 写head row
        for (int i = 0; i < resultHeadStr.Count; i++)
        {
            try
            {
                sheet.AutoSizeColumn(i, true);

            }
            catch
            {
                //如果报错  则设置定宽
                sheet.SetColumnWidth(i, Convert.ToInt32(resultHeadStr1[i]) * 256);
            }
            //添加head  
            ICell cell = row.CreateCell(i);
            cell.SetCellValue(resultHeadStr[i]);
            cell.CellStyle = headCellStyle;
        }


        //写数据
        flist();//本次请求的查询语句
        string conn = DatabaseHelper.GetConnstr();
        using MySqlConnection myconnection = new MySqlConnection(conn);
        myconnection.Open();
        MySqlDataAdapter mycommand = new MySqlDataAdapter(sql, myconnection);
        DataSet ds = new DataSet();
        mycommand.Fill(ds);
        int count = ds.Tables[0].Rows.Count;
        ICellStyle Cell = hssfworkbook.CreateCellStyle();
        Cell.VerticalAlignment = VerticalAlignment.Center; //垂直居中
        Cell.Alignment = HorizontalAlignment.Center;     // 水平居中
        //写到第二行
        for (int i = 0; i < count; i++)
        {
            resultHeadStr = new List<string>();
            resultHeadStr.Add((i + 1).ToString());
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["id"]));
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fvyhgh"]));
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fvyhxm"]));
            resultHeadStr.Add(TALRIMEX.TALDARIO_PUBLIC.Readfiyhlx(Convert.ToString(ds.Tables[0].Rows[i]["fiyhlx"])));
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fvyhsj"]));
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fvyhyx"]));
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fbsfky"]) == "1" ? "可登录" : "受限");
            resultHeadStr.Add(Convert.ToString(ds.Tables[0].Rows[i]["fvyhsm"]));
           
            // Data rows start at sheet row 2, below the title and header rows.
            row = sheet.CreateRow(i + 2);
          
            for (int j = 0; j < resultHeadStr.Count; j++)
            {
                ICell cell = row.CreateCell(j);
                cell.SetCellValue(resultHeadStr[j]);
                cell.CellStyle = Cell;

                try
                {
                    // AutoSizeColumn runs after every cell and fits the widest content written so
                    // far; an error here is ignored and the previous width stays.
                    sheet.AutoSizeColumn(j, true);

                }
                catch
                {
                }
            }
        }
        ds.Dispose();
        mycommand.Dispose();
        myconnection.Close();
        myconnection.Dispose();

        // 加后面的说明
        sheet.AddMergedRegion(new CellRangeAddress(count + 3, count + 3, 0, resultHeadStr.Count - 1));
        //合并单元格
        headCellStyle = hssfworkbook.CreateCellStyle();
        headCellStyle.VerticalAlignment = VerticalAlignment.Center; //垂直居中
        headCellStyle.Alignment = HorizontalAlignment.Right;     // 右对齐
        font = hssfworkbook.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        font1 = hssfworkbook.CreateFont();
        font1.FontName = "微软雅黑";
        font.Boldweight = 700; //加粗

        headCellStyle.SetFont(font);
        IRow row1 = sheet.CreateRow(count + 3);

        ICell cell01 = row1.CreateCell(0);
        cell01.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));

        cell01.CellStyle = headCellStyle;
        string strntrn = TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw() + "用户表";

        // The workbook is built fully in memory and sent as one byte array.
        MemoryStream ms = new MemoryStream();
        hssfworkbook.Write(ms);  //将excel放入缓存
        ms.Seek(0, SeekOrigin.Begin);

        Response.Clear();
        // The download name is the unit name followed by 用户表, URL-encoded so the Chinese
        // characters survive in the header.
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(strntrn + ".xls"));
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = Encoding.UTF8;
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        // Response.End stops the page here, so no page markup is appended to the file.
        Response.End();
    }

    //导入上传
    protected void Buttonup_Click(object sender, EventArgs e)
    {
        // Each admin's upload is saved to one fixed file named after the session's qkfglid, so a
        // new upload overwrites the previous one.
        string virturePath = System.Web.HttpContext.Current.Server.MapPath("~/App_Data/temp/" + Convert.ToString(System.Web.HttpContext.Current.Session["qkfglid"]) + ".xls"); ;

        error.InnerHtml = "请选择文件";
        if (FileUpload1.HasFile)
        {
            // The name is lowercased before the check, so .XLS passes as well; every other
            // extension is rejected.
            string fileEx = Path.GetExtension(Convert.ToString(FileUpload1.FileName).ToLower());

            if (fileEx != ".xls")
            {
                error.InnerHtml = fileEx + " 文件类型错误！只限上传导入:.xls&nbsp;&nbsp;&nbsp;&nbsp;";
                return;
            }

            int fileSize = FileUpload1.PostedFile.ContentLength;
            //如果文件大小小一40m
            if (fileSize < 41000000)
            {
                FileUpload1.SaveAs(virturePath);
                fileName = virturePath;
                ISheet sheet1 = null;
                // 申明table1对象
                DataTable table1 = new DataTable();
                int lastRowIndex = 0;
                int cgavj = 0;
                string fvqfxsh = "";

                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                // 2007版本
                if (fileName.IndexOf(".xlsx") > 0)
                    workbook = new XSSFWorkbook(fs);
                // 2003版本
                else if (fileName.IndexOf(".xls") > 0)
                    workbook = new HSSFWorkbook(fs);
                if (sheet1 == null)
                {
                    sheet1 = workbook.GetSheetAt(0);
                }

                if (sheet1 != null)
                {
                    IRow row011 = sheet1.GetRow(0);//表头
                    int k = row011.LastCellNum;
                    for (int i = 2; i < k; i++)
                    {
                        ICell cell1 = row011.GetCell(i);
                        if (cell1 != null)
                        {
                            string cellValue = cell1.StringCellValue;
                            if (cellValue != null)
                            {
                                DataColumn column = new DataColumn(cellValue);
                                table1.Columns.Add(column);
                            }
                        }
                    }

                    //写数据  写到第二行
                    int firstRowIndex = 2;//第一行数据行数   即表结构行数
                    // Data is read from sheet row 2, matching the export layout, where rows 0 and
                    // 1 hold the title and headers.
                    lastRowIndex = sheet1.LastRowNum;
                    for (int i = firstRowIndex; i <= lastRowIndex; i++)
                    {
                        IRow row = sheet1.GetRow(i);
                        // Rows with an empty cell 2 are skipped; cell 2 is the 工号 column in the
                        // export layout and is used as the account key.
                        if (row != null && row.GetCell(2) != null && row.GetCell(2).ToString() != "")
                        {
                            // Builds one parenthesised value list for InsertTable1 in a fixed
                            // order: NULL, 1, the 工号, the initial hash, cell 3, cells 5 and 6 with
                            // fallbacks, the current time, 0, 12, a remark and b'1'.
                            fvqfxsh = "( NULL, ";
                            fvqfxsh = fvqfxsh + " 1,  ";
                            fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "',  ";
                            // 获得MD5值
                            string mystring0 = TALRIMEX.TALDARIO_PUBLIC.GetLastStr((row.GetCell(2)).ToString(), 4);
                            string mystring0A = mystring0 + mystring0;
                            mystring0A = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(mystring0A);
                            fvqfxsh = fvqfxsh + " '" + mystring0A + "',  ";
                            fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString(Convert.ToString(row.GetCell(3))) + "',  ";



                            if (row.GetCell(5) == null || (row.GetCell(5)).ToString() == "")
                            {
                                // An empty cell 5 falls back to the 工号 followed by
                                // @school.example; an empty cell 6 falls back to the 工号 itself.
                                fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "@school.example',  ";
                            }
                            else
                            {
                                fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(5)).ToString()) + "',  ";
                            }
                            if (row.GetCell(6) == null || (row.GetCell(6)).ToString() == "")
                            {
                                fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "',  ";
                            }
                            else
                            {
                                fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(6)).ToString()) + "',  ";
                            }
                            //添加登录时间
                            fvqfxsh = fvqfxsh + " '" + DateTime.Now + "',  ";
                            fvqfxsh = fvqfxsh + " 0,  ";

                            fvqfxsh = fvqfxsh + " 12,  ";
                            //添加说明
                            if (row.GetCell(11) == null || (row.GetCell(11)).ToString() == "")
                            {
                                fvqfxsh = fvqfxsh + " '导入201900619A',  ";
                            }
                            else
                            {
                                fvqfxsh = fvqfxsh + " '" + MySqlHelper.EscapeString((row.GetCell(11)).ToString()) + "',  ";
                            }

                            fvqfxsh = fvqfxsh + "  b'1' ";
                            fvqfxsh = fvqfxsh + " )  ";

                            // A row is inserted only when its 工号 is not yet in ta01yhmd; other
                            // rows are skipped without a message. cgavj adds up what InsertTable1
                            // returns.
                            if (DatabaseHelper.Countrecord("ta01yhmd", " fvyhgh='" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "'") == 0)
                            {
                                    cgavj = cgavj + DatabaseHelper.InsertTable1("ta01yhmd", fvqfxsh);
                            }
                        }
                    }
                }
                fs.Close();

                // The denominator is LastRowNum − 1, the count of sheet rows from row 2 to the
                // last, including blank or skipped rows; for example, LastRowNum 11 gives 10.
                error.InnerHtml = "成功上传并导入:&nbsp;&nbsp;&nbsp;&nbsp;" + cgavj + " / " + ((lastRowIndex - 1));
                DatabaseHelper.Writeta03rzjl(("成功上传并导入:&nbsp;&nbsp;&nbsp;&nbsp;" + cgavj + " / " + ((lastRowIndex - 1))));
                // The redirect reloads the page with a fresh list; the result is kept in the log
                // entry written just above.
                Response.Redirect("dyhgl.aspx");

            }
            else
            {
                error.InnerHtml = "上传没有成功-文件太大(超过了40M)&nbsp;&nbsp;&nbsp;&nbsp;";
            }

        }
        else
        {
            error.InnerHtml = "必须选择一个文件&nbsp;&nbsp;&nbsp;&nbsp;";
        }

    }
    # endregion

    /// <summary>
    /// Set by flist on every listing and read back by Button1_Click; each request gets a new page
    /// instance, so it holds only that request's query.
    /// </summary>
    public string sql = "";
}
