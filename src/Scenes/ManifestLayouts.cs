using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// An order's receipt pages (upload with photos and signature, view) and its manifest pages (list
/// with photos, check, add and edit a line).
/// </summary>
public static class ManifestLayouts
{
    const string Service = "CarCheckScene";

    static GameObject Panel()
    {
        return Node(Canvas(), "Panel");
    }

    /// <summary>Three photos, the signature pad (its strokes placed through the main camera), 重写 and 提交.</summary>
    [Builds("ReceiptUpload")]
    static void ReceiptUpload()
    {
        Add<Camera>(null, "Main Camera");
        GameObject panel = Panel();
        var page = panel.AddComponent<ReceiptUpload>();
        page.image1 = Picture(panel, "picture1", "ReceiptImage1", true, false);
        page.image2 = Picture(panel, "picture2", "ReceiptImage2", true, false);
        page.image3 = Picture(panel, "picture3", "ReceiptImage3", true, false);
        page.signature = Add<Signature>(panel, "Signature");
        page.signature.receipt = page;
        Button(panel, "ClearButton", page.signature.Clear, "重写");
        Button(panel, "SureButton", page.UploadReceipt, "提交");
        Button(panel, "BackButton", page.Back, "返回");
    }

    /// <summary>The receipt of the order: its time, photos and signature (a tap shows one large).</summary>
    [Builds("TrukReturn")]
    static void Receipt()
    {
        GameObject panel = Panel();
        Window(panel, Service, "ReceiptInfo", null, "Receipt");
        Show(panel, "orderId");
        Show(panel, "receiptTm");
        for (int i = 1; i <= 3; i++) Picture(panel, "picture" + i, "ReturnImage" + i, false, true);
        Picture(panel, "signature", "ReturnSignature", false, true);
        Button(panel, "BackButton", panel.AddComponent<TrukReturn>().Back, "返回");
    }

    /// <summary>
    /// The manifest: its lines with the time row (TimeRow, moved into the table), and beside them
    /// the loading photos, the submit info and the shipping-mark photos (Photos, WareListInit).
    /// </summary>
    [Builds("TrukList")]
    static void List()
    {
        GameObject panel = Panel();
        Window(panel, Service, "TrukList");
        Show(panel, "orderId");
        var list = panel.AddComponent<WareList>();
        list.table = Table(panel, false);
        list.timeObject = Node(panel, "TimeRow");
        Window(list.timeObject, Service, null);
        Show(list.timeObject, "updateTime");
        Show(list.timeObject, "updater");
        Button(panel, "BackButton", list.Back, "返回");

        GameObject photos = Node(panel.transform.parent.gameObject, "Photos");
        Window(photos, Service, "TrukList");
        Show(photos, "orderId");
        foreach (string field in new[] { "shipPic1", "shipPic2", "crgListPic" }) Picture(photos, field, field + "Image", false, true);
        Show(photos, "driverInfo");
        Show(photos, "driverInfo2");
        var init = photos.AddComponent<WareListInit>();
        init.imageListWare = Node(photos, "Wares");
        init.imageModel = Prefab(() =>
        {
            var ware = new GameObject("Ware");
            Picture(ware, "ware", "WareImage", false, true);
            return ware;
        });
    }

    /// <summary>The lines to check: each row's check box is labelled with the goods' name.</summary>
    [Builds("BillList")]
    static void Check()
    {
        GameObject panel = Panel();
        Window(panel, Service, "TrukList");
        Show(panel, "orderId");
        var check = panel.AddComponent<WareCheck>();
        check.table = Table(panel, true);
        Button(panel, "AddButton", check.ToAddWare, "添加");
        Button(panel, "EditButton", check.ToEditWare, "编辑");
        Button(panel, "DeleteButton", check.DeleteTruk, "删除");
        Button(panel, "SubmitButton", check.SubmitWareEditInfo, "提交清单");
        Button(panel, "BackButton", check.Back, "返回");
    }

