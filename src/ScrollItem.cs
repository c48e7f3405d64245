/*
 * Holds one wheel row: the text it shows and the data value that the owning IntegerScroll reads
 * and matches.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//负责将滚动控件中的行数据加载、处理的组件
public class ScrollItem : MonoBehaviour
{
    public Text itemText;
    public IntegerScroll parent; //用于区分是哪个控件滚动过来的行

    private string mData;
    private string mShowData;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        // Blank padding rows ignore clicks. Otherwise the parent centres this row, and beDraged
        // makes the parent's Update snap and raise ScrollEnd.
        string data = GetData();
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        parent.SelectRow(data);
        parent.scrollRect.beDraged = true;
    }

    public void SetData(string showData, string data = null)
    {
        itemText.text = showData;

        // When no data is given, the shown text doubles as the data.
        if (data == null)
        {
            data = showData;
        }

        mData = data;
    }


    public string GetData()
    {
        return mData;
    }
}
