/*
 * Runs the password login page. At start it prefills the phone number from LocalInfoAccess, and
 * also the saved password when the remember flag is set. Submitting goes through the window's
 * Verify and Submit. LoginCheck then stores the phone number, the remember flag and possibly the
 * password before routing by UsrType. The values written in LoginCheck are exactly the ones
 * InitData reads back on the next visit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class Login : MonoBehaviour {
    public DataControl checkMark;
    // Use this for initialization
    void Start()
    {
        StartInit();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartInit()
    {
        StartCoroutine(InitData());
    }

    private IEnumerator InitData()
    {
        CDataWindow dw = GetComponent<CDataWindow>();
        // Only a non-blank stored usrId triggers prefilling; without one, the remember flag is
        // never read.
        if (LocalInfoAccess.HasKey("usrId") && LocalInfoAccess.GetLocalInfo("usrId").Trim().Length > 0)
        {
            dw.SetData("phonenumber", LocalInfoAccess.GetLocalInfo("usrId").Trim());
            //To see if remember
            if (LocalInfoAccess.HasKey("isSavePassWord"))
            {
                string strSavePassword = LocalInfoAccess.GetLocalInfo("isSavePassWord");
                if (strSavePassword != null && strSavePassword.Length > 0)
                {
                    // LoginCheck writes this flag from a bool's ToString, so it holds "True" or
                    // "False"; any other text throws and ends the coroutine.
                    bool isSavedPassword = bool.Parse(strSavePassword);
                    if (isSavedPassword)
                    {
                        dw.SetData("isSavedPassword", true);
                        dw.SetData("password", LocalInfoAccess.GetLocalInfo("password"));
                    }
                    else
                    {
                        dw.SetData("isSavedPassword", false);
                        // When remembering is off, the field is cleared even if an older password
                        // is still stored.
                        dw.SetData("password", string.Empty);
                    }
                }
            }
        }
        // Only a short pause at the end; nothing follows it.
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// To submit login data
    /// </summary>
    public void LoginSubmit()
    {
        CDataWindow cd = GetComponent<CDataWindow>();
        if (cd.Verify())
        {
            GetComponent<CDataWindow>().Submit(LoginCheck,null);
        }
    }

    /// <summary>
    /// Login callback.
    /// </summary>
    public void LoginCheck(string jsonstring)
    {
        try
        {
            JObject jResult = JObject.Parse(jsonstring);
            // This reply uses PascalCase keys (ErrorCode, UsrType, ErrorMessage), unlike the
            // lowercase errorCode read by the password reset page.
            if (jResult["ErrorCode"].ToString() == "0000")
            {
                LocalInfoAccess.SetLocalInfo("usrId", GetComponent<CDataWindow>().GetData("phonenumber").ToString());
                LocalInfoAccess.SetLocalInfo("isSavePassWord", GetComponent<CDataWindow>().GetData("isSavedPassword").ToString());
                // The password is written only when remembering is on. Turning it off leaves the
                // previously stored password in place, but InitData then clears the field because
                // the flag reads "False".
                if (bool.Parse(GetComponent<CDataWindow>().GetData("isSavedPassword").ToString()))
                {
                    LocalInfoAccess.SetLocalInfo("password", GetComponent<CDataWindow>().GetData("password").ToString()); 
                }
                // Any UsrType other than "1", "2" or "3" still stores the login data but stays on
                // this page.
                switch (jResult["UsrType"].ToString()) 
                {
                    case "1":  //找车人
                        // Not yet a driver: sets a password there and becomes one, as after a quick login.
                        BackButtonScript.LoadPage("Upgrade");
                        break;
                    case "2":  //个人司机
                        // IsDriverAuthed is optional; when it is absent, the stored
                        // is_driver_authed entry keeps whatever it held before.
                        if (jResult["IsDriverAuthed"] != null) {
                            LocalInfoAccess.SetLocalInfo("is_driver_authed", jResult["IsDriverAuthed"].ToString());
                        }
                        BackButtonScript.LoadPage("Main1");
                        break;
                    case "3":  //企业机构
                        BackButtonScript.LoadPage("Main");
                        break;
                }
            }
            else 
            {
                MessageBox.ShowMessage(jResult["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }
        }
        catch (System.Exception) 
        {
            //Request fail, check the network.
            MessageBox.ShowMessage("请求服务器失败，请检查您的网络设置！", "示例物流——温馨提示");
            return;
        }
    }

    /// <summary>
    /// Click Event "ForgetPassword"
    /// </summary>
    public void OnClickForgetPassword()
    {
        BackButtonScript.LoadPage("ForgetPassword");
    }

    public void OnClickRegiste()
    {
        BackButtonScript.LoadPage("Register");
    }

    public void OnClickLoginQuick()
    {
        BackButtonScript.LoadPage("LoginQuick");
    }
}
