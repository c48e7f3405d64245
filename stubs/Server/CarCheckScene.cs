// Replacement of the platform's web service: an order's receipt (photos and signature) and its
// cargo manifest (the lines, added, edited, deleted, and the manifest submitted once).
namespace ColdChainServer;

public partial class Store
{
    /// <summary>Each order's manifest: "orderId", "updateTime" and "updater" of its last change, "submitted" ("1" once submitted), the loading photos "shipPic1", "shipPic2", "crgListPic".</summary>
    public List<Row> Manifests { get; set; } = [];
    /// <summary>Manifest lines: "orderId", "manfstSeq" and the fields the line form posts (goodsNm, weight, volume, goodsType, wareType, the photo "picture").</summary>
    public List<Row> ManifestLines { get; set; } = [];
    /// <summary>Receipts: "orderId", "receiptTm", the photos "picture1"-"picture3" and "signature".</summary>
    public List<Row> Receipts { get; set; } = [];
}

public static partial class CarCheckScene
{
    /// <summary>A refusal as ReceiptUpload shows the server's message: code "0001".</summary>
    static Reply Refuse(string message)
    {
        var reply = Reply.Fail(message);
        reply["ErrorCode"] = "0001";
        return reply;
    }

    /// <summary>The manifest of the user's order (orderId), or null.</summary>
    static Row Manifest(Call c) => OwnerOrderDetails.Order(c) == null ? null : c.Store.Manifests.FirstOrDefault(m => m.Get("orderId") == c["orderId"]);

    static IEnumerable<Row> Lines(Call c) => c.Store.ManifestLines.Where(l => l.Get("orderId") == c["orderId"]);

    static Row Line(Call c) => Lines(c).FirstOrDefault(l => l.Get("manfstSeq") == c["manfstSeq"]);

    static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    /// <summary>Keeps the receipt of an order being unloaded or awaiting check, replacing any before: the order awaits check.</summary>
    public static Reply ReceiptUpLoad(Call c)
    {
        Row order = OwnerOrderDetails.Order(c);
        if (order == null) return Refuse("没有找到该订单");
        if (order["statset"] is not ("待卸货" or "待验收")) return Refuse("订单" + order["statset"] + "，不能上传回执");
        var receipt = new Row { ["orderId"] = order["orderId"], ["receiptTm"] = Now() };
        c.SaveFiles(receipt);
        c.Store.Receipts.RemoveAll(r => r["orderId"] == order["orderId"]);
        c.Store.Receipts.Add(receipt);
        order["statset"] = "待验收";
        return Reply.Ok();
    }

    /// <summary>The receipt of the user's order under "Receipt".</summary>
    public static Reply ReceiptInfo(Call c)
    {
        Row receipt = OwnerOrderDetails.Order(c) == null ? null : c.Store.Receipts.FirstOrDefault(r => r["orderId"] == c["orderId"]);
        if (receipt == null) return Refuse("该订单还没有上传回执");
        var reply = Reply.Ok();
        reply["Receipt"] = receipt;
        return reply;
    }

    /// <summary>
    /// The manifest of the user's order: its lines (RowNumber, Datas), the time and user of its last
    /// change (updateTime, updater, driverName), the loading photos, and the lines' photos as "ware".
    /// </summary>
    public static Reply TrukList(Call c)
    {
        Row manifest = Manifest(c);
        if (manifest == null) return Refuse("没有找到该订单的货物清单");
        var reply = Reply.Rows(Lines(c), c);
        reply["updateTime"] = manifest["updateTime"];
        reply["updater"] = reply["driverName"] = manifest["updater"];
        foreach (string photo in new[] { "shipPic1", "shipPic2", "crgListPic" }) reply[photo] = manifest.Get(photo) ?? "";
        reply["ware"] = Lines(c).Select(l => l.Get("picture")).Where(p => p != null).ToList();
        return reply;
    }

    /// <summary>The line (orderId, manfstSeq) under "TrukList", for its edit page.</summary>
    public static Reply CarOwnerTrukListEditStart(Call c)
    {
        Row line = Manifest(c) == null ? null : Line(c);
        if (line == null) return Refuse("没有找到该条清单");
        var reply = Reply.Ok();
        reply["TrukList"] = line;
        return reply;
    }

    /// <summary>Adds a line to the manifest (an empty manfstSeq makes a new one), or saves the line of that manfstSeq; a photo sent replaces its photo.</summary>
    public static Reply CarOwnerAddTrukList(Call c)
    {
        Row manifest = Manifest(c), fields = c.Fields(), line = Line(c);
        if (manifest == null) return Refuse("没有找到该订单的货物清单");
        if (line == null && !string.IsNullOrEmpty(c["manfstSeq"])) return Refuse("没有找到该条清单");
        c.SaveFiles(fields);
        if (line == null)
        {
            fields["manfstSeq"] = (Lines(c).Select(l => int.Parse(l["manfstSeq"])).DefaultIfEmpty().Max() + 1).ToString();
            c.Store.ManifestLines.Add(fields);
        }
        else foreach (var (key, value) in fields) line[key] = value;
        return Changed(c, manifest);
    }

    /// <summary>Deletes the manifest's lines named by manfstSep (the field once a line).</summary>
    public static Reply DeleteTrukList(Call c)
    {
        Row manifest = Manifest(c);
        string[] lines = c.All("manfstSep");
        if (manifest == null || c.Store.ManifestLines.RemoveAll(l => l.Get("orderId") == c["orderId"] && lines.Contains(l["manfstSeq"])) == 0)
            return Refuse("没有找到该条清单");
        return Changed(c, manifest);
    }

    /// <summary>Submits the manifest, once.</summary>
    public static Reply CarOwnerUpLoadTrukList(Call c)
    {
        Row manifest = Manifest(c);
        if (manifest == null) return Refuse("没有找到该订单的货物清单");
        if (manifest.Get("submitted") == "1") return Refuse("货物清单已提交，不能再次提交");
        manifest["submitted"] = "1";
        return Changed(c, manifest);
    }

    static Reply Changed(Call c, Row manifest)
    {
        manifest["updateTime"] = Now();
        manifest["updater"] = c.User.RealName;
        return Reply.Ok();
    }
}
