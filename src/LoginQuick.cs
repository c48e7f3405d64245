/*
 * Runs the code-based quick login. The VerifyDw child window requests a code, a successful reply
 * runs a 61-step countdown on button, and the page's own window then submits the login. The moment
 * a code was requested is saved under the LoginQuick category, and Update turns it each frame into
 * the time elapsed since then. On success, the typed phone number and the reply's token are
 * stored, and IsDriver decides between Upgrade and Main1.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoginQuick : MonoBehaviour {
    DataControl[] datacontrols;

    public Button button;

    public GameObject VerifyDw;

    DateTime startTime;

    TimeSpan timespan;

    // Use this for initialization
    void Start () {
        StartInit();	
	}
	
	// Update is called once per frame
	void Update () {
        DateTime time = DateTime.Now;
         // The stored time wins over the field, so the elapsed span carries over when the page is
         // reopened. Without a stored time, startTime keeps its default value until GetVerifyCode
         // runs.
         if (LocalInfoAccess.GetLocalInfo("LoginQuick", "startTime") != null && LocalInfoAccess.GetLocalInfo("LoginQuick", "startTime").Length > 0)
         {
             startTime = DateTime.Parse(LocalInfoAccess.GetLocalInfo("LoginQuick", "startTime"));
             timespan = time - startTime;         
         }
         else {          
            timespan = time - startTime;
         }
	}

    public void GetVerifyCode()
    {
        startTime = DateTime.Now;
         // Saved with DateTime.ToString and read back with DateTime.Parse, both in the current
         // culture. The time is recorded before Verify runs, so a failed check still restarts it.
         LocalInfoAccess.SetLocalInfo("LoginQuick", "startTime", startTime.ToString());
        // The catch covers only exceptions thrown while checking and sending; the reply is handled
        // in GetVerifyCodeCheck.
        try
        {
            CDataWindow cd = VerifyDw.GetComponent<CDataWindow>(); 
            if (cd.Verify())
            {
                cd.Submit(GetVerifyCodeCheck, null);
              
            }
        }
        catch (Exception)
        {
            MessageBox.ShowMessage("请求服务器失败，请检查您的网络设置！", "示例物流——温馨提示");
        }
    }

    public void GetVerifyCodeCheck(string jsonstring)
    {
        // Unlike LoginCheck, this has no try block, so an unparsable reply or a missing ErrorCode
        // throws here.
        JObject jResult = JObject.Parse(jsonstring);
        if (jResult["ErrorCode"].ToString() != "0000")
        {
            MessageBox.ShowMessage(jResult["ErrorMessage"].ToString(), "示例物流——温馨提示");
            button.enabled = true;
        }
        else
        {
            StartCoroutine(SixtySecond());
        }
    }

    private IEnumerator SixtySecond()
    {       
        yield return new WaitForEndOfFrame();        
        int i = 60;
        // Runs for i = 60 down to 0, which is 61 steps. At 0 the button is re-enabled and the
        // label reset in the same step, then one more second passes before the coroutine ends.
        while (i > -1)
        {            
            button.enabled = false;
            button.GetComponentInChildren<Text>().text = "重新获取(" + i.ToString() + ")";

            if (i == 0)
            {
                button.enabled = true;
                button.GetComponentInChildren<Text>().text = "获取验证码";
            }
            yield return new WaitForSeconds(1f);
            i--;
        }       
    }

    private void StartInit()
    {
        StartCoroutine(InitData());
    }

    private IEnumerator InitData()
    {        
        // Either key is enough to copy the stored usrId into the phonenumber field.
        if (LocalInfoAccess.HasKey("usrId") || LocalInfoAccess.HasKey("password"))
        {
            GetComponent<CDataWindow>().SetData("phonenumber", LocalInfoAccess.GetLocalInfo("usrId"));
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// 登陆界面跳转
    /// </summary>
    public void ToLogin()
    {
        BackButtonScript.LoadPage("Login");
    }

    /// <summary>
    /// 主界面跳转
    /// </summary>
    public void ToMain()
    {
        BackButtonScript.LoadPage("Main");
    }

    public void ToRegister()
    {
        BackButtonScript.LoadPage("Register");
    }

    /// <summary>
    /// 登陆按钮
    /// </summary>
    public void Login()
    {
        CDataWindow cd = GetComponent<CDataWindow>();
        if (cd.Verify())
        {
            cd.Submit(LoginCheck, null);
        }
    }

    private void LoginCheck(string jsonstring)
    {
        try
        {
            JObject jResult = JObject.Parse(jsonstring);
            if (jResult["ErrorCode"].ToString() == "0000")
            {
                LocalInfoAccess.SetLocalInfo("usrId", GetComponent<CDataWindow>().GetData("phonenumber").ToString());
                // Needs a token in the reply. A missing one throws into the empty catch after
                // usrId has already been stored, so nothing is shown.
                LocalInfoAccess.SetLocalInfo("token", jResult["token"].ToString());
                //是否是个体司机登陆
                if (jResult["IsDriver"] != null)
                {
                    // IsDriver "0" goes to Upgrade, and "1" stores UserType "1" and goes to Main1.
                    // Any other value, or no IsDriver at all, falls through to the UsrType check.
                    if (jResult["IsDriver"].ToString() == "0")  //不是个体司机
                    {
                        BackButtonScript.LoadPage("Upgrade");
                        return;
                    }
                    else if (jResult["IsDriver"].ToString() == "1")//是个体司机
                    {
                        LocalInfoAccess.SetLocalInfo("LoginQuick", "UserType", "1"); //司机登陆
                        BackButtonScript.LoadPage("Main1");
                        return;
                    }

                }
                // When IsDriver did not route, a UsrType of "2" only shows a notice and the page
                // stays; other types do nothing.
                if (jResult["UsrType"].ToString() == "2")
                {
                    MessageBox.ShowMessage("个体司机请使用账号密码登录！", "示例物流——温馨提示");
                }
            }
            else
            {
                MessageBox.ShowMessage(jResult["ErrorMessage"].ToString(), "示例物流——温馨提示");
                return;
            }
        }
        catch (System.Exception)
        {

        }
    }

    public void OnClickRegiste()
    {
        BackButtonScript.LoadPage("Register");
    }
}
