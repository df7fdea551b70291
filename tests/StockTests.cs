using System.Linq;
using Xunit;

public class StockTests
{
    // adds goods whose name and code are the same, and gives back its id as erkczget finds it
    static string Goods(Site admin, string name)
    {
        Assert.Equal("成功添加货品名称", admin.Act("dhpszedit", "id", "0", "fvhpmc", name, "fvcode", name, "fvhplb", "粮油", "fvghsm", "供货甲",
            "fvscsm", "厂家甲", "fvdwmc", "袋", "fikcsx", "100", "fikcxx", "1", "fishid", "0", "fvszda", "一号库", "fvbzsm", "无"));
        // erkczget finds goods by code and answers "0" when none match.
        return admin.Act("erkczget", "zjm", name);
    }

    static string StockIn(Site site, string goods, string count, string fizrst, string ftyxrq = "2027A01A31", string fvbzsm = "无")
    {
        // fizrst "0" puts the goods into stock; a canteen's id sends them straight out. 3.5 is the
        // unit price.
        return site.Act("erkczedit", "fvhpmc", goods, "ftyxrq", ftyxrq, "firksl", count, "fdjhjz", "3.5", "fvbzsm", fvbzsm, "fizrst", fizrst);
    }

    static string Canteen(Site admin, string name)
    {
        Assert.Equal("成功添加食堂", admin.Act("dstszedit", "id", "0", "fvstmc", name, "fvcode", "st", "fiplsx", "3"));
        return Site.Sql("select id from ta04stsz where fvstmc='" + name + "'");
    }

    static string StockOut(Site site, string[] row, string fizrst, string fikcsl, string ficksl, string sysl)
    {
        return site.Get(StockOutPath(row, fizrst, fikcsl, ficksl, sysl));
    }

    static string StockOutPath(string[] row, string fizrst, string fikcsl, string ficksl, string sysl)
    {
        // row is id, fihpid, fvrkbm of the stock row; fikcsl is the count the page showed, ficksl
        // the count taken, sysl what stays.
        return "beduajax.aspx?act=" + Site.Encrypt("ekcckedit") + Site.Query("id", row[0], "fihpid", row[1], "fvrkbm", row[2], "ftyxrq", "2027A01A31",
            "fizrst", fizrst, "fikcsl", fikcsl, "ficksl", ficksl, "sysl", sysl, "fdkcjz", "3.50", "fvbzsm", "无");
    }

    // returns 4 of the goods' one out row to stock, as eckcxedit is sent for it
    static string ReturnOut(Site site, string goods, string fvrkbm)
    {
        // Sql joins several rows with line breaks, so this needs the goods to have exactly one out
        // row.
        return site.Act("eckcxedit", "ckid", Site.Sql("select id from ta08cklb where fihpid=" + goods), "fihpid", goods, "fvrkbm", fvrkbm,
            "ftyxrq", "2027A01A31", "fdckdj", "3.50", "ficksl", "4");
    }

    [Fact]
    public void GoodsAreAddedRefusedTwiceFoundEditedAndDeleted()
    {
        Site admin = Site.Admin();
        string id = Goods(admin, "g501");
        Assert.Equal("已有相同货品名称!", admin.Act("dhpszedit", "id", "0", "fvhpmc", "g501", "fvcode", "x"));
        // The fields come back in the order the edit sent them.
        Assert.Equal("g501|g501|粮油|供货甲|厂家甲|袋|100|1|0|一号库|无", admin.Act("dhpszget", "id", id));
        Assert.Equal("成功修改货品名称", admin.Act("dhpszedit", "id", id, "fvhpmc", "g501", "fvcode", "g501", "fvhplb", "蔬菜", "fvghsm", "供货乙",
            "fvscsm", "厂家乙", "fvdwmc", "斤", "fikcsx", "50", "fikcxx", "5", "fishid", "1", "fvszda", "二号库", "fvbzsm", "改"));
        Assert.Equal("g501|g501|蔬菜|供货乙|厂家乙|斤|50|5|1|二号库|改", admin.Act("dhpszget", "id", id));
        Assert.Equal("成功删除货品!", admin.Act("dhpszdele", "id", id));
        Assert.Equal("0", admin.Act("erkczget", "zjm", "g501"));
    }

