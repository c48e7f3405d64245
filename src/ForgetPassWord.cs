/*
 * Runs the reset-password page. It prefills the phone field from the stored usrId, checks the
 * number locally, requests a verification code from the window's submitService, and locks the code
 * button for 60 seconds once the server answers "0000". Setting the new password goes through the
 * window's Verify and Submit. A successful reply stores the returned phoneNumber as usrId and
 * sends the user to Login when the message box is closed. Replies are parsed as JSON with
 * errorCode and errorMessage keys, and any parse failure or missing key is reported as a network
 * problem.
 */
using UnityEngine;
using System.Collections;

using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using System;

public class ForgetPassword : MonoBehaviour {

    public InputField phoneNum;
    public InputField verift;
    public InputField pickPassword;
    public Text GetVerify;
    public Button verifyBtn;

	void Update () {
        // The Android back key is read every frame and leads to the previous page, just like
        // BacktoHome.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonScript.Back();
        }
    }

    public void BacktoHome()
    {
        BackButtonScript.Back();
    }
    void Start()
    {
        if (LocalInfoAccess.HasKey("usrId"))
        {
            string userId = LocalInfoAccess.GetLocalInfo("usrId");
            GetComponent<CDataWindow>().SetData("phoneNumber", userId);
        }
    }

    //Get the verify code.
    public void GetKeyCode()
    {
        // Walks every child DataControl. Only the phoneNumber field triggers the request, and the
        // usrType field is set to "2" whenever this walk reaches it.
        DataControl[] controls = GetComponentsInChildren<DataControl>();
        foreach (var c in controls)
        {
            if (c.dataField == "phoneNumber")
            {
                string value = c.GetData().ToString();
                // The return also ends the loop, so a usrType control later in the list is left
                // unchanged.
                if (value == null || value.Length == 0)
                {
                    MessageBox.ShowMessage("手机号不可为空！", "示例物流——温馨提示");
                    return;
                }
                else
                {
                    if (IsPhone(value))
                    {
                        
                        WWWForm form = new WWWForm();
                        // The form carries the phone number and two usrType fields, "2" and "3".
                        form.AddField("phonenumtext", value);
                        form.AddField("usrType", "2");
                        form.AddField("usrType", "3");
                        CWebServiceClient.Request(GetComponent<CDataWindow>().submitService, "GetKeyCode", form, VerifyResult);
                    }
                    else 
                    {
                        MessageBox.ShowMessage("手机号格式不正确!", "示例物流——温馨提示");
                    }
                }
            }
            if (c.dataField == "usrType")
            {
                c.SetData("2");
            }
        }
    }

    //Callback.
    public void VerifyResult(string JsonString)
    {
        try
        {
            JObject jResult = JObject.Parse(JsonString);
            // Only "0000" starts the countdown and only "0001" shows the server's message; any
            // other code is ignored silently.
            switch (jResult["errorCode"].ToString()) {
                case "0000":
                    GetVerifyTime();
                    break;
                case "0001":
                    MessageBox.ShowMessage(jResult["errorMessage"].ToString(), "示例物流——温馨提示");
                    break;
                default:
                    break;
            }
        }
        catch (Exception)
        {
            MessageBox.ShowMessage("网络连接不可用，请检查网络设置。", "示例物流——温馨提示");
        }
    }

    //60s can be get verify code again.
    public void GetVerifyTime()
    {
        StartCoroutine(ResendCountDown());
    }

    private IEnumerator ResendCountDown()
    {
        // Waits for the end of the frame, then counts 60 one-second steps. The label goes from 60s
        // down to 1s and is restored after the loop, so the button stays disabled for about 60
        // seconds.
        yield return new WaitForEndOfFrame();
        int i = 60;
        while (i > 0)
        {
            // Disabling the Button component itself stops it from reacting to clicks until it is
            // re-enabled after the loop.
            verifyBtn.enabled = false;
            GetVerify.text = "重新获取(" + i + "s)";
            yield return new WaitForSeconds(1f);
            i--;
        }
        verifyBtn.enabled = true;
        GetVerify.text = "获取验证码";
    }
    /// <summary>
    /// 重设密码
    /// </summary>
    public void SetNewPassword()
    {
        CDataWindow cd = GetComponent<CDataWindow>();
        if (cd.Verify()) 
        {
            cd.Submit(Result, null);
        }
    }

    /// <summary>
    /// 解析JSOn
    /// </summary>
    /// <param name="jstring"></param>
    public void Result(string jstring)
    {
        try 
        {
            print(jstring); 
            JObject ReturnJObject = JObject.Parse(jstring);
            switch (ReturnJObject["errorCode"].ToString()) 
            {
                case "0000":
                        MessageBox.ShowMessage(ReturnJObject["errorMessage"].ToString(), "示例物流——温馨提示");
                        // Stores the phone number returned by the server, not the typed one, as
                        // usrId, which Start and the login pages read back.
                        LocalInfoAccess.SetLocalInfo("usrId", ReturnJObject["phoneNumber"].ToString());
                        // The handler is added to the static SureCloseCallBack event, so the page
                        // changes only after the user closes the success message.
                        MessageBox.SureCloseCallBack += delegate() {
                            BackButtonScript.LoadPage("Login");};
                        break;
                case "0001":
                        MessageBox.ShowMessage(ReturnJObject["errorMessage"].ToString(), "示例物流——温馨提示");
                        break;
                default:
                        break;
            }
        }
        catch (System.Exception)
        {
            MessageBox.ShowMessage("网络连接不可用，请检查网络设置。", "示例物流——温馨提示");
        }
    }

    //To check is a phone number
    private bool IsPhone(string phoneStr)//传入要验证的手机号码（11位数字）  
    {
        // Accepts an optional leading 0, then a three-digit prefix from the listed ranges, then
        // exactly 8 digits, 11 digits in all. For example, "13812345678" matches, while
        // "12812345678" or a 10-digit number does not.
        System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^0?(13[0-9]|15[012356789]|17[013678]|18[0-9]|14[57])[0-9]{8}$");
        return rg.IsMatch(phoneStr);
    }
}
