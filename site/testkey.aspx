<%@ Page Language="C#" Inherits="SoftKeyCheckPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>加密锁检测</title>
</head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
