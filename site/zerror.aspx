<%@ Page Language="C#" Inherits="Zerror" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>提示</title>
    <script src="js/jquery.min.js"></script>
    <script src="js/layer/layer.js"></script>
    <script src="js/kkfgl.js"></script>
</head>
<body>
    <div><%= ErrorMessage %></div>
</body>
</html>
