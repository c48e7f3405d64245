/*
 * Builds the object trees of the order scenes in code. Each method marked with Builds creates a
 * panel under Canvas() and adds that scene's script component. It then fills the component's
 * fields with the tabs, tables, windows and buttons it needs, and binds button clicks to the
 * component's methods. The list and search pages share the order table made by Table. Every detail
 * page starts from Detail, NewDetail adds the NewOrderDetail script and a back button on top of
 * it, and each status builder then adds only its own buttons. A script must be added before the
 * Button calls that name its methods, because each method group becomes a delegate bound to that
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>The order pages: the list by status, the search by cities, and the detail page of each status.</summary>
public static class OrderLayouts
{
    /// <summary>
    /// Passed to the order table and to the detail and cancel windows, so every order page talks to
    /// the same service.
    /// </summary>
    const string Service = "OwnerOrderDetails";

    [Builds("Order")]
    static void List()
    {
        GameObject panel = Node(Canvas(), "Orders");
        // Added first: order.Back and the other method groups below need this instance to exist
        // when they are turned into listeners.
        var order = panel.AddComponent<Order>();
        order.filter1 = Tab(panel, "filter1", "0", "未开始");
        order.filter2 = Tab(panel, "filter2", "2", "运输中");
        order.filter3 = Tab(panel, "filter3", "4", "已结束");
        Table(panel);
        Button(panel, "BackButton", order.Back, "返回");
        Button(panel, "SeekButton", order.ToSeekCondition, "搜索");
        Button(panel, "MainButton", order.ToMain, "首页");
        Button(panel, "CarriageButton", order.ToCarriage, "运力");
        Button(panel, "MineButton", order.ToMine, "我的");
    }

    /// <summary>
    /// Adds a TitleButtonClick under the parent and sets its status. It then gives the same object
    /// a Button whose click calls that component's InitData, so a tap works on the tab's own
    /// status. The tab's GameObject is returned for the caller's filter field.
    /// </summary>
    static GameObject Tab(GameObject parent, string name, string status, string text)
    {
        var tab = Add<TitleButtonClick>(parent, name);
        tab.status = status;
        tab.gameObject.AddComponent<Button>().onClick.AddListener(tab.InitData);
        Label(tab.gameObject, "Text", text);
        return tab.gameObject;
    }

    /// <summary>The order list: rows that open the page of their status.</summary>
    static DragableTable Table(GameObject parent)
    {
        // Qualified with Layout because name lookup finds this class's own Table(GameObject)
        // first, which hides the statically imported overload; an unqualified call with four
        // arguments would not compile.
        return Layout.Table(parent, Service, "OrderList", () =>
        {
            // The factory builds one template row. Only orderId and statset are kept on its
            // OrderListItemEvent; goodsNm, dlvrCity, rcvCity and ownerFrght are shown but never
            // referenced.
            var row = new GameObject("Row");
            var item = row.AddComponent<OrderListItemEvent>();
            item.orderId = Show(row, "orderId");
            item.orderStat = Show(row, "statset");
            foreach (string field in new[] { "goodsNm", "dlvrCity", "rcvCity", "ownerFrght" }) Show(row, field);
            return row;
        });
    }

    [Builds("SeekCondition")]
    static void Seek()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var seek = panel.AddComponent<SeekCondition>();
        // filter1 and filter2 get the dlvrCity and rcvCity fields, each given a picker by City.
        seek.filter1 = City(panel, "dlvrCity");
        seek.filter2 = City(panel, "rcvCity");
        Button(panel, "SeekButton", seek.SetSearchFilter, "搜索");
        Button(panel, "BackButton", seek.Back, "返回");
    }

    static DataControl City(GameObject parent, string field)
    {
        DataControl city = Show(parent, field);
        // Set takes the member by its name as a string, so renaming calenderControl on DataControl
        // would not be caught by the compiler.
        Set(city, "calenderControl", Pickers.City());
        return city;
    }

    [Builds("OrderSearch")]
    static void Search()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var search = panel.AddComponent<OrderSearch>();
        // Built by the same helper as the list page, so search results come from the same
        // OrderList call; only here is the table kept, in search.table.
        search.table = Table(panel);
        Button(panel, "BackButton", search.Back, "返回");
        Button(panel, "OrderButton", search.ToOrder, "订单列表");
    }

    /// <summary>A detail page's panel: the order's fields in a window that fetches them, and the owner's phone to dial.</summary>
    static GameObject Detail()
    {
        GameObject panel = Node(Canvas(), "Panel");
        Window(panel, Service, "OrderDetail", null, "Order");
        foreach (string field in new[] { "orderId", "statset", "goodsNm", "crgWght", "dlvrCity", "rcvCity", "dlvrTm", "ownerNm", "ownerFrght" }) Show(panel, field);
        // The phone field carries its own UniWebView, Button and Dial. The click listener is bound
        // to the Dial instance created inside the same statement.
        DataControl tel = Show(panel, "ownerTel");
        tel.gameObject.AddComponent<UniWebView>();
        tel.gameObject.AddComponent<Button>().onClick.AddListener(tel.gameObject.AddComponent<Dial>().DialUp);
        return panel;
    }

    /// <summary>The window that cancels the order (CancelDW), beside the page's panel.</summary>
    static GameObject CancelWindow(GameObject panel)
    {
        // Made under the panel's parent, so the window is the panel's sibling and is not hidden
        // along with it. The panel must have a parent, which holds for every panel Detail makes
        // under Canvas(); otherwise transform.parent is null and this throws.
        GameObject dw = Node(panel.transform.parent.gameObject, "CancelDW");
        Window(dw, Service, "CancelOrder");
        Show(dw, "orderId");
        return dw;
    }

    /// <summary>待支付 and 待揽收: cancel, the carriers; NewOrderDetail beside OrderDetail1 on the one window shows the pay group and the manifest for 待支付.</summary>
    [Builds("OrderDetail1")]
    static void AwaitingPickup()
    {
        // Both scripts sit on the one panel. OrderDetail1 handles back, cancel and the vehicle
        // table, NewOrderDetail handles paying and the two hidden buttons, and neither is given a
        // reference to the other.
        GameObject panel = Detail();
        var page = panel.AddComponent<OrderDetail1>();
        var pay = panel.AddComponent<NewOrderDetail>();
        pay.payStatGp = Node(panel, "PayGroup", false);
        Button(pay.payStatGp, "PayButton", pay.Pay, "去支付");
        // Both buttons start inactive; Hidden returns their GameObjects, which these fields hold.
        pay.CheckLoadBtn = Hidden(Button(panel, "CheckLoadButton", pay.LoadtoWareList, "货物清单"));
        pay.uploadBtn = Hidden(Button(panel, "UploadButton", pay.LoadtoReceiptUpload, "上传回执"));
        Button(panel, "BackButton", page.Back, "返回");
        page.CancelDW = CancelWindow(panel);
        Button(panel, "CancelButton", page.Ordercanle, "取消订单");
        GameObject vehicles = Node(panel, "Vehicles");
        // The vehicle table is set up by hand. It gets an empty but non-null column list, its
        // Content node as tableContent, and a prefab row showing vhclNo, driverNm and driverTel as
        // rowModel.
        page.table = vehicles.AddComponent<DataTable>();
        page.table.columns = new List<ColumnInfo>();
        Set(page.table, "tableContent", Node(vehicles, "Content"));
        Set(page.table, "rowModel", Prefab(() =>
        {
            var row = new GameObject("Vehicle");
            foreach (string field in new[] { "vhclNo", "driverNm", "driverTel" }) Show(row, field);
            return row;
        }));
    }

    /// <summary>
    /// The base of the remaining detail builders. It returns the script rather than the panel, and
    /// callers reach the panel through page.gameObject.
    /// </summary>
    static NewOrderDetail NewDetail()
    {
        GameObject panel = Detail();
        var page = panel.AddComponent<NewOrderDetail>();
        Button(panel, "BackButton", page.Back, "返回");
        return page;
    }

    static GameObject Hidden(Button button)
    {
        button.gameObject.SetActive(false);
        return button.gameObject;
    }

    /// <summary>待确定: cancel.</summary>
    [Builds("OrderDetail")]
    static void Unconfirmed()
    {
        NewOrderDetail page = NewDetail();
        GameObject panel = page.gameObject;
        // Here the cancel window and button are wired to NewOrderDetail, not to OrderDetail1 as in
        // AwaitingPickup.
        page.CancelDW = CancelWindow(panel);
        Button(panel, "CancelButton", page.Ordercanle, "取消订单");
    }

    /// <summary>待卸货: upload the receipt, the manifest and its lines.</summary>
    [Builds("OrderDetail2")]
    static void Unloading()
    {
        NewOrderDetail page = NewDetail();
        GameObject panel = page.gameObject;
        Button(panel, "UploadButton", page.LoadtoReceiptUpload, "上传回执");
        Button(panel, "CheckLoadButton", page.LoadtoWareList, "货物清单");
        Button(panel, "BillListButton", page.LoadBillList, "编辑清单");
    }

    [Builds("OrderDetail3")]
    static void Cancelled()
    {
        NewDetail();
    }

    /// <summary>待验收: the receipt state (查看 opens the receipt data), confirm the receipt after a question, upload it again.</summary>
    [Builds("OrderDetail4")]
    static void AwaitingCheck()
    {
        NewOrderDetail page = NewDetail();
        GameObject panel = page.gameObject;
        DataControl stat = Show(panel, "receiptStat");
        // The receiptStat field is tappable too and calls LoadtoReceipt, like ReceiptViewButton.
        // The first Text below it, searched among active objects only, becomes ReceiptStat.
        stat.gameObject.AddComponent<Button>().onClick.AddListener(page.LoadtoReceipt);
        page.ReceiptStat = stat.GetComponentInChildren<Text>();
        page.button = Button(panel, "SureReceiptButton", page.SureReceipt, "确认回执");
        // ReceiptButton1 gets the Button itself, while ReceiptButton2 gets the view button's
        // GameObject.
        page.ReceiptButton1 = Button(Node(panel, "ReceiptUpload"), "ReceiptUploadButton", page.LoadtoReceiptUpload, "重新上传回执");
        page.ReceiptButton2 = Button(panel, "ReceiptViewButton", page.LoadtoReceipt, "查看回执").gameObject;
        Button(panel, "CheckLoadButton", page.LoadtoWareList, "货物清单");
        // The confirmation box is stored as page.Message. 确定 submits through SureReceiptSubmit,
        // while 取消 only deactivates the box through a lambda that captures the local message.
        GameObject message = page.Message = Node(panel, "Message", false);
        Label(message, "TitleText", "示例物流——温馨提示");
        Label(message, "ContentText", "确认回执后订单即完成，确定吗？");
        Button(message, "SureButton", page.SureReceiptSubmit, "确定");
        Button(message, "CancelButton", () => message.SetActive(false), "取消");
    }

    /// <summary>已完成 (from the list, and after confirming the receipt): the receipt data and the manifest.</summary>
    [Builds("OrderDetail5")]
    [Builds("OrderDetail6")]
    static void Completed()
    {
        // Both scene names above get this identical layout.
        NewOrderDetail page = NewDetail();
        Button(page.gameObject, "ReceiptViewButton", page.LoadtoReceipt, "查看回执");
        Button(page.gameObject, "CheckLoadButton", page.LoadtoWareList, "货物清单");
    }
}
