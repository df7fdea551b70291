<%@ Page Language="C#" Inherits="BackupPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= titlestr %> - 系统设置</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
</head>
<body>
    <%= tempnavmenu %>
    <h3>系统设置</h3>
    <div id="JS_div" runat="server"></div>
    <p>历史天数 <select id="fidhsx"><%= HistoryCountOptions %></select>
        提示天数 <select id="fitsts"><%= fitsts %></select>
        每页记录 <select id="fisize"><%= fisize %></select></p>
    <p>系统通知<br /><textarea id="fvtzxx" rows="4" cols="60"><%= HttpUtility.HtmlEncode(ConfigValue) %></textarea><br />
        <input type="button" value="保存通知" onclick="SAVETZ()" /></p>
    <form id="form1" runat="server">
        <p>备份文件<br /><asp:ListBox ID="ListBox1" runat="server" Width="300px" /></p>
        <p>
            <input type="button" value="数据备份(SQL)" onclick="XSENDAJAX('beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszsjbf1") %>')" />
            <input type="button" value="数据库备份(mysqldump)" onclick="XSENDAJAX('beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszsjbf2") %>')" />
            <input type="button" value="下载" onclick="FILEDO('')" />
            <input type="button" value="删除" onclick="FILEDO('<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszdele") %>')" />
            <input type="button" value="邮件发送" onclick="FILEDO('<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszmail") %>')" />
            <asp:Button ID="Button9" runat="server" Text="邮件发送选中备份" OnClick="Button9_Click" />
            <span id="StatusMessage" runat="server"></span>
        </p>
    </form>
    <%= copystr %>
    <script>
        function SAVETZ() {
            $.post("beduajax.aspx?act=<%= WebAct %>", "fvtzxx=" + encodeURIComponent($("#fvtzxx").val()) + "&bigdata2", function (data) {
                layer.msg(data);
            });
        }
        function FILEDO(act) {
            var name = $("#ListBox1").val();
            if (!name) {
                layer.msg("请选择备份文件");
            } else if (act == "") {
                window.location.href = "zdownfile.aspx?FILENAME=" + encodeURIComponent(name) + "&WEBFROM=fxtsz.aspx";
            } else {
                XSENDAJAX("beduajax.aspx?act=" + act + "&FILENAME=" + encodeURIComponent(name));
            }
        }
    </script>
</body>
</html>
