/*
 * Builds a province and city picker from a web service reply. InitControl either requests the city
 * table or replays the reply cached in BackButtonScript.CityData through CityListCallBack. The
 * callback groups the rows into cityDic by province, fills the province column between blank rows
 * and preselects the destination's city. When the province column stops scrolling, the matching
 * city list goes to ShowCities, which rewrites the city column and reuses its existing items.
 * InitData reselects a stored city, and SelectCity writes the chosen city back. The lookups need
 * cityDic, which only the callback fills.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CityScrollManager : DataInputer
{
    public IntegerScroll cityScrollPanel;
    public IntegerScroll provinceScrollPanel;
    public string selectData;
    int showCount = 5;
    List<string> cityList = new List<string>();
    List<string> provinceList = new List<string>();
    Dictionary<string, List<string>> cityDic = new Dictionary<string, List<string>>();
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }


    void CityListCallBack(string jsonString)
    {
        // Only a reply whose city table was read is cached; a later InitControl reuses it without
        // another request, and after an error or an empty reply it asks again.
        //防止网络返回json后，gameobject已被删除的情况
        if (this == null || this.gameObject == null || string.IsNullOrEmpty(jsonString))
        {
            return;
        }

        try
        {
            JObject result = JObject.Parse(jsonString);

            JArray listResult = new JArray();
            // Only an ErrorCode of 0000 builds the lists. Any other code shows ErrorMessage when
            // present and leaves the columns unchanged.
            if (result["ErrorCode"].ToString() == "0000")
            {
                cityDic = new Dictionary<string, List<string>>();
                if (result["Datas"] == null || !result["Datas"].HasValues)
                {
                    MessageBox.ShowMessage("服务器没有返回城市列表，请与客服人员联系", "货运平台——温馨提示");
                    return;
                }
                //添加数据
                
                showCount = 7;
                // showCount becomes 7 here, so three blank rows pad the top of the province
                // column, and ShowCities pads the city column by the same three.
                for (int i = 0; i < showCount / 2; i++)
                {
                    provinceScrollPanel.AddData(string.Empty, string.Empty);
                }
                // CityNumber sets how many Datas rows are read. An index past the last row throws
                // and is caught below.
                var amount = int.Parse(result["CityNumber"].ToString());
                string tempProvince = result["Datas"][0]["Value"]["province"].ToString();
                string province = result["Datas"][0]["Value"]["province"].ToString();

                string name = "未知城市";
                List<string> cities = new List<string> { tempProvince };
                // Rows must arrive grouped by province. For example, rows (P1, c1), (P1, c2), (P2,
                // c3) give P1 → [c1, c2] and P2 → [c3]. Because the first row's province differs
                // from the starting name 未知城市, cityDic also gets an entry under that name holding
                // the first row's province.
                for (int i = 0; i < amount; i++)
                {
                    province = result["Datas"][i]["Value"]["province"].ToString();
                    tempProvince = result["Datas"][i]["Value"]["cityNmCn"].ToString();
                    if (name != province)
                    {
                        provinceList.Add(province);
                        // A province that reappears after another one makes Add throw on the
                        // duplicate key, which ends in the catch below.
                        cityDic.Add(name, cities);
                        cities = new List<string>() { tempProvince };
                        name = province;
                        provinceScrollPanel.AddData(province, province);
                        provinceList.Add(province);
                    }
                    else
                    {

                        cities.Add(tempProvince);
                    }
                }
                cityDic.Add(name, cities);
                BackButtonScript.CityData = jsonString;
                
                for (int i = 0; i < showCount / 2; i++)
                {
                    provinceScrollPanel.AddData(string.Empty, string.Empty);
                }

                if (destDataControl != null)
                {
                    var target = destDataControl.GetData();
                    if (target == null || target.ToString().Trim().Length <= 0)
                    {
                        // With no current value, preselection falls back to the fixed city 安庆.
                        target = "安庆";
                    }
                    var sCity = target.ToString();
                    // First needs the city to be in some province's list; otherwise it throws and
                    // the catch reports a parse error.
                    var provinces = cityDic.Where(pair => pair.Value.Contains(sCity));
                    provinceScrollPanel.SelectRow(provinces.First().Key);
                    ShowCities(provinces.First().Value);
                    cityScrollPanel.SelectRow(sCity);
                }
            }
            else
            {
                if (result["ErrorMessage"] != null)
                {
                    MessageBox.ShowMessage(result["ErrorMessage"].ToString(),"货运平台——温馨提示");
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.ShowMessage("解析数据时出错，请检查服务器是否正常开启" + jsonString,"货运平台——温馨提示");
        }
    }

    public override void InitData()
    {
        if (destDataControl != null)
        {
            var target = destDataControl.GetData();
            if (target != null && target.ToString().Trim().Length > 0)
            {
                string city = target.ToString();
                var provinces = cityDic.Where(pair => pair.Value.Contains(city));
                provinceScrollPanel.SelectRow(provinces.First().Key);
                ShowCities(provinces.First().Value);
                // Here First is outside any try, so the stored city must already be in cityDic.
                // The city selection itself is deferred to a coroutine.
                StartCoroutine(ShowCity(city));
            }
        }
    }

    IEnumerator ShowCity(string city)
    {
        // WaitWhile checks again each frame, so the selection is applied in the first frame the
        // city column is active.
        yield return new WaitWhile(() => { return !cityScrollPanel.gameObject.activeSelf; });
        cityScrollPanel.SelectRow(city);
    }

    public void ShowCities(List<string> cities)
    {
        var items = cityScrollPanel.GetComponentsInChildren<ScrollItem>();
        if (items == null || items.Length <= 0)
        {
            //防止越舞数组
            for (int i = 0; i < showCount / 2; i++)
            {
                cityScrollPanel.AddData(string.Empty, string.Empty);
            }
        }
        // Take showCount 7 and 16 existing items. With 5 new cities (5 + 3 < 16), items 3 to 7 are
        // rewritten and items 15 down to 8 are destroyed. With 20 new cities, items 3 to 15 are
        // rewritten and cities 13 to 19 are appended. On an empty column, items stays empty and
        // every city is appended.
        if (cities.Count + showCount / 2 < items.Count())
        {
            for (int i = 0; i < cities.Count; i++)
            {
                items[i + showCount / 2].SetData(cities[i], cities[i]);
            }
            //删除多余老数据
            for (int i = items.Count() - 1; i >= cities.Count + showCount / 2; i--)
            {
                items[i].transform.parent = null;
                DestroyImmediate(items[i].gameObject);
            }
        }
        else
        {
            for (int i = showCount / 2; i < items.Count(); i++)
            {
                items[i].SetData(cities[i - showCount / 2], cities[i - showCount / 2]);
            }
            //添加新数据
            for (int i = Math.Max(items.Count() - showCount / 2, 0); i < cities.Count; i++)
            {
                cityScrollPanel.AddData(cities[i], cities[i]);
            }
        }

        for (int i = 0; i < showCount / 2; i++)
        {
            cityScrollPanel.AddData(string.Empty, string.Empty);
        }

        // rowCount becomes the cities plus both paddings: 5 + 7 - 1 = 11 = 3 + 5 + 3.
        cityScrollPanel.rowCount = cities.Count + showCount - 1;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitControl()
    {
        // Without a cached reply, both columns are cleared and the table is requested. With one,
        // the callback runs at once on the cached text.
        if (BackButtonScript.CityData == null || BackButtonScript.CityData.Length == 0)
        {
            provinceScrollPanel.Init();
            cityScrollPanel.Init();
            WWWForm form = new WWWForm();
            CWebServiceClient.RequestAsync("OwnerCitySelectedScene", "GetCityInfo", form, CityListCallBack);
        }
        else
        {
            CityListCallBack(BackButtonScript.CityData);
        }
        // Province changes reach the city column only when the province scroll ends.
        provinceScrollPanel.ScrollEnd += OnProvinceScrollEnd;
    }

    private void OnProvinceScrollEnd()
    {
        string selectedProvince = provinceScrollPanel.GetSelectedData();
        // A blank padding row selects nothing, so the city column stays as it is.
        if (string.IsNullOrEmpty(selectedProvince)) return;
        var provinces = cityDic.Where(pair => pair.Key == selectedProvince);
        var cities = provinces.First().Value;
        ShowCities(cities);
    }

    public void SelectCity()
    {
        if (destDataControl != null)
        {
            destDataControl.SetData(cityScrollPanel.GetSelectedData());
        }
    }
}