    [Fact]
    public void CanteensAreAddedFoundEditedAndDeleted()
    {
        Site admin = Site.Admin();
        string id = Canteen(admin, "一食堂");
        Assert.Equal("已有相同食堂!", admin.Act("dstszedit", "id", "0", "fvstmc", "一食堂", "fvcode", "yst", "fiplsx", "3"));
        Assert.Equal("一食堂|st|3", admin.Act("dstszget", "id", id));
        Assert.Equal("成功修改食堂", admin.Act("dstszedit", "id", id, "fvstmc", "二食堂", "fvcode", "est", "fiplsx", "4"));
        // dztszedit changes the same canteen as dstszedit.
        Assert.Equal("成功修改食堂", admin.Act("dztszedit", "id", id, "fvstmc", "三食堂", "fvcode", "sst", "fiplsx", "5"));
        Assert.Equal("三食堂|sst|5", admin.Act("dstszget", "id", id));
        Assert.Equal("成功删除食堂!", admin.Act("dstszdele", "id", id));
        // A deleted canteen reads as three empty fields.
        Assert.Equal("||", admin.Act("dstszget", "id", id));
    }

    [Fact]
    public void CanteenNameGivesItsPinyinInitials()
    {
        Assert.Equal("st", Site.Admin().Act("dstszget1", "hz", "食堂"));
    }

    [Fact]
    public void StockInIsListedWithItsValueAndTheTotal()
    {
        Site admin = Site.Admin();
        string goods = Goods(admin, "g502");
        // The quotes check that the note is HTML-escaped in the list.
        Assert.Equal("成功入库", StockIn(admin, goods, "10", "0", "2027A01A31", "\"加急\"单"));
        string list = admin.Get("ekcck.aspx?fvcode=g502");
        Assert.Contains("<td >g502</td>", list);
        Assert.Contains("<td >&quot;加急&quot;单</td>", list);
        // 10 × 3.50 gives the value 35.00; the date sent as 2027A01A31 shows as 2027-01-31.
        Assert.Contains("<td align=\"right\" >10</td>\r\n<td align=\"right\" >￥3.50</td>\r\n<td align=\"right\" >￥35.00</td>\r\n<td >2027-01-31</td>", list);
        Assert.Contains("共1 条记录&nbsp;&nbsp;&nbsp;&nbsp;总价值：￥35.00元", list);
    }

    [Fact]
    public void StraightOutStockInWritesAnOutRowAndNoStock()
    {
        Site admin = Site.Admin();
        string goods = Goods(admin, "g503");
        string canteen = Canteen(admin, "直出食堂");
        Assert.Equal("成功入库(直入直出)", StockIn(admin, goods, "5", canteen));
        // Straight out leaves no stock row, only the out row below.
        Assert.Equal("", Site.Sql("select id from ta07kclb where fihpid=" + goods));
        Assert.Equal(canteen + "|4|5", Site.Sql("select fizrst, ficklx, ficksl from ta08cklb where fihpid=" + goods));
    }

    [Fact]
    public void StockInIsDeletedWithItsStock()
    {
        Site admin = Site.Admin();
        string goods = Goods(admin, "g504");
        StockIn(admin, goods, "5", "0");
        // id7 is the stock row and id6 the in row; both go.
        Assert.Equal("成功删除入库货品!", admin.Act("erkczdele", "id7", Site.Sql("select id from ta07kclb where fihpid=" + goods),
            "id6", Site.Sql("select id from ta06rklb where fihpid=" + goods)));
        Assert.Equal("", Site.Sql("select id from ta06rklb where fihpid=" + goods + " union select id from ta07kclb where fihpid=" + goods));
    }

    [Fact]
    public void StockOutKeepsTheRestRefusesAChangedCountAndTakesTheLast()
    {
        Site admin = Site.Admin();
        admin.AddUser("op505", "1");
        Site op = Site.As("op505", "op505op505");
        string goods = Goods(admin, "g505");
        string canteen = Canteen(admin, "出库食堂");
        StockIn(op, goods, "10", "0");
        string[] row = Site.Sql("select id, fihpid, fvrkbm from ta07kclb where fihpid=" + goods).Split('|');
        Assert.Contains("addUser('出库','" + row[0] + "')", op.Get("ekcck.aspx?fvcode=g505"));
        // 10 − 4 leaves 6 in the row.
        Assert.Equal("成功出库!", StockOut(op, row, "2", "10", "4", "6"));
        Assert.Equal("6", Site.Sql("select fikcsl from ta07kclb where id=" + row[0]));
        // The page's count of 10 no longer matches the 6 in stock, so nothing is taken.
        Assert.Equal("库存有变化，请刷新页面再出库！", StockOut(op, row, canteen, "10", "6", "0"));
        // Taking all 6 removes the stock row itself.
        Assert.Equal("成功出库!", StockOut(op, row, canteen, "6", "6", "0"));
        Assert.Equal("", Site.Sql("select id from ta07kclb where id=" + row[0]));
        // One out row per take, in order: 4 to fizrst 2, then 6 to the canteen.
        Assert.Equal("2|2|4\n" + canteen + "|3|6", Site.Sql("select fizrst, ficklx, ficksl from ta08cklb where fihpid=" + goods + " order by id"));
    }

