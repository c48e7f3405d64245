/*
 * Builds a two-column number picker. One IntegerScroll lists whole numbers from min up to max - 1,
 * and the other lists the digits 0 to 9, each followed by unit. InitControl fills both columns
 * between blank padding rows. InitData parses orginData into its two parts and scrolls to them.
 * OnDataChanged joins the two selections with a dot and writes the text to destDataControl, in the
 * same form InitData reads back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 这个类用来定义ScrollView中的一行
/// </summary>
public class CentigradeScrollPanel : DataInputer
{
    /// <summary>
    /// 这个是ScrollView中显示整数的区域
    /// </summary>
    public IntegerScroll intScroll;

    /// <summary>
    /// 这个是ScrollView中显示浮点数的区域
    /// </summary>
    public IntegerScroll floatScroll;
    /// <summary>
    /// 被选择的数字
    /// </summary>
    string selectedNumber;

    /// <summary>
    /// 单位
    /// </summary>
    public string unit = "摄氏度";

    /// <summary>
    /// 最小值
    /// </summary>
    public int min = 1;

    /// <summary>
    /// 最大值
    /// </summary>
    public int max = 100;

    /// <summary>
    /// 显示的行数
    /// </summary>
    public int showCount = 5;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitControl()
    {
        InitNumber();
        InitFloat();
        intScroll.DataChanged += UpdateData;
    }

    private void UpdateData()
    {
    }

    /// <summary>
    /// 设置初始数据
    /// </summary>
    public override void InitData()
    {
        int intpart = 0;
        int floatpart = 0;
        if (orginData != null && orginData != string.Empty)
        {//如果传来的数据不为空
            selectedNumber = orginData;
            // For example, 36.5摄氏度 has a dot, so intpart is 36 and floatpart is the single
            // character after the dot, 5. 36摄氏度 has no dot, so the text before 摄 gives 36 and
            // floatpart stays 0. Without a dot the text must contain 摄; otherwise IndexOf returns
            // -1 and Substring throws.
            if (orginData.Contains("."))
            {
                intpart = int.Parse(orginData.Split('.')[0]);
                floatpart = int.Parse(orginData.Split('.')[1].Substring(0, 1));
            }
            else
            {
                var index = orginData.IndexOf('摄');
                intpart = int.Parse(orginData.Substring(0, index));
            }
        }
        else
        {
            // Empty input falls back to 1 and 0.
            selectedNumber = string.Empty;
            intpart = 1;
            floatpart = 0;
        }
        // Both parts go in plus one; with the default max, 36 and 5 become MoveToRow(100 - 37 =
        // 63) and MoveToRow(10 - 6 = 4).
        SelectRow(intpart + 1, floatpart + 1);
    }

    /// <summary>
    /// 初始化整数部分数字
    /// </summary>
    void InitNumber()
    {
        //清空数据
        intScroll.Init();
        //计算显示多少行
        showCount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / intScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);
        // showCount is the panel height divided by one item's preferred height, for example 250 /
        // 50 = 5. That puts showCount / 2 = 2 blank rows at each end.
        for (int i = 1; i <= showCount / 2; i++)
        {
            intScroll.AddData(string.Empty, string.Empty);
        }
        //添加其他数字
        for (int i = min; i < max; i++)
        {
            // The integer prefab's Text is right-aligned before each add, while InitFloat
            // left-aligns the decimal prefab's Text.
            intScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleRight;
            // The loop stops before max, so the default range is 1 to 99.
            intScroll.AddData("" + i, "" + i);
        }

        for (int i = 1; i <= showCount / 2; i++)
        {
            intScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 初始化小数部分数字
    /// </summary>
    void InitFloat()
    {
        //清空数据
        floatScroll.Init();
        //计算显示多少行
        showCount = (int)(this.GetComponent<RectTransform>().sizeDelta.y / floatScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);
        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
        //添加其他数字
        for (int i = 0; i <= 9; i++)
        {
            floatScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleLeft;
            // Each decimal row shows and stores the digit with unit appended, such as 5摄氏度, so the
            // unit travels inside the selected data that OnDataChanged joins.
            floatScroll.AddData(i + unit, i + unit);
        }
        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 选择浮点数数字
    /// </summary>
    void SelectedNumber(string number)
    {
        this.selectedNumber = number;
        if (destDataControl != null)
        {
            destDataControl.SetData(selectedNumber);
        }
        //让滚动条回到包含选择的数字的上一行
        SelectRow(intScroll.curRow, floatScroll.curRow);
    }

    /// <summary>
    /// 整数和小数分别选择到行
    /// </summary>
    void SelectRow(int col1, int col2)
    {
        intScroll.MoveToRow(max - col1);
        floatScroll.MoveToRow(10 - col2);
    }

    /// <summary>
    /// 数据发生变化
    /// </summary>
    public void OnDataChanged()
    {
        destDataControl.SetData(intScroll.GetSelectedData() + "." + floatScroll.GetSelectedData());
    }
}
