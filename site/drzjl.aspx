<%@ Page Language="C#" Inherits="OperationLogPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= titlestr %> - 日志记录</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
</head>
<body>
    <%= tempnavmenu %>
    <h3>日志记录</h3>
    <form id="form1" runat="server">
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>序号</th><th>选择</th><th>事件</th><th>时间</th><th>登录IP</th><th>操作员</th></tr>
            <%= flist() %>
        </table>
        <p>
            <input type="button" value="删除所选记录" onclick="return ZDELESELE()" />
            <asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" />
        </p>
    </form>
    <%= copystr %>
    <script>
        function ZALLRZ() {
            window.location.href = "drzjl.aspx";
            return false;
        }
        function ZJLCX() {
            window.location.href = "drzjl.aspx?fvczsm=" + encodeURIComponent($("#fvczsm").val()) + "&fvdlip=" + encodeURIComponent($("#fvdlip").val())
                + "&firyid=" + $("#firyid").val() + "&fdydsj1=" + $("#fdydsj1").val().replace(/-/g, "A") + "&fdydsj2=" + $("#fdydsj2").val().replace(/-/g, "A");
            return false;
        }
        function ZDELESELE() {
            var ids = [];
            $("input[name=CHE]:checked").each(function () {
                ids.push($(this).next("input[name=ID]").val());
            });
            if (ids.length == 0) {
                layer.msg("请选择要删除的记录");
                return false;
            }
            XSENDAJAX("beduajax.aspx?act=<%= WebAct %>&SELEID=" + ids.join("|"));
            return false;
        }
    </script>
</body>
</html>
