/*
 * Backs the add/edit vehicle form. Awake caches the CDataWindow and copies the stored edit type
 * into editType. SetDriverInfo fills the driver name and ID from local info. SaveSubmit first
 * requires all five certificate and car photos to have loaded, then runs the window's VerifyZX
 * check, then submits. CallBack handles replies to both the save and the delete request. On a 0000
 * code it sets CarCount to 1, clears the selected driver and shows MsgBox, and after two seconds
 * it loads CarManage and pops two pages. Back sets CarCount to 0 and also clears the selected
 * driver.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CarDetailAdd : MonoBehaviour {
    CDataWindow dw;
    public DataControl driverNameInput; //driver普通名字
    public DataControl driverIDTxt;  //driver ID
    public DataControl editType; //vhcleinfoAdd 编辑类型
    /// <summary>
    /// SaveSubmit indexes 0 to 4 directly, so at least five entries are needed, in this order:
    /// licence main page, licence second page, car front, middle and back.
    /// </summary>
    public Image[] carImages;  //必须上传的证件照片

	public InputField pltNumInput;
    public GameObject MsgBox;

    // Use this for initialization
    void Awake()
    {
        dw = GetComponent<CDataWindow>();
        // CarListItem.OnPointerClick stores "2" under this key before it opens the car editing
        // page.
        editType.SetData(LocalInfoAccess.GetLocalInfo("vhcleEdit", "vhcleEditType"));
    }
    //界面加载获取司机的选择名字及ID
    public void SetDriverInfo()
    {
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            driverNameInput.SetData(LocalInfoAccess.GetLocalInfo("driverSelectedName"));
        }
        if (LocalInfoAccess.HasKey("driverID"))
        {
            driverIDTxt.SetData(LocalInfoAccess.GetLocalInfo("driverID"));
        }
    }

    //保存编辑信息
    public void SaveSubmit()
    {
        //检查五张图片是否加载或者加载成功

        if (carImages[0].GetComponentInChildren<ImageCallBcak>() == null || !carImages[0].GetComponentInChildren<ImageCallBcak>().isImageLoaded)
        {
            MessageBox.ShowMessage("行驶证主页不可为空！","norvitra——温馨提示");
            return;
        }

        // As with the check above, an image passes only when an ImageCallBcak child exists and
        // reports isImageLoaded; the first failing image ends the save with its own message.
        if (carImages[1].GetComponentInChildren<ImageCallBcak>() == null || !carImages[1].GetComponentInChildren<ImageCallBcak>().isImageLoaded)
        {
            MessageBox.ShowMessage("行驶证副页不可为空！","norvitra——温馨提示");
            return;
        }

        if (carImages[2].GetComponentInChildren<ImageCallBcak>() == null || !carImages[2].GetComponentInChildren<ImageCallBcak>().isImageLoaded)
        {
            MessageBox.ShowMessage("车辆照片(前)不可为空！","norvitra——温馨提示");
            return;
        }

        if (carImages[3].GetComponentInChildren<ImageCallBcak>() == null || !carImages[3].GetComponentInChildren<ImageCallBcak>().isImageLoaded)
        {
            MessageBox.ShowMessage("车辆照片(中)不可为空！","norvitra——温馨提示");
            return;
        }

        if (carImages[4].GetComponentInChildren<ImageCallBcak>() == null || !carImages[4].GetComponentInChildren<ImageCallBcak>().isImageLoaded)
        {
            MessageBox.ShowMessage("车辆照片(后)不可为空！","norvitra——温馨提示");
            return;
        }


        try
        {
            // When VerifyZX returns false, the save stops with no message here; an exception from
            // it is reported and also stops the save.
            if (!dw.VerifyZX()) 
                return;
        }
        catch (System.Exception e)
        {
            MessageBox.ShowMessage("数据验证组件发生错误！异常提示："+e.Message, "norvitra——温馨提示");
            return;
        }
        
        // The same CallBack also receives the reply to DeleteSubmit.
        dw.Submit(CallBack, null);

    }

    void CallBack(string json)
    {
        // Because delete shares this handler, a successful delete also sets CarCount to 1 and goes
        // back to car management.
        Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(json);
        switch (jo["ErrorCode"].ToString())
        {
            case "0000":
                LocalInfoAccess.SetLocalInfo("CarCount", "1");
                if (LocalInfoAccess.HasKey("driverSelectedName"))
                {
                    LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
                }

                MsgBox.SetActive(true);
                StartCoroutine(LoadScene());
                break;
            default:
                // The failure text is read from Message, while other handlers read ErrorMessage.
                MessageBox.ShowMessage("添加车辆信息失败！"+jo["ErrorCode"].ToString()+"\n"+jo["Message"].ToString(), "norvitra——温馨提示");
                break;
        }
    }

    IEnumerator LoadScene()
    {
        // Keeps MsgBox visible for two seconds before the page changes.
        yield return new WaitForSeconds(2);
        BackButtonScript.LoadPage("CarManage");  //跳转至车辆管理界面
        BackButtonScript.PopPage();
        BackButtonScript.PopPage();
    }

    public void OnButtonDeleteBtnClick()
    {
        // The handler is added to a static event each time the button is tapped, and the question
        // is shown after it so that confirming runs DeleteSubmit.
        MessageBox.SureCloseCallBack += delegate
        {
            DeleteSubmit();
        };

        MessageBox.ShowQuestion("您确定要删除该车辆的信息吗？");
    }


    public void DeleteSubmit()
    {
        WWWForm wf = new WWWForm();
        // The vehicle to delete is identified only by the plate text in pltNumInput.
        wf.AddField("pltNum", pltNumInput.text);
        CWebServiceClient.Request("CarVhcleScene", "DeleteVhcle", wf, CallBack);
    }

    public void SelectDriverBtnClick()
    {
        //*跳转至选择司机界面
        BackButtonScript.LoadPage("DriverSelected");
    }

    //返回是初始化已填写数据
    public void Back()
    {
        LocalInfoAccess.SetLocalInfo("CarCount", "0");
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
        }
        BackButtonScript.Back();
    }
}
