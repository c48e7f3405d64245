/*
 * Builds the home scenes. Main and Main1 come from one Home method and differ only in the action
 * and label of the car and driver buttons. Home gives MainLoad the fields and bars it switches.
 * The red-packet, account, start and stop, auto-order and fill-in-your-details parts are built
 * hidden for it to show. The current-city field opens a city picker through Prefab. Inside the
 * picker, province entries switch to a city panel that CarCitySelect fills from a hidden template
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>The home pages (Main for companies, Main1 for individual drivers), their service-city panel, and Usrflew.</summary>
public static class HomeLayout
{
    [Builds("Main")]
    static void Company() { Home(false); }

    [Builds("Main1")]
    static void Driver() { Home(true); }

    static void Home(bool personal)
    {
        // Only one poller: GameObject.Find sees active objects only, and a new CWebServiceClient
        // is made when no active MessagePoll exists, so building the home again does not add a
        // second one beside it.
        if (GameObject.Find("MessagePoll") == null) new GameObject("MessagePoll").AddComponent<CWebServiceClient>();
        GameObject panel = Node(Canvas(), "Panel");
        var load = panel.AddComponent<MainLoad>();
        Window(panel, "CarMainScene", "Initialize");
        Show(panel, "pltNum");
        Show(panel, "carCount");
        Show(panel, "driverCount");
        // The two order counts are passed on as the Text under each shown field, not as the fields
        // themselves.
        load.ToTake = Show(panel, "toTake").GetComponentInChildren<Text>();
        load.ToUnLoad = Show(panel, "toUnload").GetComponentInChildren<Text>();
        load.currentCity = Show(panel, "currentCity");
        load.gpsCity = Show(panel, "gpsCity");
        // The picker is given as a factory and not built here; it gets both city fields so a
        // choice can be written back to the current city.
        Set(load.currentCity, "calenderControl", Prefab(() => CityPanel(load.currentCity, load.gpsCity)));
        Button(panel, "CarButton", personal ? load.PersonalToCarManager : load.ToCarManage, personal ? "我的车辆" : "车辆管理");
        Button(panel, "DriverButton", personal ? load.PersonalToDriverManager : load.ToDriverManage, personal ? "我的信息" : "司机管理");
        Button(panel, "OrderButton", load.ToOrder, "我的订单");
        Button(panel, "ToTakeButton", () => load.OrderInit("0"), "待揽收");
        Button(panel, "ToUnloadButton", () => load.OrderInit("2"), "待卸货");
        Button(panel, "UsrflewButton", load.ToUsrFlew, "使用流程");
        load.redPacketGo = Node(panel, "redPacketGo", false);
        Button(load.redPacketGo, "RedPacketButton", load.ToRedPacket, "红包");
        load.accountGo = Node(panel, "accountGo", false);
        Button(load.accountGo, "AccountButton", load.ToAccountManageCargo, "我的账单");
        load.stopOrder = Node(panel, "stopOrder", false);
        Button(load.stopOrder, "StartButton", load.ChangeStat1, "开始接单").onClick.AddListener(load.Initialize);
        load.startOrder = Node(panel, "startOrder", false);
        Button(load.startOrder, "StopButton", load.ChangeStat, "停止接单").onClick.AddListener(load.Initialize);
        load.addBar = Node(panel, "addBar", false);
        Label(load.addBar, "Text", "自动接单中");
        load.toEditMsg = Node(panel, "toEditMsg", false);
        Label(load.toEditMsg, "Text", "请完善您的真实信息");
        Button(load.toEditMsg, "EditButton", load.ToDriverEdit, "去完善");
    }

    /// <summary>The service-city picker: the GPS city, the provinces, a province's cities from the server.</summary>
    static GameObject CityPanel(DataControl currentCity, DataControl gpsCity)
    {
        var root = new GameObject("CitySelect");
        var select = root.AddComponent<CarCitySelect>();
        select.SelectPanel = root;
        select.asignCity = currentCity;
        select.gpsCity = gpsCity;
        // The GPS entry has no panel given to its Select, unlike the province and city entries.
        select.cityInfo = Label(Item(root, "GpsCity", null).gameObject, "cityInfo");
        GameObject provinces = Node(root, "ProvincePanel");
        GameObject cities = Node(root, "CityPanel", false);
        Select first = null;
        // The provinces are made in this fixed order, and the first one made is kept in first for
        // the back button.
        foreach (string name in "北京 上海 天津 重庆 河北 山西 辽宁 吉林 黑龙江 江苏 浙江 安徽 福建 江西 山东 河南 湖北 湖南 广东 海南 四川 贵州 云南 陕西 甘肃 青海 台湾 内蒙古 广西 西藏 宁夏 新疆 香港 澳门".Split(' '))
        {
            Select province = Item(provinces, name, select);
            province.ProvincePanel = provinces;
            province.CityPanel = cities;
            // Each province gets its own Button whose click runs its Select.OnClick, with both
            // panels given to it so it can switch from provinces to cities.
            province.gameObject.AddComponent<Button>().onClick.AddListener(province.OnClick);
            Label(province.gameObject, "Text", name);
            first = first ?? province;
        }
        Button back = Button(cities, "BackButton", select.ClearCityPanel, "返回");
        // Back also runs HideInfo of the first province, so any province's entry will do; first
        // cannot be null, since the list above is never empty.
        back.onClick.AddListener(first.HideInfo);
        select.citySelectPanel = Node(cities, "Cities");
        Button(root, "CloseButton", select.HideCityPanel, "取消");
        // The city row model: kept under a hidden holder, itself active so that its copies are.
        select.prefabItem = Item(Node(root, "Templates", false), "CityItem", select).gameObject;
        select.prefabItem.AddComponent<Button>();
        Label(select.prefabItem, "Text");
        // Last: it may show the same name as an item, and AsignCityInitilize marks the first match.
        select.selectedCity = Label(root, "selectedCity");
        return root;
    }

    /// <summary>A list entry as Select highlights it: its Image and Select on the entry, its Text below.</summary>
    static Select Item(GameObject parent, string name, CarCitySelect panel)
    {
        GameObject item = Node(parent, name);
        // The Image is added before Select on the same object, the object Select highlights.
        item.AddComponent<Image>();
        var select = item.AddComponent<Select>();
        select.carPanel = panel;
        return select;
    }

    [Builds("Usrflew")]
    static void Usrflew()
    {
        GameObject panel = Node(Canvas(), "Panel");
        Label(panel, "Title", "使用流程：添加车辆和司机，接单，揽收，卸货，上传回单");
        // The page script is only needed for its Back, so it is added inline.
        Button(panel, "BackButton", panel.AddComponent<Usrflew>().Back, "返回");
    }
}
