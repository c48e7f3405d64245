/*
 * Changes the user's phone number in two steps. The getcode window submits to request a
 * verification code, and on success the button is disabled while a 60-second countdown runs. The
 * main CDataWindow is then verified and submitted. Start fills phonenumber in advance with the
 * locally stored usrId. Each reply shows the server's ErrorMessage, and exceptions show their own
 * text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System;

public class changePhoneNum : MonoBehaviour
{
    DataControl[] datacontrols;

    // 验证的Button
    public GameObject getcode;

    public Button getVerifyButton;

    // Use this for initialization
    void Start()
    {
        StartInit();

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }

    private void StartInit()
    {
        StartCoroutine(InitData());
    }

    IEnumerator InitData()
    {
        // 自动显示原来的手机号
        GetComponent<CDataWindow>().SetData("phonenumber", LocalInfoAccess.GetLocalInfo("usrId"));

        yield return new WaitForSeconds(0.1f);
    }

    #region 界面
    //判断手机号是否合法
    private bool IsPhone(string phoneStr)
    {
        //手机号码的正则表达式
        return Regex.IsMatch(phoneStr, @"^0?(13[0-9]|15[012356789]|17[013678]|18[0-9]|14[57])[0-9]{8}$");
    }


    //获取手机验证码
    public void GetVerifyCode()
    {
        try
        {
           // Exceptions from verifying or submitting are caught and dropped without a message.
           if (getcode.GetComponent<CDataWindow>().Verify())
            {
                
                //获取验证码
                getcode.GetComponent<CDataWindow>().Submit(GetVerifyCodeCheck,null);
            }
        }
        catch (Exception ex)
        {

        }
    }

    public void GetVerifyCodeCheck(string jsonstring)
    {
        try
        {
            JObject res = JObject.Parse(jsonstring);
            // A failed request only shows the message; the button stays enabled for another try.
            if (res["ErrorCode"].ToString() != "0000")
            {
                MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }

            if (res["ErrorCode"].ToString() == "0000")
            {
                // Disabling the Button component stops clicks while keeping it visible;
                // SixtySecond turns it back on.
                getVerifyButton.enabled = false;
                StartCoroutine(SixtySecond());


            }
        }
        catch (Exception ex)
        {
            MessageBox.ShowMessage("系统发生异常，异常提示：" + ex.Message, "示例物流——温馨提示");

        }
    }


    //验证码倒数60秒
    IEnumerator SixtySecond()
    {
        // The first label change waits until the end of the current frame.
        yield return new WaitForEndOfFrame();

        // i is decremented before display, so the label shows 59s down to 0s, one second apart,
        // and then reverts after 60 s in all.
        int i = 60;
        while (i > 0)
        {
            i--;
            getVerifyButton.GetComponentInChildren<Text>().text = i.ToString() + "s后再获取";
            yield return new WaitForSeconds(1);
        }

        getVerifyButton.enabled = true;
        getVerifyButton.GetComponentInChildren<Text>().text = "获取验证码";
    }


    #endregion


    // 修改手机号
    public void SubmitChangePhonenumber()
    {
        CDataWindow dw = GetComponent<CDataWindow>();
        if (dw.Verify())
        {
            dw.Submit(SubmitChangePhonenumberCheck,null);
        }
    }
    //修改手机号回调
    public void SubmitChangePhonenumberCheck(string jsonstring)
    {
        try
        {
            JObject res = JObject.Parse(jsonstring);
            // Both branches show ErrorMessage; success neither navigates nor changes any local
            // data.
            if (res["ErrorCode"].ToString() == "0000")
            {
                MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }
            else
            {
                MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");

            }
        }
        catch (Exception ex)
        {
            MessageBox.ShowMessage("系统发生异常，异常提示：" + ex.Message, "示例物流——温馨提示");

        }

    }
}
