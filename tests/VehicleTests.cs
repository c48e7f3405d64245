using System;
using System.IO;
using System.Linq;
using ColdChainServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The program with a photo for the phone's picker; a user's page opened after login, as the home page's buttons open it.</summary>
public abstract class FleetHarness : AppHarness
{
    protected readonly string photo = Path.GetTempFileName();

    protected FleetHarness()
    {
        File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
    }

    protected void Open(string phone, string scene)
    {
        Do("type phonenumber " + phone, "type password 123456", "click LoginButton");
        BackButtonScript.LoadPage(scene);
        Do("wait 1");
    }

    /// <summary>The texts of the objects of that name in the list's rows, joined by commas.</summary>
    protected static string List(string name)
    {
        return string.Join(",", GameObject.Find("Content").GetComponentsInChildren<Text>().Where(t => t.name == name).Select(t => t.text));
    }

    protected static Row Vehicle(string plate, string type, string state, string owner = "13800000001")
    {
        return new Row { ["owner"] = owner, ["pltNum"] = plate, ["vhcleType"] = type, ["vhcleLength"] = "9.6米", ["lcnExpDate"] = "2027-06-30", ["authStat"] = state };
    }

    protected static Row Driver(string phone, string name, string owner = "13800000001")
    {
        return new Row { ["owner"] = owner, ["driverId"] = phone, ["driverName"] = name, ["lcnExpDate"] = "2029-05-01", ["authStat"] = "审核OK" };
    }

    public override void Dispose()
    {
        File.Delete(photo);
        base.Dispose();
    }
}

public class VehicleTests : FleetHarness
{
    static readonly string[] Choices = { "click vhcleType", "click Content/冷藏车", "click CarTypePicker(Clone)/OkButton", "click vhcleType",
        "click vhcleLength", "click MetreWheel/Viewport/Content/9", "click TenthWheel/Viewport/Content/6米", "click LengthPicker(Clone)/OkButton", "click vhcleLength",
        "type lcnExpDate 2027-06-30" };

    void Photos(int count)
    {
        foreach (string field in new[] { "lcnMainImg", "lcnViceImg", "carFrontImg", "carMidImg", "carBackImg" }.Take(count)) Do("pick " + photo, "click " + field);
    }

    // J16: the form with its pickers and five photos (none may be missing); the vehicle is kept under review.
    [Fact]
    public void AddsAVehicleWithItsPhotosUnderReview()
    {
        Open("13800000001", "CarManage");
        Do("click AddButton", "type pltNum 皖A10001");
        Do(Choices);
        Photos(4);
        Assert.Contains("message: 车辆照片(后)不可为空！", Do("click SaveButton"));

        Do("pick " + photo, "click carBackImg");
        Assert.Contains("scene loaded: CarManage", Do("click SaveButton", "wait 2"));
        Row car = Assert.Single(Store.Vehicles);
        Assert.Equal(("13800000001", "冷藏车", "9.6米", "审核中"), (car["owner"], car["vhcleType"], car["vhcleLength"], car["authStat"]));
        Assert.Equal(File.ReadAllBytes(photo), Store.Files[car["carBackImg"]]);
        Assert.False(car.ContainsKey("editType"));
        Assert.Equal("皖A10001", List("车牌号"));
    }

    // J15: the user's vehicles; the drop-down filters' values joined as CarListView joins them; a search drops both filters, open or closed; a row opens the vehicle.
    [Fact]
    public void ListsSearchesAndFiltersTheVehicles()
    {
        Store.Vehicles.AddRange(new[] { Vehicle("皖A10001", "冷藏车", "审核OK"), Vehicle("皖B20002", "普通车", "审核中"),
            Vehicle("皖A30003", "冷藏车", "审核中"), Vehicle("苏E40004", "冷藏车", "审核OK", "13900000002") });
        Open("13800000001", "CarManage");
        Assert.Equal("皖A10001,皖B20002,皖A30003", List("车牌号"));

        Do("click 车辆类型", "click typeModel/List/冷藏车");
        Assert.Equal("皖A10001,皖A30003", List("车牌号"));
        Do("click 审核状态", "click filterAuthStatPanel/List/已通过");
        Assert.Equal("皖A10001", List("车牌号"));

        Assert.DoesNotContain("error", Do("type pltNumInput A3", "click SearchButton"));
        Assert.Equal("皖A30003", List("车牌号"));
        Do("click 审核状态", "click filterAuthStatPanel/List/审核中");
        Assert.Equal("皖B20002,皖A30003", List("车牌号"));
        Do("click 车辆类型", "click typeModel/List/普通车");
        Assert.Equal("皖B20002", List("车牌号"));

        Assert.Contains("scene loaded: CarData", Do("click Content/皖B20002"));
        Assert.Equal(("2", "皖B20002"), (LocalInfoAccess.GetLocalInfo("vhcleEdit", "vhcleEditType"), LocalInfoAccess.GetLocalInfo("vhcleEdit", "pltNum")));
    }

