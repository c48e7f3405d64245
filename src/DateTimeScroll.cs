/*
 * A four-column picker for year, month, day and time of day. InitControl fills each column between
 * blank rows sized from the panel height, then hooks UpdateDay to year and month changes. InitData
 * parses orginData with destDataControl's DateTimeFormat, or takes the current time, and SetScroll
 * positions every column. OnDateChanged combines the four selections into one DateTime, and
 * SetDate writes it to destDataControl and repositions the columns.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 这个类用来定义ScrollView中的一行
/// </summary>
public class DateTimeScroll : DataInputer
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
    /// 这个是ScrollView中显示时间的区域
    /// </summary>
    public IntegerScroll timeScroll;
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
    /// 时间调度间隔
    /// </summary>
    public int timeInterval = 60;

    /// <summary>
    /// 显示的时间区域必须是奇数
    /// </summary>
    int showCount = 5;

    // Use this for initialization
    void Start()
    {
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitControl()
    {
        InitYear();
        InitMonth();
        InitDay();
        InitHour();
        //绑定联动选项
        yearScroll.DataChanged += UpdateDay;
        monthScroll.DataChanged += UpdateDay;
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
        // DateTime.Parse throw, and destDataControl must be set.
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
    void UpdateDay() {
        var year = yearScroll.GetSelectedData();//获取当前所选年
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
        // Keeps showCount / 2 blanks plus days 1 to 28, which is the first 30 items when showCount
        // is 5. Later days and blanks are destroyed. Then days 29 up to the new month's length and
        // fresh blanks are added.
        for (int i = items.Length - 1; i >= showCount/2 + 28; i--)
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
        // For example, a 250-high panel with 50-high items gives 5, which is two blank rows at
        // each end.
        showCount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / yearScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);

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
        showCount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / monthScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);//计算显示多少行month数据
        // Runs showCount / 2 times, from 12 - 2 + 1 = 11 to 12 when showCount is 5.
        for (int i = 12 - showCount / 2 + 1; i <= 12; i++)
        {
            monthScroll.AddData(string.Empty, string.Empty);//为防止出界，在尾部添加空项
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
        // This uses monthScroll's prefab height. InitDay is the last Init method to set the
        // showCount field, so SetScroll uses this value.
        showCount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / monthScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);//计算显示多少行month数据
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
            dayScroll.AddData(i + "日", i.ToString());
        }
        for (int i = 1; i <= showCount / 2; i++)
        {
            dayScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 初始化小时数据
    /// </summary>
    void InitHour()
    {
        timeScroll.Init();
        // A local count, so the showCount field keeps the value from InitDay.
        int showcount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / monthScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);//计算显示多少行month数据
        for (int i = 0; i < showcount / 2; i++)
        {
            timeScroll.AddData(string.Empty, string.Empty);
        }
        // Entries start at midnight and step by timeInterval while the start is at most 1440 -
        // timeInterval minutes. An interval of 60 gives 24 entries, 00点 to 23点. An interval of 30
        // gives 48 entries ending at 23点30分. Each entry stores TimeSpan text such as 01:00:00,
        // which OnDateChanged parses back.
        for (TimeSpan time = new TimeSpan(0, 0, 0); time.TotalMinutes <= 1440 - timeInterval; time = time.Add(new TimeSpan(0, timeInterval, 0)))
        {
            string name = string.Format("{0:D2}", time.Hours) + "点";
            if (timeInterval != 60)
            {
                name += string.Format("{0:D2}", time.Minutes) + "分";
            }
            timeScroll.AddData(name, time.ToString());
        }
        for (int i = 0; i < showcount / 2; i++)
        {
            timeScroll.AddData(string.Empty, string.Empty);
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
        // Year and month arguments count the real entries after the target, for example 2050 -
        // 2030 = 20 and 12 - 5 = 7.
        yearScroll.MoveToRow(MaxYear - date.Year);
        monthScroll.MoveToRow(12 - date.Month);
        dayScroll.MoveToRow(dayScroll.rowCount - date.Day - showCount + 1);
        // With hourly entries and showCount 5 there are 2 + 24 + 2 = 28 rows, so hour 10 gives 28
        // - 10 - 5 = 13 = 23 - 10. The time column is placed by the hour alone.
        timeScroll.MoveToRow(timeScroll.rowCount - date.Hour - showCount);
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
        TimeSpan time;
        // An empty padding row in the time column counts as midnight instead of failing, but the
        // date columns still need real rows for int.Parse.
        if (timeScroll.GetSelectedData() != null && timeScroll.GetSelectedData().Trim().Length > 0)
        {
            time = TimeSpan.Parse(timeScroll.GetSelectedData());
        }
        else
        {
            time = TimeSpan.Zero;
        }
        // Seconds are set to 0, and SetDate writes the result to destDataControl before moving the
        // columns.
        SetDate(new DateTime(int.Parse(yearScroll.GetSelectedData()), int.Parse(monthScroll.GetSelectedData())
            , int.Parse(dayScroll.GetSelectedData()), time.Hours, time.Minutes, 0));
    }

    /// <summary>
    /// 选择了一个日期
    /// </summary>
    void OnDateSelected()
    {
        gameObject.SetActive(false);
    }
}
