/*
 * Builds the driver scenes. The list and the selection page share DriverRow as the row factory
 * they give Table. The only difference is the row script: DriverListItem on the list, and
 * DriverListSelectItem when choosing a vehicle's driver, which also gets the DataControls of the
 * id and name. Set gives a script a member by its name, for controls that are not assigned to a
 * field here. Form pages hand their script the InputField, Text and Image controls it changes, and
 * each ends with a Saved box or a back button.
 */
using UnityEngine;
using UnityEngine.UI;
using static Layout;
using static VehicleLayout;

/// <summary>
/// The driver pages: the list (DriverManage), the add form (DriverDetailsAdd), the driver's page
/// (DriverData), the choice of a vehicle's driver (DriverSelected) and the empty page (NoDriverView).
/// </summary>
public static class DriverLayout
{
    [Builds("DriverManage")]
    static void DriverManage()
    {
        GameObject canvas = Canvas();
        // The canvas carries DriverManage, and the list page with its own DriverListView lies
        // below it.
        canvas.AddComponent<DriverManage>();
        GameObject page = Node(canvas, "DriverList");
        var list = page.AddComponent<DriverListView>();
        // The count is both shown and kept by the list, which updates it.
        list.driverCount = Show(page, "driverCount");
        list.search = Node(page, "search");
        Set(list, "input", Input(list.search, "searchInput"));
        Button(list.search, "SearchButton", list.SearchButtonClick, "搜索");
        // Table receives a factory, not a row, so it can make one row per driver; false picks the
        // plain DriverListItem script.
        Set(list, "Table", Table(page, "CarDriverScene", "GetDriverList", () => DriverRow(false)).gameObject);
        // Built hidden with its message, for the list to show when there are no drivers.
        list.noDriverPanel = Node(page, "noDriverPanel", false);
        Label(list.noDriverPanel, "Text", "您还没有添加司机");
        Set(list, "addDriverBin", Button(page, "AddDriverButton", list.AddDriverBin, "添加司机").gameObject);
        Button(page, "BackButton", list.BacktoHome, "返回");
        // Must come after the list is built, since the detail view keeps a reference to it.
        DetailView(canvas, list);
    }

    /// <summary>
    /// DriverDetailView, an older panel of the driver's page whose driverListView is this list:
    /// nothing in the scripts opens it, so it lies here hidden.
    /// </summary>
    static void DetailView(GameObject canvas, DriverListView list)
    {
        GameObject panel = Node(canvas, "DriverDetailView", false);
        var view = panel.AddComponent<DriverDetailView>();
        // Five names here: no third name and "Driver" as the fifth, where DriverData passes
        // "RequestDriver" in the third place.
        Window(panel, "CarDriverScene", "SaveDriver", null, "Driver");
        view.driverListView = list;
        view.driverIdTxt = Label(panel, "driverIdTxt", "手机号");
        view.driverIdInput = Field(panel, "driverId").GetComponent<InputField>();
        Field(panel, "driverName");
        view.selectedExpireDate = Label(panel, "selectedExpireDate");
        view.driverImg = Photo(panel, "drvLcnImg", "DetailLicenceImage", true);
        view.editType = Input(panel, "editType");
        view.AuthStatTxt = Bound(panel, "authStat", "authStat");
        view.reasonTxt = Label(panel, "reason");
        // Built with no action; anything it does on a click is up to the view that keeps it.
        view.OpenReason = Button(panel, "OpenReason", null, "查看原因");
        Set(view, "delDriverBin", Button(panel, "DeleteButton", view.DeleteBin, "删除"));
        Button(panel, "SaveButton", view.SaveDriver, "保存");
        Button(panel, "BackButton", view.Back, "返回");
    }

