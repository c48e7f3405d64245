using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// The vehicle pages: the list (CarManage), the add form (CarDataAdd), the vehicle's page (CarData)
/// and the empty page (NoCarView).
/// </summary>
public static class VehicleLayout
{
    [Builds("CarManage")]
    static void CarManage()
    {
        GameObject canvas = Canvas();
        canvas.AddComponent<CarManage>();
        GameObject page = Node(canvas, "CarList");
        var list = page.AddComponent<CarListView>();
        list.carCount = Show(page, "carCount");
        list.search = Node(page, "search");
        list.input = Input(list.search, "pltNumInput");
        Button(list.search, "SearchButton", list.SearchVecleButtonClick, "搜索");
        list.typeModel = Filters(page, "typeModel", -270, "车辆类型", list.FilterVhcle, "普通车", "普通车", "冷藏车", "冷藏车");
        list.filterAuthStatPanel = Filters(page, "filterAuthStatPanel", 270, "审核状态", list.FilterAuthStat, "已通过", "审核OK", "审核中", "审核中", "未通过", "审核NG");
        Set(list, "datatable", Table(page, "CarVhcleScene", "GetVhcleList", CarRow).gameObject);
        list.noCarPanel = Node(page, "noCarPanel", false);
        Label(list.noCarPanel, "Text", "您还没有添加车辆");
        Button(page, "AddButton", list.AddCarDetailBin, "添加车辆");
        Button(page, "BackButton", list.Back, "返回");
    }

    /// <summary>
    /// A drop-down filter on one half of the page's top (x its centre): the header button opens its
    /// drop-down ("List"); a press outside the header's area, which takes in the drop-down, closes it
    /// (ClickAndDisapear). The entries, pairs of label and value: a Button with DropFilterClick (its
    /// filter the label) calling the list's filter with the value.
    /// </summary>
    static GameObject Filters(GameObject parent, string name, float x, string header, UnityAction<string> filter, params string[] entries)
    {
        GameObject panel = Button(parent, name, null, header).gameObject;
        panel.transform.localPosition = new Vector3(x, 700, 0);
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(540, 400);
        GameObject drop = Node(panel, "List", false);
        panel.GetComponent<Button>().onClick.AddListener(() => drop.SetActive(true));
        panel.AddComponent<ClickAndDisapear>().target = drop;
        var texts = new List<DropFilterClick.FilterText>();
        for (int i = 0; i < entries.Length; i += 2)
        {
            string value = entries[i + 1];
            Button button = Button(drop, entries[i], () => filter(value));
            var entry = button.gameObject.AddComponent<DropFilterClick>();
            entry.filter = entries[i];
            entry.filterText = texts;
            texts.Add(new DropFilterClick.FilterText { text = Label(button.gameObject, "Text", entries[i]) });
        }
        return panel;
    }

    /// <summary>A list row: the plate (the two children CarListItem reads it from), type, length, driver and the review tag.</summary>
    static GameObject CarRow()
    {
        var row = new GameObject("CarRow");
        var item = row.AddComponent<CarListItem>();
        Bound(row, "车牌号", "pltNum");
        Bound(row, "pltNumText", "pltNum");
        Bound(row, "vhcleType", "vhcleType");
        Bound(row, "vhcleLength", "vhcleLength");
        Bound(row, "driverName", "driverName");
        item.authStatImage = Show(row, "authStat").gameObject;
        item.authStatImage.AddComponent<Image>();
        return row;
    }

    [Builds("CarDataAdd")]
    static void CarDataAdd()
    {
        GameObject canvas = Canvas();
        GameObject form = Node(canvas, "Panel1");
        var add = form.AddComponent<CarDetailAdd>();
        CDataWindow dw = Window(form, "CarVhcleScene", "SaveVhcle");
        (add.pltNumInput, add.editType, add.driverNameInput, add.driverIDTxt, add.carImages) = VehicleFields(form, true);
        Button(form, "SelectDriverButton", add.SelectDriverBtnClick, "选择司机");
        Button(form, "SaveButton", add.SaveSubmit, "提交");
        Button(form, "BackButton", add.Back, "返回");
        add.MsgBox = Saved(form);
        dw.messagebox = Node(canvas, "VerifyMessage", false);
        dw.messagebox.AddComponent<CDataWindow>();
        Show(dw.messagebox, "message");
    }

