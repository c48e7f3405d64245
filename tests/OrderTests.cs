using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OrderTests : AppHarness
{
    /// <summary>Logs in and opens the order list from the home page.</summary>
    void OpenOrders()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton", "click OrderButton");
    }

    /// <summary>The listed orders, by the last two digits of their ids.</summary>
    string Rows()
    {
        return string.Join(" ", Regex.Matches(Do("show"), @"Row\(Clone\)  \[click\] DD20261201(\d\d)").Select(m => m.Groups[1].Value));
    }

    // J23: each tab lists the user's orders of its status code, as does the home page's 待卸货 button.
    [Fact]
    public void ListsOrdersByStatusTab()
    {
        OpenOrders();
        Assert.Equal("01 02 03", Rows());
        Do("click filter2");
        Assert.Equal("04 05", Rows());
        Do("click filter3");
        Assert.Equal("06 07", Rows());

        Do("click BackButton", "click ToUnloadButton");
        Assert.Equal("04 05", Rows());
    }

    // A row stores its order id and opens the page of its status.
    [Fact]
    public void EachStatusOpensItsPage()
    {
        OpenOrders();
        foreach (var (tab, id, page) in new[] { ("filter1", "01", "OrderDetail\n"), ("filter1", "02", "OrderDetail1"), ("filter1", "03", "OrderDetail1"),
            ("filter2", "04", "OrderDetail2"), ("filter2", "05", "OrderDetail4"), ("filter3", "06", "OrderDetail5"), ("filter3", "07", "OrderDetail3") })
        {
            Do("click " + tab);
            Assert.Contains("scene loaded: " + page, Do("click DD20261201" + id));
            Assert.Equal("DD20261201" + id, PlayerPrefs.GetString("orderId"));
            Do("click BackButton");
        }
    }

    // J13, J24: cities picked on the province and city wheels, the city table asked again after the server had none; a blank city matches any, two give the orders between them.
    [Fact]
    public void SearchesByOneCityOrTwo()
    {
        var cities = Store.Cities;
        Store.Cities = new();
        OpenOrders();
        Assert.Contains("message: 服务器没有返回城市列表", Do("click SeekButton", "click rcvCity"));
        Store.Cities = cities;
        Do("click SureButton", "click BackButton", "click SeekButton");
        Assert.Contains("message: 请输入查找条件", Do("click SeekButton"));
        Do("click SureButton", "click rcvCity", "click 江苏", "click 南京", "click CityPicker(Clone)/SureButton");
        Assert.Contains("rcvCity  [click] 南京", Do("show"));
        Do("click SeekButton");
        Assert.Equal("01 04", Rows());

        Do("click BackButton", "click dlvrCity", "click 安徽", "click 芜湖", "click CityPicker(Clone)/SureButton", "click SeekButton");
        Assert.Equal("04", Rows());
    }

    // J25: an order awaiting pickup shows its vehicles; a cancel the server refuses keeps the page; cancelled, its page says so and back leads to the list.
    [Fact]
    public void CancelsAnOrderAwaitingPickup()
    {
        OpenOrders();
        Do("click DD2026120103");
        Assert.Contains("Vehicle(Clone)/vhclNo  [click] 皖A67890", Do("show"));
        Assert.Equal("message: 订单待卸货，不能取消  (示例物流——温馨提示)\n", Refused("DD2026120103", "待揽收"));
        Assert.Contains("scene loaded: OrderDetail3", Do("click SureButton", "click CancelButton"));
        Assert.Contains("statset  [click] 已取消", Do("show"));
        Assert.Equal("已取消", Store.Orders.First(o => o["orderId"] == "DD2026120103")["statset"]);
        Do("click BackButton");
        Assert.Contains("Canvas/Orders/filter1", Do("show"));
    }

    // J26: awaiting check, the owner's phone dials and the receipt is confirmed after a question: the order is complete, its freight credited.
    [Fact]
    public void CallsTheOwnerAndConfirmsTheReceipt()
    {
        OpenOrders();
        Do("click filter2", "click DD2026120105", "click ownerTel");
        Assert.Contains("[web view] script window.location.href = 'tel:13700000105';", console.ToString());
        Assert.Contains("question: 确认回执后订单即完成，确定吗？", Do("click SureReceiptButton"));
        Assert.Contains("message: 回执已确认，订单已完成", Do("click Message/SureButton"));
        Assert.Contains("scene loaded: OrderDetail6", Do("click SureButton"));
        Assert.Contains("statset  [click] 已完成", Do("show"));
        Assert.Equal("+", Store.AccountRecords.First(r => r["orderId"] == "订单号:DD2026120105")["FuHao"]);
        Do("click BackButton");
        Assert.Contains("Canvas/Orders/filter1", Do("show"));
    }

    // J26: an order awaiting payment shows Pay: its freight on PayOff, the payment's stand-in, which pays nothing; awaiting pickup shows no Pay.
    [Fact]
    public void PaysAnOrderFromTheList()
    {
        OpenOrders();
        Do("click DD2026120102");
        Assert.Contains("orderDetailprice  \"4500.00\"", Do("click PayButton", "show"));
        Assert.Contains("statset  [click] 待支付", Do("click BackButton", "show"));
        Assert.Equal("待支付", Store.Orders.First(o => o["orderId"] == "DD2026120102")["statset"]);
        Do("click BackButton", "click DD2026120103");
        Assert.DoesNotContain("PayButton", Do("show"));
    }

    /// <summary>Cancels the open order while it is picked up meanwhile: what that printed; the order is back at its status after.</summary>
    string Refused(string id, string statset)
    {
        var order = Store.Orders.First(o => o["orderId"] == id);
        order["statset"] = "待卸货";
        string said = Do("click CancelButton");
        order["statset"] = statset;
        return said;
    }

    // J26: an unconfirmed order is cancelled from its page; a cancel the server refuses keeps the page.
    [Fact]
    public void CancelsAnUnconfirmedOrder()
    {
        OpenOrders();
        Do("click DD2026120101");
        Assert.Equal("message: 订单待卸货，不能取消  (示例物流——温馨提示)\n", Refused("DD2026120101", "待确定"));
        Assert.Contains("scene loaded: OrderDetail3", Do("click SureButton", "click CancelButton"));
        Assert.Contains("Canvas/Orders/filter1", Do("click BackButton", "show"));
    }

    // J8, J23: the list's 运力 and 我的 go back, 运力 to the list, 我的 (which takes the list's place) home.
    [Fact]
    public void LeavesCarriageAndMine()
    {
        OpenOrders();
        Do("click CarriageButton");
        Assert.Contains("Canvas/Orders/filter1", Do("click BackButton", "show"));
        Do("click MineButton");
        Assert.Contains("Canvas/Panel/OrderButton", Do("click BackButton", "show"));
    }
}
