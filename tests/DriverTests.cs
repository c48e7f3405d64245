/*
 * Tests the driver pages through scripted UI steps run by FleetHarness, checking both the printed
 * screen and the rows in Store. Each test seeds Store.Drivers with Driver rows, opens a scene as a
 * user with Open, runs steps such as type, click, pick and wait through Do, and reads the listed
 * ids with List. A Driver row given a third argument is left out of user 13800000001's list, so
 * that argument sets another owner; the refusal test relies on this.
 */
using System.IO;
using ColdChainServer;
using Xunit;

public class DriverTests : FleetHarness
{
    // J19: the user's drivers, searched by name, all again for a blank search; a row opens the driver's page.
    [Fact]
    public void ListsAndSearchesTheDrivers()
    {
        Store.Drivers.AddRange(new[] { Driver("13900000002", "王师傅"), Driver("13700000003", "李师傅"), Driver("13600000004", "赵师傅", "13900000002") });
        Open("13800000001", "DriverManage");
        // The 赵师傅 row belongs to 13900000002, so only the first two rows are listed, in the order
        // they were added.
        Assert.Equal("13900000002,13700000003", List("driverId"));
        Do("type searchInput 李", "click SearchButton");
        Assert.Equal("13700000003", List("driverId"));
        // A type step with no text clears the field, which makes the search blank again.
        Do("type searchInput", "click SearchButton");
        Assert.Equal("13900000002,13700000003", List("driverId"));

        Assert.Contains("scene loaded: DriverData", Do("click Content/李师傅"));
        // Opening a row leaves the chosen id under driverEdit/driverId, the key the refusal test
        // sets directly before it loads DriverData.
        Assert.Equal("13700000003", LocalInfoAccess.GetLocalInfo("driverEdit", "driverId"));
    }

    // J20: the id preset to the user, the licence photo required; the driver is kept under review.
    [Fact]
    public void AddsADriverWithTheLicencePhotoUnderReview()
    {
        Open("13800000001", "DriverManage");
        Assert.Contains("scene loaded: DriverDetailsAdd", Do("click AddDriverButton"));
        // The id field starts out holding the user's own number.
        Assert.Contains("driverId  [input] \"13800000001\"", Do("show"));
        Assert.Contains("message: 请上传驾驶证照片！", Do("type driverId 13900000002", "type driverName 王师傅", "type lcnExpDate 2029-05-01", "click SaveButton"));

        // SureButton dismisses the message. The pick step chooses the file that the following
        // click on drvLcnImg uploads, and the wait lets the save finish before the scene changes
        // back.
        Assert.Contains("scene loaded: DriverManage", Do("click SureButton", "pick " + photo, "click drvLcnImg", "click SaveButton", "wait 3"));
        Row driver = Assert.Single(Store.Drivers);
        Assert.Equal(("13800000001", "王师傅", "审核中"), (driver["owner"], driver["driverName"], driver["authStat"]));
        // The stored file is found through the name kept in the row's drvLcnImg field, and it must
        // match the picked photo byte for byte.
        Assert.Equal(File.ReadAllBytes(photo), Store.Files[driver["drvLcnImg"]]);
        // The list shows the id that was typed, while the owner stays the preset user id.
        Assert.Equal("13900000002", List("driverId"));
    }

    // J21: the driver's page (expiry date in parts, review state), an edit, a delete.
    [Fact]
    public void ShowsEditsAndDeletesADriver()
    {
        Row driver = Driver("13900000002", "王师傅");
        Store.Drivers.Add(driver);
        Open("13800000001", "DriverManage");
        Do("click Content/王师傅", "wait 1");
        string page = Do("show");
        // The expiry is shown in three separate fields; the month and day keep their leading
        // zeros.
        Assert.Contains("year  [click] 2029", page);
        Assert.Contains("month  [click] 05", page);
        Assert.Contains("Day  [click] 01", page);
        Assert.Contains("reason  \"您的资料已通过审核\"", page);

        Assert.Contains("page back", Do("type driverName 王大师傅", "click SaveButton", "wait 2"));
        // The page edits the seeded row in place, and any edit puts the driver back under review.
        Assert.Equal(("王大师傅", "审核中"), (driver["driverName"], driver["authStat"]));

        // DeleteButton only asks for confirmation; the row goes only after SureButton.
        Do("click Content/王师傅", "wait 1", "click DeleteButton");
        Assert.Contains("scene loaded: DriverManage", Do("click SureButton"));
        Assert.Empty(Store.Drivers);
    }

