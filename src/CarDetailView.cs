/*
 * Shows one vehicle's details for editing, loaded by the plate number kept in the local
 * "vhcleEdit" info, and lets the user save, delete or leave. Start runs Initialize, which sets the
 * edit type and then requests the vehicle. The reply fills the CDataWindow, splits the licence
 * expiry date into year, month and day fields, and sets the audit status image and text. Delete
 * and save first ask for confirmation by hooking their submit method onto
 * MessageBox.SureCloseCallBack. On success they drop the selected driver and leave the page. Back
 * clears the whole "vhcleEdit" group so the next edit starts fresh.
 */
using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class CarDetailView : MonoBehaviour {

    /// <summary>
    /// Plate number read from local info in GetVhcleInfo and posted to fetch the vehicle; deletion
    /// posts pltNumInput's text instead.
    /// </summary>
    private string pltNum;
    public DataControl driverNameInput;
    public DataControl dirverIdTxt;
    /// <summary>
    /// CDataWindow on the same GameObject; ShowData, GetData, SetData, Verify and Submit all go
    /// through it.
    /// </summary>
    private CDataWindow dw;
    public DataControl editType;
    public InputField pltNumInput;
    public Image[] carImages;
    public GameObject MsgBox;
    public Image aurhStatImage;
    public Text reasonTxt;
    public Text AuthStatTxt;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Copies the chosen driver's name and ID from local info into their controls; each key is
    /// copied only if present, so a missing key leaves that control unchanged.
    /// </summary>
    public void SetDriverInfo()
    {
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            //设置司机名称
            driverNameInput.SetData(LocalInfoAccess.GetLocalInfo("driverSelectedName"));
        }
        if (LocalInfoAccess.HasKey("driverID"))
        {
            //将获得的司机身份证号保存
            dirverIdTxt.SetData(LocalInfoAccess.GetLocalInfo("driverID"));
        }
    }

    void Awake()
    {
        // Awake runs before Start, so dw is set before Initialize or any server callback uses it.
        dw = GetComponent<CDataWindow>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Initialize()
    {
        editType.SetData(LocalInfoAccess.GetLocalInfo("vhcleEdit", "vhcleEditType"));
        // GetVhcleInfo runs a tenth of a second after the edit type is set, not in the same frame.
        yield return new WaitForSeconds(0.1f);
        GetVhcleInfo();
    }

    /// <summary>
    /// Code "0000" fills the window; "0001" and "0002" show the server's Message; any other code
    /// shows the raw reply. Non-JSON input makes Parse throw.
    /// </summary>
    void InitilizeCallBack(string JsonString)
    {
        JObject json = JObject.Parse(JsonString);
        switch (json["ErrorCode"].ToString())
        {
            case "0000":
                dw.ShowData(JsonString);
                break;
            case "0001":
                MessageBox.ShowMessage(json["Message"].ToString(), "示例物流——温馨提示");
                break;
            case "0002":
                MessageBox.ShowMessage(json["Message"].ToString(), "示例物流——温馨提示");
                break;
            default:
                MessageBox.ShowMessage("路线匹配时发生未知异常，服务器返回代码为：" + JsonString, "示例物流——温馨提示");
                break;
        }
    }

    #region 获取车辆信息
    //获取车辆信息

    void GetVhcleInfo()
    {
        new WaitWhile(() => this.gameObject.activeSelf);
        pltNum = LocalInfoAccess.GetLocalInfo("vhcleEdit", "pltNum"); //第一页参数，车牌号
        WWWForm wForm = new WWWForm();
        wForm.AddField("pltNum", pltNum);
        // The server reply is handled by GetVhcleInfoCallBack.
        CWebServiceClient.Request("CarVhcleScene", "RequestVhcle", wForm, GetVhcleInfoCallBack);
    }

    void GetVhcleInfoCallBack(string JSONString)
    {
        JObject json = JObject.Parse(JSONString);

        switch (json["ErrorCode"].ToString())
        {
            case "0000":
                dw.ShowData(JSONString);
                // ShowReason picks the status sprite from AuthStatTxt's current text.
                ShowReason();

                // The unboxing cast needs lcnExpDate to be a DateTime; any other type throws
                // InvalidCastException.
                DateTime expiryDate = (DateTime)dw.GetData("lcnExpDate");
                string day, month;
                // Month and day are zero-padded to two digits: 5 March gives "03" and "05", while
                // 25 December stays "12" and "25"; the year is stored as an unpadded int.
                if (expiryDate.Month.ToString().Length <= 1)
                {
                    month = expiryDate.Month.ToString().PadLeft(2, '0');
                }
                else
                {
                    month = expiryDate.Month.ToString();
                }
                if (expiryDate.Day.ToString().Length <= 1)
                {
                    day = expiryDate.Day.ToString().PadLeft(2, '0');
                }
                else
                {
                    day = expiryDate.Day.ToString();
                }
                dw.SetData("lcnExpDateYear", expiryDate.Year);
                dw.SetData("lcnExpDateMonth", month);
                dw.SetData("lcnExpDateDay", day);

                ShowReason();

                break;
            default:
                {
                    // Confirming the failure message calls Back, which returns to the previous
                    // page and clears the edit info.
                    MessageBox.SureCloseCallBack += () =>
                    {
                        Back();
                    };
                    MessageBox.ShowMessage("获取车辆信息失败！\n请在一览页面重新选择。\n\n【详细原因】\n错误代码：" + json["ErrorCode"].ToString() + "\n" + json["Message"].ToString(), "示例物流——温馨提示");
                }break;
        }

    }
    #endregion

    //审核状态及理由描述
    public void ShowReason()
    {
        // Exact text match: any other text, including empty, gets the pending sprite and the
        // waiting message.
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

    #region 删除车辆
    //删除车辆
    public void DeleteEnter()
    {
        // DeleteSubmit is hooked onto the confirm callback before the question is shown, so
        // deletion runs only after the user confirms.
        MessageBox.SureCloseCallBack += () =>
        {
            DeleteSubmit();
        };
        MessageBox.ShowQuestion("您确定要删除该车辆的信息吗？");
    }

    public void DeleteSubmit()
    {
        WWWForm form = new WWWForm();
        // The plate comes from the on-screen input field, not from the pltNum field read at load.
        form.AddField("pltNum", pltNumInput.text);
        CWebServiceClient.Request("CarVhcleScene", "DeleteVhcle", form, DeleteVhcleCallback);
    }

    void DeleteVhcleCallback(string JSONString)
    {
        JObject json = JObject.Parse(JSONString);
        switch (json["ErrorCode"].ToString())
        {
            case "0000":
                {
                    if (LocalInfoAccess.HasKey("driverSelectedName"))
                    {
                        LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
                    }
                    // After deletion, usrType "2" loads Main1 and "3" loads CarManage, each then
                    // calling PopPage twice; any other value stays on this page.
                    if (json["usrType"].ToString() == "2")
                    {
                        BackButtonScript.LoadPage("Main1");
                        BackButtonScript.PopPage();
                        BackButtonScript.PopPage();
           

                    }
                    else if (json["usrType"].ToString() == "3")
                    {
                        BackButtonScript.LoadPage("CarManage");
                        BackButtonScript.PopPage();
                        BackButtonScript.PopPage();
                    }
                }
                break;
            default:
                MessageBox.ShowMessage(json["Message"].ToString(), "示例物流——温馨提示");
                break;


        }
    }

    #endregion

    #region 新增/修改/重新提交
    //新增 / 修改 / 重新提交
    public void SaveVhcle()
    {
        MessageBox.SureCloseCallBack += () =>
        {
            SaveSubmit();
        };
        MessageBox.ShowQuestion("您确定要保存该车辆的信息吗？");
    }


    public void SaveSubmit()
    {
        try
        {
            // A false result from Verify stops silently here; an exception from it is reported
            // with its message.
            if (!dw.Verify())
            {
                return;
            }
        }
        catch (Exception e)
        {
            MessageBox.ShowMessage("数据验证组件发生错误！异常提示：" + e.Message, "示例物流——温馨提示");
            return;
        }
        // Submit sends the window's data and passes the reply to Callback.
        dw.Submit(Callback, null);


    }

    void Callback(string JSONString)
    {
        JObject json = JObject.Parse(JSONString);
        switch (json["ErrorCode"].ToString())
        {
            case "0000":
                {
                    // Removes the selected driver so a later add or edit starts without one.
                    if (LocalInfoAccess.HasKey("driverSelectedName"))
                    {
                        LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
                    }

      
                    // The message box stays up for two seconds. Then LoadScene calls Back, which
                    // clears the edit info.
                    MsgBox.SetActive(true);
                    StartCoroutine(LoadScene());
                }
                break;
            default:
                MessageBox.ShowMessage(json["Message"].ToString(), "示例物流——温馨提示");

                break;
        }
    }
    IEnumerator LoadScene1()
    {
        yield return new WaitForSeconds(2);
        BackButtonScript.LoadPage("Main1");
        BackButtonScript.PopPage();
        BackButtonScript.PopPage();
    }
    /// <summary>
    /// Waits two seconds so MsgBox stays visible, then leaves through Back.
    /// </summary>
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2);
        Back();
    }
    #endregion


    #region 下拉生成

    public void SelectVhcleType(string value)
    {
    }
    #endregion

    //选择司机
    public void SelectDriver()
    {
        // Opens the driver selection page; SetDriverInfo copies the chosen driver from local info.
        BackButtonScript.LoadPage("DriverSelected");
    }


    //返回
    public void Back()
    {
        //回退页面并清空缓存信息
        LocalInfoAccess.DeleteLocalAllFuncInfo("vhcleEdit");
        // Removes the selected driver as well, so it doesn't carry into the next vehicle.
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
        }
        BackButtonScript.Back();
    }

}
