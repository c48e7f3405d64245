/*
 * Builds a one-wheel category picker listing six goods types, with three blank rows above and
 * below them. InitControl initialises the wheel and then fills it through ShowCities, and
 * SelectCity writes the centred row's data to destDataControl.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TurkListScroll : DataInputer
{
    public IntegerScroll cityScrollPanel;

    private List<string> cityList = new List<string>();

    private List<string> provinceList = new List<string>();
    public string selectData;

    private Dictionary<string, List<string>> cityDic = new Dictionary<string, List<string>>();

    private int showCount = 5; // 显示多少行目标，

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
     
    }

    public override void InitData()
    {
        if (destDataControl != null)
        {

        }
        
        base.InitData();
    }

    public void ShowCities()
    {
        var items = cityScrollPanel.GetComponentsInChildren<ScrollItem>();

        // Fixed at 7 here, so showCount / 2 gives three blank rows at each end, which lets the
        // first and last category reach the middle.
        showCount = 7;


        for (int i = 0; i < showCount / 2; i++)
        {
            cityScrollPanel.AddData(string.Empty, string.Empty);
        }

        cityScrollPanel.AddData("肉类", "肉类");
        cityScrollPanel.AddData("水产品", "水产品");
        cityScrollPanel.AddData("果蔬", "果蔬");
        cityScrollPanel.AddData("速冻食品", "速冻食品");
        cityScrollPanel.AddData("医药", "医药");
        cityScrollPanel.AddData("其他", "其他");

        for (int i = 0; i < showCount / 2; i++)
        {
            cityScrollPanel.AddData(string.Empty, string.Empty);
        }
        // SelectRow(3) passes the third row's data to SelectData, which raises DataChanged on the
        // wheel.
        cityScrollPanel.SelectRow(showCount / 2);
    }

    public override void InitControl()
    {
        cityScrollPanel.Init();
        ShowCities();
    }

    void OnProvinceScrollEnd()
    {

    }

    public void SelectCity()
    {
        if (destDataControl != null)
        {
            // Writes the centred row's data, which is an empty string for a padding row or an
            // out-of-range position.
            destDataControl.SetData(cityScrollPanel.GetSelectedData());
        }
    }
}
