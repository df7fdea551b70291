using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

public class SiteTests
{
    [Fact]
    public void ZerrorShowsTheMessageOfItsCode()
    {
        Assert.Contains("没有登录或登录超时", new Site().Get("zerror.aspx?bz=1"));
    }

    [Fact]
    public void LoginChecksCaptchaThenPasswordAndOpensTheSession()
    {
        Site site = new Site();
        // A wrong captcha with the right password is refused as a captcha error.
        Assert.Equal("验证码错误!", site.Act("checklogin", "fvyhgh", "admin", "fvyhmm", "adminadmin", "tyzm", "1111", "auto", "false"));
        Assert.Equal("密码或帐号错误!", site.Login("admin", "wrong"));
        // Without a login, handler jobs are refused.
        Assert.Equal("操作失败，请重新登录!", site.Act("dyhglget", "id", "1"));
        Assert.Contains("登录成功", site.Login("admin", "adminadmin"));
        // The user row starts with name, full name and type.
        Assert.StartsWith("admin|管理员|0|", site.Act("dyhglget", "id", "1"));
        // a captcha serves one try: the same code again is refused
        Assert.Equal("服务器无法支持Session验证码", site.Get("beduajax.aspx?act=" + Site.Encrypt("checklogin")
            + Site.Query("fvyhgh", "admin", "fvyhmm", "adminadmin", "tyzm", Site.Captcha, "auto", "false")));
    }

    [Fact]
    public void LoginTellsAPhoneFromADesktopOffWindows()
    {
        Site site = new Site();
        // A Linux desktop browser is not taken for a phone, though its agent holds "Linux".
        site.Client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64; rv:128.0) Gecko/20100101 Firefox/128.0");
        Assert.Equal("管理员  登录成功!", site.Login("admin", "adminadmin"));
        site = new Site();
        site.Client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 14; Pixel 8) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/131.0 Mobile Safari/537.36");
        Assert.Equal("管理员  手机登录成功!", site.Login("admin", "adminadmin"));
    }

    [Fact]
    public void LogoutFromTheMenuClosesTheSession()
    {
        Site site = new Site();
        // auto true sets the remembered-login cookies, which the logout must clear.
        Assert.Contains("登录成功", site.Act("checklogin", "fvyhgh", "admin", "fvyhmm", "adminadmin", "tyzm", Site.Captcha, "auto", "true"));
        // The logout job's encrypted name is taken from the page's menu, as the browser would use
        // it.
        string act = Regex.Match(site.Get("ekcck.aspx"), "loginout\\('(\\w+)'\\)").Groups[1].Value;
        HttpResponseMessage bye = site.Send("beduajax.aspx?act=" + act);
        Assert.Equal("成功退出登录!", bye.Content.ReadAsStringAsync().Result);
        // the remembered login goes too
        string cookies = string.Join("\n", bye.Headers.GetValues("Set-Cookie"));
        Assert.Contains("qkfglgh=;", cookies);
        Assert.Contains("qkfglmm=;", cookies);
        Assert.Equal("操作失败，请重新登录!", site.Act("dyhglget", "id", "1"));
    }

    [Fact]
    public void QueryValueWithARefusedWordIsRefused()
    {
        Site admin = Site.Admin();
        // The answer stops after the colon; no word is echoed.
        Assert.Equal("C禁止提交非法字符: ", admin.Act("dyhglget", "id", "1 or 1=1"));
        // the last word of the list, and the line breaks
        Assert.Equal("C禁止提交非法字符: ", admin.Act("dyhglget", "id", "1)"));
        // The line break is sent escaped as %0A.
        Assert.Equal("C禁止提交非法字符: ", admin.Act("dyhglget", "id", "1\n"));
    }
}
