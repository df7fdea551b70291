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
        }
    });
}

// the nav menu's 退出登录; the act is TALDARIO_PUBLIC.EncryptStr("logout")
function loginout() {
    $.get("beduajax.aspx?act=C948C5C00BB9E136", function () {
        window.location.href = "index.aspx";
    });
}