    /// <summary>The manifest lines, a row each; with check boxes (a Toggle with its CheckBox) where they are checked.</summary>
    static DataTable Table(GameObject parent, bool checkBoxes)
    {
        var table = Add<DataTable>(parent, "Table");
        table.columns = new List<ColumnInfo>();
        Set(table, "tableContent", Node(table.gameObject, "Content"));
        Set(table, "rowModel", Prefab(() =>
        {
            var row = new GameObject("Row");
            GameObject name = row;
            if (checkBoxes)
            {
                name = Add<Toggle>(row, "Check").gameObject;
                name.AddComponent<LayoutElement>();
                name.AddComponent<CheckBox>();
            }
            Show(name, "goodsNm");
            foreach (string field in new[] { "goodsType", "wareType", "weight", "volume", "manfstSeq" }) Show(row, field);
            Picture(row, "picture", "LinePicture", false, true);
            return row;
        }));
        return table;
    }

    /// <summary>
    /// A line's fields: name, weight (with its wheel, in 吨) and volume (the inputs in the order CarTrukListEdit reads them;
    /// each change handed to the given readers), the category on its wheel, and the required photo
    /// (an Image over its picture).
    /// </summary>
    static Image Line(GameObject panel, params UnityAction[] readers)
    {
        string[] fields = { "goodsNm", "weight", "volume" };
        for (int i = 0; i < fields.Length; i++)
        {
            UnityAction read = readers.Length > 0 ? readers[i] : null;
            DataControl field = Field(panel, fields[i]);
            if (read != null) field.GetComponent<InputField>().onValueChanged.AddListener(_ => read());
            if (fields[i] == "weight") Set(field, "calenderControl", Pickers.NumberScroll());
        }
        Set(Field(panel, "goodsType"), "calenderControl", Pickers.TurkList());
        return Picture(panel, "picture", "WarePicture", true, false).gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// A new line: CategoryTip first (CarTrukListEdit writes its prompt into the panel's first Text),
    /// the fields, the cargo types' toggles over wareType, the shipping-mark photos (AddMark adds
    /// one, at most nine; a photo's DeleteMark removes it). CarTrukListEdit's delete button is laid
    /// hidden: its handler is empty.
    /// </summary>
    [Builds("WareAdd")]
    static void AddLine()
    {
        GameObject panel = Panel();
        Window(panel, Service, "CarOwnerAddTrukList");
        Label(panel, "CategoryTip");
        var add = panel.AddComponent<TurkListAdd>();
        var edit = panel.AddComponent<CarTrukListEdit>();
        add.manfstSeq = edit.manfstSep = Label(panel, "manfstSeq");
        edit.delete = Button(panel, "DeleteButton", edit.deletetrukmessage, "删除");
        edit.delete.gameObject.SetActive(false);
        add.picture1 = Line(panel, edit.trukname, edit.trukweight, edit.trukvolume);

        GameObject wares = Node(panel, "Wares");
        var set = wares.AddComponent<WareSet>();
        set.wareText = Field(wares, "wareType").GetComponent<InputField>();
        foreach (string type in new[] { "肉类", "水产品", "果蔬", "速冻食品", "医药" })
        {
            Toggle toggle = Toggle(wares, type, type);
            var color = toggle.gameObject.AddComponent<WordColorChange>();
            color.wareText = set.wareText.textComponent;
            toggle.onValueChanged.AddListener(_ => { set.SetWareData(); color.WordColorChange1(); });
        }

        GameObject marks = Node(panel, "Marks");
        var tile = Add<Ware>(marks, "AddMark");
        Label(tile.gameObject, "Text", "添加唛头照片");
        tile.wareItem = marks;
        tile.parentOBJ = Node(panel, "MarkHolder");
        tile.imageItem = Prefab(() =>
        {
            var mark = new GameObject("Mark");
            Show(mark, "mark", DataTypeId.Image);
            var delete = Add<DeleteWare>(mark, "DeleteMark");
            delete.parent = mark;
            Label(delete.gameObject, "Text", "删除");
            return mark;
        });

        Button(panel, "SureButton", add.SumbitBtnClick, "提交");
        Button(panel, "BackButton", add.Back, "返回");
    }

    /// <summary>The checked line, filled by TurkListEdit: save or delete it.</summary>
    [Builds("WareEdit")]
    static void EditLine()
    {
        GameObject panel = Panel();
        Window(panel, Service, null, null, "TrukList");
        var page = panel.AddComponent<TurkListEdit>();
        page.picture1 = Line(panel);
        Field(panel, "wareType");
        Button(panel, "SureButton", page.SumbitBtnClick, "保存");
        Button(panel, "DeleteButton", page.OnDeleteBtnClick, "删除");
        Button(panel, "BackButton", page.Back, "返回");
    }
}
