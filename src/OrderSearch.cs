/*
 * Lists orders that match the departure and destination cities chosen on the search page.
 * StartInit reads "filter1" and "filter2" from local info, where SeekCondition stores them. It
 * then retrieves the table with dlvrCity and rcvCity equal to those values. OrderInit replaces
 * both conditions with a single status filter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OrderSearch : MonoBehaviour {
    public DragableTable table;
    // Use this for initialization
    void Start () {
        StartInit();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    void StartInit()
    {
        //清空表格
        table.ClearRows();
        // Both conditions are always sent, even when one city was left empty, since SeekCondition
        // requires only one of them.
        string filter1 = LocalInfoAccess.GetLocalInfo("filter1");
        //条件过滤参数
        RetrieveFilter rf1 = new RetrieveFilter("dlvrCity", "=", filter1);
        //加载条件
        table.retrieveArgs = new List<RetrieveFilter> { rf1 };
        string filter2 = LocalInfoAccess.GetLocalInfo("filter2");
        //条件过滤参数
        RetrieveFilter rf2 = new RetrieveFilter("rcvCity", "=", filter2);
        // Added to the list just created, so the retrieve carries both conditions together.
        table.retrieveArgs.Add(rf2);
        // 加载所有数据
        table.Retrieve();
    }
    /// <summary>
    /// Clears the rows first so the city search results are not mixed with the status list.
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

    IEnumerator InitData()
    {
        yield return new WaitForSeconds(0.1f);
        string orderData = LocalInfoAccess.GetLocalInfo("OrderData");
        this.gameObject.GetComponentInChildren<DataTable>().ShowDataByPrefab(orderData);
        FilterArg arg = new FilterArg();
        string filter1 = LocalInfoAccess.GetLocalInfo("filter1");
        if (filter1 != null && filter1.Length > 0)
        {
            arg.filterColumn = "dlvrCity";
            arg.filterCompare = CompareOper.equal;
            arg.filterValue = filter1;
            this.gameObject.GetComponentInChildren<DataTable>().AddFilter(arg);
        }

        string filter2 = LocalInfoAccess.GetLocalInfo("filter2");
        if (filter2 != null && filter2.Length > 0)
        {
            arg.filterColumn = "rcvCity";
            arg.filterCompare = CompareOper.equal;
            arg.filterValue = filter2;
            this.gameObject.GetComponentInChildren<DataTable>().AddFilter(arg);
        }
        yield return new WaitForSeconds(0.1f);
    }

    public void ToOrder()
    {
        // Unlike Back, this pops a page from the history first and then goes back.
        BackButtonScript.PopPage();
        BackButtonScript.Back();
    }

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }
}
