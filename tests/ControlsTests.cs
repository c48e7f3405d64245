using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Layout;

public class ControlsTests : Harness
{
    readonly GameObject canvas;

    public ControlsTests()
    {
        EngineHost.resourceLoader = Resource;
        canvas = Canvas();
    }

    // J37: a form's values are shown and read back by field name, of each type, and pass their rules.
    [Fact]
    public void DataWindowShowsReadsAndVerifiesEachType()
    {
        var dw = canvas.AddComponent<CDataWindow>();
        Field(canvas, "name", DataTypeId.ShortText, Rule(CompareOper.required, null, "name"));
        Field(canvas, "count", DataTypeId.Number, Rule(CompareOper.bigger, "0", "count"));
        Field(canvas, "price", DataTypeId.Money, Rule(CompareOper.dataType, null, "price"));
        Field(canvas, "volume", DataTypeId.Float).DateTimeFormat = "0.0";
        Field(canvas, "day", DataTypeId.Datetime).DateTimeFormat = "yyyy-MM-dd";
        Choice(canvas, "pooled", DataTypeId.Bool, "拼车");
        Choice(canvas, "kind", DataTypeId.SingleChoice, "冷冻", "冷藏");
        Choice(canvas, "kinds", DataTypeId.MultiChoice, "冷冻", "冷藏", "常温");

        dw.SetData("NAME", "鲜奶");
        dw.SetData("count", 12);
        dw.SetData("price", "35.50");
        dw.SetData("volume", 2.25f);
        dw.SetData("day", "2026-12-14");
        dw.SetData("pooled", "True");
        dw.SetData("kind", "冷藏");
        dw.SetData("kinds", new List<string> { "冷冻", "常温" });

        Assert.Equal("鲜奶", dw.GetData("name"));
        Assert.Equal("12", dw.GetData("count"));
        Assert.Equal("35.50", dw.GetData("price"));
        Assert.Equal("2.3", dw.GetData("volume"));
        Assert.Equal(new DateTime(2026, 12, 14), dw.GetData("day"));
        Assert.Equal(true, dw.GetData("pooled"));
        Assert.Equal("冷藏", dw.GetData("kind"));
        Assert.Equal(new List<string> { "冷冻", "常温" }, dw.GetData("kinds"));
        Assert.True(dw.Verify());
    }

    /// <summary>Types the text into the field and verifies it: the message shown, or null when it passes.</summary>
    static string Refusal(DataControl field, string text)
    {
        field.GetComponent<InputField>().text = text;
        return field.VerifyData() ? null : GameObject.Find("ContentText").GetComponent<Text>().text;
    }

