/*
 * Shows and edits one driver's record. Awake caches the CDataWindow, and Start then asks the
 * CarDriverScene service for one driver. The id comes from driverEdit/driverId, or from
 * Upgrade/LoginTypeId when that is blank, and the reply fills the window and the status image.
 * Saving verifies the window, requires a loaded license photo when editType is "1", submits, and
 * returns after two seconds. Deleting asks first and then opens a page chosen by the reply's
 * usrType. Back clears the driverEdit local data before going back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class DriverData : MonoBehaviour {

    public InputField driverIdInput;
    public Image aurhStatImage, driverImg;
    public Text editType;
    /// <summary>
    /// Set in Awake, which runs before Start, so Initialize and the save methods can use it.
    /// </summary>
    private CDataWindow dw;
    public Text reasonTxt, AuthStatTxt, driverIdTxt;
    string driverId = "";
    public GameObject MsgBox;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void Awake()
    {
        dw = GetComponent<CDataWindow>();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Initialize()
    {
        GetDriverInfo();
    }

    public void ShowReason()
    {
        // The status text is filled by ShowData from the reply, so this must run after it. Any
        // text other than the NG or OK values, including empty, is shown as pending review.
        if (AuthStatTxt.text == "审核NG")
        {
            aurhStatImage.overrideSprite = Resources.Load("UI/status2", typeof(Sprite)) as Sprite;
            reasonTxt.text = "您的资料未通过审核，请重新提交";

        }
        else if (AuthStatTxt.text == "审核OK")
        {
            aurhStatImage.overrideSprite = Resources.Load("UI/status1", typeof(Sprite)) as Sprite;
            reasonTxt.text = "您的资料已通过审核";
        }
        else
        {
            aurhStatImage.overrideSprite = Resources.Load("UI/status", typeof(Sprite)) as Sprite;
            reasonTxt.text = "客服正在审核您的资料，审核通过后方可接单";
        }
    }

    //获取司机信息
    private void GetDriverInfo()
    {
        var wait = new WaitWhile(() => gameObject.activeSelf);
		
		// 取得当前用户编辑人
        driverId = LocalInfoAccess.GetLocalInfo("driverEdit", "driverId");
        // Falls back to the login id when the stored driver id is null, empty or all spaces.
        if (driverId == null || driverId.Trim().Length <= 0) {
            driverId = LocalInfoAccess.GetLocalInfo("Upgrade","LoginTypeId");
        }
		WWWForm wf = new WWWForm();
        wf.AddField("driverId", driverId);
        CWebServiceClient.Request("CarDriverScene", "RequestDriver", wf, GetDriverInfoCallBack);
    }
    private void GetDriverInfoCallBack( string JSONString) {
        var result = JObject.Parse(JSONString);
        switch (result["ErrorCode"].ToString())
        {
            case "0000":
                // ShowData fills the fields from the whole reply, and year, month and Day are then
                // set separately from their own keys.
                gameObject.GetComponent<CDataWindow>().ShowData(JSONString);
                gameObject.GetComponent<CDataWindow>().SetData("year", result["year"].ToString());
                gameObject.GetComponent<CDataWindow>().SetData("month", result["month"].ToString());
                gameObject.GetComponent<CDataWindow>().SetData("Day", result["Day"].ToString());
                ShowReason();
                break;

            default:
                // The handler is subscribed before the message shows, so closing the message runs
                // Back and leaves the page.
                MessageBox.SureCloseCallBack += () =>
                {
                    Back();
                };

                MessageBox.ShowMessage( result["Message"].ToString(), "示例物流——温馨提示");
                break;
        }
    }

    #region 删除司机

    //删除点击
    public void DeleteBin()
    {
        MessageBox.SureCloseCallBack += () =>
        {
            DeleteSubmit();
        };
        MessageBox.ShowQuestion("您确定要删除该司机的信息吗？");
    }

    //删除
    public void DeleteSubmit()
    {
        WWWForm wf = new WWWForm();
        // Deletion sends the id as currently shown in the input field.
        wf.AddField("driverId", driverIdInput.text);
        CWebServiceClient.Request("CarDriverScene", "DeleteDriver", wf, DeleteDriverCallback);
    }
    #endregion

    //保存按钮
    public void SaveDriver()
    {
        try
        {
            if (!dw.Verify())
            {
                return;
            }
        }
        catch (System.Exception e)
        {
            MessageBox.ShowMessage("数据验证组件发生错误！异常提示：" + e.Message, "示例物流——温馨提示");
            return;
        }
        ImageCallBcak icb = driverImg.GetComponentInChildren<ImageCallBcak>();
        // The photo is required only when editType reads "1". Any other value skips the check.
        if ("1".Equals(editType.text))
        {
            if (icb == null || !icb.isImageLoaded)
            {
                MessageBox.ShowMessage("请上传驾驶证照片！", "示例物流——温馨提示");
                return;
            }
        }

        SaveSubmit();
    }

    //保存
    public void SaveSubmit()
    {
        dw.Submit(Callback);
    }


    //结果出力
    private void Callback( string JSONString)
    {
        var data = JObject.Parse(JSONString);
        switch (data["ErrorCode"].ToString())
        {
            case "0000":
                MsgBox.SetActive(true);
                StartCoroutine(LoadScene());
                break;

            default:
                MessageBox.ShowMessage(data["Message"].ToString(), "示例物流——温馨提示");
                break;
        }
    }

    #region 删除结果
    void DeleteDriverCallback( string JSONString)
    {
        var result = JObject.Parse(JSONString);
        switch (result["ErrorCode"].ToString())
        {
            // usrType "2" opens Main1 and "3" opens DriverManage, each followed by two PopPage
            // calls. Any other usrType leaves the page as it is.
            case "0000":
                // fj to bgm to gj
                if (result["usrType"].ToString() == "2")
                {
                    BackButtonScript.LoadPage("Main1");
                    BackButtonScript.PopPage();
                    BackButtonScript.PopPage();
                }
                // fj to js to gj
                else if (result["usrType"].ToString() == "3")
                {
                    BackButtonScript.LoadPage("DriverManage");
                    BackButtonScript.PopPage();
                    BackButtonScript.PopPage();
                }

                break;

            default:
                MessageBox.ShowMessage(result["Message"].ToString(), "示例物流——温馨提示");
                break;
        }
    }
    #endregion

    #region 保存结果
    //结果出力
    IEnumerator LoadScene()
    {
        //暂停2秒钟
        yield return new WaitForSeconds(2);
        // The two-second pause keeps MsgBox visible before Back leaves the page.
        Back();
    }
    #endregion
    //返回
    public void Back()
    {
        // Clearing driverEdit stops the next opening of this page from reading the previous driver
        // id.
        LocalInfoAccess.DeleteLocalAllFuncInfo("driverEdit");
        BackButtonScript.Back();
    }
}
