/*
 * Builds a two-wheel length picker: one wheel holds the whole numbers from min to max - 1, and the
 * other holds the tenths 0 to 9 with the unit appended. Each wheel is padded with showCount / 2
 * blank rows at both ends so the end values can reach the middle. InitControl builds the wheels,
 * InitData parses orginData and moves the wheels to it, and OnDataChanged writes the combined
 * value to destDataControl.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LengthSelectPanel : DataInputer
{
    public IntegerScroll intScroll;
    public IntegerScroll floatScroll;

    private string selectedNumber;

    public string unit = "米";

    public int min = 1;
    public int max = 100;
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
        InitNumber();
        InitFloat();
        intScroll.DataChanged += UpdateData;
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
            if (orginData.Contains("."))
            {
                // For "12.5米", the split gives "12" and "5米", and the first character of the
                // second part gives floatRow 5. int.Parse throws FormatException on a non-numeric
                // part.
                row = int.Parse(orginData.Split('.')[0]);
                floatRow = int.Parse(orginData.Split('.')[1].Substring(0, 1));
            }
            else
            {
                // A value without a dot must contain the unit character; otherwise IndexOf returns
                // -1 and Substring throws.
                int index = orginData.IndexOf('米');
                row = int.Parse(orginData.Substring(0, index));
            }
        }
        else
        {
            selectedNumber = string.Empty;
            row = 1;
            floatRow = 0;
        }
        // Both values are shifted to 1-based rows, so "12.5米" gives SelectRow(13, 6), and empty
        // data gives SelectRow(2, 1).
        SelectRow(row + 1, floatRow + 1);
    }


    void InitNumber()
    {
        intScroll.Init();


        // Recomputed from this panel's height and the row prefab height, for example 250 / 50
        // gives 5, which gives two padding rows per end.
        showCount = (int)((GetComponent<RectTransform>()).sizeDelta.y / intScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);


        for (int i = 1; i <= showCount / 2; i++)
        {
            intScroll.AddData(string.Empty, string.Empty);
        }

        for (int i = min; i < max; i++)
        {
            // The alignment is set on the prefab before each copy is made, so every number row
            // inherits right alignment.
            intScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleRight;
            intScroll.AddData(string.Empty + i, string.Empty + i);
        }

        for (int i = 1; i <= showCount / 2; i++)
        {
            intScroll.AddData(string.Empty, string.Empty);
        }
    }

    void InitFloat()
    {
        floatScroll.Init();

        showCount = (int)((GetComponent<RectTransform>()).sizeDelta.y / floatScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);

        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }

        for (int i = 0; i <= 9; i++)
        {
            floatScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleLeft;
            floatScroll.AddData(i + unit, i + unit);
        }

        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
    }

    void SelectedNumber(string number)
    {
        selectedNumber = number;
        if (destDataControl != null)
        {
            destDataControl.SetData(selectedNumber);
        }
        SelectRow(intScroll.curRow, floatScroll.curRow);
    }

    void SelectRow(int col1, int col2)
    {
        // The wheel position counts steps from the bottom, so larger values give fewer steps: col1
        // 13 with max 100 gives MoveToRow(87). The tenths wheel uses 10 in the same way.
        intScroll.MoveToRow(max - col1);
        floatScroll.MoveToRow(10 - col2);
    }

    public void OnDataChanged()
    {
        // Tenths rows carry the unit in their data, so picking 12 and 5 produces "12.5" followed
        // by the unit.
        destDataControl.SetData(intScroll.GetSelectedData() + "." + floatScroll.GetSelectedData());
    }
}
