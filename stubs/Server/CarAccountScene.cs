// Replacement of the platform's web service: the user's account (balance, withdrawal, its records)
// and red packets.
namespace ColdChainServer;

public partial class Store
{
    /// <summary>Each user's account: "usrId" (the phone) and the balance "amount".</summary>
    public List<Row> Accounts { get; set; } = [];
    /// <summary>The accounts' records, newest first: "usrId", "FuHao" ("+" or "-"), "Amount", and as "orderId" the text the row shows ("订单号:" and the order, or "提现:" and the date).</summary>
    public List<Row> AccountRecords { get; set; } = [];
    /// <summary>Red packets: "usrId", "title", "amount", "endDate".</summary>
    public List<Row> RedPackets { get; set; } = [];

    /// <summary>The user's account, opened with a nil balance at its first use.</summary>
    public Row Account(string phone)
    {
        Row account = Accounts.FirstOrDefault(a => a.Get("usrId") == phone);
        if (account == null) Accounts.Add(account = new Row { ["usrId"] = phone, ["amount"] = "0.00" });
        return account;
    }

    public decimal Balance(string phone) => decimal.Parse(Account(phone)["amount"]);

    /// <summary>Adds the sum (takes it off when negative) to the user's balance, with its record.</summary>
    public void Book(string phone, decimal sum, string text)
    {
        Account(phone)["amount"] = (Balance(phone) + sum).ToString("0.00");
        AccountRecords.Insert(0, new Row { ["usrId"] = phone, ["FuHao"] = sum > 0 ? "+" : "-", ["Amount"] = Math.Abs(sum).ToString("0.00"), ["orderId"] = text });
    }
}

public static class CarAccountScene
{
    /// <summary>The balance page: the number of records, the total (balance and red packets), the balance, the red packets' sum.</summary>
    public static Reply ShowBalance(Call c)
    {
        decimal amount = c.Store.Balance(c["systemUserName"]), redPacket = c.Mine(c.Store.RedPackets, "usrId").Sum(p => decimal.Parse(p["amount"]));
        return new Reply
        {
            ["resCount"] = c.Mine(c.Store.AccountRecords, "usrId").Count(), ["total"] = (amount + redPacket).ToString("0.00"),
            ["amount"] = amount.ToString("0.00"), ["redPacket"] = redPacket.ToString("0.00"),
        };
    }

    /// <summary>Takes the amount asked (submitamount) off the balance, with a "-" record; refused when not positive or above the balance.</summary>
    public static Reply Withdraw(Call c)
    {
        decimal.TryParse(c["submitamount"], out decimal sum);
        if (sum <= 0) return Reply.Fail("提现金额须大于零");
        if (sum > c.Store.Balance(c["systemUserName"])) return Reply.Fail("提现金额超过账户余额");
        c.Store.Book(c["systemUserName"], -sum, "提现:" + DateTime.Now.ToString("yyyy-MM-dd"));
        return Reply.Ok();
    }

    /// <summary>The user's records, newest first, a page at a time.</summary>
    public static Reply RecordList(Call c) => Reply.Rows(c.Mine(c.Store.AccountRecords, "usrId"), c);

    /// <summary>The user's red packets, a page at a time.</summary>
    public static Reply RedPacketList(Call c) => Reply.Rows(c.Mine(c.Store.RedPackets, "usrId"), c);
}
