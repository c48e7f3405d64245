using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoneyTests : AppHarness
{
    const string Driver = "13900000002";

    /// <summary>Logs the driver in and opens his account page from the home page: what it shows.</summary>
    string Account()
    {
        Do("type phonenumber " + Driver, "type password 123456", "click LoginButton");
        return Do("click AccountButton", "show");
    }

    /// <summary>The texts of the listed rows of the given name.</summary>
    string Rows(string row, string said)
    {
        return string.Join(" ", Regex.Matches(said, row + @"\(Clone\)(?:/title)?  \[(?:button|click)\] (\S+)").Select(m => m.Groups[1].Value));
    }

    // J33: the record count, the total, the balance and the red packets; the balance kept for the withdrawal page.
    [Fact]
    public void ShowsTheBalance()
    {
        string page = Account();
        foreach (string shown in new[] { "resCount/Text  \"3\"", "total/Text  \"2370.00\"", "amount/Text  \"2300.00\"", "redPacket/Text  \"70.00\"" })
            Assert.Contains(shown, page);
        Assert.Equal("2300.00", PlayerPrefs.GetString("carOwnerAmountManage_amount"));
    }

    // J34: the balance as the withdrawal page shows it and 全部提现 fills it in, its decimals dropped; the confirmed amount is taken off, the balance page shows the rest, back leads home.
    [Fact]
    public void WithdrawsWithinTheBalance()
    {
        Store.Account(Driver)["amount"] = "1499.50";
        Account();
        Assert.Contains("amount  \"1,499\"", Do("click TiXianButton", "show"));
        Assert.Contains("submitamount  [input] \"1499\"", Do("click MaxButton", "show"));
        Assert.Contains("question: 确定提交申请吗", Do("click SubmitButton"));
        Assert.Contains("scene loaded: AccountManageCargo", Do("click SureButton"));
        Assert.Contains("amount/Text  \"0.50\"", Do("show"));
        Assert.Contains("accountGo/AccountButton", Do("click BackButton", "show"));
    }

    // J35: the records, newest first, a credit's sign and sum in colour; the row opens OrderManageCargo with the number cut from its text, and its 返回首页 leaves it.
    [Fact]
    public void ListsTheRecords()
    {
        Account();
        Assert.Equal("提现:2026-11-28 订单号:DD2026112502 订单号:DD2026112001", Rows("Record", Do("click RecordButton", "show")));
        OrderDetail[] rows = GameObject.Find("Content").GetComponentsInChildren<OrderDetail>();
        Assert.Equal("+1500.00", rows[1].FuHao.text + rows[1].Amount.text);
        Assert.Equal(new Color(1, 0.532f, 0.19607843f, 1), rows[1].Amount.color);
        Assert.NotEqual(rows[1].Amount.color, rows[0].Amount.color);
        Assert.Contains("scene loaded: OrderManageCargo", Do("click 订单号:DD2026112502"));
        Assert.Equal("DD20261125", PlayerPrefs.GetString("FUNC_CAR_OWNER_ORDER_DETAIL_carOrderDetail"));
        string back = Do("click BacktoHomeButton", "show");
        Assert.Contains("Canvas/Panel/RecordButton", back);
        Assert.DoesNotContain("error", back);
    }

    // J36: the driver's red packets.
    [Fact]
    public void ListsTheRedPackets()
    {
        Do("type phonenumber " + Driver, "type password 123456", "click LoginButton");
        Assert.Equal("新用户红包 接单奖励", Rows("RedPacket", Do("click RedPacketButton", "show")));
    }

    // The withdrawal's refusals: above the balance or not positive, the page's own message and nothing taken; under 100 the submit is disabled.
    [Fact]
    public void RefusesWithdrawalsOutsideTheBalance()
    {
        Account();
        Do("click TiXianButton");
        foreach (string amount in new[] { "2300.01", "0" })
        {
            Do("type submitamount " + amount, "click SubmitButton");
            Assert.Contains("message: 账户余额数据丢失，提现申请提交失败！请与客服取得联系。", Do("click SureButton"));
            Do("click SureButton");
        }
        Assert.Equal(2300m, Store.Balance(Driver));

        Store.Account(Driver)["amount"] = "99.99";
        Do("click BackButton", "click BackButton", "click AccountButton", "click TiXianButton");
        Assert.Contains("amount  \"0\"", Do("show"));
        Assert.False(GameObject.Find("SubmitButton").GetComponent<Button>().interactable);
    }
}
