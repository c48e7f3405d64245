/*
 * Adds a new driver for the logged-in user. Initialize puts usrId into the driverId field.
 * SaveDriver requires a photo picked locally rather than loaded from the web, verifies the
 * CDataWindow, and submits it. On ErrorCode "0000" the success box shows for three seconds. Back
 * then clears driverEdit, stores DriverCount as "1" and moves to DriverManage.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class DriverDetailsAdd : MonoBehaviour {

    public InputField driverIdInput;
    public Image driverImg;
    //数据窗口组件
    private CDataWindow dw;
    public Text driverIdTxt;
    string driverId = "";
    //提交完成框
    public GameObject MsgBox;

    // Use this for initialization
    void Start () {
        Initialize();
	}

    void Awake()
    {
        dw = GetComponent<CDataWindow>();
    }
    // Update is called once per frame
    void Update () {
	
	}
    /// <summary>
    /// Runs from Start, after Awake has cached dw.
    /// </summary>
    public void Initialize()
    {
        //乘车人默认为登录人，不能修改
        gameObject.GetComponent<CDataWindow>().SetData("driverId", LocalInfoAccess.GetLocalInfo("usrId"));
    }

    /// <summary>
    ///上传司机数据
    /// </summary>
    public void SaveDriver()
    {
        ImageCallBcak icb = driverImg.GetComponentInChildren<ImageCallBcak>();
        // A photo that came from the web counts as missing, so only a newly uploaded image passes.
        if (icb == null || !icb.isImageLoaded || icb.ImageLoadedFromWeb)
        {
            MessageBox.ShowMessage("请上传驾驶证照片！", "示例物流——温馨提示");
            return;
        }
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
        SaveSubmit();
    }
    //上传方法
    public void SaveSubmit()
    {
        dw.Submit(Callback);
    }

    //上传结果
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
    /// <summary>
    /// 保存返回主页
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadScene()
    {
        // The pause keeps MsgBox visible for three seconds before Back leaves the page.
        yield return new WaitForSeconds(3);
        Back();
    }
    /// <summary>
    /// 返回 回到l 驾驶员页面
    /// </summary>
    public void Back()
    {
        //删除本地信息
        LocalInfoAccess.DeleteLocalAllFuncInfo("driverEdit");
        //登录用户的  司机数量  加1
        LocalInfoAccess.SetLocalInfo("DriverCount", "1");
        // DriverCount is set to the fixed string "1" above. Then DriverManage is loaded and
        // PopPage is called twice.
        BackButtonScript.LoadPage("DriverManage");
        BackButtonScript.PopPage();
        BackButtonScript.PopPage();
    }
}
