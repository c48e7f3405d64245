/*
 * Handles sign-up. GetKeyCode validates the VerfyDw data window and asks the server for a
 * verification code, and a successful reply starts a 60-second countdown that keeps the code
 * button disabled. RegisterSubmit validates and submits this object's data window. On success the
 * returned phone number is stored as "usrId", and closing the message opens Login. Replies here
 * use lower-case "errorCode" and "errorMessage" keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Newtonsoft.Json.Linq;

public class Register : MonoBehaviour {
    public GameObject VerfyDw;
    public Text timeText;
    public Button verifyBtn;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void GetKeyCode() {
        try
        {
            // Nothing is sent when Verify fails; an exception while verifying or submitting is
            // shown as a network error.
            if (VerfyDw.GetComponent<CDataWindow>().Verify())
            {
                VerfyDw.GetComponent<CDataWindow>().Submit(VerifyResult);
            }
        }
        catch (Exception)
        {
            MessageBox.ShowMessage("请求服务器失败，请检查您的网络设置！", "示例物流——温馨提示");
        }
    }

    private void VerifyResult(string JsonString) {
        try
        {
            JObject json = JObject.Parse(JsonString);
            if (json["errorCode"].ToString() != "0000")
            {
                MessageBox.ShowMessage(json["errorMessage"].ToString(), "示例物流——温馨提示");
            }
            else
            {
                // The countdown starts only on a "0000" reply, so after a refused request the
                // button stays usable.
                StartCoroutine(ResendCountDown());
            }
        }
        catch
        {
            MessageBox.ShowMessage("网络连接不可用，请检查网络设置。", "示例物流——温馨提示");
        }
    }
    IEnumerator ResendCountDown(){
        yield return new WaitForEndOfFrame();//必须等这一帧完成再开始计时，起因未知
        // 倒计时
        int sec = 60;
        // With sec starting at 60, the label counts from 60s down to 1s, one step per second, and
        // the button is re-enabled after about 60 seconds.
        while (sec > 0){
            // This sets the Button component's enabled flag rather than interactable, and repeats
            // it on every tick.
            verifyBtn.enabled = false;
            timeText.text = "重新获取(" + sec + "s)";
            yield return new WaitForSeconds(1);
            sec--;
        }
        verifyBtn.enabled = true;
        timeText.text = "获取验证码";
    }
    //注册按钮   
    public void RegisterSubmit()
    {
        try
        {
            if (this.GetComponent<CDataWindow>().Verify())
            {
                this.GetComponent<CDataWindow>().Submit(RegisterSubmitResult);
            }
        }
        catch (Exception)
        {
            MessageBox.ShowMessage("请求服务器失败，请检查您的网络设置！", "示例物流——温馨提示");
            return;
        }
    }
    private void RegisterSubmitResult(string JsonString)
    {
        JObject json = JObject.Parse(JsonString);
        if(json["errorCode"].ToString() == "0000")
        {
            // The phone number from the reply is kept in local info as "usrId" before moving to
            // Login.
            LocalInfoAccess.SetLocalInfo("usrId", json["phoneNumber"].ToString());
            MessageBox.SureCloseCallBack += () =>
            {
                BackButtonScript.LoadPage("Login");
                BackButtonScript.PopPage();
            };

            MessageBox.ShowMessage("注册成功，请返回登录！", "示例物流——温馨提示");
        }
        else
        {
            MessageBox.ShowMessage(json["errorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }

   
}
