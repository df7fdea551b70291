<%@ Page Language="C#" Inherits="UserManagePage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= titlestr %> - 用户管理</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
</head>
<body>
    <%= tempnavmenu %>
    <h3>用户管理</h3>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>序号</th><th>id</th><th>工号</th><th>姓名</th><th>类型</th><th>密码</th><th>编辑</th><th>删除</th></tr>
            <%= flist() %>
        </table>
        <p>
            <input type="button" value="添加用户" onclick="addUser('添加用户', 0)" />
            <asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" />
            <asp:FileUpload ID="FileUpload1" runat="server" />
            <asp:Button ID="Buttonup" runat="server" Text="导入.xls" OnClick="Buttonup_Click" />
            <span id="error" runat="server"></span>
        </p>
    </form>
    <div id="userform" style="display:none; padding:10px;">
        <input type="hidden" id="act" value="<%= WebAct %>" />
        <input type="hidden" id="id" value="0" />
        <p>工号 <input type="text" id="fvyhgh" /></p>
        <p>姓名 <input type="text" id="fvyhxm" /></p>
        <p>类型 <select id="fiyhlx"><option value="1">操作员</option><option value="0">管理员</option></select></p>
        <p>手机 <input type="text" id="fvyhsj" /></p>
        <p>邮箱 <input type="text" id="fvyhyx" /></p>
        <p>说明 <input type="text" id="fvyhsm" /></p>
        <p><label><input type="checkbox" id="fbsfky" /> 可登录</label></p>
        <p><input type="button" value="保存" onclick="checkSubmit()" /></p>
    </div>
    <div id="JS_div" runat="server"></div>
    <%= copystr %>
    <script>
        function ZALLRZ() {
            window.location.href = "dyhgl.aspx";
            return false;
        }
        function ZJLCX() {
            window.location.href = "dyhgl.aspx?fvyhgh=" + encodeURIComponent($("#fvyhgh1").val()) + "&fvyhxm=" + encodeURIComponent($("#fvyhxm1").val());
            return false;
        }
        function addUser(title, id) {
            $("#id").val(id);
            if (id == 0) {
                $("#userform input[type=text]").val("");
                $("#fiyhlx").val("1");
                $("#fbsfky").prop("checked", true);
            } else {
                $.get("beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhglget") %>&id=" + id, function (data) {
                    var a = data.split("|");
                    $("#fvyhgh").val(a[0]);
                    $("#fvyhxm").val(a[1]);
                    $("#fiyhlx").val(a[2]);
                    $("#fvyhsj").val(a[3]);
                    $("#fvyhyx").val(a[4]);
                    $("#fbsfky").prop("checked", a[5] == "1");
                    $("#fvyhsm").val(a[6]);
                });
            }
            layer.open({ type: 1, title: title, area: "420px", content: $("#userform") });
        }
        function FYHGLCSMM(id) {
            XSENDAJAX("beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhglcsmm") %>&id=" + id);
            return false;
        }
        function ZDELESELE(id) {
            layer.confirm("确定删除此用户？", function () {
                XSENDAJAX("beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhgldele") %>&id=" + id);
            });
            return false;
        }
    </script>
</body>
</html>
