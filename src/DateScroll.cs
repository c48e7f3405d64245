/*
 * A three-column year, month and day picker. InitControl hooks UpdateDay to year and month
 * changes, then fills each column between blank rows. InitData parses orginData with
 * destDataControl's DateTimeFormat, or takes the current time, and SetScroll moves all columns to
 * it. OnDateChanged reads the three selections into a DateTime, and SetDate writes it to
 * destDataControl and moves the columns again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 这个类用来定义ScrollView中的一行
/// </summary>
public class DateScroll : DataInputer
{
    /// <summary>
    /// 这个是ScrollView中显示年的区域
    /// </summary>
    public IntegerScroll yearScroll;

    /// <summary>
    /// 这个是ScrollView中显示月的区域
    /// </summary>
    public IntegerScroll monthScroll;

    /// <summary>
    /// 这个是ScrollView中显示日的区域
    /// </summary>
    public IntegerScroll dayScroll;

    /// <summary>
    /// 默认开始时间
    /// </summary>
    public int StartDate = 0;

    /// <summary>
    /// 被选择的日期
    /// </summary>
    public DateTime SelectedDate;

    /// <summary>
    /// 允许显示的最晚时间
    /// </summary>
    public int MaxYear = 2050;

    /// <summary>
    /// 允许显示的最早的年
    /// </summary>
    public int MinYear = 2017;

    /// <summary>
    /// 显示的行数
    /// </summary>
    int showCount = 5;

    void Awake()
    {
        
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitControl()
    {
        // Changing year or month runs UpdateDay, which resizes the day column to that month's
        // length.
        yearScroll.DataChanged += UpdateDay;
        monthScroll.DataChanged += UpdateDay;
        InitYear();
        InitMonth();
        InitDay();
    }

    /// <summary>
    /// 设置初始数据
    /// </summary>
    public override void InitData()
    {
        //目前只能完成后台传服完整格式时间
        System.Globalization.DateTimeFormatInfo fmt = new System.Globalization.DateTimeFormatInfo();
        fmt.ShortDatePattern = destDataControl.DateTimeFormat;
        // Only null falls back to the current time; an empty or unmatched string makes
        // DateTime.Parse throw. destDataControl must be set, because its DateTimeFormat is read
        // first.
        if (orginData != null)
        {
            SelectedDate = DateTime.Parse(orginData, fmt);
        }
        else
        {
            SelectedDate = DateTime.Now;
        }
        SetScroll(SelectedDate);
    }

    //更新天的数目
    void UpdateDay()
    {
        var year = yearScroll.GetSelectedData();//获取当前所选年
        // Padding rows give empty data, so nothing happens until both year and month sit on real
        // rows.
        if (year == null || year.Trim().Length <= 0)
        {
            return;
        }
        var yearValue = int.Parse(year);
        var month = monthScroll.GetSelectedData();//获取当前所选月
        if (month == null || month.Trim().Length <= 0)
        {
            return;
        }
        var monthValue = int.Parse(month);
        var daycount = DateTime.DaysInMonth(yearValue, monthValue);
        //删除多余选项
        var items = dayScroll.GetComponentsInChildren<ScrollItem>();
        if (items == null || items.Length <= 0)
            return;
        // The first showCount / 2 + 28 items are kept: three blanks and days 1 to 28. Later items
        // are destroyed, and rowCount drops by one for each. Days 29 up to the month's length are
        // then added with fresh trailing blanks. A 29-day February adds only 29, and a 31-day
        // month adds 29 to 31.
        for (int i = items.Length - 1; i >= showCount / 2 + 28; i--)
        {
            items[i].transform.parent = null;
            DestroyImmediate(items[i].gameObject);
            dayScroll.rowCount--;
        }
        //添加新数据
        for (int i = 29; i <= daycount; i++)
        {
            dayScroll.AddData(i + "日" , i+string.Empty);
        }
        for (int i = 1; i <= showCount / 2; i++)
        {
            dayScroll.AddData(string.Empty, string.Empty);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// 初始化年的数据
    /// </summary>
    void InitYear()
    {
        yearScroll.Init();
        // showCount is fixed at 7 in each Init method, so every column gets three blank rows at
        // each end.
        showCount = 7;

        for (int i = 0; i < showCount / 2; i++)
        {
            yearScroll.AddData(string.Empty, string.Empty);
        }

        for (int i = MinYear; i <= MaxYear; i++)
        {
            yearScroll.AddData(i + "年", string.Empty + i);
        }

        for (int i = 0; i < showCount / 2; i++)
        {
            yearScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 初始化月的数据
    /// </summary>
    void InitMonth()
    {
        monthScroll.Init();
        showCount = 7;
        // The loop runs from 10 to 12, three passes, matching the three blank rows at the other
        // end.
        for (int i = 12 - showCount / 2 + 1; i <= 12; i++)
        {
            monthScroll.AddData(string.Empty, string.Empty);
        }
        for (int i = 1; i <= 12; i++)
        {
            monthScroll.AddData(i + "月", string.Empty + i);
        }
        for (int i = 1; i <= showCount / 2; i++)
        {
            monthScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 初始化天的数据
    /// </summary>
    void InitDay()
    {
        dayScroll.Init();
        showCount = 7;
        // Until UpdateDay runs, the day column holds the current month's day count, whatever date
        // is shown later.
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        DateTime firstDay = new DateTime(year, month, 1);
        DateTime lastDay = firstDay.AddDays(-showCount / 2);
        for (int i = 0; i < showCount / 2; i++)
        {
            dayScroll.AddData(string.Empty, string.Empty);
        }
        int days = DateTime.DaysInMonth(year, month);
        for (int i = 1; i <= days; i++)
        {
            dayScroll.AddData(i + "日", i+string.Empty);
        }
        for (int i = 1; i <= showCount / 2; i++)
        {
            dayScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 设置ScrollView的显示
    /// </summary>
    public void SetDate(DateTime date)
    {
        SelectedDate = date;
        if (destDataControl != null)
        {
            destDataControl.SetData(SelectedDate);
        }
        SetScroll(date);
    }

    /// <summary>
    /// 设置日期在滚动条上的显示
    /// </summary>
    void SetScroll(DateTime date)
    {
        // With the default MaxYear, year 2030 gives 20 and month 5 gives 7. If rowCount is 37 for
        // a 31-day month (3 + 31 + 3), day 15 gives 37 - 15 - 7 + 1 = 16. So each argument is the
        // number of real entries after the target.
        yearScroll.MoveToRow(MaxYear - date.Year);
        monthScroll.MoveToRow(12 - date.Month);
        dayScroll.MoveToRow(dayScroll.rowCount - date.Day - showCount + 1);
    }

    /// <summary>
    /// 设置日期
    /// </summary>
    public void SetDate(int year, int month, int day)
    {
        SetDate(new DateTime(year, month, day));
    }

    /// <summary>
    /// 当日期发生变化时调用此方法
    /// </summary>
    public void OnDateChanged()
    {
        // Every column must sit on a real row, since a blank padding row returns empty text and
        // int.Parse throws. The result goes through SetDate, so destDataControl and the scroll
        // positions are both updated.
        SetDate(new DateTime(int.Parse(yearScroll.GetSelectedData()), int.Parse(monthScroll.GetSelectedData())
            , int.Parse(dayScroll.GetSelectedData())));
    }

    /// <summary>
    /// 选择了一个日期
    /// </summary>
    void OnDateSelected()
    {
        // Only hides the picker; SetDate has already written the date.
        gameObject.SetActive(false);
    }
}
