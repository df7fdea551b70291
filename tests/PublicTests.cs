using System.IO;
using System.Linq;
using TALRIMEX;
using Xunit;

public class PublicTests
{
    [Fact]
    public void DecryptStrGivesBackWhatEncryptStrMade()
    {
        // The round trip needs the same key on both sides.
        Assert.Equal("checklogin", TALDARIO_PUBLIC.DecryptStr(Site.Encrypt("checklogin"), Site.Key));
    }

    [Fact]
    public void GetSpellCodeGivesPinyinInitials()
    {
        Assert.Equal("ST", TALDARIO_PUBLIC.GetSpellCode("食堂"));
    }

    [Fact]
    public void ZipFileNamesEntriesFromTheFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "kkfglzip");
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "a.sql"), "a");
        File.WriteAllText(Path.Combine(folder, "sub", "b.sql"), "b");
        string zip = folder + ".zip";
        TALDARIO_PUBLIC.ZipFile(folder, zip);
        using (var file = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
        {
            // Entry names are relative to the folder with / separators; sorted because entry order
            // is not fixed.
            Assert.Equal(new[] { "a.sql", "sub/b.sql" }, file.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => e.Name).OrderBy(n => n));
        }
        // an entry that cannot be read fails the zip and leaves the archive free
        System.Diagnostics.Process.Start("ln", "-s none.sql " + Path.Combine(folder, "gone.sql")).WaitForExit();
        Assert.ThrowsAny<IOException>(() => TALDARIO_PUBLIC.ZipFile(folder, zip));
        // FileShare.None throws if the failed zip still holds the archive open.
        File.Open(zip, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        Directory.Delete(folder, true);
        File.Delete(zip);
    }

    [Fact]
    public void DateToFileNameKeepsTheExtensionOfTheName()
    {
        Assert.Matches("^BD_\\d{14}\\.sql$", TALDARIO_PUBLIC.DateToFileName("edu.sql", "BD"));
        // A name without an extension gets none.
        Assert.Matches("^BD_\\d{14}$", TALDARIO_PUBLIC.DateToFileName("edu", "BD"));
    }
}
