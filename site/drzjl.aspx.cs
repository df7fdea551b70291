using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlTypes;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.POIFS;
using NPOI.Util;
using NPOI.XSSF;
using System.Collections.Generic;

public partial class OperationLogPage : System.Web.UI.Page
{

    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    /// <summary>
    /// Holds the result of EncryptStr applied to a fixed string; this file only declares it and
    /// never reads it.
    /// </summary>
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("drzjldele");

    /// <summary>
    /// Static, so its value is shared by every request; it is passed to GetFileName to form the
    /// base of the paging links.
    /// </summary>
    public static string webfilename1 = "";
    /// <summary>
    /// Written by flist with the filtered, unpaged, newest-first query; Button1_Click re-runs it
    /// for the export, so flist must be called before sql is read.
    /// </summary>
    public string sql = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // When PDTJSTR returns true the request is sent to the error page with bz=accesserr, and
        // nothing after this runs.
        if (QHDEDUPAGE.PDTJSTR() == true)
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }

        // Any result longer than one character is treated as a redirect target.
        String aj = QHDEDUPAGE.ScanAdmin("0");
        if (aj.Length > 1)
        {
            Response.Redirect(aj);
            Response.End();
        }

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qkfglfiyhlx"]));
        copystr = DatabaseHelper.WriteCopy();
        titlestr = DatabaseHelper.ReadTitle();
    }

    public string flist()
    {
        // The default page size is the fisize value of the ta01yhmd row whose id is the session's
        // qkfglid.
        Int32 E0 = System.Convert.ToInt32(DatabaseHelper.GetIdContent("ta01yhmd", "fisize", " id=" + Convert.ToString(HttpContext.Current.Session["qkfglid"])));


        Int32 PageSize = E0;
        Int32 PageIndex = 1;
        try
        {
            // Convert.ToInt32 turns a missing (null) field into 0, so a value absent from the form
            // falls through to the query string and then to E0.
            PageSize = System.Convert.ToInt32(HttpContext.Current.Request.Form["PageSize"]);
            if (PageSize == 0)
            {
                PageSize = System.Convert.ToInt32(HttpContext.Current.Request.QueryString["PageSize"]);
            }
            if (PageSize == 0)
            {
                PageSize = E0;
            }

            PageIndex = System.Convert.ToInt32(HttpContext.Current.Request.Form["PageIndex"]);
            if (PageIndex == 0)
            {
                PageIndex = System.Convert.ToInt32(HttpContext.Current.Request.QueryString["PageIndex"]);
                if (PageIndex == 0)
                {
                    PageIndex = 1;
                }
            }

        }
        catch
        {
            PageSize = E0;
            PageIndex = 1;
        }
        finally
        {
            // Runs on every path, so negative values from either source are also clamped to E0 and
            // page 1.
            if (PageSize < 1)
            {
                PageSize = E0;
            }
            if (PageIndex < 1)
            {
                PageIndex = 1;
            }
        }



        String fvczsm = System.Convert.ToString(HttpContext.Current.Request.QueryString["fvczsm"]);
        String fvdlip = System.Convert.ToString(HttpContext.Current.Request.QueryString["fvdlip"]);
        String firyid = System.Convert.ToString(HttpContext.Current.Request.QueryString["firyid"]);
        String fdydsj1 = System.Convert.ToString(HttpContext.Current.Request.QueryString["fdydsj1"]);
        String fdydsj2 = System.Convert.ToString(HttpContext.Current.Request.QueryString["fdydsj2"]);




        string sqlfvczsm = "";
        if (fvczsm == "" || fvczsm == null)
        {
            sqlfvczsm = "";
        }
        else
        {
            // The text is escaped and wrapped in % wildcards, so any log whose description
            // contains it matches.
            sqlfvczsm = " and   fvczsm  like '%" + MySqlHelper.EscapeString(fvczsm) + "%' ";
        }

        string sqlfvdlip = "";
        if (fvdlip == "" || fvdlip == null)
        {
            sqlfvdlip = "";
        }
        else
        {
            sqlfvdlip = " and  fvdlip  like '%" + MySqlHelper.EscapeString(fvdlip) + "%' ";
        }



        string sqlfiryid = "";
        // "0" is the value of the "所有人" option that RListfiryid builds, so it means no operator
        // filter.
        if (firyid == "0" || firyid == "" || firyid == null)
        {
            sqlfiryid = "";
        }
        else
        {
            Int32 firyidValue;
            // The TryParse result is ignored; a non-numeric id leaves firyidValue at 0, and the
            // filter becomes firyid = 0.
            Int32.TryParse(firyid, out firyidValue);
            sqlfiryid = " and   firyid =" + firyidValue + " ";
        }

        string sqlfdydsj1 = "";
        if (fdydsj1 == "" || fdydsj1 == null)
        {
            sqlfdydsj1 = "";
        }
        else
        {
            // Dates arrive with A in place of dashes, so yyyyAMMAdd becomes yyyy-MM-dd before it
            // is escaped.
            fdydsj1 = fdydsj1.Replace("A", "-");
            // Starting at 00:00:00 on the lower date and ending at 23:59:59 on the upper date
            // makes both whole days inclusive.
            sqlfdydsj1 = " and   fdydsj  >='" + MySqlHelper.EscapeString(fdydsj1) + " 00:00:00' ";
        }

        string sqlfdydsj2 = "";
        if (fdydsj2 == "" || fdydsj2 == null)
        {
            sqlfdydsj2 = "";
        }
        else
        {
            fdydsj2 = fdydsj2.Replace("A", "-");
            sqlfdydsj2 = " and  fdydsj <='" + MySqlHelper.EscapeString(fdydsj2) + "  23:59:59' ";
        }





        String myConnectionStr = DatabaseHelper.GetConnstr();
        using MySqlConnection myConnection = new MySqlConnection(myConnectionStr);
        myConnection.Open();
        // where 1=1 lets every optional fragment begin with " and " whether or not an earlier
        // fragment is present.
        sql = "select  * from ta03rzjl  where  1=1  " + sqlfvczsm + sqlfvdlip + sqlfiryid + sqlfdydsj1 + sqlfdydsj2 + " order by  id desc";
        MySqlDataAdapter adapter = new MySqlDataAdapter(sql, myConnection);
        DataSet ds = new DataSet();
        DataSet ds1 = new DataSet();
        // The first fill loads the whole filtered result only to count it for s1.
        adapter.Fill(ds1);



        String flist = "";
        Int32 s1 = ds1.Tables[0].Rows.Count; //总记录数
        // Number of rows to skip. With PageSize 20 on page 3, c = 40 and the second fill returns
        // rows 41 to 60.
        Int32 c = PageSize * (PageIndex - 1);
        adapter.Fill(ds, c, PageSize, "TEMP");
        for (Int32 i = 0; i < ds.Tables["TEMP"].Rows.Count; i++)
        {
            flist += "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";

            // Gives a running number across pages: on page 3 with size 20 the first row shows 41.
            flist += "<td >" + (PageSize * (PageIndex - 1) + i + 1) + "</td>";
            // Every checkbox shares the name CHE and sits next to a hidden ID field holding the
            // row id.
            flist += "<td ><input type=\"checkbox\" name=\"CHE\" id=\"CHE\" value=\"ON\" ><input type=\"HIDDEN\" name=\"ID\" id=\"ID\" value=\"" + Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "\" ></td>";

            flist += "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvczsm"])) + "</td>\r\n";
            flist += "<td style=\"word-wrap:break-word;\">" + Convert.ToDateTime(ds.Tables[0].Rows[i]["fdydsj"]).ToString("yyyy年MM月dd日  HH:mm:ss") + "</td>\r\n";
            flist += "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvdlip"])) + "</td>\r\n";
            // Two lookups per row build the operator label as fvyhgh--fvyhxm from the ta01yhmd row
            // with that firyid.
            flist += "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + Convert.ToString(ds.Tables[0].Rows[i]["firyid"])) + "--" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + Convert.ToString(ds.Tables[0].Rows[i]["firyid"]))) + "</td>\r\n";




            flist += "</tr>";
        }


        flist += " <tr    bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";


        flist += "<td  colspan =\"6\" >\r\n";

        flist += "共" + s1 + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";

        flist += "<input name=\"button0\" type=\"button\" class=\"btn btn-primary\" id=\"button0\" value=\"全部记录\" onclick =\"javascript:return ZALLRZ()\"/>&nbsp;&nbsp;";
        flist += "<input name=\"button5\" type=\"button\" class=\"btn btn-primary\" id=\"button5\" value=\"按条件查询\" onclick =\"javascript:return ZJLCX()\"/></br>\r\n";
        // The current filter values are echoed back HTML-encoded. The date boxes show the dashed
        // form, because the A-to-dash replacement happened above.
        flist += "按事件查询<input type=\"text\" size=\"26\" name=\"fvczsm\" id=\"fvczsm\" value=\"" + HttpUtility.HtmlEncode(fvczsm) + "\"  />\r\n";
        flist += "按登录IP查询<input type=\"text\" size=\"28\" name=\"fvdlip\" id=\"fvdlip\" value=\"" + HttpUtility.HtmlEncode(fvdlip) + "\"  /></br>\r\n";


        flist += RListfiryid();

        flist += "按时间段查询<input type=\"text\" size=\"20\"   name=\"fdydsj1\" id=\"fdydsj1\"  value=\"" + HttpUtility.HtmlEncode(fdydsj1) + "\"  />至<input   type=\"text\" size=\"20\" name=\"fdydsj2\" id=\"fdydsj2\"  value=\"" + HttpUtility.HtmlEncode(fdydsj2) + "\"  />\r\n";


        flist += " </td>\r\n";


        flist += " </tr>\r\n";


        String webfilename = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);

        // Pages are rounded up. For example, 45 records at 20 per page gives 45/20 = 2 with
        // remainder 5, so PageCount = 3.
        Int32 PageCount = s1 / PageSize;
        if (s1 % PageSize == 0)
        {
            PageCount = s1 / PageSize;
        }
        else
        {
            PageCount = s1 / PageSize + 1;
        }

        // The paging bar appears only when there is more than one page's worth of records.
        if (s1 > PageSize)
        {
            // Each link carries every filter URL-encoded plus PageSize, so the filters survive a
            // page change. iprev targets page 1, ifirst targets PageIndex-1, inext targets
            // PageIndex+1 and ilast targets PageCount.
            String iprev = HttpUtility.HtmlEncode(webfilename + "?fvczsm=" + HttpUtility.UrlEncode(fvczsm) + "&fvdlip=" + HttpUtility.UrlEncode(fvdlip) + "&firyid=" + HttpUtility.UrlEncode(firyid) + "&fdydsj1=" + HttpUtility.UrlEncode(fdydsj1) + "&fdydsj2=" + HttpUtility.UrlEncode(fdydsj2) + "&PageSize=" + PageSize + "&PageIndex=1");
            String ifirst = HttpUtility.HtmlEncode(webfilename + "?fvczsm=" + HttpUtility.UrlEncode(fvczsm) + "&fvdlip=" + HttpUtility.UrlEncode(fvdlip) + "&firyid=" + HttpUtility.UrlEncode(firyid) + "&fdydsj1=" + HttpUtility.UrlEncode(fdydsj1) + "&fdydsj2=" + HttpUtility.UrlEncode(fdydsj2) + "&PageSize=" + PageSize + "&PageIndex=" + (PageIndex - 1));
            String inext = HttpUtility.HtmlEncode(webfilename + "?fvczsm=" + HttpUtility.UrlEncode(fvczsm) + "&fvdlip=" + HttpUtility.UrlEncode(fvdlip) + "&firyid=" + HttpUtility.UrlEncode(firyid) + "&fdydsj1=" + HttpUtility.UrlEncode(fdydsj1) + "&fdydsj2=" + HttpUtility.UrlEncode(fdydsj2) + "&PageSize=" + PageSize + "&PageIndex=" + (PageIndex + 1));
            String ilast = HttpUtility.HtmlEncode(webfilename + "?fvczsm=" + HttpUtility.UrlEncode(fvczsm) + "&fvdlip=" + HttpUtility.UrlEncode(fvdlip) + "&firyid=" + HttpUtility.UrlEncode(firyid) + "&fdydsj1=" + HttpUtility.UrlEncode(fdydsj1) + "&fdydsj2=" + HttpUtility.UrlEncode(fdydsj2) + "&PageSize=" + PageSize + "&PageIndex=" + PageCount);

            flist += "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            flist += "<td id=\"cstd\" colspan =\"6\"><div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + s1 + " 条记录    共 " + PageCount + " 页   当前为   " + PageIndex + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + iprev + "'>首页</a>  ";

            // On page 1 the previous-page label is plain text rather than a link.
            if (PageIndex <= 1)
            {
                flist += "&nbsp;&nbsp;&nbsp;&nbsp;上一页";
            }
            else
            {
                flist += "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + ifirst + "'>上一页</a>  ";
            }

            // The next-page label is only plain text when PageIndex equals PageCount exactly.
            if (PageIndex == PageCount)
            {
                flist += "&nbsp;&nbsp;&nbsp;&nbsp;下一页";
            }
            else
            {
                flist += "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + inext + "'>下一页</a>  ";
            }

            flist += "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + ilast + "'>尾页</a> ";



            // The PageSize box and the PageIndex select post back under the names that the top of
            // flist reads from the form.
            flist += "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + PageSize + "\"/>  条记录     转到：";
            flist += "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
            for (int i = 1; i <= PageCount; i++)
            {
                if (PageIndex == i)
                {
                    flist += "<option value='" + i + "' selected >" + i + "</option>";
                }
                else
                {
                    flist += "<option value='" + i + "'>" + i + "</option>";
                }
            }
            flist += "</select>";
            flist += "</div></td></tr>";
        }

        ds.Dispose();
        ds1.Dispose();
        adapter.Dispose();
        myConnection.Close();
        myConnection.Dispose();

        return flist;
    }


    /// <summary>
    /// Builds the operator dropdown. Its pipe-separated value and text lists start with "0"/"所有人"
    /// and then add one entry per distinct firyid found in ta03rzjl. Each label comes from two
    /// ta01yhmd lookups.
    /// </summary>
    public static string RListfiryid()
    {
        String dlist = "";
        String myConnectionStr = DatabaseHelper.GetConnstr();
        using MySqlConnection myConnection = new MySqlConnection(myConnectionStr);
        myConnection.Open();
        string sql = "select   distinct(firyid)  from  ta03rzjl  ";
        MySqlDataAdapter adapter = new MySqlDataAdapter(sql, myConnection);
        DataSet ds = new DataSet();
        adapter.Fill(ds);


        // ds and ds1 are filled from the same query; the loop counts rows in ds1 and reads values
        // from ds.
        DataSet ds1 = new DataSet();
        adapter.Fill(ds1);
        String sValue1 = "0";
        String sText1 = "所有人";
        for (Int32 i = 0; i < ds1.Tables[0].Rows.Count; i++)
        {
            sValue1 = sValue1 + "|" + Convert.ToString(ds.Tables[0].Rows[i]["firyid"]);
            sText1 = sText1 + "|" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + Convert.ToString(ds.Tables[0].Rows[i]["firyid"])) + "--" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + Convert.ToString(ds.Tables[0].Rows[i]["firyid"]));
        }

        // RSELECT1 receives the field name, both pipe lists, "0" as the preselected value and
        // "150".
        dlist += "按操作员查询" + TALRIMEX.TALDARIO_PUBLIC.RSELECT1("firyid", sValue1, "0", sText1, "150") + "\r\n";

        ds.Dispose();
        ds1.Dispose();
        adapter.Dispose();
        myConnection.Close();
        myConnection.Dispose();

        return dlist;
    }

    /// <summary>
    /// Builds an .xls workbook with a merged title in row 0, headers in row 1, one row per matching
    /// log from row 2, one blank row, then a merged generation-time line, and sends it as an
    /// attachment.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {

        //创建Excel文件的对象
        HSSFWorkbook book = new HSSFWorkbook();

        NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("日志记录表");

        sheet.CreateRow(0);
        List<string> headers = new List<string>();
        headers.Add("序号");
        headers.Add("操作内容");
        headers.Add("时间");
        headers.Add("登录IP");
        headers.Add("操作人");

        //保存每个表格的宽度

        List<string> widths = new List<string>();
        widths.Add("6");
        widths.Add("40");
        widths.Add("20");
        widths.Add("16");
        widths.Add("16");

        // The title row is merged across all header columns, which is 0 to 4 for the five headers.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, headers.Count - 1));
        //创建样式
        NPOI.SS.UserModel.ICellStyle style = book.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        NPOI.SS.UserModel.IFont font = book.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        NPOI.SS.UserModel.IFont font1 = book.CreateFont();
        font1.FontName = "微软雅黑";
        // The bold weight is set on font, not font1, so the title is 14pt bold; font1 is never
        // applied.
        font.Boldweight = 700;
        style.SetFont(font);
        NPOI.SS.UserModel.IRow rowmerge = sheet.CreateRow(0);
        NPOI.SS.UserModel.ICell cellmerge = rowmerge.CreateCell(0);
        cellmerge.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw() + "日志记录");
        cellmerge.CellStyle = style;


        // A fresh plain centered style is used for the header row and every data cell, so the bold
        // title font does not carry over.
        style = book.CreateCellStyle();
        //设置对齐方式
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        NPOI.SS.UserModel.IRow row1 = sheet.CreateRow(1);
        for (int i = 0; i < headers.Count; ++i)
        {
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                // If auto-sizing fails, the fixed width is used instead; NPOI widths are in 1/256
                // of a character, so "40" becomes 10240.
                sheet.SetColumnWidth(i, Convert.ToInt32(widths[i]) * 256);
            }
            //创建单元格并设置值头
            NPOI.SS.UserModel.ICell cell1 = row1.CreateCell(i);
            cell1.SetCellValue(headers[i]);
            cell1.CellStyle = style;

        }


        // Its returned HTML is discarded; the call only refreshes sql from this request's filters,
        // so the export covers every matching row, not just the current page.
        flist();//本次请求的查询语句
        String myConnectionStr = DatabaseHelper.GetConnstr();
        using MySqlConnection myConnection = new MySqlConnection(myConnectionStr);
        myConnection.Open();

        MySqlDataAdapter adapter = new MySqlDataAdapter(sql, myConnection);
        DataSet ds3 = new DataSet();
        adapter.Fill(ds3);
        Int32 s3 = ds3.Tables[0].Rows.Count;

        for (int i = 0; i < s3; ++i)
        {
            // headers is reused for each data row. It still has five entries after the loop, or
            // the original five headers when there are no rows, so the footer merge below always
            // spans columns 0 to 4.
            headers = new List<string>();
            headers.Add((i + 1).ToString());
            headers.Add(Convert.ToString(ds3.Tables[0].Rows[i]["fvczsm"]));
            // Unlike the page, the time is written with Convert.ToString's default format.
            headers.Add(Convert.ToString(ds3.Tables[0].Rows[i]["fdydsj"]));
            headers.Add(Convert.ToString(ds3.Tables[0].Rows[i]["fvdlip"]));
            headers.Add(DatabaseHelper.GetIdContent("ta01yhmd", "fvyhgh", " id=" + Convert.ToString(ds3.Tables[0].Rows[i]["firyid"])) + "--" + DatabaseHelper.GetIdContent("ta01yhmd", "fvyhxm", " id=" + Convert.ToString(ds3.Tables[0].Rows[i]["firyid"])));

            //创建行（从第三行开始）
            NPOI.SS.UserModel.IRow row = sheet.CreateRow(i + 2);
            for (int j = 0; j < headers.Count; ++j)
            {
                try
                {
                    // Failures here are ignored; unlike the header loop, there is no fixed-width
                    // fallback.
                    sheet.AutoSizeColumn(j, true);
                }
                catch
                {

                }
                //创建单元格并设置值
                NPOI.SS.UserModel.ICell cell2 = row.CreateCell(j);
                cell2.SetCellValue(headers[j]);
                cell2.CellStyle = style;
            }
        }
        ds3.Dispose();
        adapter.Dispose();
        myConnection.Close();
        myConnection.Dispose();

        // The footer sits at s3 + 3, leaving row s3 + 2 empty. With 5 records, data fills rows 2
        // to 6, row 7 is blank, and the footer is row 8.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(s3 + 3, s3 + 3, 0, headers.Count - 1));
        //创建样式
        style = book.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        font = book.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";

        font1 = book.CreateFont();
        font1.FontName = "微软雅黑";
        // As in the title, the bold weight goes on font, giving a 10pt bold, right-aligned footer.
        font.Boldweight = 700;
        style.SetFont(font);

        rowmerge = sheet.CreateRow(s3 + 3);
        cellmerge = rowmerge.CreateCell(0);
        cellmerge.SetCellValue("生成时间：" + System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cellmerge.CellStyle = style;




        string filename = TALRIMEX.TALDARIO_PUBLIC.Readmnxtdw() + "日志记录";
        MemoryStream ms = new MemoryStream();
        book.Write(ms);
        // The stream is rewound after writing, although ToArray copies the whole buffer whatever
        // its position.
        ms.Seek(0, SeekOrigin.Begin);
        Response.Clear();
        // The .xls file name is URL-encoded so the non-ASCII title survives the header.
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(filename + ".xls"));
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = System.Text.Encoding.UTF8;
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        // Ends the request so that no page markup is appended after the workbook bytes.
        Response.End();


    }
}
