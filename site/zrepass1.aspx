<%@ Page Language="C#" Inherits="zrepass1" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= titlestr %> - 重置密码</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
</head>
<body>
    <h2><%= titlestr %> - 重置密码</h2>
    <div id="JS_div" runat="server"></div>
    <% if (!istime) { %>
    <form id="form1" onsubmit="checkSubmit(); return false;">
        <input type="hidden" id="act" value="<%= WebAct %>" />
        <input type="hidden" id="id" value="<%= HttpUtility.HtmlEncode(RecordId) %>" />
        <input type="hidden" id="usertime" value="<%= HttpUtility.HtmlEncode(Request.QueryString["usertime"]) %>" />
        <p>工号 <%= HttpUtility.HtmlEncode(UserAccount) %></p>
        <p>新密码 <input type="password" id="fvyhmm" /></p>
        <p>确认密码 <input type="password" id="fvyhmm1" /></p>
        <p>验证码 <input type="text" id="tyzm" size="6" />
            <img id="yzmimg" src="zyzm.aspx" alt="验证码" onclick="this.src='zyzm.aspx?r=' + new Date().getTime();" style="cursor:pointer;" /></p>
        <p><input type="submit" value="重置密码" /></p>
    </form>
    <% } else { %>
    <p>此重置密码链接无效或已超过十分钟，请重新申请。</p>
    <% } %>
</body>
</html>
