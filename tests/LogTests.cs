using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LogTests
{
    [Fact]
    public void ListShowsTheLoginsAndFilters()
    {
        Site admin = Site.Admin();
        admin.AddUser("u200", "1");
        string list = admin.Get("drzjl.aspx");
        Assert.Contains("管理员  登录成功!", list);
        string filtered = admin.Get("drzjl.aspx?fvczsm=" + System.Uri.EscapeDataString("用户u200"));
        Assert.Contains("成功添加用户：u200【用户u200】", filtered);
        Assert.DoesNotContain("登录成功", filtered);
        // Dates go in the site's form with A between the parts; today at both ends takes in the
        // rows just written.
        string today = System.DateTime.Now.ToString("yyyyAMMAdd");
        Assert.Contains("用户u200", admin.Get("drzjl.aspx?fdydsj1=" + today + "&fdydsj2=" + today));
        // An end date in the past leaves out everything written now.
        Assert.DoesNotContain("用户u200", admin.Get("drzjl.aspx?fdydsj2=2019A01A01"));
        // the paging links keep a filter with & whole
        admin.AddUser("ww&1", "1");
        admin.AddUser("ww&2", "1");
        admin.AddUser("ww", "1");
        // Only ww&1 and ww&2 hold "ww&"; a filter cut at the & would also count ww. PageSize=1
        // makes sure a next link exists.
        Assert.Contains("共2 条记录", admin.Get("drzjl.aspx" + Site.NextPage(admin.Get("drzjl.aspx?PageSize=1&fvczsm=" + System.Uri.EscapeDataString("ww&")))));
    }

    [Fact]
    public void ChosenRowsAreDeleted()
    {
        Site admin = Site.Admin();
        admin.AddUser("u201", "1");
        admin.AddUser("u202", "1");
        // The chosen ids go as one value, joined by |.
        string ids = string.Join("|", Regex.Matches(admin.Get("drzjl.aspx?fvczsm=u20"), "name=\"ID\" id=\"ID\" value=\"(\\d+)\"")
            .Cast<Match>().Select(m => m.Groups[1].Value));
        Assert.Equal("删除记录完成!", admin.Act("drzjldele", "SELEID", ids));
        // All log rows matching u20 are gone, not just the two users' own.
        Assert.DoesNotContain("name=\"ID\"", admin.Get("drzjl.aspx?fvczsm=u20"));
    }

    [Fact]
    public void ExportHoldsTheRows()
    {
        Site admin = Site.Admin();
        admin.AddUser("u203", "1");
        Assert.Contains("成功添加用户：u203【用户u203】", Site.Cells(admin.Export("drzjl.aspx")));
        // another administrator's list between this one's filter and its export changes nothing
        string cells = Site.Cells(admin.Export("drzjl.aspx?fvczsm=u203", () => Site.Admin().Get("drzjl.aspx")));
        Assert.Contains("成功添加用户：u203【用户u203】", cells);
        Assert.DoesNotContain("登录成功", cells);
    }
}
