using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class _zdownfile : System.Web.UI.Page
{
    /// <summary>
    /// Only a session that passes the admin check gets further; the request must then carry a
    /// referer that names this server, and the requested file must lie under the configured
    /// "mnpath" folder before it is streamed back as a download.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //仅限登录的管理员下载
        string jsl = QHDEDUPAGE.ScanAdmin("0");
        // Any returned string longer than one character is used as a redirect target, so a
        // one-character or empty result lets the request continue.
        if (jsl.Length > 1)
        {
            Response.Redirect(jsl);
            Response.End();
        }
        // Counts how many of the two server variables are missing; the download path runs only
        // when both are present.
        int g = 0;

        if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"] == null) g++;
        if (System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"] == null) g++;

        if (g == 0)
        {
            string reffer = Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"]);
            string REF = Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"]);//取得上一页面的url路径

            if (REF.IndexOf(reffer, 1) > 0 || REF.IndexOf(reffer, 1) > 0)
            {
                string filename = "";
                // A missing WEBFROM value becomes "" before the case-insensitive comparison, so
                // only "fxtsz.aspx" reads from the mnpath root and every other caller reads from
                // its "myfiles" subfolder.
                if ((Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["WEBFROM"]) ?? "").ToLower() == "fxtsz.aspx")
                {
                    filename = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/" + System.Web.HttpContext.Current.Request.QueryString["FILENAME"];            
                }
                else
                {
                    filename = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/myfiles/" + System.Web.HttpContext.Current.Request.QueryString["FILENAME"];
                }
                string FILENAME = Server.MapPath(filename);
                string SAVEFILE = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["SAVEFILE"]);
                // With no SAVEFILE given, the download is offered under the requested FILENAME
                // value.
                if (SAVEFILE == null || SAVEFILE == "")
                {
                    SAVEFILE = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["FILENAME"]);
                }

                // The trailing separator keeps a sibling folder such as "mnpath2" from passing the
                // prefix test; the resolved request path must start inside this folder or the
                // request is refused with the not-found message.
                string baseDir = Path.GetFullPath(Server.MapPath("~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString())).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!Path.GetFullPath(FILENAME).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    Response.Write("此文件不存在，可能还没有生成");
                    return;
                }

                // A path that passes the folder test but names no existing file gets the same
                // message, and nothing is streamed.
                FileInfo ss = new FileInfo(FILENAME);
                if (ss.Exists == false)
                {
                    Response.Write("此文件不存在，可能还没有生成");
                    return;
                }

                Stream iStream = null;

                // Buffer to read 10K bytes in chunk:
                byte[] buffer = new Byte[10000];

                // Length of the file:
                int length;

                // Total bytes to read:
                long dataToRead;

                try
                {

                    // The name is turned into UTF-8 bytes and URL-encoded so non-ASCII characters
                    // survive in the header; a space, for instance, becomes "+".
                    SAVEFILE = HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(SAVEFILE));

                    // Open the file.
                    iStream = new System.IO.FileStream(FILENAME, System.IO.FileMode.Open,System.IO.FileAccess.Read, System.IO.FileShare.Read);

                    // Total bytes to read:
                    dataToRead = iStream.Length;

                    Response.ContentType = "application/octet-stream";
                    // "attachment" makes the browser save the response under SAVEFILE instead of
                    // showing it.
                    Response.AddHeader("Content-Disposition", "attachment; filename=" + SAVEFILE);

                    // Read the bytes.
                    while (dataToRead > 0)
                    {
                        // Verify that the client is connected.
                        if (Response.IsClientConnected)
                        {

                            // Read the data in buffer.
                            length = iStream.Read(buffer, 0, 10000);

                            // Write the data to the current output stream.
                            Response.OutputStream.Write(buffer, 0, length);

                            // Flush the data to the HTML output.
                            Response.Flush();

                            buffer = new Byte[10000];
                            // The remaining count drops by the bytes actually read, so a short
                            // final chunk, e.g. 2,500 bytes of a 22,500-byte file, ends the loop
                            // at zero.
                            dataToRead = dataToRead - length;
                        }
                        else
                        {
                            //prevent infinite loop if user disconnects
                            dataToRead = -1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Handle the exception.
                    Response.Write("此文件错误: " + FILENAME + ex.Message);
                }
                finally
                {
                    // Runs after success, an exception or a client disconnect, so the file handle
                    // is released in each case.
                    if (iStream != null)
                    {
                        //Close the file.
                        iStream.Close();
                    }
                }
            }
            else
            {
                // A referer that does not contain the server name sends the client to the error
                // page, with the server name appended to the "out" marker.
                Response.Redirect("zerror.aspx?bz=out" + Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"]));
                return;
            }
        }
        else
        {
            // Reached when either the referer or the server name is missing.
            Response.Redirect("zerror.aspx?bz=out");
        }
    }
}
