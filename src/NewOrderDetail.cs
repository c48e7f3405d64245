/*
 * Shows one order's details and the actions on it. Start loads the order whose id is held in local
 * info under "orderId" through this object's CDataWindow, and OrderDetailPageCallBack fills the
 * page and sets which receipt, pay and upload controls are visible or usable. Cancelling submits
 * the same id through the separate CancelDW data window. Confirming a receipt opens the Message
 * popup, and SureReceiptSubmit then posts a ReceiptVerify request. Each server reply is JSON in
 * which ErrorCode "0000" means success and any other code shows ErrorMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class NewOrderDetail : MonoBehaviour {
	// 确认回执按钮
	public Button button;
	// 上传回执按钮
	public Button ReceiptButton1;
	// 查看回执按钮
	public GameObject ReceiptButton2;
	// 图片image
	public Texture2D tex2D;
	// 回执状态
	public Text ReceiptStat;
	// 弹窗
	public GameObject Message;
	// 上传回执
	public GameObject uploadBtn;
	// 支付
	public GameObject payStatGp;
	public GameObject CheckLoadBtn;
	// 取消订单
	public GameObject CancelDW;
	// Use this for initialization
	void Start () {
		OrderMessage();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    //取消
    public void Cancel()
    {
    }
    //去支付
    public void Pay()
    {
        // Stores the owner's freight from the loaded order data in local info under
        // "orderDetailprice" before opening PayOff.
        LocalInfoAccess.SetLocalInfo("orderDetailprice", this.GetComponent<CDataWindow>().GetData("ownerFrght").ToString());
        BackButtonScript.LoadPage("PayOff");
    }

    // 取消订单
    public void Ordercanle()
    {
        string orderId = LocalInfoAccess.GetLocalInfo("orderId");
        // An id that is missing or only whitespace stops here with a message, so no cancel request
        // is sent.
        if (orderId == null || orderId.Trim().Length < 1)
        {
            MessageBox.ShowMessage("没有获取到订单ID", "示例物流——温馨提示");
            return;
        }

        // The cancel goes through CancelDW's own data window, not this object's, so the id is set
        // on that window first.
        CancelDW.GetComponent<CDataWindow>().SetData("orderId", orderId);
        CancelDW.GetComponent<CDataWindow>().Submit(OrdercanleResult);
    }

    public void OrdercanleResult(string result){
        // A refused cancel shows the server's message and keeps the page.
        JObject json = JObject.Parse(result);
        if (json["ErrorCode"].ToString() != "0000")
        {
            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
            return;
        }
        this.gameObject.SetActive(false);
        BackButtonScript.LoadPage("OrderDetail3");
        BackButtonScript.PopPage();
    }
    //确认回执
    public void SureReceipt()
    {
        // Only opens the confirmation popup; the request itself is sent by SureReceiptSubmit.
        Message.SetActive(true);
    }

    public void SureReceiptSubmit()
    {
        string orderId = LocalInfoAccess.GetLocalInfo("orderId");
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderId);
        // Posts the order id to the ReceiptVerify action of OwnerOrderDetails; the reply is
        // handled by ReceiptResult.
        CWebServiceClient.Request("OwnerOrderDetails","ReceiptVerify", form, ReceiptResult);
    }
    private void ReceiptResult(string result)
    {
         // The popup is closed on every reply, success or failure, before the result message is
         // shown.
         Message.SetActive(false);
        JObject json = JObject.Parse(result);
        if (json["ErrorCode"].ToString() == "0000")//修改成功
        {
            // On success the page change is attached to the message box's close callback before
            // the message is shown, so it waits on the box; on failure nothing is attached and the
            // page stays.
            MessageBox.SureCloseCallBack += () =>
            {
                BackButtonScript.LoadPage("OrderDetail6");
                BackButtonScript.PopPage();
            };

            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
        else
        {
            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }
    // 订单详情信息
    public void OrderDetailPageCallBack(string result) {
		JObject json = JObject.Parse(result);
        if (json["ErrorCode"].ToString() == "0000")
        {
            // 订单信息
            this.GetComponent<CDataWindow>().ShowData(result);
            // 操作按钮状态
            if (button != null && ReceiptButton1 == null) // 取消订单
            {
                // This branch covers a layout with a confirm button but no upload button: the
                // confirm button shows only when the Text on Message reads "上传回执", otherwise
                // Message is shown instead.
                if (Message.GetComponent<Text>().text == "上传回执")
                {
                    button.gameObject.SetActive(true);
                    Message.SetActive(false);
                }
                else
                {
                    button.gameObject.SetActive(false);
                    Message.SetActive(true);
                }
            }

            // With both buttons assigned, the receipt status decides the mode: "查看" makes the
            // confirm and upload buttons usable and hides the view button, any other text does the
            // reverse. These checks follow ShowData, so they see whatever it has just written into
            // the controls.
            if (button != null && ReceiptButton1 != null)
            {
                // 回执状态
                if (ReceiptStat.text == "查看")
                {
                    button.interactable = true;
                    // 上传回执 操作按钮状态
                    ReceiptButton1.transform.parent.gameObject.SetActive(true);
                    ReceiptButton1.interactable = true;
                    // 查看回执按钮
                    ReceiptButton2.SetActive(false);
                }
                else
                {
                    ReceiptButton1.transform.parent.gameObject.SetActive(false);
                    ReceiptButton1.interactable = false;
                    ReceiptButton2.SetActive(true);
                    button.interactable = false;
                }
            }
            //   是否显示支付按钮
            if (this.GetComponent<CDataWindow>().GetData("statset").ToString() == "待支付")
                {
                    // Only the "待支付" status changes these three objects; for any other status they
                    // keep their scene state.
                    uploadBtn.SetActive(false);
                    payStatGp.SetActive(true);
                    CheckLoadBtn.SetActive(true);
                    
                }
        }
        else
        {
          
            // If loading fails, closing the error message takes the user back, so no empty order
            // page is left open.
            MessageBox.SureCloseCallBack += () =>
            {
                Back();
            };

            MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

	
    /// <summary>
    /// Runs from Start, so "orderId" must be stored before the page opens, as OrderListItemEvent
    /// does.
    /// </summary>
    public void OrderMessage()
    {
        string orderId = LocalInfoAccess.GetLocalInfo("orderId");
        this.GetComponent<CDataWindow>().SetData("orderId", orderId);
        this.GetComponent<CDataWindow>().Submit(OrderDetailPageCallBack); 
    }
    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }
    // 返回车辆管理列表
    public void LoadtoWareList()
    {
        BackButtonScript.LoadPage("TrukList");
    }
    public void LoadtoReceipt()
    {
        BackButtonScript.LoadPage("TrukReturn");

    }
    public void LoadtoReceiptUpload()
    {
        BackButtonScript.LoadPage("ReceiptUpload");
    }
    public void LoadBillList()
    {
        BackButtonScript.LoadPage("BillList");
    }
}
