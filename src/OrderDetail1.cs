/*
 * Shows an order's details together with a list of its carriage entries, and lets the user cancel
 * the order. Start submits the order id from local info through this object's CDataWindow, and the
 * reply fills both the window and, when present, the table. Cancelling sends the same id through
 * CancelDW. A refusal or a failed load shows the server's ErrorMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class OrderDetail1 : MonoBehaviour {
    public DataTable table;
    // 取消订单操作
    public GameObject CancelDW;
    // Use this for initialization
    void Start () {
        OrderMessage();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    // 取消订单
    public void Ordercanle()
    {
        string orderId = LocalInfoAccess.GetLocalInfo("orderId");
        // Blank or missing ids are rejected here, so a cancel is never submitted without an id.
        if (orderId == null || orderId.Trim().Length < 1)
        {
            MessageBox.ShowMessage("没有获取到订单ID", "示例物流——温馨提示");
            return;
        }

        CancelDW.GetComponent<CDataWindow>().SetData("orderId", orderId);
        CancelDW.GetComponent<CDataWindow>().Submit(OrdercanleResult);
    }
    public void OrdercanleResult(string result)
    {
        // A refused cancel shows the server's message and keeps the page.
        JObject json = JObject.Parse(result);
        if (json["ErrorCode"].ToString() != "0000")
        {
            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
            return;
        }
        this.gameObject.SetActive(false);
        // The cancelled-order page is loaded before the detail page is popped, as in
        // NewOrderDetail.OrdercanleResult.
        BackButtonScript.LoadPage("OrderDetail3");
        BackButtonScript.PopPage();
    }

    public void OrderDetailPageCallBack(string result)
    {
        JObject json = JObject.Parse(result);
        if (json["ErrorCode"].ToString() == "0000")
        {
            this.GetComponent<CDataWindow>().ShowData(result);
            // The carriage list is optional in the reply; without carriListData the table is left
            // as it is.
            if(json["carriListData"] != null)
            table.ShowDataByPrefab(json["carriListData"].ToString());
        }
        else
        {
            // A failed load sends the user back once the error message is closed.
            MessageBox.SureCloseCallBack += () =>
            {
                Back();
            };

            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }
    public void OrderMessage() {
        // Runs from Start, so "orderId" must already be stored when the page opens, as
        // OrderListItemEvent does.
        string orderId = LocalInfoAccess.GetLocalInfo("orderId");
        this.GetComponent<CDataWindow>().SetData("orderId", orderId);
        this.GetComponent<CDataWindow>().Submit(OrderDetailPageCallBack);
    }

    public void Back()
    {
        BackButtonScript.Back();
    }
}
