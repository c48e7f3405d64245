using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ColdChainServer;
using UnityEngine;
using Xunit;

public class ManifestTests : AppHarness
{
    /// <summary>Logs in as the company and opens the page of its order in transit (04 待卸货, 05 待验收).</summary>
    void OpenOrder(string id)
    {
        Do("type phonenumber 13800000001", "type password 123456", "click LoginButton", "click OrderButton", "click filter2", "click DD20261201" + id);
    }

    /// <summary>A file the phone's picker will hand over next.</summary>
    void Pick(string content)
    {
        string path = Path.Combine(Application.persistentDataPath, content + ".photo");
        File.WriteAllText(path, content);
        Do("pick " + path);
    }

    string Kept(string path)
    {
        return System.Text.Encoding.UTF8.GetString(Store.Files[path]);
    }

    /// <summary>The goods' names the page's rows show (check boxes or labels).</summary>
    string Lines()
    {
        return string.Join(" ", Regex.Matches(Do("show"), @"Row\(Clone\)/(Check  \[[ x]\]|goodsNm  \[click\]) (\S+)").Select(m => m.Groups[2].Value));
    }

    static Row Line(Store store, string seq)
    {
        return store.ManifestLines.FirstOrDefault(l => l["orderId"] == "DD2026120104" && l["manfstSeq"] == seq);
    }

    // J27: three photos and a signature, each missing one named; asked, the receipt is kept and the order awaits check.
    [Fact]
    public void UploadsAReceiptWithPhotosAndSignature()
    {
        OpenOrder("04");
        Do("click UploadButton");
        Assert.Contains("message: 卸货中照片不可为空", Do("click SureButton"));
        Pick("unloading");
        Do("click picture1");
        Pick("unloaded");
        Do("click picture2");
        Pick("warehouse");
        Do("click picture3", "click MessageBox(Clone)/SureButton");
        Assert.Contains("message: 手写签字不可为空", Do("click SureButton"));
        Do("click MessageBox(Clone)/SureButton", "draw Signature");
        Assert.Contains("question: 您确认要提交了吗？", Do("click SureButton"));
        Assert.Contains("scene loaded: OrderDetail4", Do("click ConfirmBox(Clone)/SureButton"));

        Assert.Equal("待验收", Store.Orders.First(o => o["orderId"] == "DD2026120104")["statset"]);
        Row receipt = Store.Receipts.Single(r => r["orderId"] == "DD2026120104");
        Assert.Equal(new[] { "unloading", "unloaded", "warehouse" }, new[] { "picture1", "picture2", "picture3" }.Select(p => Kept(receipt[p])));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Screenshot.jpg")), Store.Files[receipt["signature"]]);
        Do("click BackButton");
        Assert.Contains("Canvas/Orders/filter1", Do("show"));
    }

