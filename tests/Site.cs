using System;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A browser's view of the test site that run.sh test brings up: cookies, and a Referer from the site.
public class Site
{
    /// <summary>
    /// The default is the local address run.sh serves on.
    /// </summary>
    public static readonly string Url = Environment.GetEnvironmentVariable("KKFGL_URL") ?? "http://127.0.0.1:8090/";
    /// <summary>
    /// ztest.aspx gives the session this captcha code; the site accepts a code once.
    /// </summary>
    public const string Captcha = "8888";
    public static readonly string Key = Setting("mnkey");
    public readonly HttpClient Client;

    public Site()
    {
        // Redirects are not followed so tests can read the Location of zerror.aspx; the cookies
        // carry the session.
        Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        Client.BaseAddress = new Uri(Url);
        Client.DefaultRequestHeaders.Referrer = new Uri(Url + "index.aspx");
        // Every new session gets a captcha before its first login.
        Get("ztest.aspx?yzm=" + Captcha);
    }

    public HttpResponseMessage Send(string path)
    {
        return Client.GetAsync(path).Result;
    }

    public string Get(string path)
    {
        return Send(path).Content.ReadAsStringAsync().Result;
    }

    public static string Query(params string[] pairs)
    {
        // Pairs are name, value; only values are escaped and an odd last name is dropped. ("id",
        // "1 or 1=1") gives "&id=1%20or%201%3D1".
        return string.Join("", Enumerable.Range(0, pairs.Length / 2).Select(i => "&" + pairs[2 * i] + "=" + Uri.EscapeDataString(pairs[2 * i + 1])));
    }

    // what TALDARIO_PUBLIC.EncryptStr gives on the test site, whose key is its web.config's mnkey
    public static string Encrypt(string value)
    {
        return TALRIMEX.TALDARIO_PUBLIC.EncryptStr(value, Key);
    }

    // a handler job as the views send it: beduajax.aspx?act=EncryptStr(name)&...; a job that takes a captcha gets a new one first
    public string Act(string name, params string[] pairs)
    {
        // Matches "tyzm" anywhere in the pairs, name or value.
        if (pairs.Contains("tyzm")) Get("ztest.aspx?yzm=" + Captcha);
        return Get("beduajax.aspx?act=" + Encrypt(name) + Query(pairs));
    }

    public string Login(string fvyhgh, string fvyhmm)
    {
        // auto false asks for no remembered login.
        return Act("checklogin", "fvyhgh", fvyhgh, "fvyhmm", fvyhmm, "tyzm", Captcha, "auto", "false");
    }

    // a WebForms postback of a page's button, with the page's hidden state, as the browser sends it;
    // between loading the page and the click, another request may come (before), and a backup may be chosen
    public HttpResponseMessage PostBack(string page, string button, HttpContent file = null, Action before = null, string chosen = null)
    {
        MultipartFormDataContent form = new MultipartFormDataContent();
        // Only hidden fields named __... are copied, and only when type comes before name and
        // value comes last in the tag.
        foreach (Match m in Regex.Matches(Get(page), "<input type=\"hidden\" name=\"(__\\w+)\"[^>]* value=\"([^\"]*)\""))
        {
            // The page writes the values HTML-escaped; the post needs them raw.
            form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
        }
        // A button's own name and value mark it as the one clicked.
        form.Add(new StringContent(button), button);
        if (chosen != null)
        {
            form.Add(new StringContent(chosen), "ListBox1");
        }
        if (file != null)
        {
            form.Add(file, "FileUpload1", "users.xls");
        }
        // Runs after the page is loaded and before the post, so it can change what the session
        // holds between the two.
        before?.Invoke();
        return Client.PostAsync(page, form).Result;
    }

