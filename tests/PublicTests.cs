using TALRIMEX;
using Xunit;

public class PublicTests
{
    [Fact]
    public void DecryptStrGivesBackWhatEncryptStrMade()
    {
        Assert.Equal("checklogin", TALDARIO_PUBLIC.DecryptStr(TALDARIO_PUBLIC.EncryptStr("checklogin")));
    }

    [Fact]
    public void GetSpellCodeGivesPinyinInitials()
    {
        Assert.Equal("ST", TALDARIO_PUBLIC.GetSpellCode("食堂"));
    }
}