    // J28: the receipt's time, photos and signature, downloaded from the paths the server gives.
    [Fact]
    public void ShowsTheReceipt()
    {
        Row receipt = Store.Receipts.First(r => r["orderId"] == "DD2026120105");
        receipt["picture2"] = Store.SaveFile(new byte[] { 1, 2, 3 });
        OpenOrder("05");
        Assert.Contains("scene loaded: TrukReturn", Do("click receiptStat"));
        string page = Do("show");
        Assert.Contains("receiptTm  [click] 2026-12-03 16:00:00", page);
        Assert.Contains("picture2/bigImagePath  \"" + receipt["picture2"] + "\"", page);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, Path.GetFileName(receipt["picture2"]))));
    }

    // J29: the lines with the time row after them, the loading photo, the submit info and the lines' photos as shipping marks.
    [Fact]
    public void ListsTheManifestWithPhotos()
    {
        Line(Store, "2")["picture"] = Store.SaveFile(new byte[] { 4 });
        Row manifest = Store.Manifests.First(m => m["orderId"] == "DD2026120104");
        manifest["shipPic1"] = Store.SaveFile(new byte[] { 5 });
        OpenOrder("04");
        Assert.Contains("scene loaded: TrukList", Do("click CheckLoadButton"));
        string page = Do("show");
        Assert.Equal("冷鲜猪肉白条 冷鲜猪排骨", Lines());
        Assert.Contains("Table/Content/TimeRow/updateTime  [click] 2026-12-02 08:00:00", page);
        Assert.Contains("TimeRow/updater  [click] 芜湖肉联厂", page);
        Assert.Contains("Photos/shipPic1/bigImagePath  \"" + manifest["shipPic1"] + "\"", page);
        Assert.Contains("Photos/driverInfo  [click] 2026-12-02 08:00:00", page);
        Assert.Contains("Photos/driverInfo2  [click] 芜湖肉联厂", page);
        Assert.Contains("Photos/Wares/Ware(Clone)/ware/bigImagePath  \"" + Line(Store, "2")["picture"] + "\"", page);
        Assert.Single(Regex.Matches(page, "Ware\\(Clone\\)/ware  "));
    }

    // J30: delete and submit need a checked line and ask first; a declined submit sends nothing; a second is refused.
    [Fact]
    public void ChecksDeletesAndSubmitsLines()
    {
        OpenOrder("04");
        Do("click BillListButton");
        Assert.Equal("冷鲜猪肉白条 冷鲜猪排骨", Lines());
        Assert.Contains("message: 您还没有清点您的货物！", Do("click DeleteButton"));
        Do("click MessageBox(Clone)/SureButton", "click 冷鲜猪排骨");
        Assert.Contains("question: 货物清单数据删除后将无法复原。", Do("click DeleteButton"));
        Do("click ConfirmBox(Clone)/SureButton");
        Assert.Equal("冷鲜猪肉白条", Lines());
        Assert.Null(Line(Store, "2"));

        Assert.Contains("message: 您还没有清点您的货物", Do("click SubmitButton"));
        Do("click MessageBox(Clone)/SureButton", "click 冷鲜猪肉白条");
        Assert.Contains("question: 货物清单一经提交后将无法再次提交。", Do("click SubmitButton"));
        Do("click ConfirmBox(Clone)/CancelButton");
        Assert.Equal("0", Store.Manifests.First(m => m["orderId"] == "DD2026120104")["submitted"]);
        Do("click SubmitButton");
        Assert.Contains("message: 货物清单提交成功！", Do("click ConfirmBox(Clone)/SureButton"));
        Assert.Equal("1", Store.Manifests.First(m => m["orderId"] == "DD2026120104")["submitted"]);
        Do("click MessageBox(Clone)/SureButton", "click SubmitButton");
        Assert.Contains("message: 货物清单提交失败。原因：货物清单已提交，不能再次提交", Do("click ConfirmBox(Clone)/SureButton"));
    }

    // J30: the table numbers its lines from 0 as shown and a line put in at a place takes that number; a sort goes the way asked; a submit's reply marks the saved rows and names the others.
    [Fact]
    public void TableNumbersSortsAndReadsASubmitReply()
    {
        OpenOrder("04");
        Do("click BillListButton");
        DataTable table = GameObject.Find("Table").GetComponent<DataTable>();
        Func<string> numbers = () => string.Join(",", table.GetComponentsInChildren<DataRow>().Select(r => r.rowNumber));
        Assert.Equal("0,1", numbers());
        table.SortByDataField("manfstSeq");
        Assert.Equal("冷鲜猪肉白条 冷鲜猪排骨", Lines());
        table.SortByDataField("manfstSeq", false);
        Assert.Equal("冷鲜猪排骨 冷鲜猪肉白条", Lines());

        table.SetRowStatus(0, RowStatus.OldModified);
        table.ExampleSubmitCallBack("[{\"Result\":true,\"Row\":0},{\"Result\":false,\"Row\":1}]");
        Assert.Equal(RowStatus.OldRow, table.GetComponentInChildren<DataRow>().rowStatus);
        Assert.Contains("数据提交结束，共有1行数据受到影响，第2未能成功保存", Do("show"));

        table.AddRow(UnityEngine.Object.Instantiate(table.GetComponentInChildren<DataRow>().gameObject), 1);
        Assert.Equal("0,1,2", numbers());
    }

    /// <summary>A table with a title row of two columns, 300 and 200 wide, over a content 400 wide, its rows 80 high.</summary>
    static DataTable TitledTable()
    {
        GameObject go = Layout.Node(Layout.Canvas("Sheet"), "Table", false);
        go.AddComponent<UnityEngine.UI.ScrollRect>();
        var table = go.AddComponent<DataTable>();
        GameObject content = Layout.Node(go, "Content");
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 0);
        Layout.Set(table, "tableContent", content);
        Layout.Set(table, "hasTitle", true);
        Layout.Set(table, "rowModel", Layout.Prefab(() => new GameObject("Row")));
        Layout.Set(table, "gridModel", Layout.Prefab(() => Layout.Label(null, "Cell").gameObject));
        Layout.Set(table, "titleBarModel", Layout.Prefab(() =>
        {
            var bar = Layout.Button(null, "Title", null, "");
            bar.gameObject.AddComponent<UnityEngine.UI.Image>();
            bar.gameObject.AddComponent<UnityEngine.UI.LayoutElement>();
            return bar.gameObject;
        }).GetComponent<UnityEngine.UI.Button>());
        table.rowHeight = 80;
        table.columns = new[] { 300, 200 }.Select(w => new ColumnInfo { title = "货物", dataField = "goodsNm", width = w }).ToList();
        go.SetActive(true);
        return table;
    }

    // J30: a table widens its content to its columns, keeps its height to its rows over reloads, and moves to its one row at the top.
    [Fact]
    public void TableFitsItsColumnsAndRows()
    {
        DataTable table = TitledTable();
        RectTransform content = table.transform.FindChild("Content").GetComponent<RectTransform>();
        Assert.Equal(500, content.sizeDelta.x);
        string twoRows = "{\"RowNumber\":2,\"Datas\":[{\"goodsNm\":\"冷鲜猪蹄\"},{\"goodsNm\":\"冷鲜猪排骨\"}]}";
        table.ShowData(twoRows);
        table.ShowData(twoRows);
        Assert.Equal(80 + 2 * 80, content.sizeDelta.y);

        table.ShowData("{\"RowNumber\":1,\"Datas\":[{\"goodsNm\":\"冷鲜猪蹄\"}]}");
        table.MoveToRow(0);
        Assert.Equal(1, table.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition);
    }

    // J31: a photo and every field needed; the category from its wheel, the types from their toggles, a shipping mark added and removed.
    [Fact]
    public void AddsALine()
    {
        OpenOrder("04");
        Do("click BillListButton", "click AddButton");
        Assert.Contains("CategoryTip  \"请选择货物分类\"", Do("show"));
        Assert.Contains("message: 请上传新图片", Do("click SureButton"));
        Pick("pigfeet");
        Do("click picture", "click MessageBox(Clone)/SureButton");
        Assert.Contains("message: 请完善清单信息", Do("click SureButton"));
        Do("click MessageBox(Clone)/SureButton", "type goodsNm 冷鲜猪蹄", "type weight 1.5", "type volume 3");
        Do("click goodsType", "click Content/水产品", "click TurkListPicker(Clone)/SureButton", "click 肉类", "click 速冻食品");
        Pick("mark1");
        Do("click AddMark");
        Pick("mark2");
        Do("click AddMark", "click DeleteMark");
        string page = Do("show");
        Assert.Contains("goodsType  [input] \"水产品\"", page);
        Assert.Contains("wareType  [input] \"肉类,速冻食品\"", page);
        Assert.Single(Regex.Matches(page, "Marks/Mark\\(Clone\\)/mark  "));

        Assert.Contains("scene loaded: BillList", Do("click SureButton"));
        Assert.Equal("冷鲜猪肉白条 冷鲜猪排骨 冷鲜猪蹄", Lines());
        Row line = Line(Store, "3");
        Assert.Equal("冷鲜猪蹄 1.5 3 水产品 肉类,速冻食品", string.Join(" ", new[] { "goodsNm", "weight", "volume", "goodsType", "wareType" }.Select(f => line[f])));
        Assert.Equal("pigfeet", Kept(line["picture"]));
        Do("click BackButton");
        Assert.Contains("Canvas/Panel/BillListButton", Do("show"));
    }

    // J32: the checked line opens filled; saved, its photo stays; deleted after a question.
    [Fact]
    public void EditsAndDeletesALine()
    {
        string photo = Line(Store, "2")["picture"] = Store.SaveFile(new byte[] { 6 });
        OpenOrder("04");
        Do("click BillListButton");
        Assert.Contains("message: 您还没有清点您的货物！", Do("click EditButton"));
        Do("click MessageBox(Clone)/SureButton", "click 冷鲜猪排骨");
        Assert.Contains("scene loaded: WareEdit", Do("click EditButton"));
        Assert.Contains("goodsNm  [input] \"冷鲜猪排骨\"", Do("show"));
        Do("type weight 5");
        Assert.Contains("scene loaded: BillList", Do("click SureButton"));
        Assert.Equal("5", Line(Store, "2")["weight"]);
        Assert.Equal(photo, Line(Store, "2")["picture"]);

        Do("click 冷鲜猪排骨", "click EditButton");
        Assert.Contains("question: 确定要删除此条清单的信息吗？", Do("click DeleteButton"));
        Assert.Contains("scene loaded: BillList", Do("click ConfirmBox(Clone)/SureButton"));
        Assert.Equal("冷鲜猪肉白条", Lines());
        Assert.Null(Line(Store, "2"));
    }

    // At most nine shipping marks.
    [Fact]
    public void TakesNineShippingMarksAtMost()
    {
        OpenOrder("04");
        Do("click BillListButton", "click AddButton");
        for (int i = 0; i < 9; i++)
        {
            Pick("mark" + i);
            Do("click AddMark");
        }
        Assert.Contains("message: 最多添加9张唛头照片", Do("click AddMark"));
        Assert.Equal(9, Regex.Matches(Do("show"), "Marks/Mark\\(Clone\\)/mark  ").Count);
    }

    // A receipt of an order no longer being unloaded is refused: the server's reason shown, nothing kept.
    [Fact]
    public void RefusesAReceiptOfAFinishedOrder()
    {
        OpenOrder("04");
        Do("click UploadButton");
        foreach (string picture in new[] { "picture1", "picture2", "picture3" })
        {
            Pick(picture);
            Do("click " + picture);
        }
        Do("draw Signature", "click SureButton");
        Store.Orders.First(o => o["orderId"] == "DD2026120104")["statset"] = "已完成";
        Assert.Contains("message: 订单已完成，不能上传回执", Do("click ConfirmBox(Clone)/SureButton"));
        Assert.DoesNotContain(Store.Receipts, r => r["orderId"] == "DD2026120104");
    }
}
