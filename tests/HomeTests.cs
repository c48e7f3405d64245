using ColdChainServer;
using UnityEngine;
using Xunit;

public class HomeTests : AppHarness
{
    const string Company = "13800000001", Driver = "13900000002";

    /// <summary>A fresh start of the player, logged in as the user: what the home page shows.</summary>
    string Home(string phone, string gps = null)
    {
        Restart(EngineHost.persistentDataPath);
        Launch();
        if (gps != null) Do("gps " + gps);
        Do("type phonenumber " + phone, "type password 123456", "click LoginButton");
        return Do("show");
    }

    // J9: the company's home counts its own vehicles, drivers and orders, shows its city, opens Usrflew and its pages.
    [Fact]
    public void CompanyHomeCountsItsOwnRecords()
    {
        Store.Orders.Clear();
        Store.Vehicles.AddRange(new[] { new Row { ["owner"] = Company, ["pltNum"] = "沪A10001" }, new Row { ["owner"] = Company }, new Row { ["owner"] = Driver } });
        Store.Drivers.Add(new Row { ["owner"] = Company });
        Store.Orders.AddRange(new[] { new Row { ["carrier"] = Company, ["statset"] = "待揽收" }, new Row { ["carrier"] = Company, ["statset"] = "待卸货" },
            new Row { ["carrier"] = Company, ["statset"] = "待卸货" }, new Row { ["carrier"] = Driver, ["statset"] = "待揽收" } });
        string home = Home(Company);
        Assert.Contains("scene Main\n", home);
        foreach (string shown in new[] { "pltNum/Text  \"沪A10001\"", "carCount/Text  \"2\"", "driverCount/Text  \"1\"", "toTake/Text  \"1\"", "toUnload/Text  \"2\"", "currentCity/Text  \"上海\"" })
            Assert.Contains(shown, home);
        Assert.DoesNotContain("redPacketGo", home);

        Assert.Contains("scene loaded: Usrflew", Do("click UsrflewButton"));
        Do("click BackButton");
        Assert.Contains("currentCity/Text  \"上海\"", Do("show"));
        Assert.Contains("scene loaded: CarManage", Do("click CarButton"));
    }

    // J9, MainLoad.InitializeCheck: a driver with his one driver record and authenticated gets the switch; starting and stopping show.
    [Fact]
    public void DriverSwitchesOrderTaking()
    {
        Store.Drivers.Add(new Row { ["owner"] = Driver });
        string home = Home(Driver);
        Assert.Contains("scene Main1\n", home);
        Assert.Contains("redPacketGo/RedPacketButton", home);
        Assert.Contains("accountGo/AccountButton", home);
        Assert.Contains("stopOrder/StartButton", home);
        Assert.DoesNotContain("addBar", home);

        Do("click StartButton");
        string taking = Do("show");
        Assert.Contains("startOrder/StopButton", taking);
        Assert.Contains("addBar/Text  \"自动接单中\"", taking);
        Assert.DoesNotContain("stopOrder", taking);
        Assert.Contains("startOrder/StopButton", Home(Driver));

        Do("click StopButton");
        Assert.Contains("stopOrder/StartButton", Do("show"));
        Assert.Contains("scene loaded: NoCarView", Do("click CarButton"));
    }

    // MainLoad.InitializeCheck: no switch for a company, nor for a driver without his driver record.
    [Fact]
    public void NoSwitchForACompanyOrADriverWithoutHisRecord()
    {
        Store.Drivers.Add(new Row { ["owner"] = Company });
        Assert.DoesNotContain("Order/", Home(Company));
        Assert.DoesNotContain("Order/", Home(Driver));
    }

    // J10: the poll keeps the user's unread message count under NewMessageCount.
    [Fact]
    public void PollKeepsTheUnreadMessageCount()
    {
        Home(Company);
        Assert.Equal("1", LocalInfoAccess.GetLocalInfo("NewMessageCount"));
        Store.Messages.Add(new Row { ["usrId"] = Company, ["isRead"] = "0" });
        Do("wait 3");
        Assert.Equal("2", LocalInfoAccess.GetLocalInfo("NewMessageCount"));
        Store.Messages.ForEach(m => m["isRead"] = "1");
        Do("wait 3");
        Assert.Equal("0", LocalInfoAccess.GetLocalInfo("NewMessageCount"));
    }

    // J11: without GPS the driver's city stays empty; with it the city is shown, kept, and answered next time.
    [Fact]
    public void GpsCityIsShownAndKept()
    {
        Assert.Contains("currentCity  [click] \n", Home(Driver));
        Do("gps 30.54 117.06", "wait 60");
        Assert.Contains("gpsCity/Text  \"安庆市\"", Do("show"));
        Assert.Null(Store.UserOf(Driver).City);

        string home = Home(Driver, "30.54 117.06");
        Assert.Contains("currentCity/Text  \"安徽省安庆市\"", home);
        Assert.Contains("gpsCity/Text  \"安庆市\"", home);
        Assert.Equal("安庆", Store.UserOf(Driver).City);
        Assert.Contains("currentCity/Text  \"安徽省安庆\"", Home(Driver, "39.9 116.4"));
    }

    // J12: a province lists its cities; a city, or a municipality at once, is kept; the kept city is marked when the panel opens again.
    [Fact]
    public void ServiceCityIsChosenAndMarked()
    {
        Home(Company);
        Do("click currentCity", "click 安徽");
        Assert.Matches("CityItem\\(Clone\\)  \\[button\\] 合肥\n.*安庆\n.*芜湖\n", Do("show"));
        Do("click Cities/CityItem(Clone)");
        string shown = Do("show");
        Assert.Contains("currentCity/Text  \"合肥市\"", shown);
        Assert.DoesNotContain("CitySelect", shown);
        Assert.Equal("合肥", Store.UserOf(Company).City);

        MainLoad._instance.Initialize();
        Assert.Equal("安徽省合肥", MainLoad._instance.currentCity.GetData());
        Assert.DoesNotContain("error", Do("click currentCity"));
        Do("click BackButton", "click 北京");
        Assert.Contains("currentCity/Text  \"北京市\"", Do("show"));
        Assert.Equal("北京", Store.UserOf(Company).City);
    }
}
