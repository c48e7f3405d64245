/*
 * Makes a button act as one option of a drop-down filter. On click, the option's label in filter
 * picks a highlight index and a stored value. Every Text in filterText is coloured black and the
 * chosen one blue, and the value is written under the DropFilterClick category as AuthStat or
 * LengthFilter. ResetTextStyle clears the highlight without touching the stored value.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class DropFilterClick : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler {
    /// <summary>
    /// Must equal one of the five labels in InitData's switch; any other value makes a click do
    /// nothing.
    /// </summary>
    public string filter;
    private int index;
    [System.Serializable]
    public class FilterText
    {
        public Text text;
    }
    public List<FilterText> filterText;

    private Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
        // The listener is added in Start, so a click before Start has run does nothing.
        btn.onClick.AddListener(InitData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public void InitData()
    {
        switch (filter)
        {
            case "已通过":
                index = 0;
                ChangeTextColor();
                LocalInfoAccess.SetLocalInfo("DropFilterClick", "AuthStat", "审核OK");
                break;
            case "审核中":
                index = 1;
                ChangeTextColor();
                LocalInfoAccess.SetLocalInfo("DropFilterClick", "AuthStat", "审核中");
                break;
            case "未通过":
                index = 2;
                ChangeTextColor();
                LocalInfoAccess.SetLocalInfo("DropFilterClick", "AuthStat", "审核NG");
                break;
            case "普通车":
                // Indexes restart at 0 for the LengthFilter group, so filterText for those options
                // must list that group's texts in the order 0, 1.
                index = 0;
                ChangeTextColor();
                LocalInfoAccess.SetLocalInfo("DropFilterClick", "LengthFilter", "普通车");
                break;
            case "冷藏车":
                index = 1;
                ChangeTextColor();
                LocalInfoAccess.SetLocalInfo("DropFilterClick", "LengthFilter", "冷藏车");
                break;
        }
    }

    private void ChangeTextColor()
    {
        foreach (var entry in filterText)
        {
            entry.text.color = Color.black;
        }
        // index must be below filterText.Count or this throws; for example, the third auth label
        // needs at least three entries.
        filterText[index].text.color = new Color32(55, 172, 215, 255);
    }

    public void ResetTextStyle() {
        foreach (var entry in filterText)
        {
            entry.text.color = Color.black;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }
}