    /// <summary>A list row: name, phone (the driver's id) and the review tag, its Text on the tag's object and the Image on its parent.</summary>
    static GameObject DriverRow(bool select)
    {
        var row = new GameObject("DriverRow");
        Text name = Bound(row, "driverName", "driverName");
        Text phone = Bound(row, "driverId", "driverId");
        // The tag is the authStat Text's object, made under a new object that holds the Image, so
        // the row script gets the Text's object and the Image stays on its parent.
        GameObject tag = Bound(Add<Image>(row, "authStatImage").gameObject, "authStat", "authStat").gameObject;
        if (select)
        {
            var item = row.AddComponent<DriverListSelectItem>();
            item.phoneNum = phone;
            item.authStateImage = tag;
            // The selection row also gets the DataControls that Bound put on the id and name
            // objects, so a chosen row can pass both values on.
            item.driverId = phone.GetComponent<DataControl>();
            item.driverName = name.GetComponent<DataControl>();
        }
        else
        {
            var item = row.AddComponent<DriverListItem>();
            item.phoneNum = phone;
            item.authStateImage = tag;
        }
        return row;
    }

    [Builds("DriverDetailsAdd")]
    static void DriverDetailsAdd()
    {
        GameObject form = Node(Canvas(), "DriverForm");
        var add = form.AddComponent<DriverDetailsAdd>();
        Window(form, "CarDriverScene", "AddDriver");
        // Only the phone field is handed to the script; the name field and the expiry date are
        // still checked by their required rules.
        add.driverIdInput = Field(form, "driverId", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入司机手机号")).GetComponent<InputField>();
        Field(form, "driverName", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入司机姓名"));
        DataControl expiry = Field(form, "lcnExpDate", DataTypeId.Datetime, Rule(CompareOper.required, null, "请输入驾驶证有效期"));
        // Dates read and written as year-month-day, for example 2024-03-09, and the expiry field
        // gets a scrolling date picker through Set.
        expiry.DateTimeFormat = "yyyy-MM-dd";
        Set(expiry, "calenderControl", Pickers.DateScroll());
        add.driverImg = Photo(form, "drvLcnImg", "AddLicenceImage", true);
        Button(form, "SaveButton", add.SaveDriver, "提交");
        Button(form, "BackButton", add.Back, "返回");
        // The box Saved builds is kept so the script can open it once the driver is saved.
        add.MsgBox = Saved(form);
    }

    [Builds("DriverData")]
    static void DriverData()
    {
        GameObject form = Node(Canvas(), "DriverForm");
        var data = form.AddComponent<DriverData>();
        // The same pair as the detail view, plus "RequestDriver", a name the add form's Window
        // does not have.
        Window(form, "CarDriverScene", "SaveDriver", "RequestDriver", "Driver");
        data.driverIdInput = Field(form, "driverId").GetComponent<InputField>();
        Field(form, "driverName", DataTypeId.ShortText, Rule(CompareOper.required, null, "请输入司机姓名"));
        // The expiry date is shown as three separate fields, with the names taken exactly as
        // given, Day included.
        foreach (string part in new[] { "year", "month", "Day" }) Show(form, part);
        data.AuthStatTxt = Bound(form, "authStat", "authStat");
        // Here the Image lies directly on the form, apart from the authStat Text, unlike the row's
        // tag.
        data.aurhStatImage = Add<Image>(form, "authStatImage");
        data.reasonTxt = Label(form, "reason");
        data.editType = Label(form, "editType");
        data.driverImg = Photo(form, "drvLcnImg", "ViewLicenceImage", false);
        Button(form, "SaveButton", data.SaveDriver, "保存");
        Button(form, "DeleteButton", data.DeleteBin, "删除");
        Button(form, "BackButton", data.Back, "返回");
        data.MsgBox = Saved(form);
    }

    [Builds("DriverSelected")]
    static void DriverSelected()
    {
        GameObject page = Node(Canvas(), "DriverSelect");
        var select = page.AddComponent<DriverSelected>();
        select.search = Node(page, "search");
        Set(select, "input", Input(select.search, "searchInput"));
        Button(select.search, "SearchButton", select.SearchButtonClick, "搜索");
        Set(select, "Table", Table(page, "CarDriverScene", "GetSelectDriverList", () => DriverRow(true)).gameObject);
        Button(page, "BackButton", select.Back, "返回");
    }

    [Builds("NoDriverView")]
    static void NoDriverView()
    {
        // The page is only a message and one action, the view's LoadDriverDetailsAdd.
        Empty("您还没有添加司机", view => view.LoadDriverDetailsAdd);
    }
}
