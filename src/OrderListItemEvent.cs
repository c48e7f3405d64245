/*
 * Makes an order list row clickable. A click records the row as Order.curRow, stores its order id
 * in local info and the row object under "orderItem", then opens the detail page that matches the
 * row's status text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OrderListItemEvent : MonoBehaviour , IPointerClickHandler {
    public DataControl orderId;
    public DataControl orderStat;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OrderItemEvent() {
        LocalInfoAccess.SetLocalInfo("orderId", orderId.GetData().ToString());
        GlobalObject.SaveObject("orderItem", gameObject);
        // "待支付" and "待揽收" share OrderDetail1; a status not listed here opens no page, though the
        // id and row are still stored.
        switch(orderStat.GetData().ToString())
        {
            case "待确定":
                BackButtonScript.LoadPage("OrderDetail");
                break;
            case "待支付":
                BackButtonScript.LoadPage("OrderDetail1");
                break;
            case "待揽收":
                BackButtonScript.LoadPage("OrderDetail1");
                break;
            case "待卸货":
                BackButtonScript.LoadPage("OrderDetail2");
                break;
            case "已完成":
                BackButtonScript.LoadPage("OrderDetail5");
                break;
            case "已取消":
                BackButtonScript.LoadPage("OrderDetail3");
                break;
            case "待验收":
                BackButtonScript.LoadPage("OrderDetail4");
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Set before navigating so a detail page can later write changed values back into this row
        // through Order.UpdateRow.
        Order.curRow = this.GetComponent<DataRow>();
        OrderItemEvent();
    }
}
