/*
 * Makes one entry of a province or city list selectable. A click resets the colours of every
 * Select under the same parent, highlights this entry and records its text. OnClick then opens the
 * city panel unless the text is one of the four names listed, and passes the choice to
 * carPanel.SetData. OnCityClick passes it to SetCityData instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Select : MonoBehaviour
{
    public CarCitySelect carPanel;
    //私有全局变量的选择
    private Text selectCity;
    //v1.3全局变量的选择
    public GameObject ProvincePanel;
    public GameObject CityPanel;

	private string showData;
	private string mData;

	private List<GameObject> changeList = new List<GameObject>(); 
	void Start() {
        // Cached here because ChangeShowType reads the chosen value from this text.
        selectCity = GetComponentInChildren<Text>();
    }

    /*
        OnClick() 用于搜索框（起始地、目的地）
    */
    public void OnClick(){
        ResetShowType();
        ChangeShowType();
        // For these four names the city panel is not opened, but the value is still passed to
        // carPanel.
        if (mData != "北京" && mData != "上海" && mData != "重庆" && mData != "天津")
        {
            ShowInfo();
        }
        carPanel.SetData(mData);
	}
    
        /*
        OnCityClick() 用于点击选择省份出现城市区时的搜索框
    */
    public void OnCityClick()
    {
        ResetShowType();
        ChangeShowType();
        carPanel.SetCityData(mData);
    }
    /*
        ChangeShowType 改变显示列表样式
    */
    public void ChangeShowType(){
		GetComponentInChildren<Text>().color = Color.white;
		// Highlight colour for the selected entry; ResetShowType resets every sibling first, so
		// only one entry stays highlighted.
		GetComponent<Image>().color = new Color(255/255.0f,0.532f,50/255.0f,1.0f);
		mData = selectCity.text;
        if(string.IsNullOrEmpty(mData))
        {
            return;
        }

    }
	/**
	  重置显示列表样式
	*/
	private void ResetShowType()
	{
		// GetComponentsInChildren on the parent includes this entry, so it is reset too before
		// ChangeShowType highlights it.
		Select[] CarSelecList = transform.parent.GetComponentsInChildren<Select>();
		if(CarSelecList != null && CarSelecList.Length > 0)
		{
			foreach(Select carSelect in CarSelecList)
			{
				carSelect.GetComponentInChildren<Text>().color = Color.black;
				carSelect.GetComponent<Image>().color = new Color(1.02f,1.02f,1f,1f);
			}
		}
	}
	   /*
        省市选择界面隐藏
    */
    public void ShowInfo()
    {
        CityPanel.SetActive(true);
        ProvincePanel.SetActive(false);
    }

    /*
        城市区选择界面隐藏
    */
    public void HideInfo()
    {
        CityPanel.SetActive(false);
        ProvincePanel.SetActive(true);
    }
	/// <summary>
	/// Returns the text recorded by the last click, or null before any click.
	/// </summary>
	public string GetData() {
		return mData;
	}
}
