<%@ Page Language="C#" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="System.Drawing.Imaging" %>
<script runat="server">
    // 验证码: a random code into Session["qkfglverify"], drawn as a PNG image
    protected void Page_Load(object sender, EventArgs e)
    {
        Random rnd = new Random();
        string code = rnd.Next(1000, 10000).ToString();
        Session["qkfglverify"] = code;
        using (Bitmap bmp = new Bitmap(64, 26))
        using (Graphics g = Graphics.FromImage(bmp))
        using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            g.Clear(Color.White);
            for (int i = 0; i < 5; i++)
            {
                g.DrawLine(Pens.Silver, rnd.Next(64), rnd.Next(26), rnd.Next(64), rnd.Next(26));
            }
            g.DrawString(code, font, Brushes.DarkBlue, 4, 2);
            bmp.Save(ms, ImageFormat.Png);
            Response.ContentType = "image/png";
            Response.BinaryWrite(ms.ToArray());
        }
    }
</script>
