/*
 * Builds the account scenes in code. Each method marked Builds makes a canvas and puts a panel
 * under it, then adds that page's script. It hands the script the controls it needs, either as
 * fields assigned here or as button actions bound to its methods. Window attaches a pair of names
 * to a panel. Where a page has a sub-panel (VerifyDw, VerfyDw, getcode), the phone field sits
 * inside the sub-panel under its own Window pair, while the code field and its button stay on the
 * outer panel. Code and CodeButton make the verification field and its button the same on every
 * page.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Layout;

/// <summary>The account pages: quick login, set a password, register, forgotten password, edit the account, my account.</summary>
public static class AccountLayouts
{
    /// <summary>
    /// The verification field is always named verifycode and carries a required rule with its
    /// prompt text; callers that need the InputField take it from the returned control.
    /// </summary>
    static InputField Code(GameObject parent)
    {
        return Field(parent, "verifycode", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入验证码")).GetComponent<InputField>();
    }

    static Button CodeButton(GameObject parent, UnityAction onClick)
    {
        // The button's label is a Text below it: Register and ForgetPassword take that Text after
        // this call, as timeText and GetVerify, to change the label themselves.
        return Button(parent, "VerifyButton", onClick, "获取验证码");
    }

    [Builds("LoginQuick")]
    static void LoginQuick()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var quick = panel.AddComponent<LoginQuick>();
        Window(panel, "LoginQuickScene", "Login");
        quick.VerifyDw = Node(panel, "VerifyDw");
        // A second Window pair on the sub-panel, so the phone field inside VerifyDw belongs to
        // GetVerifyCode while the panel's own pair, Login, covers the code field.
        Window(quick.VerifyDw, "LoginQuickScene", "GetVerifyCode");
        Phone(quick.VerifyDw, "phonenumber");
        // The code button goes on the panel, not into VerifyDw, and LoginQuick keeps it in its
        // button field.
        quick.button = CodeButton(panel, quick.GetVerifyCode);
        Code(panel);
        Button(panel, "LoginButton", quick.Login, "登录");
        Button(panel, "PasswordLoginButton", quick.ToLogin, "账号密码登录");
        Button(panel, "RegisterButton", quick.OnClickRegiste, "注册");
    }

    [Builds("Upgrade")]
    static void Upgrade()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var upgrade = panel.AddComponent<Upgrade>();
        Window(panel, "UpgradeScene", "SetPSD");
        // usrid is only shown, not edited: the password is the one field the page takes.
        Show(panel, "usrid");
        Secret(panel, "psd", "请设置密码");
        Button(panel, "SubmitButton", upgrade.SetPSD, "确定");
        Button(panel, "BackButton", upgrade.Back, "返回");
    }

    [Builds("Register")]
    static void Register()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var register = panel.AddComponent<Register>();
        Window(panel, "RegisterScene", "Register");
        register.VerfyDw = Node(panel, "VerfyDw");
        Window(register.VerfyDw, "RegisterScene", "GetKeyCode");
        Phone(register.VerfyDw, "phonenumber");
        register.verifyBtn = CodeButton(panel, register.GetKeyCode);
        // Must follow CodeButton, which creates the Text this reads.
        register.timeText = register.verifyBtn.GetComponentInChildren<Text>();
        Code(panel);
        Secret(panel, "password", "请输入密码");
        Button(panel, "RegisterButton", register.RegisterSubmit, "注册");
        Button(panel, "BackButton", register.Back, "返回");
    }

    [Builds("ForgetPassword")]
    static void ForgetPassword()
    {
        GameObject canvas = Canvas();
        // A MessageBox on the canvas, updated before the page's own: the back key reaches an open
        // notice before ForgetPassword leaves the page with it.
        canvas.AddComponent<MessageBox>();
        GameObject panel = Node(canvas, "Panel");
        var forget = panel.AddComponent<ForgetPassword>();
        Window(panel, "ForgetPasswordScene", "SetNewPassword");
        // Unlike the other pages there is no sub-panel: the phone field lies on the panel, and the
        // script gets its InputField directly, as it does the code field and the password.
        forget.phoneNum = Phone(panel, "phoneNumber").GetComponent<InputField>();
        forget.verifyBtn = CodeButton(panel, forget.GetKeyCode);
        forget.GetVerify = forget.verifyBtn.GetComponentInChildren<Text>();
        forget.verift = Code(panel);
        forget.pickPassword = Secret(panel, "password", "请输入新密码");
        Button(panel, "SubmitButton", forget.SetNewPassword, "重设密码");
        Button(panel, "BackButton", forget.BacktoHome, "返回");
    }

    /// <summary>Editing the account: the change-password panel and the change-phone panel, side by side.</summary>
    [Builds("COInfoEdit")]
    static void COInfoEdit()
    {
        GameObject canvas = Canvas();
        GameObject password = Node(canvas, "ChangePassword");
        var change = password.AddComponent<changePassword>();
        Window(password, "COInfoEditScene", "SubmitChangePassword");
        // The back button hangs on the canvas, outside both panels, yet its action is the password
        // panel's Back.
        Button(canvas, "BackButton", change.Back, "返回");
        Secret(password, "oldpassword", "请输入原密码");
        Secret(password, "newpassword", "请输入新密码");
        Secret(password, "confirmnewpassword", "请再次输入新密码");
        Button(password, "SubmitPasswordButton", change.SubmitChangePassword, "修改密码");

        // A second panel on the same canvas with its own script and Window pair, so each panel's
        // fields go with its own submit button.
        GameObject phone = Node(canvas, "ChangePhoneNum");
        var changePhone = phone.AddComponent<changePhoneNum>();
        Window(phone, "COInfoEditScene", "ChangePhoneNum");
        Show(phone, "phonenumber");
        changePhone.getcode = Node(phone, "getcode");
        Window(changePhone.getcode, "COInfoEditScene", "GetVerifyCode");
        Phone(changePhone.getcode, "newphonenumber");
        // As on the quick-login page, the new-phone field lies inside getcode while the code
        // button and field stay on the phone panel.
        changePhone.getVerifyButton = CodeButton(phone, changePhone.GetVerifyCode);
        Code(phone);
        Button(phone, "SubmitPhoneButton", changePhone.SubmitChangePhonenumber, "修改手机号");
    }

    [Builds("Mine")]
    static void Mine()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var menu = panel.AddComponent<CarOwnerMainSceneMenu>();
        Picture(panel, "icon", "iconImage", false, false);
        Show(panel, "realName");
        Show(panel, "phoneNumber");
        Button(panel, "EditButton", menu.OpenEditorUserInfoBin, "账户设置");
        Button(panel, "LogOutButton", menu.LogOut, "退出登录");
        Button(panel, "BackButton", BackButtonScript.Back, "返回");
        // The logout box has TitleText, ContentText and a CancelButton, so when it is shown the
        // player reports it as a question. Its SureButton leads to the login view.
        menu.meesage = Node(panel, "LogOutBox");
        Label(menu.meesage, "TitleText", "示例物流——消息确认");
        Label(menu.meesage, "ContentText", "确定要退出登录吗？");
        Button(menu.meesage, "SureButton", menu.OpenLoginView, "确定");
        // Cancel only hides the box again; no script method runs.
        Button(menu.meesage, "CancelButton", () => menu.meesage.SetActive(false), "取消");
    }
}
