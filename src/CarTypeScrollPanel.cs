/*
 * Shows a two-choice picker, 普通车 and 冷藏车, in one IntegerScroll column and reports the choice to
 * destDataControl. InitControl fills the column between blank padding rows and preselects from
 * destDataControl's current value. InitData reselects from orginData, and OnDataChanged writes the
 * selected value back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 这个类用来定义ScrollView中的一行
/// </summary>
public class CarTypeScrollPanel : DataInputer
{
    /// <summary>
    /// 这个是ScrollView中显示数字的区域
    /// </summary>
    public IntegerScroll floatScroll;

    /// <summary>
    /// 被选择的数字
    /// </summary>
    string selectedNumber;

    /// <summary>
    /// 显示的行数
    /// </summary>
    public int showCount = 7;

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
        InitFloat();
    }

    private void UpdateData()
    {
        
    }

    /// <summary>
    /// 设置初始数据
    /// </summary>
    public override void InitData()
    {
        floatScroll.SelectRow(orginData);
    }

    /// <summary>
    /// 初始化小数部分数字
    /// </summary>
    void InitFloat()
    {
        //清空数据
        floatScroll.Init();
        //计算显示多少行
        showCount = 7;
        // showCount is fixed at 7, so showCount / 2 puts 3 blank rows before and after the two
        // choices. That gives 8 rows in all, with the choices at positions 3 and 4 counting from
        // zero.
        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
        floatScroll.AddData("普通车", "普通车");
        floatScroll.AddData("冷藏车", "冷藏车");
        
        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
        if (destDataControl != null)
        {
            var target = destDataControl.GetData();
            // An empty or missing value leaves the column as Init left it. Any non-empty value
            // other than 普通车 takes the 5 branch, the same as 冷藏车.
            if (target != null && target.ToString().Length > 0)
            {
                if (target.ToString() == "普通车")
                {
                    floatScroll.SelectRow(4);
                }
                else
                {
                    floatScroll.SelectRow(5);
                }
            }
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
        SelectRow(floatScroll.curRow);
    }

    /// <summary>
    /// 整数和小数分别选择到行
    /// </summary>
    void SelectRow(int col2)
    {
        // MoveToRow receives 2 minus the given row: curRow 0 gives 2 and curRow 1 gives 1.
        floatScroll.MoveToRow(2 - col2);
    }

    /// <summary>
    /// 数据发生变化
    /// </summary>
    public void OnDataChanged()
    {
        // destDataControl is used here without a null check, so this handler needs it assigned.
        destDataControl.SetData(floatScroll.GetSelectedData());
    }
}
