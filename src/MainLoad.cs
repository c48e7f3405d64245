/*
 * Builds the main page. On start it submits the page's CDataWindow and fills counts, menu
 * visibility, city labels and the auto-order buttons from the reply. It then tracks the city
 * through CarGPS and, when the reply asks for it, through the device location service. The city
 * found on the device is sent to the CarCitySelectedScene service, while the CarMainScene calls
 * change the user's status. Static fields let other code reach this page (_instance), pass in a
 * one-shot flag (loginType) and keep the chosen order filter (filters). Button handlers route to
 * other pages, writing LocalInfoAccess entries first where needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System;

public class MainLoad : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until a main page has started and then points to the latest one.
    /// </summary>
    public static MainLoad _instance;
    public Text ToUnLoad;
    public Text ToTake;
    public Toggle toggle;

    public GameObject redPacketGo;
    public GameObject accountGo;

    private double curLongtitude;
    private double curLatitude;

    public DataControl currentCity;
    public DataControl gpsCity;
    public GameObject toEditMsg;

    /// <summary>
    /// Initialize reads this flag once and always puts it back to 0, so the edit prompt shows only
    /// on the first load after it was set to 1.
    /// </summary>
    public static int loginType;
    public GameObject stopOrder;
    public GameObject startOrder;
    public GameObject addBar;
    public CDataWindow dw;

    public static string filters;

    private void Awake()
    {
        // Set in Awake because Start calls Initialize, which submits through dw right away.
        dw = GetComponent<CDataWindow>();
    }
    // Use this for initialization  
    void Start()
    {
        _instance = this;
        Initialize();
        StartCoroutine(InitilizedGPS());
        // Subscribed here and removed in OnDestroy, so a destroyed page stops receiving city
        // changes from CarGPS.
        CarGPS.OnGPSChanged += ListeningGPS;
    }

    private void OnDestroy()
    {
        CarGPS.OnGPSChanged -= ListeningGPS;
    }

    public void Initialize()
    {
        dw.Submit(InitializeCheck, null);
        //IOS需要填写真实信息
        if (loginType == 1)
        {
            toEditMsg.SetActive(true);
            loginType = 0;
        }
        else
        {
            loginType = 0;
        }
    }

    private IEnumerator InitilizedGPS()
    {
        CarGPS.GetInstance();
        // Checks every frame until CarGPS reports a city string; if none ever arrives, the
        // coroutine keeps waiting.
        yield return new WaitUntil(() => {
            return CarGPS.GetInstance().GetCityGps() != null;
        });
        string cityInfo = CarGPS.GetInstance().GetCityGps();
            if (gpsCity != null && cityInfo != null)
            {
                gpsCity.SetData(cityInfo);
                // Cuts everything through the first '省'. For example, "A省B市" becomes "B市", and a
                // string without it is kept whole; the label is first set to the full text and
                // then overwritten.
                if (cityInfo.Contains("省"))
                {
                    cityInfo = cityInfo.Substring(cityInfo.IndexOf('省') + 1);
                }
                gpsCity.SetData(cityInfo);
            }
    }

    /// <summary>
    /// Same trimming as InitilizedGPS, run whenever CarGPS raises OnGPSChanged. It does not wait,
    /// so a null city leaves the label unchanged.
    /// </summary>
    private void ListeningGPS() {
        CarGPS.GetInstance();
        string cityInfo = CarGPS.GetInstance().GetCityGps();
            if (gpsCity != null && cityInfo != null)
            {
                gpsCity.SetData(cityInfo);
                if (cityInfo.Contains("省"))
                {
                    cityInfo = cityInfo.Substring(cityInfo.IndexOf('省') + 1);
                }
                gpsCity.SetData(cityInfo);
            }
    }

    private void InitializeCheck(string JSONString)
    {
        try
        {

            JObject jResult = JObject.Parse(JSONString);
            // This reply uses lowercase errorCode and usrType but PascalCase UseGps. Any errorCode
            // other than "0000" leaves the page as it was, with no message.
            if (jResult["errorCode"].ToString() == "0000")
            {
                dw.SetData("pltNum", jResult["pltNum"].ToString());
                string userType = jResult["usrType"].ToString();
                // Only types "2" and "4" change the red packet and account entries; "1" and "3"
                // leave them as they are.
                switch (userType)
                {
                    case "1":
                        break;
                    case "2":
                        redPacketGo.SetActive(true);
                        accountGo.SetActive(true);
                        break;
                    case "3":
                        break;
                    case "4":
                        redPacketGo.SetActive(false);
                        accountGo.SetActive(false);
                        break;
                }

                // Each child DataControl is matched by its dataField; fields not listed keep their
                // value.
                DataControl[] dataControls = GetComponentsInChildren<DataControl>();
                foreach (var dv in dataControls)
                {
                    switch (dv.dataField)
                    {
                        case "driverCount":
                            dv.SetData(jResult["driverCount"].ToString());
                            break;
                        case "carCount":
                            dv.SetData(jResult["carCount"].ToString());
                            break;
                        case "toTake":
                            // A count of 0 shows as empty text: toTake "0" gives "" and "5" gives
                            // "5". Text that is not an integer throws and lands in the catch
                            // below.
                            if (int.Parse(jResult["toTake"].ToString()) == 0)
                            {
                                dv.SetData(string.Empty);
                            }
                            else
                            {
                                dv.SetData(jResult["toTake"].ToString());
                            }
                            break;
                        case "toUnload":

                            if (int.Parse(jResult["toUnload"].ToString()) == 0)
                            {
                                dv.SetData(string.Empty);
                            }
                            else
                            {
                                dv.SetData(jResult["toUnload"].ToString());
                            }
                            break;
                    }
                }
                // Device location starts only when UseGps is "0" and the user type is not "3";
                // otherwise currentCity shows the UseGps text itself.
                if (jResult["UseGps"].ToString() == "0" && jResult["usrType"].ToString() != "3")
                {
                    StartCoroutine(StartGPS());
                }
                else
                {
                    if (currentCity != null)
                    {
                        currentCity.SetData(jResult["UseGps"].ToString());
                    }
                }
                //个体司机自动接单功能
                if (jResult["driverListCount"] != null) {
                    // pickStartTm is compared as text against this value's ToString in the current
                    // culture, so the reply must use that exact format for stopOrder to show.
                    DateTime maxDateTime = new DateTime(9999,12,31);
                    // With driverListCount "1" and driverStat "2", a pickStartTm equal to that
                    // maximum date shows stopOrder alone, and any other time shows startOrder and
                    // addBar. Every other case hides all three.
                    if (jResult["driverListCount"].ToString() == "1" && jResult["driverStat"].ToString() == "2")
                    {
                        if (jResult["pickStartTm"].ToString() == maxDateTime.ToString())
                        {
                            stopOrder.SetActive(true);
                            startOrder.SetActive(false);
                            addBar.SetActive(false);
                        }
                        else {
                            stopOrder.SetActive(false);
                            startOrder.SetActive(true);
                            addBar.SetActive(true);
                        }

                    }
                    else {
                        stopOrder.SetActive(false);
                        startOrder.SetActive(false);
                        addBar.SetActive(false);
                    }
                }
                else {
                    stopOrder.SetActive(false);
                    startOrder.SetActive(false);
                    addBar.SetActive(false);
                }
            }
        }
        catch (Exception e)
        {
            // Any missing key or parse failure shows the exception's own message.
            MessageBox.ShowMessage("服务器出现异常，异常提示：" + e.Message, "示例物流——温馨提示");
        }
    }

    private IEnumerator StartGPS()
    {
        //Start get position
        Input.location.Start(10f, 10f);

        // 等待GPS启动完成
        int maxWait = 20;
        // Waits at most 20 × 0.1 s = 2 s while the service is initializing. If it is not Running
        // by then, nothing is shown or sent.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(0.1f);
            maxWait--;
        }

        //To get position method 2
        if (Input.location.status == LocationServiceStatus.Running && ShowMap.InputPosToBaiduGPS(Input.location.lastData.longitude, Input.location.lastData.latitude, out curLongtitude, out curLatitude))
        {
            string cityInfo = ShowMap.GetProvinceCityBytPosition(curLongtitude, curLatitude);
            if (currentCity != null && gpsCity != null)
            {
                currentCity.SetData(cityInfo);//省市
                if (cityInfo.Contains("省"))
                {
                    // gpsCity gets the trimmed name while currentCity keeps the full text; the
                    // trimming happens only when both labels exist.
                    cityInfo = cityInfo.Substring(cityInfo.IndexOf('省') + 1);
                }
                gpsCity.SetData(cityInfo);
            }
            //调用服务器接口，保存定位信息到服务器
            WWWForm form = new WWWForm();
            // Sends the name up to but not including the first '市'; for example, "B市" sends "B",
            // and a name without it is sent whole.
            int cityEnd = cityInfo.IndexOf('市');
            form.AddField("currentCity", cityEnd >= 0 ? cityInfo.Substring(0, cityEnd) : cityInfo);
            CWebServiceClient.Request("CarCitySelectedScene", "SaveGPSInfo", form, SaveGPSInfoCallBack);
        }
    }
    private void SaveGPSInfoCallBack(string jsonString)
    {
        try
        {
            JObject jo = JObject.Parse(jsonString);
            // Only failures are reported; success gives no feedback.
            string code = jo["ErrorCode"].ToString();
            if (code != "0000")
            {
                MessageBox.ShowMessage(jo["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }
        }
        catch (Exception e)
        {
            MessageBox.ShowMessage("服务器出现异常，异常提示：" + e.Message, "示例物流——温馨提示");
        }
    }

    public void OrderInit(string filter)
    {
        // Stored in the static field before LoadPage, so the value is still there after the scene
        // change.
        filters = filter;
        BackButtonScript.LoadPage("Order");
    }

    public void ChangeStat()
    {

        try
        {
            // Both status calls send only the stored usrId. Their try blocks cover building the
            // request, and the reply is checked in the matching callback.
            string usrId = LocalInfoAccess.GetLocalInfo("usrId");
            WWWForm form = new WWWForm();
            form.AddField("usrId", usrId);
            CWebServiceClient.Request("CarMainScene", "ChangeStat", form, ChangeStatCallBack);
        }
        catch (System.Exception) { }
    }

    //司机-改变司机订阅状态
    public void ChangeStat1()
    {
        try
        {
            string usrId = LocalInfoAccess.GetLocalInfo("usrId");
            WWWForm form = new WWWForm();
            form.AddField("usrId", usrId);
            CWebServiceClient.Request("CarMainScene", "ChangeStat1", form, ChangeStat1CallBack);
        }
        catch (System.Exception) { }
    }
    private void ChangeStatCallBack(string JSONString)
    {
        try
        {

            JObject jResult = JObject.Parse(JSONString);
            string code = jResult["ErrorCode"].ToString();
            if (code != "0000")
            {
                MessageBox.ShowMessage(jResult["ErrorMessage"].ToString(), "示例物流——温馨提示");

            }
        }
        catch (Exception e)
        {
            MessageBox.ShowMessage("服务器出现异常，异常提示：" + e.Message, "示例物流——温馨提示");
        }
    }
    private void ChangeStat1CallBack(string JSONString)
    {
        try
        {

            JObject jResult = JObject.Parse(JSONString);
            string code = jResult["ErrorCode"].ToString();
            if (code != "0000")
            {
                MessageBox.ShowMessage(jResult["ErrorMessage"].ToString(), "示例物流——温馨提示");
            }
        }
        catch (Exception e)
        {
            MessageBox.ShowMessage("服务器出现异常，异常提示：" + e.Message, "示例物流——温馨提示");
        }
    }

    public void UpdateToTakeCount()
    {
        // Expects the label to hold an integer and lowers it by one, so "3" becomes "2"; text that
        // is not an integer throws.
        ToTake.text = (int.Parse(ToTake.text) - 1).ToString();
    }
    public void UpdateToUnLoadCount()
    {
        ToUnLoad.text = (int.Parse(ToUnLoad.text) - 1).ToString();
    }

    public void ToDriverManage()
    {
        BackButtonScript.LoadPage("DriverManage");  
    }
    public void PersonalToDriverManager() {
        // Always stores the current usrId as driverEdit's driverId, even when the page chosen is
        // NoDriverView.
        LocalInfoAccess.SetLocalInfo("driverEdit", "driverId", LocalInfoAccess.GetLocalInfo("usrId"));
        // Reads the driverCount value held in dw: "0" opens NoDriverView, and anything else opens
        // DriverData.
        string strScene = dw.GetData("driverCount").ToString() == "0" ? "NoDriverView" : "DriverData";
        BackButtonScript.LoadPage(strScene);
    }

    public void ToCarManage()
    {
        BackButtonScript.LoadPage("CarManage");
    }

    public void PersonalToCarManager() {
        string strScene = dw.GetData("carCount").ToString() == "0" ? "NoCarView" : "CarData";
        if (strScene == "CarData")
        {
            // Edit type "2" and the current pltNum are stored only for CarData, while DriverView's
            // car add button stores type "1" before CarDataAdd.
            LocalInfoAccess.SetLocalInfo("vhcleEdit", "vhcleEditType", "2");
            LocalInfoAccess.SetLocalInfo("vhcleEdit", "pltNum",dw.GetData("pltNum").ToString());
        }
        BackButtonScript.LoadPage(strScene);
    }

    public void ToRedPacket()
    {
        BackButtonScript.LoadPage("RedPacket");
    }

    public void ToOrder()
    {
        BackButtonScript.LoadPage("Order");
    }

    //用户--我的账单明細
    public void ToAccountManageCargo()
    {
        BackButtonScript.LoadPage("AccountManageCargo");
    }

    public void ToDriverView()
    {

    }

    public void ToUsrFlew() {
        BackButtonScript.LoadPage("Usrflew");
    }

    public void ToDriverEdit() {
        BackButtonScript.LoadPage("DriverData");
    }
}
