/*
 * Builds a two-wheel tonnage picker: one wheel holds the whole numbers from min to max - 1, and
 * the other holds the tenths 0 to 9 with the unit appended. Each wheel is padded with showCount /
 * 2 blank rows at both ends so the end values can be centred. InitControl builds the wheels,
 * InitData parses orginData into wheel positions, and OnDataChanged writes the combined value to
 * destDataControl.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumberScroll : DataInputer
{
    public IntegerScroll intScroll;
    public IntegerScroll floatScroll;

    private string selectedNumber;

    public string unit = "吨";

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
        intScroll.DataChanged +=UpdateData ;
    }

     void UpdateData()
    {

    }

    public override  void InitData()
    {
        int row = 0;
        int floatRow = 0;
        if (orginData != null && orginData != string.Empty)
        {
            selectedNumber = orginData;
            if (orginData.Contains("."))
            {
              // For "3.5吨", the split gives "3" and "5吨", and only the first character of the
              // second part is parsed, giving floatRow 5. A non-numeric part makes int.Parse
              // throw.
              row=  int.Parse(orginData.Split('.')[0]);
              floatRow = int.Parse(orginData.Split('.')[1].Substring(0, 1));
            }
            else
            {
                //纯整数吨位
                int index = orginData.IndexOf('吨');
                // If the unit character is absent, IndexOf returns -1 and Substring throws.
                row = int.Parse(orginData.Substring(0, index));
            }
        }
        else
        {
            selectedNumber = string.Empty;
            row = 1;
            floatRow = 0;
        }
        // Both values are shifted to 1-based rows, so "3.5吨" gives SelectRow(4, 6), and empty data
        // gives SelectRow(2, 1).
        SelectRow(row+1,floatRow+1);
    }

    
    void InitNumber()
    {
          intScroll.Init();


        // The padding count comes from this panel's height divided by the row prefab height; for
        // example, 250 / 50 gives 5, which gives two blank rows per end.
        showCount = (int)((GetComponent<RectTransform>()).sizeDelta.y / intScroll.ItemPrefab.GetComponent<LayoutElement>().preferredHeight);


        for(int i=1;i<=showCount/2;i++)
        {
            intScroll.AddData(string.Empty, string.Empty);
        }

        for (int i = min; i < max; i++)
        {
            // The alignment is set on the prefab before each AddData call, so every copy is
            // created right-aligned.
            intScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleRight;
            intScroll.AddData(string.Empty+i, string.Empty + i);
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

        for (int i = 1; i <= showCount/2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }

        for (int i = 0; i <= 9; i++)
        {
            floatScroll.ItemPrefab.GetComponentInChildren<Text>().alignment = TextAnchor.MiddleLeft;
            floatScroll.AddData(i+unit, i + unit);
        }

        for (int i = 1; i <= showCount / 2; i++)
        {
            floatScroll.AddData(string.Empty, string.Empty);
        }
    }

    void SelectedNumber(string number)
    {
        selectedNumber = number;
        if (destDataControl!=null)
        {
            destDataControl.SetData(selectedNumber);
        }
        SelectRow(intScroll.curRow, floatScroll.curRow);
    }

    void SelectRow(int col1,int col2)
    {
        // The step count runs from the bottom: col1 4 with max 100 gives MoveToRow(96), and col2 6
        // gives MoveToRow(4) on the tenths wheel.
        intScroll.MoveToRow(max-col1);
        floatScroll.MoveToRow(10 - col2);
    }

    public void OnDataChanged()
    {
        // The tenths data already ends in the unit, so picking 3 and 5 yields "3.5" followed by
        // the unit.
        destDataControl.SetData(intScroll.GetSelectedData() + "." + floatScroll.GetSelectedData());
    }
}
