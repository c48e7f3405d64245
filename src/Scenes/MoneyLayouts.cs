/*
 * Builds the balance, withdrawal, record and red-packet scenes. Service gives every page the same
 * first Window name, and lists come from Rows or Table with a row factory. The balance page's
 * buttons lead to the other pages. A record row opens the order page, whose only control returns
 * home.
 */
using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>The account pages: the balance (AccountManageCargo), the withdrawal (TiXian), the records (CargoResRecord) and the red packets.</summary>
public static class MoneyLayouts
{
    const string Service = "CarAccountScene";

    [Builds("AccountManageCargo")]
    static void Balance()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var page = panel.AddComponent<CargoAmountManage>();
        Window(panel, Service, "ShowBalance");
        foreach (string field in new[] { "total", "amount", "redPacket" }) Show(panel, field);
        // resCount is passed as its GameObject, not as the shown field.
        page.resCount = Show(panel, "resCount").gameObject;
        Button(panel, "TiXianButton", page.SceneLoadToTiXian, "提现");
        Button(panel, "RecordButton", page.SceneLoadToCargoResRecord, "抢单记录");
        Button(panel, "BackButton", page.Back, "返回");
    }

    [Builds("TiXian")]
    static void Withdraw()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var page = panel.AddComponent<CargoTiXian>();
        Window(panel, Service, "Withdraw");
        page.amount = Label(panel, "amount");
        // A money field, whose InputField the script reads; AmountMax and AmountSumit work on it
        // and on the amount label.
        page.submitamount = Field(panel, "submitamount", DataTypeId.Money).GetComponent<InputField>();
        Button(panel, "MaxButton", page.AmountMax, "全部提现");
        // The submit button is kept so the script can reach it after the build.
        page.button_submit = Button(panel, "SubmitButton", page.AmountSumit, "提交申请");
        Button(panel, "BackButton", page.back, "返回");
    }

    /// <summary>The records: a row shows its sign, sum and order number, and opens OrderManageCargo.</summary>
    [Builds("CargoResRecord")]
    static void Records()
    {
        GameObject panel = Node(Canvas(), "Panel");
        Button(panel, "BackButton", panel.AddComponent<CargoResRecord>().back, "返回");
        // Unlike the red-packet table, the list Rows returns is not kept; the script only needs
        // its back action.
        Rows(panel, Service, "RecordList", () =>
        {
            var row = new GameObject("Record");
            var record = row.AddComponent<OrderDetail>();
            record.orderId = Bound(row, "orderId", "orderId");
            record.FuHao = Bound(row, "FuHao", "FuHao");
            record.Amount = Bound(row, "Amount", "Amount");
            // The whole row is clickable through its own Button, which runs the row's
            // OrderDetail.ReturnOrderDetail.
            row.AddComponent<Button>().onClick.AddListener(record.ReturnOrderDetail);
            return row;
        });
    }

    /// <summary>A record's order page: its script is not in the project; OrderManage, named for it, gives its 返回首页.</summary>
    [Builds("OrderManageCargo")]
    static void RecordOrder()
    {
        GameObject panel = Node(Canvas(), "Panel");
        Label(panel, "Title", "订单（此页的脚本不在项目中）");
        // The OrderManage script is added only for its BacktoHome.
        Button(panel, "BacktoHomeButton", panel.AddComponent<OrderManage>().BacktoHome, "返回首页");
    }

    [Builds("RedPacket")]
    static void RedPackets()
    {
        GameObject panel = Node(Canvas(), "Panel");
        var page = panel.AddComponent<RedPacket>();
        // The table is kept as dt; each row shows its title, amount and end date and has no script
        // or action.
        page.dt = Table(panel, Service, "RedPacketList", () =>
        {
            var row = new GameObject("RedPacket");
            foreach (string field in new[] { "title", "amount", "endDate" }) Show(row, field);
            return row;
        });
        Button(panel, "BackButton", page.Back, "返回");
    }
}
