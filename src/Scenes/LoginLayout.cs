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
        Field(panel, "phonenumber", DataTypeId.ShortText,
            Rule(CompareOper.required, null, "请输入手机号码"),
            Rule(CompareOper.normalRegex, @"^0?(13[0-9]|15[012356789]|17[013678]|18[0-9]|14[57])[0-9]{8}$", "请输入正确的手机号码"));
        DataControl password = Field(panel, "password", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入密码"));
        password.GetComponent<InputField>().contentType = InputField.ContentType.Password;
        Toggle eye = Toggle(panel, "WatchPassword", "显示密码", true);
        eye.gameObject.AddComponent<WatchPassword>().input = password.GetComponent<InputField>();
        login.checkMark = Choice(panel, "isSavedPassword", DataTypeId.Bool, "记住密码");
        Button(panel, "LoginButton", login.LoginSubmit, "登录");
        Button(panel, "ForgetPasswordButton", login.OnClickForgetPassword, "忘记密码");
        Button(panel, "RegisterButton", login.OnClickRegiste, "注册");
        Button(panel, "LoginQuickButton", login.OnClickLoginQuick, "验证码登录");
    }
}
