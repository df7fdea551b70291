using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Xunit;

public class BackupTests
{
    static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("KKFGL_SITE") ?? "", "backup");
    [Fact]
    public void SavedNoticeShowsOnThePage()
    {
        Site admin = Site.Admin();
        HttpContent body = new StringContent("fvtzxx=" + Uri.EscapeDataString("食堂检修 停水=一天") + "&bigdata2", Encoding.UTF8, "application/x-www-form-urlencoded");
        string answer = admin.Client.PostAsync("beduajax.aspx?act=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszedit"), body).Result.Content.ReadAsStringAsync().Result;
        Assert.Equal("成功修改系统设置", answer);
        Assert.Contains(">食堂检修 停水=一天</textarea>", admin.Get("dxtsz.aspx"));
    }

    [Fact]
    public void DataBackupWritesInsertRowsAndIsListed()
    {
        Site admin = Site.Admin();
        Assert.Equal("备份成功！qhdeduwggl.sql", admin.Act("dxtszsjbf1"));
        string sql = File.ReadAllText(Path.Combine(Folder, "qhdeduwggl.sql"));
        Assert.Contains("INSERT INTO `ta01yhmd` (`id`,`fiyhlx`,`fvyhgh`", sql);
        Assert.Contains("(1,'上退货','sth',1),(2,'报损','bs',2)", sql);
        Assert.Contains("<option value=\"qhdeduwggl.sql\">", admin.Get("dxtsz.aspx"));
    }

    [Fact]
    public void MysqldumpBackupWritesADumpAndIsListed()
    {
        Site admin = Site.Admin();
        string answer = admin.Act("dxtszsjbf2");
        Assert.StartsWith("备份成功！BD_", answer);
        string file = Path.Combine(Folder, answer.Substring("备份成功！".Length));
        for (int i = 0; i < 100 && !(File.Exists(file) && File.ReadAllText(file).Contains("-- Dump completed")); i++) Thread.Sleep(100);
        Assert.Contains("CREATE TABLE `ta05hplb`", File.ReadAllText(file));
        Assert.Contains("<option value=\"" + Path.GetFileName(file) + "\">", admin.Get("dxtsz.aspx"));
    }

    [Fact]
    public void DownloadGivesTheFileOnlyFromTheSiteAndInsideItsFolder()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        byte[] bytes = admin.Send("zdownfile.aspx?FILENAME=qhdeduwggl.sql&WEBFROM=fxtsz.aspx").Content.ReadAsByteArrayAsync().Result;
        Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "qhdeduwggl.sql")), bytes);
        Assert.Contains("此文件不存在", admin.Get("zdownfile.aspx?FILENAME=../web.config&WEBFROM=fxtsz.aspx"));
        HttpClient stranger = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Url) };
        Assert.Equal("zerror.aspx?bz=out", stranger.GetAsync("zdownfile.aspx?FILENAME=qhdeduwggl.sql&WEBFROM=fxtsz.aspx").Result.Headers.Location.OriginalString.TrimStart('/'));
    }

    [Fact]
    public void DeleteRemovesTheFile()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        Assert.Equal("删除成功", admin.Act("dxtszdele", "FILENAME", "qhdeduwggl.sql"));
        Assert.False(File.Exists(Path.Combine(Folder, "qhdeduwggl.sql")));
        Assert.Equal("此文件不存在，可能还没有上传", admin.Act("dxtszdele", "FILENAME", "qhdeduwggl.sql"));
    }

    [Fact]
    public void ChosenBackupIsMailedWithTheFile()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        string before = Site.Mails();
        Assert.Equal("邮件发送成功!", admin.Act("dxtszmail", "filename", "qhdeduwggl.sql"));
        Assert.Contains("content-disposition: attachment; filename=qhdeduwggl.sql", Site.NewMails(before));
    }

    [Fact]
    public void Button9MailsTheFirstBackup()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        string first = System.Text.RegularExpressions.Regex.Match(admin.Get("dxtsz.aspx"), "<option value=\"([^\"]+)\">").Groups[1].Value;
        string before = Site.Mails();
        Assert.Contains(">发送成功</span>", admin.PostBack("dxtsz.aspx", "Button9").Content.ReadAsStringAsync().Result);
        Assert.Contains("content-disposition: attachment; filename=" + first, Site.NewMails(before));
    }
}
