using System.IO;
using System.Net.Http;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

public class UserTests
{
    [Fact]
    public void ListShowsUsersAndFiltersByWorkNumber()
    {
        Site admin = Site.Admin();
        admin.AddUser("u100", "1");
        Assert.Contains(">u100</td>", admin.Get("dyhgl.aspx"));
        string filtered = admin.Get("dyhgl.aspx?fvyhgh=u100");
        Assert.Contains(">u100</td>", filtered);
        Assert.DoesNotContain(">admin</td>", filtered);
        // the paging links keep a filter with & whole
        admin.AddUser("vv&1", "1");
        admin.AddUser("vv&2", "1");
        admin.AddUser("vv", "1");
        // With a page size of 1, the next-page link must still carry the filter "vv&", so the
        // count covers the two "vv&" users and leaves out "vv".
        Assert.Contains("共2 条记录", admin.Get("dyhgl.aspx" + Site.NextPage(admin.Get("dyhgl.aspx?PageSize=1&fvyhgh=" + System.Uri.EscapeDataString("vv&")))));
    }

    [Fact]
    public void TypedTextShowsAsTextInTheListAndTheMenu()
    {
        Site admin = Site.Admin();
        string id = admin.AddUser("u107", "1");
        Assert.Equal("成功修改用户", admin.Act("dyhgledit", "id", id, "fvyhgh", "u107", "fvyhxm", "王\"小二\"", "fiyhlx", "1",
            "fvyhsj", "13900000107", "fvyhyx", "u107@school.edu", "fvyhsm", "人称\"二哥\"", "fbsfky", "true"));
        string list = admin.Get("dyhgl.aspx?fvyhxm=" + System.Uri.EscapeDataString("\"小二"));
        // Quotes typed into fields must come back as &quot; in both the attribute and the cell
        // text.
        Assert.Contains("u107@school.edu\r\n人称&quot;二哥&quot;\" bgcolor", list);
        Assert.Contains(">王&quot;小二&quot;</font>", list);
        // The filter box echoes the typed value back with its quote encoded.
        Assert.Contains("id=\"fvyhxm1\" value=\"&quot;小二\"", list);
        Assert.Contains("工号： u107【 王&quot;小二&quot;】", Site.As("u107", "u107u107").Get("ekcck.aspx"));
    }

    [Fact]
    public void AddRefusesASecondWorkNumberAndEditChangesTheUser()
    {
        Site admin = Site.Admin();
        string id = admin.AddUser("u101", "1");
        Assert.Equal("已有相同工号!", admin.Act("dyhgledit", "id", "0", "fvyhgh", "u101", "fvyhxm", "重复", "fiyhlx", "1", "fbsfky", "true"));
        Assert.Equal("成功修改用户", admin.Act("dyhgledit", "id", id, "fvyhgh", "u101", "fvyhxm", "改名", "fiyhlx", "0",
            "fvyhsj", "13900000009", "fvyhyx", "u101@school.edu", "fvyhsm", "改", "fbsfky", "false"));
        // dyhglget answers with the fields joined by "|", and the false flag comes back as 0.
        Assert.Equal("u101|改名|0|13900000009|u101@school.edu|0|改", admin.Act("dyhglget", "id", id));
    }

    [Fact]
    public void ResetGivesBackTheInitialPassword()
    {
        Site admin = Site.Admin();
        string id = admin.AddUser("u102", "1");
        Assert.Equal("成功修改密码", Site.As("u102", "u102u102").Act("zmmxg", "oldpass", "u102u102", "newpass2", "changed1"));
        // After the change, the initial password no longer logs in.
        Assert.Equal("密码或帐号错误!", new Site().Login("u102", "u102u102"));
        Assert.Equal("成功初始密码", admin.Act("dyhglcsmm", "id", id));
        // Logging in with the initial password again shows that the reset took effect.
        Site.As("u102", "u102u102");
    }

