<%@ Page Language="C#" %>
<%
    // Test-only page, copied into the test site by run.sh test and never into site/:
    // sets the connection entry to what SetConnstr would read behind its date check, and the captcha code a test asks for.
    DatabaseHelper.WEBSITES[1] = System.Configuration.ConfigurationManager.AppSettings["mnconn"];
    if (Request.QueryString["yzm"] != null)
    {
        Session["qkfglverify"] = Request.QueryString["yzm"];
    }
%>ok