    // J37: the rules run in their order and the first that fails shows its message.
    [Fact]
    public void RulesStopAtTheFirstThatFails()
    {
        DataControl phone = Field(canvas, "phone", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入手机号码"),
            Rule(CompareOper.normalRegex, @"^1\d{10}$", "请输入正确的手机号码"), Rule(CompareOper.notEqual, "13800000001", "该手机号已绑定"));
        DataControl amount = Field(canvas, "amount", DataTypeId.Money, Rule(CompareOper.dataType, null, "金额最多两位小数"), Rule(CompareOper.bigger, "0", "金额须大于0"));
        DataControl name = Field(canvas, "name", DataTypeId.ShortText, Rule(CompareOper.lengthNoBigger, "8", "名称不超过四个汉字"));
        DataControl day = Field(canvas, "day", DataTypeId.Datetime, Rule(CompareOper.bigger, "DateTime.Now", "日期须晚于今天"));
        DataControl photo = Field(canvas, "photo", DataTypeId.Image, Rule(CompareOper.dataType, null, "请选择图片"));
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
        File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8 });

        Assert.Equal("请输入手机号码", Refusal(phone, " "));
        Assert.Equal("请输入正确的手机号码", Refusal(phone, "1380000000"));
        Assert.Equal("该手机号已绑定", Refusal(phone, "13800000001"));
        Assert.Null(Refusal(phone, "13800000002"));
        Assert.Equal("金额最多两位小数", Refusal(amount, "1.234"));
        Assert.Equal("金额须大于0", Refusal(amount, "0"));
        Assert.Null(Refusal(amount, "0.05"));
        Assert.Equal("名称不超过四个汉字", Refusal(name, "鲜运冷链公司"));
        Assert.Null(Refusal(name, "鲜运冷链"));
        Assert.Equal("日期须晚于今天", Refusal(day, DateTime.Now.ToString("yyyy-MM-dd")));
        Assert.Null(Refusal(day, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")));
        Assert.Null(Refusal(photo, file));
        File.Delete(file);
        Assert.Equal("请选择图片", Refusal(photo, file));
    }

    /// <summary>A field whose click opens the picker, holding the value, the picker built and opened.</summary>
    static DataControl Picked(GameObject parent, string field, DataTypeId type, GameObject picker, string value, string format = null)
    {
        DataControl dc = Field(parent, field, type);
        dc.DateTimeFormat = format;
        Set(dc, "calenderControl", picker);
        dc.GetComponent<InputField>().text = value;
        EngineHost.Step();
        EngineHost.Click(dc.gameObject);
        EngineHost.Step();
        return dc;
    }

    static void Choose(DataControl field, string wheel, string row)
    {
        EngineHost.Click(field.DateScrollInst.transform.FindChild(wheel).GetComponentsInChildren<ScrollItem>().Single(i => i.itemText.text == row).gameObject);
        EngineHost.Step();
    }

    static string Confirm(DataControl field)
    {
        EngineHost.Click(field.DateScrollInst.transform.FindChild("OkButton").gameObject);
        return field.GetComponent<InputField>().text;
    }

    // J38: the date wheels open on the field's value, so a confirm keeps it, and write the rows chosen.
    [Fact]
    public void DateWheelsOpenOnTheValueAndWriteTheChosenRows()
    {
        DataControl day = Picked(canvas, "day", DataTypeId.Datetime, Pickers.DateScroll(), "2026-12-14", "yyyy-MM-dd");
        DataControl at = Picked(canvas, "at", DataTypeId.Datetime, Pickers.DateTimeScroll(), "2026-12-14 08:00", "yyyy-MM-dd HH:mm");

        Confirm(day);
        Assert.Equal("2026-12-14", Confirm(day));
        Confirm(at);
        Assert.Equal("2026-12-14 08:00", Confirm(at));

        Choose(day, "Year", "2027年");
        Choose(day, "Day", "31日");
        Assert.Equal("2027-12-31", Confirm(day));
        Choose(at, "Month", "2月");
        Assert.Equal(2 + 28 + 2, at.DateScrollInst.transform.FindChild("Day").GetComponentsInChildren<ScrollItem>().Length);
        Choose(at, "Day", "28日");
        Choose(at, "Hour", "17点");
        Assert.Equal("2026-02-28 17:00", Confirm(at));

        EngineHost.Click(at.gameObject);
        Assert.False(at.DateScrollInst.activeSelf);
    }

    // J38: the number, temperature and pooling wheels open on the value and write the rows chosen.
    [Fact]
    public void NumberWheelsWriteTheirTextIntoTheField()
    {
        DataControl weight = Picked(canvas, "weight", DataTypeId.ShortText, Pickers.NumberScroll(), "3.5吨");
        DataControl cold = Picked(canvas, "temperature", DataTypeId.ShortText, Pickers.CentigradeScrollPanel(), "12摄氏度");
        Toggle pool = Toggle(canvas, "pool", "拼车");
        DataControl pooled = Picked(pool.gameObject, "pooled", DataTypeId.ShortText, Pickers.TrueOrFalseScroll(), "不拼车");

        Assert.Equal("3.5吨", Confirm(weight));
        Choose(weight, "Integer", "12");
        Choose(weight, "Decimal", "0吨");
        Assert.Equal("12.0吨", Confirm(weight));
        Assert.Equal("12.0摄氏度", Confirm(cold));
        Choose(cold, "Decimal", "5摄氏度");
        Assert.Equal("12.5摄氏度", Confirm(cold));
        Assert.Equal("拼车", Confirm(pooled));
        Assert.True(pool.isOn);
        Choose(pooled, "Choice", "不拼车");
        Assert.Equal("不拼车", Confirm(pooled));
        Assert.False(pool.isOn);
    }

    // J38: a wheel moved to a row as it opens, or scrolled to one, keeps as its row the one it centres, as its snap reads it.
    [Fact]
    public void WheelsKeepTheRowTheyCentre()
    {
        DataControl day = Picked(canvas, "day", DataTypeId.Datetime, Pickers.DateScroll(), "2026-12-05", "yyyy-MM-dd");
        IntegerScroll days = day.DateScrollInst.transform.FindChild("Day").GetComponent<IntegerScroll>();
        Func<int> snapped = () =>
        {
            days.scrollRect.beDraged = true;
            EngineHost.Step();
            return days.curRow;
        };
        int moved = days.curRow;
        Assert.Equal(moved, snapped());
        days.ScrollToRow(10);
        Assert.Equal(10, snapped());
    }

    // J38: the calendar under a date field turns the year with the month and writes the day clicked.
    [Fact]
    public void CalendarTurnsTheYearAndWritesTheDay()
    {
        DataControl due = Field(canvas, "due", DataTypeId.Datetime);
        due.DateTimeFormat = "yyyy-MM-dd HH:mm";
        DateCalender calendar = UnityEngine.Object.Instantiate(Pickers.DateCalender(), due.transform).GetComponent<DateCalender>();
        EngineHost.Step();
        calendar.yearCtrl.GetComponent<InputField>().text = "2026";
        calendar.monthCtrl.GetComponent<Text>().text = "12";
        EngineHost.Click(GameObject.Find("NextMonth"));
        Assert.Equal("2027-1", calendar.yearCtrl.GetComponent<InputField>().text + "-" + calendar.monthCtrl.GetComponent<Text>().text);
        EngineHost.Click(GameObject.Find("PrevMonth"));
        Assert.Equal("2026-12", calendar.yearCtrl.GetComponent<InputField>().text + "-" + calendar.monthCtrl.GetComponent<Text>().text);
        calendar.hourCtrl.GetComponent<InputField>().text = "9";
        calendar.minuteCtrl.GetComponent<InputField>().text = "30";

        Text[] days = calendar.dayContainer.GetComponentsInChildren<Text>();
        EngineHost.Click(days.First(d => d.text == "30").transform.parent.gameObject);
        Assert.Equal("", due.GetComponent<InputField>().text);
        EngineHost.Click(days.First(d => d.text == "14" && d.color == Color.black).transform.parent.gameObject);
        Assert.Equal("2026-12-14 09:30", due.GetComponent<InputField>().text);
        Assert.True(calendar == null);
    }

    // J40: the web view's sample pages: a local file and a text loaded and shown, a countdown that shows the view, a scene by its build index.
    [Fact]
    public void WebViewPagesLoadAndShow()
    {
        var pages = canvas.AddComponent<LocalHTMLSceneManager>();
        pages.fileName = "help.html";
        pages.htmlText = "<p>冷链运输须知</p>";
        var printed = new System.IO.StringWriter();
        Console.SetOut(printed);
        pages.LoadFromFile();
        pages.LoadFromText();
        Assert.Equal("[web view] load file:///android_asset/help.html\n[web view] shown\n[web view] html <p>冷链运输须知</p>\n[web view] shown\n", printed.ToString().Replace("\r", ""));

        var top = Add<TopSceneManager>(canvas, "Top");
        top.countDownText = Label(canvas, "CountDown");
        top.webview = Node(canvas, "Page", false);
        EngineHost.Run(9.5f);
        Assert.Equal("Show web view in 1s", top.countDownText.text);
        Assert.False(top.webview.activeSelf);
        EngineHost.Run(1);
        Assert.True(top.webview.activeSelf);

        EngineHost.sceneLoader = SceneBuilder;
        EngineHost.buildScenes = new List<string> { "Login" };
        Add<Navigator>(canvas, "Navigator").NavigateTo(0);
        EngineHost.Step();
        Assert.NotNull(GameObject.Find("LoginButton"));
    }
}