    /// <summary>The bytes of the picture an image field shows.</summary>
    static byte[] Shown(string field)
    {
        return ((Texture2D)GameObject.Find(field).GetComponentInChildren<RawImage>().texture).EncodeToJPG(100);
    }

    // J17, J39: the vehicle's page with its review state and photos (one viewed large, a touch closes it, one not taken opens nothing), an edit, a delete; opened again, the photo kept on the phone is shown.
    [Fact]
    public void ShowsEditsAndDeletesAVehicle()
    {
        Row car = Vehicle("皖A10001", "冷藏车", "审核NG");
        string image = car["lcnMainImg"] = Store.SaveFile(new byte[] { 7, 8, 9 });
        Store.Vehicles.Add(car);
        Open("13800000001", "CarManage");
        Do("click Content/皖A10001", "wait 1");
        string page = Do("show");
        Assert.Contains("lcnExpDateYear  [click] 2027", page);
        Assert.Contains("lcnExpDateMonth  [click] 06", page);
        Assert.Contains("reason  \"您的资料未通过审核，请重新提交\"", page);
        Assert.Contains("lcnMainImg/bigImagePath  \"" + image + "\"", page);

        Do("click lcnMainImg");
        CheckImage large = GameObject.Find("Canvas").GetComponentInChildren<CheckImage>();
        EngineHost.Click(large.gameObject);
        Do("wait 1");
        Assert.True(large == null);
        Assert.DoesNotContain("error", Do("click lcnViceImg"));
        Assert.Null(GameObject.Find("Canvas").GetComponentInChildren<CheckImage>());

        Assert.Contains("question: 您确定要保存该车辆的信息吗？", Do("type lcnExpDate 2028-01-15", "click SaveButton"));
        Assert.Contains("page back", Do("click SureButton", "wait 2"));
        Assert.Equal((new DateTime(2028, 1, 15), "审核中", image), (DateTime.Parse(car["lcnExpDate"]), car["authStat"], car["lcnMainImg"]));

        Do("click Content/皖A10001", "wait 1");
        Assert.Equal(new byte[] { 7, 8, 9 }, Shown("lcnMainImg"));
        Do("click DeleteButton");
        Assert.Contains("scene loaded: CarManage", Do("click SureButton"));
        Assert.Empty(Store.Vehicles);
    }

    // J18: with none, the list shows its empty panel (a driver has no search); the empty pages open the add forms.
    [Fact]
    public void EmptyPagesOpenTheAddForms()
    {
        Open("13900000002", "CarManage");
        string page = Do("show");
        Assert.Contains("noCarPanel/Text  \"您还没有添加车辆\"", page);
        Assert.DoesNotContain("pltNumInput", page);

        BackButtonScript.LoadPage("NoCarView");
        Assert.Contains("scene loaded: CarDataAdd", Do("wait 1", "click AddButton"));
        Assert.Contains("editType  [click] 1", Do("show"));
        BackButtonScript.LoadPage("NoDriverView");
        Assert.Contains("scene loaded: DriverDetailsAdd", Do("wait 1", "click AddButton"));
    }

    [Fact]
    public void RefusesAnIncompleteFormATakenPlateAndAnotherUsersVehicle()
    {
        Store.Vehicles.Add(Vehicle("皖A10001", "冷藏车", "审核OK", "13900000002"));
        Open("13800000001", "CarManage");
        Assert.Equal("", List("车牌号"));
        Do("click AddButton", "type pltNum 皖A10001");
        Photos(5);
        Do("click SaveButton");
        Assert.Contains("VerifyMessage/message/Text  \"请选择车辆类型\"", Do("show"));
        Do(Choices);
        Assert.Contains("message: 添加车辆信息失败！0001\n该车牌号的车辆已存在", Do("click SaveButton"));
        Assert.Single(Store.Vehicles);

        LocalInfoAccess.SetLocalInfo("vhcleEdit", "vhcleEditType", "2");
        LocalInfoAccess.SetLocalInfo("vhcleEdit", "pltNum", "皖A10001");
        BackButtonScript.LoadPage("CarData");
        Assert.Contains("车辆不存在", Do("click SureButton", "wait 1"));
        Assert.Contains("page back", Do("click SureButton"));
        Assert.Contains("Panel1/SaveButton  [button] 提交", Do("show"));
    }
}