    [Builds("CarData")]
    static void CarData()
    {
        GameObject form = Node(Canvas(), "Panel1");
        var view = form.AddComponent<CarDetailView>();
        Window(form, "CarVhcleScene", "SaveVhcle", "RequestVhcle", "Vhcle");
        (view.pltNumInput, view.editType, view.driverNameInput, view.dirverIdTxt, view.carImages) = VehicleFields(form, false);
        foreach (string part in new[] { "lcnExpDateYear", "lcnExpDateMonth", "lcnExpDateDay" }) Show(form, part);
        view.AuthStatTxt = Bound(form, "authStat", "authStat");
        view.aurhStatImage = Add<Image>(form, "authStatImage");
        view.reasonTxt = Label(form, "reason");
        Button(form, "SelectDriverButton", view.SelectDriver, "选择司机");
        Button(form, "SaveButton", view.SaveVhcle, "保存");
        Button(form, "DeleteButton", view.DeleteEnter, "删除");
        Button(form, "BackButton", view.Back, "返回");
        view.MsgBox = Saved(form);
    }

    /// <summary>
    /// The fields of both vehicle forms: plate, type and length with their pickers, the licence's
    /// expiry date, the driver (filled by DriverSelected), the edit type, and the five photos, picked
    /// from the phone on the add form and viewed large on the vehicle's page.
    /// </summary>
    static (InputField, DataControl, DataControl, DataControl, Image[]) VehicleFields(GameObject form, bool add)
    {
        InputField plate = Field(form, "pltNum", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入车牌号")).GetComponent<InputField>();
        Set(Show(form, "vhcleType", DataTypeId.ShortText, Rule(CompareOper.required, null, "请选择车辆类型")), "calenderControl", Pickers.CarType());
        Set(Show(form, "vhcleLength", DataTypeId.ShortText, Rule(CompareOper.required, null, "请选择车长")), "calenderControl", Pickers.Length());
        DataControl expiry = Field(form, "lcnExpDate", DataTypeId.Datetime, Rule(CompareOper.required, null, "请输入行驶证有效期"));
        expiry.DateTimeFormat = "yyyy-MM-dd";
        Set(expiry, "calenderControl", Pickers.DateScroll());
        DataControl driverName = Show(form, "driverName"), driverId = Show(form, "driverId"), editType = Show(form, "editType");
        string[] photos = { "lcnMainImg", "lcnViceImg", "carFrontImg", "carMidImg", "carBackImg" };
        var images = new Image[photos.Length];
        for (int i = 0; i < photos.Length; i++) images[i] = Photo(form, photos[i], (add ? "Add" : "View") + photos[i], add);
        return (plate, editType, driverName, driverId, images);
    }

    /// <summary>An image field with the Image the scripts look their ImageCallBcak up from: picked from the phone, or else viewed large.</summary>
    internal static Image Photo(GameObject form, string field, string imageName, bool choose)
    {
        return Picture(form, field, imageName, choose, !choose).gameObject.AddComponent<Image>();
    }

    /// <summary>The box shown for a while after a save.</summary>
    internal static GameObject Saved(GameObject form)
    {
        GameObject box = Node(form, "MsgBox", false);
        Label(box, "Text", "提交成功，请等待审核");
        return box;
    }

    [Builds("NoCarView")]
    static void NoCarView()
    {
        Empty("您还没有添加车辆", view => view.OnCarAddBtnClick);
    }

    /// <summary>An empty page (DriverView): its text, the add button and back.</summary>
    internal static void Empty(string text, Func<DriverView, UnityAction> add)
    {
        GameObject page = Node(Canvas(), "DriverView");
        var view = page.AddComponent<DriverView>();
        Label(page, "Text", text);
        Button(page, "AddButton", add(view), "添加");
        Button(page, "BackButton", view.Back, "返回");
    }
}
