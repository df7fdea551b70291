// 食堂库房管理系统: the calls every view shares. XSENDAJAX ends each generated checkSubmit().
function XSENDAJAX(url) {
    $.get(url, function (data) {
        layer.msg(data);
        if (data.indexOf("成功") > -1) {
            setTimeout(function () {
                if (data.indexOf("登录成功") > -1) {
                    window.location.href = "ekcck.aspx";
                } else {
                    window.location.reload();
                }
            }, 1000);
        } else {
            $("#yzmimg").click();   // a failed try gets a new captcha: a used one is void
        }
    });
}

// the nav menu's 退出登录; act is TALDARIO_PUBLIC.EncryptStr("logout"), which NavMenu hands in
function loginout(act) {
    $.get("beduajax.aspx?act=" + act, function () {
        window.location.href = "index.aspx";
    });
}
