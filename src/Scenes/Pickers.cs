using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// The pickers a DataControl's calenderControl opens: a DataInputer on a panel as tall as the rows
/// its wheels show, and OkButton, which writes the choice into the field (a click on the field
/// again closes the picker). And the calendar, laid under a Datetime field.
/// </summary>
public static partial class Pickers
{
    static GameObject Picker<T>(int rows, Func<T, UnityAction> ok, Action<T, GameObject> wheels, string name = null) where T : DataInputer
    {
        return Prefab(() =>
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, rows * 70);
            T picker = go.AddComponent<T>();
            wheels(picker, go);
            Button(go, "OkButton", ok(picker), "确定");
            return go;
        });
    }

    /// <summary>Year, month and day wheels of seven rows (DateScroll counts seven); writes a DateTime.</summary>
    public static GameObject DateScroll()
    {
        return Picker<DateScroll>(7, p => p.OnDateChanged, (p, go) =>
        {
            p.yearScroll = Wheel(go, "Year");
            p.monthScroll = Wheel(go, "Month");
            p.dayScroll = Wheel(go, "Day");
            foreach (IntegerScroll wheel in go.GetComponentsInChildren<IntegerScroll>()) wheel.panelHeight = 7 * 70;
        });
    }

    /// <summary>Year, month, day and hour wheels; writes a DateTime on the hour.</summary>
    public static GameObject DateTimeScroll()
    {
        return Picker<DateTimeScroll>(5, p => p.OnDateChanged, (p, go) =>
        {
            p.yearScroll = Wheel(go, "Year");
            p.monthScroll = Wheel(go, "Month");
            p.dayScroll = Wheel(go, "Day");
            p.timeScroll = Wheel(go, "Hour");
        });
    }

    /// <summary>Whole and tenth wheels; writes a weight such as "3.5吨".</summary>
    public static GameObject NumberScroll()
    {
        return Picker<NumberScroll>(5, p => p.OnDataChanged, (p, go) =>
        {
            p.intScroll = Wheel(go, "Integer");
            p.floatScroll = Wheel(go, "Decimal");
        });
    }

    /// <summary>Whole and tenth wheels; writes a temperature such as "12.5摄氏度".</summary>
    public static GameObject CentigradeScrollPanel()
    {
        return Picker<CentigradeScrollPanel>(5, p => p.OnDataChanged, (p, go) =>
        {
            p.intScroll = Wheel(go, "Integer");
            p.floatScroll = Wheel(go, "Decimal");
        });
    }

    /// <summary>One wheel of 拼车 / 不拼车; writes the text and sets the Toggle the field sits under.</summary>
    public static GameObject TrueOrFalseScroll()
    {
        return Picker<TrueOrFalseScroll>(5, p => p.OnDataChanged, (p, go) => p.floatScroll = Wheel(go, "Choice"));
    }

    /// <summary>
    /// The calendar, to be copied under a Datetime field's own InputField: year and month with their
    /// arrows, the week's headings and six weeks of day cells, hour, minute and second. A day of the
    /// month shown writes the date into the field, and the calendar goes.
    /// </summary>
    public static GameObject DateCalender()
    {
        return Prefab(() =>
        {
            var go = new GameObject("DateCalender");
            var calendar = go.AddComponent<DateCalender>();
            calendar.yearCtrl = Input(go, "Year").gameObject;
            calendar.monthCtrl = Label(go, "Month").gameObject;
            Button(go, "PrevYear", calendar.SubYear, "<<");
            Button(go, "NextYear", calendar.AddYear, ">>");
            Button(go, "PrevMonth", calendar.SubMonth, "<");
            Button(go, "NextMonth", calendar.AddMonth, ">");
            calendar.dayContainer = Node(go, "Days");
            foreach (char day in "日一二三四五六") Label(calendar.dayContainer, "Week" + day, day.ToString());
            for (int i = 0; i < 42; i++)
            {
                Button cell = Button(calendar.dayContainer, "Cell" + i, null, "");
                cell.onClick.AddListener(cell.gameObject.AddComponent<DateControl>().OnClick);
            }
            calendar.hourCtrl = Input(go, "Hour").gameObject;
            calendar.minuteCtrl = Input(go, "Minute").gameObject;
            calendar.secondCtrl = Input(go, "Second").gameObject;
            return go;
        });
    }
}