    public NPOI.SS.UserModel.ISheet Export(string page, Action before = null)
    {
        byte[] bytes = PostBack(page, "Button1", null, before).Content.ReadAsByteArrayAsync().Result;
        // the file ends where the workbook does, with its allocation table (free entries FF), not with a buffer's unused zeros
        Assert.NotEqual(0, bytes[bytes.Length - 1]);
        return new NPOI.HSSF.UserModel.HSSFWorkbook(new MemoryStream(bytes)).GetSheetAt(0);
    }

    // the 下一页 link of a list page
    public static string NextPage(string list)
    {
        // HtmlDecode turns &amp; back into &; a page with no next link gives an empty path.
        return WebUtility.HtmlDecode(Regex.Match(list, "<a href='([^']*)'>下一页</a>").Groups[1].Value);
    }

    public static string Cells(NPOI.SS.UserModel.ISheet sheet)
    {
        // LastRowNum is zero-based, hence the +1; rows never written come back null and are
        // skipped.
        return string.Join("|", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null)
            .SelectMany(r => r.Cells).Select(c => c.ToString()));
    }

    // an appSettings value of the test site's web.config
    public static string Setting(string key)
    {
        string config = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("KKFGL_SITE") ?? "", "web.config"));
        // The key goes into the pattern unescaped; a missing key gives an empty string.
        return Regex.Match(config, "key=\"" + key + "\" value=\"([^\"]*)\"").Groups[1].Value;
    }

    // rows of a query on the test site's database, a line a row, columns joined by |
    public static string Sql(string query)
    {
        // Only fields 1 to 4 of mnconn are used: server, user, password, database.
        string[] c = Setting("mnconn").Split('|');
        using (var con = new MySql.Data.MySqlClient.MySqlConnection("server=" + c[1] + ";user id=" + c[2] + ";password=" + c[3] + ";database=" + c[4]))
        {
            con.Open();
            System.Data.DataTable table = new System.Data.DataTable();
            new MySql.Data.MySqlClient.MySqlDataAdapter(query, con).Fill(table);
            // Database nulls show as empty fields, since DBNull prints as an empty string.
            return string.Join("\n", table.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }
    }

    static readonly string Mailbox = Path.Combine(Environment.GetEnvironmentVariable("KKFGL_MAIL") ?? "", "new");

    public static string Mails()
    {
        // A mailbox not made yet counts as empty.
        return string.Join("\n", Directory.Exists(Mailbox) ? Directory.GetFiles(Mailbox) : new string[0]);
    }

    // the text of the mails that reach the SMTP server after the given list of mails
    public static string NewMails(string before)
    {
        // Waits at most 50 × 100 ms, about five seconds, for the list to change; after that it
        // gives whatever is new, possibly nothing.
        for (int i = 0; i < 50 && Mails() == before; i++) Thread.Sleep(100);
        return string.Join("\n", Mails().Split('\n').Except(before.Split('\n')).Select(File.ReadAllText));
    }

    public static Site Admin()
    {
        return As("admin", "adminadmin");
    }

    public static Site As(string fvyhgh, string fvyhmm)
    {
        Site site = new Site();
        Assert.Contains("登录成功", site.Login(fvyhgh, fvyhmm));
        return site;
    }

    // adds a user through dyhgledit and gives back its id as the user list shows it
    public string AddUser(string fvyhgh, string fiyhlx)
    {
        Assert.Equal("成功添加用户", Act("dyhgledit", "id", "0", "fvyhgh", fvyhgh, "fvyhxm", "用户" + fvyhgh, "fiyhlx", fiyhlx,
            "fvyhsj", "13900000000", "fvyhyx", fvyhgh + "@school.edu", "fvyhsm", "无", "fbsfky", "true"));
        // The name goes into the pattern unescaped; with no match the id is empty.
        return Regex.Match(Get("dyhgl.aspx?fvyhgh=" + fvyhgh), "<td >(\\d+)</td>\\s*<td style=\"word-wrap:break-word;\">" + fvyhgh + "</td>").Groups[1].Value;
    }
}
