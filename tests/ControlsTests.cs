using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : Harness
{
    static DataControl Field(Transform parent, string field, DataTypeId type, params CheckRoule[] rules)
    {
        var go = new GameObject(field);
        go.transform.SetParent(parent);
        go.AddComponent<InputField>();
        var dc = go.AddComponent<DataControl>();
        dc.dataField = field;
        dc.dataType = type;
        dc.rules = new List<CheckRoule>(rules);
        return dc;
    }

    static DataControl Choice(Transform parent, string field, DataTypeId type, params string[] labels)
    {
        var go = new GameObject(field);
        go.transform.SetParent(parent);
        var dc = go.AddComponent<DataControl>();
        dc.dataField = field;
        dc.dataType = type;
        foreach (string label in labels)
        {
            var toggle = new GameObject(label);
            toggle.transform.SetParent(go.transform);
            toggle.AddComponent<Toggle>();
            var text = new GameObject("Label");
            text.transform.SetParent(toggle.transform);
            text.AddComponent<Text>().text = label;
        }
        return dc;
    }

    // J37: a form's values are shown and read back by field name, of each type, and pass their rules.
    [Fact]
    public void DataWindowShowsReadsAndVerifiesEachType()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var dw = canvas.AddComponent<CDataWindow>();
        Field(canvas.transform, "name", DataTypeId.ShortText, new CheckRoule { compare = CompareOper.required, noteMessage = "name" });
        Field(canvas.transform, "count", DataTypeId.Number, new CheckRoule { compare = CompareOper.bigger, compareValue = "0", noteMessage = "count" });
        Field(canvas.transform, "price", DataTypeId.Money, new CheckRoule { compare = CompareOper.dataType, noteMessage = "price" });
        Field(canvas.transform, "day", DataTypeId.Datetime).DateTimeFormat = "yyyy-MM-dd";
        Choice(canvas.transform, "pooled", DataTypeId.Bool, "拼车");
        Choice(canvas.transform, "kind", DataTypeId.SingleChoice, "冷冻", "冷藏");
        Choice(canvas.transform, "kinds", DataTypeId.MultiChoice, "冷冻", "冷藏", "常温");

        dw.SetData("NAME", "鲜奶");
        dw.SetData("count", 12);
        dw.SetData("price", "35.50");
        dw.SetData("day", "2026-12-14");
        dw.SetData("pooled", "True");
        dw.SetData("kind", "冷藏");
        dw.SetData("kinds", new List<string> { "冷冻", "常温" });

        Assert.Equal("鲜奶", dw.GetData("name"));
        Assert.Equal("12", dw.GetData("count"));
        Assert.Equal("35.50", dw.GetData("price"));
        Assert.Equal(new DateTime(2026, 12, 14), dw.GetData("day"));
        Assert.Equal(true, dw.GetData("pooled"));
        Assert.Equal("冷藏", dw.GetData("kind"));
        Assert.Equal(new List<string> { "冷冻", "常温" }, dw.GetData("kinds"));
        Assert.True(dw.Verify());
    }
}
