/*
 * Builds the Login scene, the first scene the player loads. It holds a panel with the Login
 * script, the phone and password fields and a toggle whose WatchPassword gets the password field.
 * The remember-password choice is kept as checkMark, and buttons lead to the other account pages.
 */
using UnityEngine;
using UnityEngine.UI;
using static Layout;

public static class LoginLayout
{
    [Builds("Login")]
    static void Build()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var login = panel.AddComponent<Login>();
        Window(panel, "LoginScene", "Login");
        Phone(panel, "phonenumber");
        InputField password = Secret(panel, "password", "请输入密码");
        Toggle(panel, "WatchPassword", "隐藏密码", true).gameObject.AddComponent<WatchPassword>().input = password;
        login.checkMark = Choice(panel, "isSavedPassword", DataTypeId.Bool, "记住密码");
        Button(panel, "LoginButton", login.LoginSubmit, "登录");
        Button(panel, "ForgetPasswordButton", login.OnClickForgetPassword, "忘记密码");
        Button(panel, "RegisterButton", login.OnClickRegiste, "注册");
        Button(panel, "LoginQuickButton", login.OnClickLoginQuick, "验证码登录");
    }
}
