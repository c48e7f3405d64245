/*
 * Shows the driver detail page in one of two modes, read from driverEdit/driverEditType. Mode "2"
 * loads an existing driver from the CarDriverScene service, and any other value prepares a new
 * entry. Save and delete both ask for confirmation through MessageBox, then send either the
 * CDataWindow or the driver id. Both share Callback, which goes back on ErrorCode "0000". Back
 * clears local driverEdit data, wipes every field except driverId, and removes any loaded image.
 * It then reloads the linked DriverListView before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class DriverDetailView : MonoBehaviour
{

    public DriverListView driverListView;
    //数据窗口组件
    private CDataWindow dw;
    public InputField driverIdInput;
    public Image driverImg;
    string driverId = "";
    public InputField editType;
    public Text selectedExpireDate, reasonTxt, AuthStatTxt;
    public Button OpenReason;
    public Text driverIdTxt;

    /// <summary>
    /// Enabled only when an existing driver is edited and the user type is "3".
    /// </summary>
    [SerializeField]    private Button delDriverBin;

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
        string usrType = LocalInfoAccess.GetLocalInfo("user_type");
        string editType = LocalInfoAccess.GetLocalInfo("driverEdit", "driverEditType");
        // In edit mode the id input is locked. In add mode a type-"2" user gets their own usrId
        // filled in and locked, and other users may type an id.
        if ("2".Equals(editType)) {
            // 取得司机信息
            GetDriverInfo();
            // 司机是自己可以删除
            delDriverBin.interactable = ("3".Equals(usrType));
            driverIdInput.interactable = false;
            // The label turns dark grey (50,50,50, fully opaque) whenever the id input is made
            // non-interactive.
            driverIdTxt.color = new Color32(50, 50, 50, 255);
        } else {
            delDriverBin.interactable = false;
            if ("2".Equals(usrType)){
                driverIdInput.text = LocalInfoAccess.GetLocalInfo("usrId");
                driverIdInput.interactable = false;
                driverIdTxt.color = new Color32(50, 50, 50, 255);
            } else {
                driverIdInput.interactable = true;
            }
        }
        // The local editType shadows the field, so this writes the mode into the InputField, which
        // SaveSubmit later compares with "1".
        this.editType.text = editType;
    }

    public void ShowReason()
    {
        if (AuthStatTxt.text == "审核NG")
        {
            OpenReason.gameObject.SetActive(true);
            // The listener reads reasonTxt when clicked, so it shows whatever text the reply
            // placed there.
            OpenReason.onClick.AddListener(() =>
                                           {
                                               MessageBox.ShowMessage(reasonTxt.text, "示例物流——温馨提示");
                                           });
        }
        if (AuthStatTxt.text != "审核NG")
        {
            OpenReason.gameObject.SetActive(false);
        }
    }

    //获取司机信息
    private void GetDriverInfo()
    {
        var wait = new WaitWhile(() => gameObject.activeSelf);
        driverId = LocalInfoAccess.GetLocalInfo("driverEdit", "driverId");
        //取得司机信息
        WWWForm wf = new WWWForm();
        wf.AddField("driverId", driverId);
        CWebServiceClient.Request("CarDriverScene", "RequestDriver", wf, GetDriverInfoCallBack);
    }
    private void GetDriverInfoCallBack( string JSONString) {
        var result = JObject.Parse(JSONString);
        switch (result["ErrorCode"].ToString())
        {
            case "0000":
                gameObject.GetComponent<CDataWindow>().ShowData(JSONString);
                gameObject.GetComponent<CDataWindow>().SetData("year", result["year"].ToString());
                gameObject.GetComponent<CDataWindow>().SetData("month", result["month"].ToString());
                gameObject.GetComponent<CDataWindow>().SetData("Day", result["Day"].ToString());
                ShowReason();
                break;

            default:
                MessageBox.SureCloseCallBack += () =>
                {
                    Back();
                };
                // The message includes the service's ErrorCode and Message. Closing it runs Back
                // through the handler added just above.
                MessageBox.ShowMessage("获取司机信息失败！\n请在一览页面重新选择。\n\n【详细原因】\n错误代码：" + result["ErrorCode"].ToString() + "\n" + result["Message"].ToString(), "示例物流——温馨提示");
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
        wf.AddField("driverId", driverIdInput.text);
        // Delete and save share Callback, so a successful delete also runs Back and reloads the
        // list.
        CWebServiceClient.Request("CarDriverScene", "DeleteDriver", wf, Callback);
    }
    #endregion

    //保存按钮
    public void SaveDriver()
    {
        MessageBox.SureCloseCallBack += () =>
        {
            SaveSubmit();
        };
        MessageBox.ShowQuestion("您确定要保存该司机的信息吗？");
    }

    //保存
    public void SaveSubmit()
    {
        ImageCallBcak icb = driverImg.GetComponentInChildren<ImageCallBcak>();
        // The photo check comes before Verify, so in add mode a missing photo is reported before
        // any field error.
        if ("1".Equals(editType.text))
        {
            if (icb == null || !icb.isImageLoaded)
            {
                MessageBox.ShowMessage("请上传驾驶证照片！", "示例物流——温馨提示");
                return;
            }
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
        dw.Submit(Callback);

    }

    private void Callback( string JSONString)
    {
        var data = JObject.Parse(JSONString);
        switch (data["ErrorCode"].ToString())
        {
            case "0000":
                Back();
                break;

            default:
                MessageBox.ShowMessage("提交司机信息失败！\n\n【详细原因】\n错误代码：" + data["ErrorCode"].ToString() + "\n" + data["Message"].ToString(), "示例物流——温馨提示");
                break;
        }
    }

    #region 返回
    //返回
    public void Back()
    {
        //删除本地信息
        LocalInfoAccess.DeleteLocalAllFuncInfo("driverEdit");

        //保证页面再跳转返回的时候不会存有原有的值
        var fields = GetComponentsInChildren<DataControl>();

        foreach (var field in fields)
        {
            // Image fields are cleared by destroying their RawImage child and every Text under the
            // field. Other fields are set to null.
            if (field.dataType == DataTypeId.Image)
            {
                // 删除图片
                if (field.GetComponentInChildren<RawImage>() != null)
                {
                    Destroy(field.GetComponentInChildren<RawImage>().gameObject);
                    var texts = field.GetComponentsInChildren<Text>();
                    foreach (var text in texts)
                    {
                        Destroy(text.gameObject);
                    }
                }
            }
            else
            {
                // Only the driverId field is skipped, so it keeps its value.
                if (field.dataField == "driverId")
                {
                    continue;
                }
                field.SetData(null);
            }
        }
        // The list is retrieved again with the pltNum "0" filter before going back, so it shows
        // the result of the save or delete.
        driverListView.BStartList();

        BackButtonScript.Back();
    }
    #endregion
}
