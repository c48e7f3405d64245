/*
 * Runs the order list page, filling a DragableTable from the server with a single "stat" filter,
 * which defaults to "0" at start. When MainLoad.filters holds a pending tab code, start-up hands
 * it to the matching TitleButtonClick instead and clears it, so each code is used once. The static
 * curRow, set by a clicked list item, lets a detail page write edited values back into that row
 * through UpdateRow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class Order : MonoBehaviour
{

    public DragableTable table;
    public GameObject filter1;
    public GameObject filter2;
    public GameObject filter3;
    public static DataRow curRow;

    // Use this for initialization
    
        void Start()
    {
        // Falls back to the first DragableTable among the children when none is assigned in the
        // inspector.
        if(table == null)
        {
            this.table = this.transform.GetComponentInChildren<DragableTable>();
        }
        OrderInit();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void InitDataFilter()
    {
        if (MainLoad.filters != null && MainLoad.filters.Length > 0)
        {
            // Codes "0", "2" and "4" initialise filter1, filter2 and filter3; "1" and any other
            // code do nothing, but the code is cleared in every case.
            switch(MainLoad.filters)
            {
                case "0":
                    filter1.GetComponent<TitleButtonClick>().InitData();
                    break;
                case "1":
                    break;
                case "2":
                    filter2.GetComponent<TitleButtonClick>().InitData();
                    break;
                case "4":
                    filter3.GetComponent<TitleButtonClick>().InitData();
                    break;
            }
            MainLoad.filters = string.Empty;
            return;
        }
    }

    public void OrderInit()
    {
        // With a pending code no default retrieve runs here; loading is left to the tab's
        // InitData.
        if (MainLoad.filters != null && MainLoad.filters.Length > 0)
        {
            InitDataFilter();
            return;
        }
        //清空表格
        table.ClearRows();
        //条件过滤参数
        RetrieveFilter rf = new RetrieveFilter("stat", "=", "0");

        //加载条件
        table.retrieveArgs = new List<RetrieveFilter> { rf };

        //加载所有数据
        table.Retrieve();
    }
    /// <summary>
    /// Reloads the list for one status, e.g. OrderInit("2") clears the rows and retrieves with stat
    /// = "2" as the only condition.
    /// </summary>
    public void OrderInit(string filter)
    {
        //清空表格
        table.ClearRows();
        //条件过滤参数
        RetrieveFilter rf = new RetrieveFilter("stat", "=", filter);

        //加载条件
        table.retrieveArgs = new List<RetrieveFilter> { rf };

        //加载所有数据
        table.Retrieve();
    }

    public void ToMain()
    {
        BackButtonScript.LoadPage("Main");
        BackButtonScript.PopPage();
    }
    public void ToCarriage()
    {
        BackButtonScript.LoadPage("Carriage");
    }
    public void ToMine()
    {
        BackButtonScript.LoadPage("Mine");
        BackButtonScript.PopPage();
    }
    public void ToSeekCondition()
    {
        BackButtonScript.LoadPage("SeekCondition");
    }

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
        // GameObject.Find only returns active objects, so the object named "Panel" must be active
        // after Back for its MainLoad to be re-initialised.
        GameObject.Find("Panel").GetComponent<MainLoad>().Initialize();
    }

    /// <summary>
    /// Each DataControl under curRow takes the data window's value for its own dataField; a null
    /// value leaves that control unchanged. curRow must already be set by a row click.
    /// </summary>
    public static void UpdateRow(CDataWindow dataWindow)
    {
        DataControl[] dcs = curRow.GetComponentsInChildren<DataControl>();
        foreach (DataControl dc in dcs)
        {
            object value = dataWindow.GetData(dc.dataField);
            if (value != null)
            {
                dc.SetData(value);
            }
        }
    }
}