    [Fact]
    public void StockOutsOfTheSameRowAtOnceTakeFromItOnce()
    {
        Site admin = Site.Admin();
        string goods = Goods(admin, "g511");
        StockIn(admin, goods, "5", "0");
        string[] row = Site.Sql("select id, fihpid, fvrkbm from ta07kclb where fihpid=" + goods).Split('|');
        Site[] users = { admin, Site.Admin(), Site.Admin(), Site.Admin() };
        string path = StockOutPath(row, "1", "5", "2", "3");
        // All four requests start before any answer is read, so they run at once; each claims a
        // count of 5.
        string[] answers = users.Select(u => u.Client.GetStringAsync(path)).ToArray().Select(t => t.Result).ToArray();
        Assert.Single(answers, "成功出库!");
        // 5 − 2 taken once gives 3.
        Assert.Equal("3", Site.Sql("select fikcsl from ta07kclb where id=" + row[0]));
        Assert.Equal("2", Site.Sql("select ficksl from ta08cklb where fihpid=" + goods));
    }

    [Fact]
    public void ReturnGoesIntoItsStockRowOrANewOne()
    {
        Site admin = Site.Admin();
        string goods = Goods(admin, "g506");
        StockIn(admin, goods, "10", "0");
        string[] row = Site.Sql("select id, fihpid, fvrkbm from ta07kclb where fihpid=" + goods).Split('|');
        // Takes 4 of 10, leaving 6 in the row.
        StockOut(admin, row, "1", "10", "4", "6");
        Assert.Equal("成功回库!", ReturnOut(admin, goods, row[2]));
        // The return goes back into the same row (6 + 4 = 10) and its out row is gone.
        Assert.Equal(row[0] + "|10", Site.Sql("select id, fikcsl from ta07kclb where fihpid=" + goods));
        Assert.Equal("", Site.Sql("select id from ta08cklb where fihpid=" + goods));

        // Taking all 10 removes the stock row, so the next return has to make a new one.
        StockOut(admin, row, "1", "10", "10", "0");
        Assert.Equal("成功回库!", ReturnOut(admin, goods, row[2]));
        // The new row keeps the in code and price and holds the 4 returned.
        Assert.Equal(row[2] + "|4|3.50", Site.Sql("select fvrkbm, fikcsl, fdkcjz from ta07kclb where fihpid=" + goods));
    }

    [Fact]
    public void ListFiltersByCodeAndByDate()
    {
        Site admin = Site.Admin();
        StockIn(admin, Goods(admin, "g507"), "1", "0", "2027A01A31");
        StockIn(admin, Goods(admin, "g508"), "1", "0", "2028A06A30");
        string byCode = admin.Get("ekcck.aspx?fvcode=g507");
        Assert.Contains("<td >g507</td>", byCode);
        Assert.DoesNotContain("<td >g508</td>", byCode);
        // Keeps rows expiring by the given date: 2027-01-31 is in, 2028-06-30 is out.
        string byExpiry = admin.Get("ekcck.aspx?ftyxrq=2027A12A31");
        Assert.Contains("<td >g507</td>", byExpiry);
        Assert.DoesNotContain("<td >g508</td>", byExpiry);
        string today = System.DateTime.Now.ToString("yyyyAMMAdd");
        // fvrkbm1 and fvrkbm2 bound the stock-in date; today takes in the rows just made.
        Assert.Contains("<td >g508</td>", admin.Get("ekcck.aspx?fvrkbm1=" + today + "&fvrkbm2=" + today));
        Assert.DoesNotContain("<td >g508</td>", admin.Get("ekcck.aspx?fvrkbm2=2019A01A01"));
    }

    [Fact]
    public void ExportHoldsTheRowsAndTheTotal()
    {
        Site admin = Site.Admin();
        StockIn(admin, Goods(admin, "g509"), "10", "0");
        StockIn(admin, Goods(admin, "g510"), "1", "0");
        // another user's list between this one's filter and its export changes nothing
        string cells = Site.Cells(admin.Export("ekcck.aspx?fvcode=g509", () => Site.Admin().Get("ekcck.aspx")));
        Assert.Contains("|g509|", cells);
        Assert.DoesNotContain("|g510|", cells);
        // Count, unit price, value, expiry, the user who stocked in, then the note.
        Assert.Contains("|10|￥3.50|￥35.00|2027-01-31|管理员|无|", cells);
        // The total counts only the filtered row: 10 × 3.50.
        Assert.Contains("总金额：￥35.00元", cells);
    }
}