public class ControlsOnServerTests : AppHarness
{
    // J41: the eye on the password shows it and hides it again.
    [Fact]
    public void EyeShowsAndHidesThePassword()
    {
        Assert.Contains("password  [input] \"123456\"", Do("type password 123456", "click WatchPassword", "show"));
        Assert.Contains("password  [input] \"******\"", Do("click WatchPassword", "show"));
    }

    // J41: a vehicle filter's drop-down opened by its header stays for a press inside and closes at a press outside; the list's wait panel is stretched to the screen by its spinner.
    [Fact]
    public void WaitSpinnerAndFilterDropDowns()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton", "click CarButton");
        Assert.Contains("typeModel/List/冷藏车", Do("click 车辆类型", "click typeModel/List/冷藏车", "show"));
        Transform wait = GameObject.Find("Canvas").transform.FindChild("MessageShowWait(Clone)");
        Assert.Equal(new Vector2(1080, 1920), wait.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(50, 50), wait.FindChild("Loading").GetComponent<RectTransform>().sizeDelta);

        string page = Do("click 审核状态", "show");
        Assert.Contains("filterAuthStatPanel/List/已通过", page);
        Assert.DoesNotContain("typeModel/List", page);
    }

    // J41: on a smaller screen the spinner keeps its share of the screen.
    [Fact]
    public void WaitSpinnerScalesWithTheScreen()
    {
        EngineHost.screenWidth = 720;
        EngineHost.screenHeight = 1280;
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton", "click CarButton", "click 车辆类型", "click typeModel/List/冷藏车");
        Vector2 spinner = GameObject.Find("Canvas").transform.FindChild("MessageShowWait(Clone)/Loading").GetComponent<RectTransform>().sizeDelta;
        Assert.Equal("33.3 33.3", spinner.x.ToString("0.0") + " " + spinner.y.ToString("0.0"));
    }

    /// <summary>The driver, with twenty records more, logged in and on his account page.</summary>
    void OpenAccountWithTwentyRecords()
    {
        for (int i = 0; i < 20; i++) Store.AccountRecords.Add(new ColdChainServer.Row { ["usrId"] = "13900000002", ["FuHao"] = "+", ["Amount"] = "1.00", ["orderId"] = "订单号:DD20261201" + i });
        Do("type phonenumber 13900000002", "type password 123456", "click LoginButton", "click AccountButton");
    }

    /// <summary>The rows the record list shows.</summary>
    static int RecordRows()
    {
        return GameObject.Find("Content").GetComponentsInChildren<DataRow>().Length;
    }

    // J41: the driver's records: a swipe up at the bottom shows five more cached rows, then asks for the next page; a swipe down at the top reloads.
    [Fact]
    public void RecordSwipesShowFiveRowsMoreThenTheNextPage()
    {
        OpenAccountWithTwentyRecords();
        Do("click RecordButton");

        Assert.Equal(10, RecordRows());
        Do("swipe Content up");
        Assert.Equal(15, RecordRows());
        Do("swipe Content up");
        Assert.Equal(20, RecordRows());
        Do("swipe 订单号:DD2026120116 up");
        Assert.Equal(23, RecordRows());
        Do("swipe Content down");
        Assert.Equal(10, RecordRows());
    }

    // J41: after a first load that failed, a pull at the bottom shows the page it asks for; a reload pulled while the next page loads leaves no wait box.
    [Fact]
    public void RecordPullsAfterAFailureOrWhileLoading()
    {
        OpenAccountWithTwentyRecords();
        string served = CWebServiceClient.serverUrl;
        CWebServiceClient.serverUrl = "http://127.0.0.1:1/";
        Do("click RecordButton");
        CWebServiceClient.serverUrl = served;
        Assert.Equal(0, RecordRows());
        Do("swipe Content up");
        Assert.Equal(5, RecordRows());

        Do("swipe Content up", "swipe Content up", "swipe Content up");
        DragableTable table = GameObject.Find("Content").transform.GetComponentInParent<DragableTable>();
        ScrollRect scroll = table.GetComponent<ScrollRect>();
        scroll.verticalNormalizedPosition = 0;
        table.OnEndDrag();
        scroll.verticalNormalizedPosition = 1;
        table.OnEndDrag();
        Assert.DoesNotContain("MessageShowWait", Do("wait 1", "show"));
        Assert.Equal(23, RecordRows());
    }

    // J42: LoginScript logs in through its form, keeps the user name and closes the form; a refusal leaves both.
    [Fact]
    public void LoginScriptKeepsTheUserName()
    {
        GameObject panel = Canvas("LoginPanel");
        Window(panel, "LoginScene", "Login");
        Field(panel, "phonenumber", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入手机号码"));
        Field(panel, "password");
        var script = Add<LoginScript>(panel, "Login");
        Do("type LoginPanel/phonenumber 13800000001", "type LoginPanel/password 654321");

        script.OnLogin();
        Assert.Equal("UnLogined", LoginScript.userName);
        Do("type LoginPanel/password 123456");
        script.OnLogin();
        Assert.Equal("13800000001", LoginScript.userName);
        Assert.False(panel.activeSelf);
    }

    // J42: the leftover panels go back a page.
    [Fact]
    public void LeftoverPanelsGoBack()
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton", "click UsrflewButton");
        foreach (string page in new[] { "Order", "SeekCondition" })
        {
            BackButtonScript.LoadPage(page);
            Do("wait 0");
        }
        new GameObject("Route").AddComponent<RouteDetail>().Back();
        Assert.Contains("filter1", Do("show"));
        new GameObject("Routes").AddComponent<RouteManage>().Back();
        Assert.Contains("Panel/Title", Do("show"));
    }
}
