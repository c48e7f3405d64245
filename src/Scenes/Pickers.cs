using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// The pickers a DataControl's calenderControl opens: a DataInputer over its wheels, as tall as
/// the rows it shows, with the button that writes the choice into the field. Clicking the field
/// again closes it. And the calendar, laid under a Datetime field.
/// </summary>
public static partial class Pickers
{
    static T Panel<T>(string name, int rows) where T : DataInputer
    {
        var go = new GameObject(name);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, rows * 70);
        return go.AddComponent<T>();
    }

    /// <summary>Year, month and day wheels of seven rows (DateScroll counts seven); writes a DateTime.</summary>
    public static GameObject DateScroll()
    {
        return Prefab(() =>
        {
            var picker = Panel<DateScroll>("DateScroll", 7);
            picker.yearScroll = Wheel(picker.gameObject, "Year");
            picker.monthScroll = Wheel(picker.gameObject, "Month");
            picker.dayScroll = Wheel(picker.gameObject, "Day");
            foreach (IntegerScroll wheel in picker.GetComponentsInChildren<IntegerScroll>()) wheel.panelHeight = 7 * 70;
            Button(picker.gameObject, "OkButton", picker.OnDateChanged, "确定");
            return picker.gameObject;
        });
    }

    /// <summary>Year, month, day and hour wheels; writes a DateTime on the hour.</summary>
    public static GameObject DateTimeScroll()
    {
        return Prefab(() =>
        {
            var picker = Panel<DateTimeScroll>("DateTimeScroll", 5);
            picker.yearScroll = Wheel(picker.gameObject, "Year");
            picker.monthScroll = Wheel(picker.gameObject, "Month");
            picker.dayScroll = Wheel(picker.gameObject, "Day");
            picker.timeScroll = Wheel(picker.gameObject, "Hour");
            Button(picker.gameObject, "OkButton", picker.OnDateChanged, "确定");
            return picker.gameObject;
        });
    }

    /// <summary>Whole and tenth wheels; writes a weight such as "3.5吨".</summary>
    public static GameObject NumberScroll()
    {
        return Prefab(() =>
        {
            var picker = Panel<NumberScroll>("NumberScroll", 5);
            picker.intScroll = Wheel(picker.gameObject, "Integer");
            picker.floatScroll = Wheel(picker.gameObject, "Decimal");
            Button(picker.gameObject, "OkButton", picker.OnDataChanged, "确定");
            return picker.gameObject;
        });
    }

    /// <summary>Whole and tenth wheels; writes a temperature such as "12.5摄氏度".</summary>
    public static GameObject CentigradeScrollPanel()
    {
        return Prefab(() =>
        {
            var picker = Panel<CentigradeScrollPanel>("CentigradeScrollPanel", 5);
            picker.intScroll = Wheel(picker.gameObject, "Integer");
            picker.floatScroll = Wheel(picker.gameObject, "Decimal");
            Button(picker.gameObject, "OkButton", picker.OnDataChanged, "确定");
            return picker.gameObject;
        });
    }

    /// <summary>One wheel of 拼车 / 不拼车; writes the text and sets the Toggle the field sits under.</summary>
    public static GameObject TrueOrFalseScroll()
    {
        return Prefab(() =>
        {
            var picker = Panel<TrueOrFalseScroll>("TrueOrFalseScroll", 5);
            picker.floatScroll = Wheel(picker.gameObject, "Choice");
            Button(picker.gameObject, "OkButton", picker.OnDataChanged, "确定");
            return picker.gameObject;
        });
    }

    /// <summary>
    /// The calendar, to be copied under a Datetime field's own InputField: year and month with their
    /// arrows, a week of headings and six weeks of day cells, hour, minute and second. A day of the
    /// month shown writes the date into the field and the calendar goes.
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
