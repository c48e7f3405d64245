/*
 * Runs the driver list page. Initialize asks CarMainScene for the personal driver count. The
 * callback shows the count and shows or hides the empty panel. It starts the table when the count
 * is not "0" and shows the search box only for usrType "3". The DragableTable retrieves with a
 * single pltNum filter: "0" for the full list, or the typed value for a search.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class DriverListView : MonoBehaviour
{

    [SerializeField] private GameObject addDriverBin;
    [SerializeField]
    private GameObject Table;
    private DragableTable dt;
    [SerializeField]
    private InputField input;
    private Text inputText;

    public GameObject search;
    public DataControl driverCount;
    public GameObject noDriverPanel;//没有司机的时候显示的面板

    private List<FilterArg> filters = new List<FilterArg>();

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void Awake()
    {
        // Cached in Awake so StartList, BStartList and SearchDriver can use it after Start.
        dt = Table.GetComponent<DragableTable>();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        string userType = LocalInfoAccess.GetLocalInfo("driverListType");
        inputText = input.textComponent;
        
        //获取司机数量并调用初始化方法
        WWWForm param = new WWWForm();
        CWebServiceClient.Request("CarMainScene", "GetPersonalDriverCount", param, InitilizeCallBack);
    }

    private void InitilizeCallBack(string jsonString)
    {
        try
        {
            var resultJson = JObject.Parse(jsonString);
            // This reply uses the lowercase key errorCode. A missing key throws and lands in the
            // catch, which shows a parse error.
            if (resultJson["errorCode"].ToString() == "0000")
            {
                driverCount.SetData(resultJson["driverCount"].ToString());
                // The count is compared as a string, so "0" shows noDriverPanel and any other
                // value, e.g. "3", starts the list.
                if (driverCount.GetData().ToString() != "0")
                {
                    if (noDriverPanel != null)
                    {
                        noDriverPanel.SetActive(false);
                    }
                    //如果司机数量不为0，则显示司机详细列表
                    StartCoroutine(StartList());
                }
                else
                {
                    noDriverPanel.SetActive(true);
                }
                //如果用户类型为3，则显示搜索框
                if (resultJson["usrType"].ToString() == "3")
                {
                    search.SetActive(true);
                }
                else
                {
                    search.SetActive(false);
                }
            }
        }
        catch
        {
            MessageBox.ShowMessage("服务器解析数据出错", "示例物流——温馨提示");
        }
       
    }

    //开始列表方法
    IEnumerator StartList()
    {
        // Waits until this object is active, so retrieval does not start while the page is hidden.
        yield return new WaitUntil(() => this.gameObject.activeSelf);

        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "0");
        dt.retrieveArgs = new List<RetrieveFilter> { filter };
        dt.Retrieve();
    }
    /// <summary>
    /// The same retrieval without the wait. DriverDetailView calls it when leaving so the list
    /// reloads.
    /// </summary>
    public void BStartList()
    {
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "0");
        dt.retrieveArgs = new List<RetrieveFilter>{filter};
        dt.Retrieve();
    }
    /// <summary>
    /// 搜索司机
    /// </summary>
    public void SearchButtonClick()
    {
        if (inputText != null )
        {
            // An empty or all-space search reloads the full list instead of filtering on blank
            // text.
            if( inputText.text.Trim().Length > 0 )
            {
                SearchDriver(input.text);
            } else {
                BStartList();
            }
        }
    }

    public void SearchDriver(string value)
    {
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", value);
        dt.retrieveArgs = new List<RetrieveFilter> { filter };
        dt.Retrieve();
        Regex regex = new Regex(@"^\d+$");
    }


    /// <summary>
    /// 添加司机的方法
    /// </summary>
    public void AddDriverBin()
    {
        BackButtonScript.LoadPage("DriverDetailsAdd");
    }

    public void BacktoHome()
    {
        BackButtonScript.Back();
        // After going back, the MainLoad on the object named Panel is initialized again. Find only
        // returns an active object.
        GameObject.Find("Panel").GetComponent<MainLoad>().Initialize();
    }
}
