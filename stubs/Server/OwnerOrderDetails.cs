// Replacement of the platform's web service: the orders of cargo owners as their carriers see them
// (the list by status code and by cities, the detail with its vehicles, cancel, the receipt check),
// and the city table of the city wheel.
namespace ColdChainServer;

public partial class Store
{
    /// <summary>The vehicles that carry an order: "orderId", "vhclNo", "driverNm", "driverTel".</summary>
    public List<Row> OrderVehicles { get; set; } = [];
}

public static partial class OwnerOrderDetails
{
    /// <summary>The statuses ("statset") of each code the order tabs send as "stat".</summary>
    static readonly Dictionary<string, string[]> codes = new()
    {
        ["0"] = ["待确定", "待支付", "待揽收"],
        ["2"] = ["待卸货", "待验收"],
        ["4"] = ["已完成", "已取消"],
    };

    /// <summary>The user's order named by orderId, or null.</summary>
    internal static Row Order(Call c) => c.Mine(c.Store.Orders, "carrier").FirstOrDefault(o => o.Get("orderId") == c["orderId"]);

    /// <summary>The user's orders: "stat" keeps a code's statuses, another column its value; a blank value keeps all.</summary>
    public static Reply OrderList(Call c)
    {
        string[] columns = c.All("filterColumn"), values = c.All("filterValue");
        return Reply.Rows(c.Mine(c.Store.Orders, "carrier").Where(o => columns.Select((column, i) => values[i] == ""
            || (column == "stat" ? codes.GetValueOrDefault(values[i], []).Contains(o.Get("statset")) : o.Get(column) == values[i])).All(kept => kept)), c);
    }

    /// <summary>The user's order (orderId) under "Order", its receipt state, and its vehicles as carriListData.</summary>
    public static Reply OrderDetail(Call c)
    {
        Row order = Order(c);
        if (order == null) return Reply.Fail("没有找到该订单");
        var reply = Reply.Ok();
        reply["Order"] = new Dictionary<string, string>(order) { ["receiptStat"] = order["statset"] is "待验收" or "已完成" ? "查看" : "未上传" };
        reply["carriListData"] = c.Store.OrderVehicles.Where(v => v.Get("orderId") == order["orderId"]).ToList();
        return reply;
    }

    /// <summary>Cancels an order not yet picked up.</summary>
    public static Reply CancelOrder(Call c) => Move(c, codes["0"], "已取消", "订单已取消");

    /// <summary>Accepts the receipt of an order awaiting it: the order is complete.</summary>
    public static Reply ReceiptVerify(Call c) => Move(c, ["待验收"], "已完成", "回执已确认，订单已完成");

    static Reply Move(Call c, string[] from, string to, string done)
    {
        Row order = Order(c);
        if (order == null) return Reply.Fail("没有找到该订单");
        if (!from.Contains(order["statset"])) return Reply.Fail("订单" + order["statset"] + "，不能" + (to == "已取消" ? "取消" : "确认回执"));
        order["statset"] = to;
        if (to == "已完成") c.Store.Book(order["carrier"], decimal.Parse(order["ownerFrght"]), "订单号:" + order["orderId"]);
        var reply = Reply.Ok();
        reply["ErrorMessage"] = done;
        return reply;
    }
}

public static partial class OwnerCitySelectedScene
{
    /// <summary>The city table as the city wheel reads it: each city under "Value", grouped by province.</summary>
    public static Reply GetCityInfo(Call c)
    {
        var reply = Reply.Ok();
        reply["CityNumber"] = c.Store.Cities.Count;
        reply["Datas"] = c.Store.Cities.Select(city => new Dictionary<string, Row> { ["Value"] = city }).ToList();
        return reply;
    }
}
