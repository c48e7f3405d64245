/*
 * Changes the password. After CDataWindow verification, it requires the new password and its
 * confirmation to match, then posts the old and new passwords to SubmitChangePassword on the
 * window's submitService. On ErrorCode "0000" it shows the server message. Once that message
 * closes, the stored password is deleted and the page stack is adjusted.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class changePassword : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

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

    //提交修改密码
    public void SubmitChangePassword()
    {
        if (GetComponent<CDataWindow>().Verify())
        {
          

            string oldpassword = GetComponent<CDataWindow>().GetData("oldpassword").ToString();
            string newpassword = GetComponent<CDataWindow>().GetData("newpassword").ToString();
            string confirmnewpassword = GetComponent<CDataWindow>().GetData("confirmnewpassword").ToString();


            // The confirmation is checked only on the client; only oldpassword and newpassword are
            // posted.
            if (newpassword != confirmnewpassword)
            {
                MessageBox.ShowMessage("两次输入的密码不一致，请重新输入!", "示例物流——温馨提示");
                return;
            }
            WWWForm form = new WWWForm();
            form.AddField("oldpassword", oldpassword);
            form.AddField("newpassword", newpassword);
            CWebServiceClient.Request(GetComponent<CDataWindow>().submitService, "SubmitChangePassword", form, SubmitChangePasswordCheck);
        }
    }

    //修改密码成功后
    public void OpenLoginView()
    {
        // The saved password is removed first; then a page is popped, COInfoEdit is loaded and one
        // more page is popped, in that order.
        LocalInfoAccess.DeleteLocalInfo("password");
        BackButtonScript.PopPage();
        BackButtonScript.LoadPage("COInfoEdit");
        BackButtonScript.PopPage();
    }


    public void SubmitChangePasswordCheck(string result)
    {
        try
        {
            JObject res = JObject.Parse(result);
            if (res["ErrorCode"].ToString() == "0000")
            {
                // The handler is attached before the message opens, so closing it runs
                // OpenLoginView.
                MessageBox.SureCloseCallBack += delegate
                {
                    OpenLoginView();
                };

                MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");

            }
            else
            {
                MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }
        }
        catch (Exception ex)
        {
            // Parse errors or absent keys end up here and show the exception text.
            MessageBox.ShowMessage("系统发生异常，异常提示：" + ex.Message, "示例物流——温馨提示");

        }

    }    
}
