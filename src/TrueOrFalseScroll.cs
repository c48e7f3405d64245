/*
 * Builds a one-wheel picker with two choices, padded with showCount / 2 blank rows at each end.
 * InitFloat builds the wheel and selects a row from the value already held by destDataControl.
 * OnDataChanged writes the centred choice back and sets the parent Toggle to match it.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrueOrFalseScroll : DataInputer
{
    public IntegerScroll floatScroll;

    private string selectedNumber;

    public int showCount = 5; // 显示多少行目标，

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void InitControl()
    {
        InitFloat();
    }

    void UpdateData()
    {

    }

    public override void InitData()
    {
        int row = 0;
        int floatRow = 0;
        if (orginData != null && orginData != string.Empty)
        {
            selectedNumber = orginData;
        }
        else
        {
            selectedNumber = string.Empty;
            row = 1;
            floatRow = 0;
        }
        // floatRow stays 0 in both branches, so the wheel is always moved with SelectRow(1), which
        // is MoveToRow(1), one step above the bottom.
        SelectRow(floatRow + 1);
    }


    void InitFloat()
    {
        floatScroll.Init();

        // The padding count comes from this panel's height divided by the row prefab height; for
        // example, 5 rows gives two blank rows per end.
        showCount = (int)((GetComponent<RectTransform>()).sizeDelta.y / floatScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);

        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
        floatScroll.AddData("拼车", "拼车");
        floatScroll.AddData("不拼车", "不拼车");

        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }

        if (destDataControl != null)
        {
            object pinche = destDataControl.GetData();
            if (pinche != null && pinche.ToString().Length > 0)
            {
                if (pinche.ToString() == "拼车")
                {
                    // The row is picked by a fixed 1-based number for each stored value;
                    // SelectRow(int) passes items[row - 1] to SelectData, which raises
                    // DataChanged.
                    floatScroll.SelectRow(4);
                }
                else
                {
                    floatScroll.SelectRow(5);
                }
            }
        }
    }

    void SelectedNumber(string number)
    {
        selectedNumber = number;
        if (destDataControl != null)
        {
            destDataControl.SetData(selectedNumber);
        }
        SelectRow(floatScroll.curRow);
    }

    void SelectRow(int col2)
    {
        // Counts steps from the bottom: col2 1 gives step 1, and col2 2 gives step 0, the bottom
        // end.
        floatScroll.MoveToRow(2 - col2);
    }

    public void OnDataChanged()
    {
        string result = string.Empty;
        // The choice is written first and then read back to set the Toggle: "拼车" turns it on, and
        // any other text, including an empty padding row, turns it off.
        destDataControl.SetData(floatScroll.GetSelectedData());
        if (destDataControl.GetData().ToString() == "拼车")
        {
            destDataControl.GetComponentInParent<Toggle>().isOn = true;
        }
        else
        {
            destDataControl.GetComponentInParent<Toggle>().isOn = false;
        }
    }
}
