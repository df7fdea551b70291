<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= DatabaseHelper.ReadTitle() %></title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
    <%= TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhgh|0|请输入工号或邮箱！,fvyhmm|0|请输入密码！,tyzm|0|请输入验证码！,auto|12|") %>
</head>
<body>
    <h2><%= DatabaseHelper.ReadTitle() %></h2>
    <form id="form1" onsubmit="checkSubmit(); return false;">
        <input type="hidden" id="act" value="<%= TALRIMEX.TALDARIO_PUBLIC.EncryptStr("checklogin") %>" />
        <p>工号 <input type="text" id="fvyhgh" /></p>
        <p>密码 <input type="password" id="fvyhmm" /></p>
        <p>验证码 <input type="text" id="tyzm" size="6" />
            <img id="yzmimg" src="zyzm.aspx" alt="验证码" title="看不清，换一张" onclick="this.src='zyzm.aspx?r=' + new Date().getTime();" style="cursor:pointer;" /></p>
        <p><label><input type="checkbox" id="auto" /> 自动登录</label></p>
        <p><input type="submit" value="登录" /></p>
    </form>
    <%= DatabaseHelper.WriteCopy() %>
</body>
</html>
