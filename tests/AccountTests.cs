using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class AccountTests
{
    [Fact]
    public void ResetMailLinksToAFormThatSetsTheNewPassword()
    {
        Site.Admin().AddUser("u300", "1");
        Site site = new Site();
        Assert.Equal("帐号与邮箱不匹配,申请重置密码不成功!", site.Act("zlostpass", "fvyhgh", "u300", "fvyhyx", "other@school.edu", "tyzm", Site.Captcha));
        // The mail list is read after the refused request, so only the accepted request's mail
        // counts as new below.
        string before = Site.Mails();
        Assert.Contains("请进入您的邮箱修改密码", site.Act("zlostpass", "fvyhgh", "u300", "fvyhyx", "u300@school.edu", "tyzm", Site.Captcha));
        string mail = Site.NewMails(before);
        // The body is the base64 block after the blank line that ends the headers, running to the
        // end of the mail.
        string body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(mail, "\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)$").Groups[1].Value));
        string link = Regex.Match(body, "/(zrepass1\\.aspx\\?[^\"]+)\"").Groups[1].Value;
        Assert.Contains("id=\"fvyhmm1\"", site.Get(link));

        string id = Regex.Match(link, "&id=(\\w+)").Groups[1].Value;
        string usertime = Regex.Match(link, "&usertime=(\\w+)").Groups[1].Value;
        Assert.Contains("id=\"usertime\" value=\"" + usertime + "\"", site.Get(link));
        // Act fetches a fresh captcha first because the pairs hold "tyzm".
        Assert.Equal("成功重置密码", site.Act("zrepass1", "id", id, "usertime", usertime, "fvyhmm", "newpass1", "tyzm", Site.Captcha));
        // As asserts the login succeeds, so this proves the new password took.
        Site.As("u300", "newpass1");
    }

    [Fact]
    public void LinkWhoseTimeHasRunOutShowsNoFormAndResetsNothing()
    {
        string id = Site.Encrypt(Site.Admin().AddUser("u304", "1"));
        // A time only one minute in the past is expected to count as run out.
        string past = Site.Encrypt(DateTime.Now.AddMinutes(-1).ToString(new CultureInfo("zh-CN")));
        Site site = new Site();
        string page = site.Get("zrepass1.aspx?fvyhgh=" + Site.Encrypt("u304") + "&usertime=" + past + "&id=" + id);
        Assert.DoesNotContain("id=\"fvyhmm1\"", page);
        Assert.Contains("链接无效", page);
        Assert.Equal("重置密码失败，链接已超过十分钟", site.Act("zrepass1", "id", id, "usertime", past, "fvyhmm", "newpass2", "tyzm", Site.Captcha));
        // AddUser gives no password; its users log in with their name written twice, so this
        // proves nothing was reset.
        Site.As("u304", "u304u304");
    }

    [Fact]
    public void PasswordChangeNeedsTheOldPassword()
    {
        Site.Admin().AddUser("u301", "1");
        Site user = Site.As("u301", "u301u301");
        Assert.Equal("原密码错误", user.Act("zmmxg", "oldpass", "wrong", "newpass2", "changed2"));
        Assert.Equal("成功修改密码", user.Act("zmmxg", "oldpass", "u301u301", "newpass2", "changed2"));
        Site.As("u301", "changed2");
    }

    [Fact]
    public void ProfileChangeSetsThePageSizeOfTheLists()
    {
        Site.Admin().AddUser("u302", "0");
        Site user = Site.As("u302", "u302u302");
        // fisize 1 makes this user's lists one row a page, hence exactly one edit link below.
        Assert.Equal("成功修改资料", user.Act("zzlxg", "fvyhsj", "13900000302", "fisize", "1", "fizrst", "0", "fvyhyx", "u302@school.edu"));
        string list = user.Get("dyhgl.aspx");
        Assert.Equal(1, Regex.Matches(list, "addUser\\('修改用户'").Count);
        Assert.Contains("当前为   1   页", list);
    }

    [Fact]
    public void PhoneHeldByAnotherUserIsTaken()
    {
        Site.Admin().AddUser("u303", "1");
        Site user = Site.As("u303", "u303u303");
        // AddUser gives every user 13900000000, so 13900000303 is free.
        Assert.StartsWith("此电话已经存在!", user.Act("zzlxgfvyhsj", "fvyhsj", "13800000000"));
        Assert.StartsWith("此电话可用", user.Act("zzlxgfvyhsj", "fvyhsj", "13900000303"));
    }

    [Fact]
    public void DonglePageFindsNoDongle()
    {
        // The SoftKey stub always answers -1.
        Assert.Contains("未能找到指定的加密锁", new Site().Get("testkey.aspx"));
    }
}
