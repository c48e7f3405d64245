/*
 * Runs a province-then-city picker and saves the chosen city to the server. On start, the location
 * city from gpsCity is shown with any province prefix removed. SetData takes a province: the four
 * municipalities are saved at once, and any other name triggers a city-list request whose callback
 * adds one button per city. SetCityData saves a picked city. Both paths store the name in
 * currentData, which SaveCityInfoRequest sends; a save reply that parses hides the panel. InitData
 * restores a saved value from destDataControl and marks the matching city item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarCitySelect : DataInputer {
    public Text cityInfo;
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last; other code reaches the picker
    /// through it.
    /// </summary>
    public static CarCitySelect _instance;
    public Text selectedCity;
    public GameObject prefabItem;
    public GameObject citySelectPanel;
    public GameObject SelectPanel;
    public DataControl asignCity; //预约城市选择插件
    public DataControl gpsCity;//定位城市插件
    /// <summary>
    /// AddCityItem appends to this list, and only ClearCityPanel empties it.
    /// </summary>
    List<GameObject> cityItems = new List<GameObject>();

    /// <summary>
    /// SaveCityInfoRequest sends this value, so SetData or SetCityData must set it before any save
    /// request.
    /// </summary>
    string currentData; //存储当前点击的省份
    string cityData;    //存储已选的市

    private void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start () {
        InitiData();
    }

    public void InitiData()
    {
        if (gpsCity != null)
        {
            //绑定
            string gpsCityInfo = gpsCity.GetData().ToString();
           
            // Text up to and including the first 省 is dropped, so a reading "X省Y" shows "Y"; text
            // without 省 is shown as it is.
            if (gpsCityInfo.Contains("省"))
            {
                cityInfo.text = gpsCityInfo.Substring(gpsCityInfo.IndexOf('省')+1);
            }
            else
            {
                cityInfo.text = gpsCityInfo;
            }
        }
    }

    public void HideCityPanel()
    {
        SelectPanel.SetActive(false);
    }
    /// <summary>
    /// 含有市信息
    /// </summary>
    /// <param name="data"></param>
    public void SetData(string data)
    {
        selectedCity.text = data;
        currentData = data;
        cityData = string.Empty;
        // These four names skip the city-list request and are saved at once; for example, 北京 is
        // set on asignCity as 北京市 and then sent to SaveCityInfo.
        switch (data)
        {
            case "北京":
            case "上海":
            case "天津":
            case "重庆":
                asignCity.SetData(data+"市");
				SaveCityInfoRequest();
                break;
            // Any other name is treated as a province: the server is asked for its cities, and
            // GetCityInfoCallBack builds the buttons.
            default:
                WWWForm form = new WWWForm();
                form.AddField("province", data);
                CWebServiceClient.Request("CarCitySelectedScene", "GetCityInfo", form, GetCityInfoCallBack);
                break;
        }
    }

    /// <summary>
    /// 选择城市
    /// </summary>
    /// <param name="data"></param>
    public void SetCityData(string data)
    {
        selectedCity.text = data;
        currentData = data;
        asignCity.SetData(data + "市");
		SaveCityInfoRequest();
    }

    void GetCityInfoCallBack(string jsonString)
    {
        try
        {
            Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(jsonString);
            // A non-0000 code shows the server message, but parsing still goes on; any exception
            // in this method is caught with no message.
            if (jo["ErrorCode"].ToString() != "0000")
            {
                MessageBox.ShowMessage("服务器异常，异常提示："+jo["ErrorMessage"].ToString(), "norvitra——温馨提示");
            }

            // Data holds a JSON array as a string, so it is parsed a second time; each element's
            // text becomes one city button.
            Newtonsoft.Json.Linq.JArray ja = Newtonsoft.Json.Linq.JArray.Parse(jo["Data"].ToString());

            cityData += currentData;

            foreach (var item in ja)
            {
                AddCityItem(item.ToString());
            }

        }
        catch {
            
        }
    }

    private void SaveCityInfoRequest()
    {
        WWWForm form = new WWWForm();
        form.AddField("cityInfo", currentData);
        CWebServiceClient.Request("CarCitySelectedScene", "SaveCityInfo", form, SaveCityCallBack);
    }

    private void SaveCityCallBack(string jsonString)
    {
        try
        {
            Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(jsonString);

            if (jo["ErrorCode"].ToString() != "0000")
            {
                MessageBox.ShowMessage(jo["ErrorMessage"].ToString(),"norvitra——温馨提示");
            }

            // Any reply that parses hides the panel, even after an error message; only a parse
            // failure leaves it open.
            HideCityPanel();

        }
        catch {
            MessageBox.ShowMessage("服务器解析数据出现异常","norvitra——温馨提示");
        }

    }

    void AddCityItem(string cityName)
    {
        // The clone is parented under citySelectPanel, then z is reset to 0 and scale to 1 so it
        // sits flat and unscaled in the layout.
        GameObject cityItem = Instantiate(prefabItem, citySelectPanel.transform);
        cityItem.transform.localPosition = new Vector3(cityItem.transform.localPosition.x, cityItem.transform.localPosition.y, 0);
        cityItem.transform.localScale = new Vector3(1, 1, 1);
        cityItem.GetComponentInChildren<Text>().text = cityName;
        Select sel = cityItem.GetComponent<Select>();
        //设置点击事件
        cityItem.GetComponent<Button>().onClick.AddListener(sel.OnCityClick);
        cityItems.Add(cityItem);
    }

    public void ClearCityPanel()
    {
        foreach (var item in cityItems)
        {
            // DestroyImmediate removes the items at once rather than at the end of the frame.
            DestroyImmediate(item);
        }
        cityItems.Clear();
    }

    /// <summary>
    /// destDataControl comes from DataInputer.
    /// </summary>
    public override void InitData()
    {
        //取出已保存的省市数据,切掉省份部分后初始化预约城市
        if(destDataControl != null)
        {
            object savedCity = destDataControl.GetData();
            if (savedCity != null && savedCity.ToString().Trim().Length > 0)
            {
                string cityText = savedCity.ToString() ;
                // Only a saved value containing 省 marks an item; an empty value, or one without 省
                // such as a municipality name, leaves every item unmarked.
                if (cityText.Contains("省"))
                {
                    cityText = cityText.Substring(cityText.IndexOf("省")+1);
                    AsignCityInitilize(cityText.Trim());
                }
            }
        }
    }

    //初始化预约城市
    private void AsignCityInitilize(string city)
    {
        // Without includeInactive, only Text components on active children are searched.
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            // Only the first Text that matches exactly is marked, through the Select of its item.
            if (city.Equals(texts[i].text))
            {
                texts[i].GetComponentInParent<Select>().ChangeShowType();
                break;
            }
        }
    }
}
