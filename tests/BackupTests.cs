using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class BackupTests
{
    /// <summary>
    /// With KKFGL_SITE unset this is a relative "backup" folder.
    /// </summary>
    static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("KKFGL_SITE") ?? "", "backup");
    [Fact]
    public void SavedNoticeShowsOnThePage()
    {
        Site admin = Site.Admin();
        // The value is escaped so that its space and "=" stay part of the notice.
        HttpContent body = new StringContent("fvtzxx=" + Uri.EscapeDataString("食堂检修 停水=一天") + "&bigdata2", Encoding.UTF8, "application/x-www-form-urlencoded");
        string answer = admin.Client.PostAsync("beduajax.aspx?act=" + Site.Encrypt("dxtszedit"), body).Result.Content.ReadAsStringAsync().Result;
        Assert.Equal("成功修改系统设置", answer);
        Assert.Contains(">食堂检修 停水=一天</textarea>", admin.Get("dxtsz.aspx"));
    }

    [Fact]
    public void DataBackupWritesInsertRowsAndIsListed()
    {
        Site admin = Site.Admin();
        // The data backup always writes the same name, so each one overwrites the last and later
        // tests read that file.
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
        // The dump's name, BD_ and a time stamp, is whatever follows the message.
        string file = Path.Combine(Folder, answer.Substring("备份成功！".Length));
        Assert.Contains("-- Dump completed", File.ReadAllText(file));
        Assert.Contains("CREATE TABLE `ta05hplb`", File.ReadAllText(file));
        Assert.Contains("<option value=\"" + Path.GetFileName(file) + "\">", admin.Get("dxtsz.aspx"));
    }

    [Fact]
    public void BackupDataAndRestoreDataRunTheShellAndTellAFailure()
    {
        // Set before the helper calls so they run against the test site's database.
        DatabaseHelper.WEBSITES[1] = Site.Setting("mnconn");
        string file = Path.Combine(Folder, "backupdata.sql");
        // The helpers answer 1 on success and 0 on failure.
        Assert.Equal(1, DatabaseHelper.BackupData(file));
        Assert.Contains("CREATE TABLE `ta05hplb`", File.ReadAllText(file));
        Assert.Equal(1, DatabaseHelper.RestoreData(file));
        // A folder that does not exist gives 0, not an exception.
        Assert.Equal(0, DatabaseHelper.BackupData(Path.Combine(Folder, "none", "backupdata.sql")));
        Assert.Equal(0, DatabaseHelper.RestoreData(Path.Combine(Folder, "none.sql")));
        // a script whose output outgrows the pipe still runs to its end
        File.WriteAllText(file, "SELECT REPEAT('x', 200000);");
        // The timeout turns a hung shell into a failed test instead of a stuck run.
        Assert.True(Task.Run(() => DatabaseHelper.RestoreData(file)).Wait(60000));
        File.Delete(file);
    }

    [Fact]
    public void RowWithNullValuesReadsAsEmptyAndIsBackedUpAsNull()
    {
        Site admin = Site.Admin();
        Site.Sql("insert into ta05hplb (id, fvhpmc) values (900, '空值货品')");
        // Null columns read as empty fields: ten separators for the eleven fields.
        Assert.Equal("空值货品||||||||||", admin.Act("dhpszget", "id", "900"));
        admin.Act("dxtszsjbf1");
        // Removed once backed up so the row does not reach other tests; the file still holds it.
        Site.Sql("delete from ta05hplb where id=900");
        Assert.Contains("(900,'空值货品',NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL)", File.ReadAllText(Path.Combine(Folder, "qhdeduwggl.sql")));
    }

    [Fact]
    public void DownloadGivesTheFileOnlyToAnAdministratorAndInsideItsFolder()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        byte[] bytes = admin.Send("zdownfile.aspx?FILENAME=qhdeduwggl.sql&WEBFROM=fxtsz.aspx").Content.ReadAsByteArrayAsync().Result;
        Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "qhdeduwggl.sql")), bytes);
        // A name that climbs out of the backup folder is answered as if the file did not exist.
        Assert.Contains("此文件不存在", admin.Get("zdownfile.aspx?FILENAME=../web.config&WEBFROM=fxtsz.aspx"));
        // No redirects are followed, so the Location shows the error code: 1 without a login.
        Assert.Equal("zerror.aspx?bz=1", new Site().Send("zdownfile.aspx?FILENAME=qhdeduwggl.sql&WEBFROM=fxtsz.aspx").Headers.Location.OriginalString.TrimStart('/'));
        // Type 1 is not an administrator (admin's row shows 0), so this user gets code 2.
        admin.AddUser("op400", "1");
        Assert.Equal("zerror.aspx?bz=2", Site.As("op400", "op400op400").Send("zdownfile.aspx?FILENAME=qhdeduwggl.sql&WEBFROM=fxtsz.aspx").Headers.Location.OriginalString.TrimStart('/'));
    }

    [Fact]
    public void DeleteRemovesTheFile()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        Assert.Equal("删除成功", admin.Act("dxtszdele", "FILENAME", "qhdeduwggl.sql"));
        Assert.False(File.Exists(Path.Combine(Folder, "qhdeduwggl.sql")));
        // A second delete of the same name reports it missing.
        Assert.Equal("此文件不存在，可能还没有上传", admin.Act("dxtszdele", "FILENAME", "qhdeduwggl.sql"));
    }

    [Fact]
    public void ChosenBackupIsMailedWithTheFile()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        string before = Site.Mails();
        Assert.Equal("邮件发送成功!", admin.Act("dxtszmail", "filename", "qhdeduwggl.sql"));
        string mail = Site.NewMails(before);
        Assert.Contains("content-disposition: attachment; filename=qhdeduwggl.sql", mail);
        // the copy's recipient is named as the recipient is, not after the subject
        Assert.Equal(Regex.Match(mail, "\nTo: (.*) <").Groups[1].Value, Regex.Match(mail, "\nCc: (.*) <").Groups[1].Value);
    }

    [Fact]
    public void Button9MailsTheChosenBackup()
    {
        Site admin = Site.Admin();
        admin.Act("dxtszsjbf1");
        string dump = admin.Act("dxtszsjbf2").Substring("备份成功！".Length);
        string before = Site.Mails();
        // The dump's name goes in as the chosen ListBox1 entry.
        Assert.Contains(">发送成功</span>", admin.PostBack("dxtsz.aspx", "Button9", null, null, dump).Content.ReadAsStringAsync().Result);
        Assert.Contains("content-disposition: attachment; filename=" + dump, Site.NewMails(before));
        // With nothing chosen the page asks for a backup and sends no mail.
        Assert.Contains(">请选择备份文件</span>", admin.PostBack("dxtsz.aspx", "Button9").Content.ReadAsStringAsync().Result);
    }
}
