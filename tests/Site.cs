using System;
using System.Net;
using System.Net.Http;
using System.Linq;

// A browser's view of the test site that run.sh test brings up: cookies, and a Referer from the site.
public class Site
{
    public static readonly string Url = Environment.GetEnvironmentVariable("KKFGL_URL") ?? "http://127.0.0.1:8090/";
    public const string Captcha = "8888";
    public readonly HttpClient Client;

    public Site()
    {
        Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        Client.BaseAddress = new Uri(Url);
        Client.DefaultRequestHeaders.Referrer = new Uri(Url + "index.aspx");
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
        return string.Join("", Enumerable.Range(0, pairs.Length / 2).Select(i => "&" + pairs[2 * i] + "=" + Uri.EscapeDataString(pairs[2 * i + 1])));
    }

    // a handler job as the views send it: beduajax.aspx?act=EncryptStr(name)&...
    public string Act(string name, params string[] pairs)
    {
        return Get("beduajax.aspx?act=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(name) + Query(pairs));
    }

    public string Login(string fvyhgh, string fvyhmm)
    {
        return Act("checklogin", "fvyhgh", fvyhgh, "fvyhmm", fvyhmm, "tyzm", Captcha, "auto", "false");
    }

    public static Site Admin()
    {
        Site site = new Site();
        site.Login("admin", "adminadmin");
        return site;
    }
}
