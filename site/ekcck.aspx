<%@ Page Language="C#" Inherits="StockPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= titlestr %> - 库存</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
    <%= TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,id|16|页面错误id！,fihpid|16|页面错误！,fvrkbm|16|页面错误！,ftyxrq|16|页面错误！,fizrst|1|请选择出库去向！,fikcsl|16|页面错误！,ficksl|0|请输入出库数量！,sysl|16|请输入出库数量！,fdkcjz|16|页面错误！,fvbzsm|0|请输入说明！") %>
</head>
<body>
    <%= tempnavmenu %>
    <h3>库存</h3>
    <form id="form1" runat="server">
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>序号</th><th>id</th><th>货品名称</th><th>入库编码</th><th>库存数量</th><th>单价</th><th>金额</th><th>有效期</th><th>入库人</th><th>备注</th><% if (UserType == "1") { %><th>出库</th><% } %></tr>
            <%= flist() %>
        </table>
        <p><asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" /></p>
    </form>
    <div id="outform" style="display:none; padding:10px;">
        <input type="hidden" id="act" value="<%= WebAct %>" />
        <input type="hidden" id="id" value="0" />
        <input type="hidden" id="fvrkbm" />
        <input type="hidden" id="ftyxrq" value="<%= ExpiryDate.Replace("-", "A") %>" />
        <input type="hidden" id="fdkcjz" />
        <p>货品 <select id="fihpid" disabled="disabled"><%= ProductName %></select></p>
        <p>有效期 <span id="ftyxrqshow"><%= ExpiryDate %></span></p>
        <p>库存 <input type="text" id="fikcsl" readonly="readonly" size="6" /></p>
        <p>去向 <select id="fizrst"><%= fizrst %></select></p>
        <p>出库数量 <input type="text" id="ficksl" oninput="$('#sysl').val($('#fikcsl').val() - $(this).val())" />　剩余 <input type="text" id="sysl" readonly="readonly" size="6" /></p>
        <p>说明 <input type="text" id="fvbzsm" value="无" /></p>
        <p><input type="button" value="出库" onclick="checkSubmit()" /></p>
    </div>
    <%= copystr %>
    <script>
        function ZALLRZ() {
            window.location.href = "ekcck.aspx";
            return false;
        }
        function ZJLCX() {
            var q = "";
            $.each(["fvcode", "fvhplb", "fvghsm", "fvscsm", "ftyxrq", "firkid"], function (i, name) {
                q += "&" + name + "=" + encodeURIComponent($("#" + name + "2").val().replace(/-/g, "A"));
            });
            window.location.href = "ekcck.aspx?fvrkbm1=" + $("#fvrkbm1").val().replace(/-/g, "A") + "&fvrkbm2=" + $("#fvrkbm2").val().replace(/-/g, "A") + q;
            return false;
        }
        function addUser(title, id) {
            $.get("beduajax.aspx?act=<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("ekcckget") %>&id=" + id, function (data) {
                var a = data.split("|");
                $("#id").val(id);
                $("#fihpid").val(a[1]);
                $("#ftyxrq").val(a[2]);
                $("#ftyxrqshow").text(a[2].replace(/A/g, "-"));
                $("#fvrkbm").val(a[3]);
                $("#fikcsl").val(a[4]);
                $("#fdkcjz").val(a[5]);
                $("#ficksl").val("");
                $("#sysl").val("");
                layer.open({ type: 1, title: title + "：" + a[0], area: "420px", content: $("#outform") });
            });
        }
    </script>
</body>
</html>