    // J22: a driver picked, searched for, fills the vehicle being added, and the one of the driver's own vehicle page (as the driver's home opens it).
    [Fact]
    public void PicksTheDriverOfANewVehicleAndOfTheOwnVehiclePage()
    {
        Store.Drivers.AddRange(new[] { Driver("13900000002", "王师傅"), Driver("13700000003", "李师傅"), Driver("13600000004", "赵师傅", "13900000002") });
        Store.Vehicles.Add(Vehicle("苏E40004", "冷藏车", "审核OK", "13900000002"));
        Open("13800000001", "CarManage");
        Do("click AddButton", "click SelectDriverButton");
        Assert.Equal("13900000002,13700000003", List("driverId"));
        Do("type searchInput 李", "click SearchButton");
        Assert.Equal("13700000003", List("driverId"));
        Do("click Content/李师傅");
        string form = Do("show");
        Assert.Contains("Panel1/driverName  [click] 李师傅", form);
        Assert.Contains("Panel1/driverId  [click] 13700000003", form);

        // Launch starts again at the login page, and this time 13900000002 signs in; that is the
        // driver assigned to the vehicle 苏E40004. As this driver's owner in Store, they see 赵师傅 in
        // the picker.
        Launch();
        Do("type phonenumber 13900000002", "type password 123456", "click LoginButton");
        Assert.Contains("scene loaded: CarData", Do("click CarButton"));
        Do("wait 1", "click SelectDriverButton", "click Content/赵师傅");
        Assert.Contains("Panel1/driverName  [click] 赵师傅", Do("show"));
        Do("click SaveButton", "click SureButton");
        // Saving writes the picked driver's id onto the existing vehicle row.
        Assert.Equal("13600000004", Store.Vehicles[0]["driverId"]);
    }

    [Fact]
    public void RefusesAnUnnamedDriverATakenOneAndAnotherUsersOne()
    {
        Store.Drivers.AddRange(new[] { Driver("13900000002", "王师傅"), Driver("13600000004", "赵师傅", "13900000002") });
        Open("13800000001", "DriverDetailsAdd");
        Do("pick " + photo, "click drvLcnImg", "type driverId 13900000002", "type lcnExpDate 2029-05-01");
        // Photo, id and date are given, so only the missing name is reported.
        Assert.Contains("message: 请输入司机姓名", Do("click SaveButton"));
        // 13900000002 is already one of this user's drivers, so it cannot be added again.
        Assert.Contains("message: 该司机已添加", Do("click SureButton", "type driverName 王师傅", "click SaveButton"));

        LocalInfoAccess.SetLocalInfo("driverEdit", "driverId", "13600000004");
        BackButtonScript.LoadPage("DriverData");
        // 13600000004 belongs to another user, so its page reports that the driver does not exist,
        // and confirming the message goes back.
        Assert.Contains("message: 司机不存在", Do("click SureButton", "wait 1"));
        Assert.Contains("page back", Do("click SureButton"));

        LocalInfoAccess.SetLocalInfo("driverEdit", "driverId", "13900000002");
        BackButtonScript.LoadPage("DriverData");
        // The page loaded this user's own driver, but the id field was changed to another user's
        // driver before deleting, so the delete is refused.
        Assert.Contains("message: 司机不存在", Do("wait 1", "type driverId 13600000004", "click DeleteButton", "click SureButton"));
        // Neither refused delete removed a row.
        Assert.Equal(2, Store.Drivers.Count);
    }
}