    [Fact]
    public void DeleteRemovesTheUser()
    {
        Site admin = Site.Admin();
        string id = admin.AddUser("u103", "1");
        Assert.Equal("成功删除用户!", admin.Act("dyhgldele", "id", id));
        Assert.DoesNotContain(">u103</td>", admin.Get("dyhgl.aspx"));
    }

    [Fact]
    public void ExportHoldsTheUsers()
    {
        Site admin = Site.Admin();
        admin.AddUser("u104", "1");
        string cells = Site.Cells(admin.Export("dyhgl.aspx"));
        Assert.Contains("|admin|管理员|管理员|", cells);
        Assert.Contains("|u104|用户u104|操作员|13900000000|u104@school.edu|可登录|无", cells);
        // another administrator's list between this one's filter and its export changes nothing
        cells = Site.Cells(admin.Export("dyhgl.aspx?fvyhgh=u104", () => Site.Admin().Get("dyhgl.aspx")));
        Assert.Contains("|u104|", cells);
        Assert.DoesNotContain("|admin|", cells);
    }

    [Fact]
    public void ImportAddsNewUsersAndSkipsAWorkNumberThatExists()
    {
        HSSFWorkbook book = new HSSFWorkbook();
        ISheet sheet = book.CreateSheet("用户表");
        sheet.CreateRow(0).CreateCell(0).SetCellValue("用户表");
        // Row 0 holds the sheet title and row 1 the headers, so the data starts at row 2.
        string[][] rows = { new[] { "序号", "id", "工号", "姓名", "用户类型", "电话", "邮箱" },
            new[] { "1", "", "imp105", "导入甲", "操作员", "13900000105", "imp105@school.edu" },
            new[] { "2", "", "admin", "不该改", "操作员", "13900000106", "x@school.edu" },
            new[] { "3", "", "imp107", null, "操作员", "13900000107", "imp107@school.edu", null, null, null, null, "说明107" } };
        for (int r = 0; r < rows.Length; r++)
        {
            IRow row = sheet.CreateRow(r + 1);
            // A null entry gets no cell at all, rather than an empty one.
            for (int c = 0; c < rows[r].Length; c++) if (rows[r][c] != null) row.CreateCell(c).SetCellValue(rows[r][c]);
        }
        MemoryStream ms = new MemoryStream();
        book.Write(ms);

        Site admin = Site.Admin();
        HttpResponseMessage answer = admin.PostBack("dyhgl.aspx", "Buttonup", new ByteArrayContent(ms.ToArray()));
        // After the import, the page redirects back to the list.
        Assert.Equal("/dyhgl.aspx", answer.Headers.Location.OriginalString);
        string list = admin.Get("dyhgl.aspx");
        Assert.Contains(">imp105</td>", list);
        Assert.DoesNotContain("不该改", list);
        // Two of the three rows go in, because the "admin" row is skipped.
        Assert.Contains("成功上传并导入:&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;2 / 3", admin.Get("drzjl.aspx"));
        Site.As("imp105", "p105p105");
        // a row with no name cell is taken with an empty name, and its 说明 is the cell that was checked
        Assert.Equal("|说明107", Site.Sql("select fvyhxm, fvyhsm from ta01yhmd where fvyhgh='imp107'"));
    }

    [Fact]
    public void PageSendsAStrangerToLoginAndAnOperatorAwayAndTheJobsRefuseAnOperator()
    {
        // bz=1 means not logged in, and bz=2 means logged in without the administrator's right.
        Assert.Equal("zerror.aspx?bz=1", new Site().Send("dyhgl.aspx").Headers.Location.OriginalString.TrimStart('/'));
        Site admin = Site.Admin();
        admin.AddUser("u106", "1");
        Site op = Site.As("u106", "u106u106");
        Assert.Equal("zerror.aspx?bz=2", op.Send("dyhgl.aspx").Headers.Location.OriginalString.TrimStart('/'));
        Assert.Equal("操作失败，越权越位!", op.Act("dyhglcsmm", "id", "1"));
        Assert.StartsWith("admin|", admin.Act("dyhglget", "id", "1"));
    }
}
