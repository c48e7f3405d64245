/*
 * Drives a vertical picker wheel on a DragableScrollRect: rows are ScrollItem children added
 * through AddData, and the picked row is the middle one of the showCount visible rows. Init must
 * run first, because it sets up the content layout, falls back to measured heights and derives
 * showCount. All row-to-position math goes through verticalNormalizedPosition, with rowCount -
 * showCount as the number of one-row steps, so rowCount must stay in step with the children.
 * Update snaps to the nearest row once beDraged is set and motion slows, and the events let owning
 * panels react to a pick.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(DragableScrollRect))]
public class IntegerScroll : MonoBehaviour
{
    /// <summary>
    /// Raised inside Init after the existing rows are counted and before showCount is derived; rows
    /// a handler adds through AddData are counted too.
    /// </summary>
    public event Action InitData;
    public event Action ItemSelected;
    public event Action ScrollEnd;
    public event Action DataChanged;

    public int rowCount;

    /// <summary>
    /// 滚轮中一行的高度
    /// </summary>
    public float rowHeight;

    /// <summary>
    /// 滚轮的高度
    /// </summary>
    public float panelHeight;

    /// <summary>
    /// 用于判定是否已经滚动过半
    /// </summary>
    private float scrollDist;
    public DragableScrollRect scrollRect;
    public GameObject ItemPrefab;
    public int curRow;
    private int lastRow;
    private int showCount = 7; // 显示多少行目标，

    public void TriggerItemSelected()
    {
        if (ItemSelected != null)
        {
            ItemSelected();
        }
    }

    void Awake()
    {
        scrollRect = GetComponent<DragableScrollRect>();
        scrollRect.horizontal = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Init()
    {
        scrollRect.onValueChanged.AddListener(ScrollEvent);
        // The layout group stacks the rows, and the size fitter, set to preferred height, grows
        // the content with each added row, which the normalized-position math depends on.
        if (scrollRect.content.GetComponent<VerticalLayoutGroup>() == null)
        {
            scrollRect.content.gameObject.AddComponent<VerticalLayoutGroup>();
        }

        var sizeFitter = scrollRect.content.GetComponent<ContentSizeFitter>();
        if (sizeFitter == null)
        {
            sizeFitter = scrollRect.content.gameObject.AddComponent<ContentSizeFitter>();
        }

        sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        rowCount = GetComponentsInChildren<ScrollItem>().Length;

        if (InitData != null)
        {
            InitData();
        }

        if (panelHeight <= 0)
        {
            panelHeight = GetComponent<RectTransform>().sizeDelta.y;
        }

        if (rowHeight <= 0)
        {
            rowHeight = ItemPrefab.GetComponent<LayoutElement>().preferredHeight;
        }

        // The count is truncated: panelHeight 350 and rowHeight 50 give showCount 7 and curRow 7 /
        // 2 + 1 = 4, the middle row counted from 1.
        showCount = (int)(panelHeight / rowHeight);
        curRow = showCount / 2 + 1;
        scrollDist = 1f / rowHeight;
        SelectRow(curRow);
    }

    // Update is called once per frame
    void Update()
    {
        // ScrollItem.OnClick sets beDraged; snapping then waits until the vertical speed drops
        // under three row heights per second.
        if (scrollRect.beDraged)
        {
            if (Math.Abs(scrollRect.velocity.y) < rowHeight * 3)
            {
                //速度相对较慢的时候，会矫正位置到这行
                int rows = (int)Math.Round(scrollRect.verticalNormalizedPosition * (rowCount - showCount));

                // rows counts one-row steps from the bottom, since a normalized position of 1 is
                // the top. For example, rowCount 105, showCount 7 and position 0.5 give rows 49
                // and curRow 105 - 49 - 3 = 53.
                curRow = rowCount - rows - showCount / 2;
                SelectRow(curRow);

                // Writing back the rounded step lands the wheel exactly on a row, and zeroing the
                // velocity stops inertia from carrying it off again. Clearing beDraged afterwards
                // makes the snap run once per click.
                scrollRect.verticalNormalizedPosition = rows / (float)(rowCount - showCount);
                scrollRect.velocity = Vector2.zero;

                if (ScrollEnd != null)
                {
                    ScrollEnd();
                }

                //停止拖拽
                scrollRect.beDraged = false;
            }
        }
    }

    public void ScrollToRow(int row)
    {
        curRow = row;
        SelectRow(row);
        // Centres the row, counted from the top as the snap in Update counts it. Expects rowCount
        // greater than showCount; otherwise the divisor is zero.
        scrollRect.verticalNormalizedPosition = (rowCount - row - showCount / 2) / (float)(rowCount - showCount);
    }

    /// <summary>
    /// 根据输入的数据，将此行自动移到中间
    /// 同时将选中状态修改
    /// </summary>
    public void SelectRow(string data)
    {
        // Centres the first row whose data matches and stores its 0-based index in curRow without
        // raising any event; with no match, nothing changes.
        ScrollItem[] items = GetComponentsInChildren<ScrollItem>();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].GetData() == data)
            {
                curRow = i;

                // This is the snap mapping from Update, shifted by one for the 0-based index:
                // rowCount 105, showCount 7 and index 52 give 49 / 98 = 0.5.
                float v = (rowCount - showCount / 2 - i - 1) / (float)(rowCount - showCount);
                scrollRect.verticalNormalizedPosition = v;
                return;
            }
        }
    }

    /// <summary>
    /// 移动行,移动过程无动画
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveRowCoroutine(float destPos)
    {
        yield return new WaitUntil(() => { return gameObject.activeSelf; });
        SelectData(GetSelectedData());
    }

    /// <summary>
    /// 读取当前选中的数据
    /// </summary>
    /// <returns></returns>
    public string GetSelectedData()
    {
        float rowPositionHalf = 1 / (rowCount - showCount + 1);
        float v = scrollRect.verticalNormalizedPosition + rowPositionHalf / 2; // 取滚轴位置偏移一定距离的值

        // Inverts the centring formula to get a 0-based index: a v of 0.5 with rowCount 105 and
        // showCount 7 gives rows 49 and curRow 52.
        int rows = (int)Math.Round(v * (rowCount - showCount));
        curRow = rowCount - rows - showCount / 2 - 1;

        ScrollItem[] items = GetComponentsInChildren<ScrollItem>();
        if (curRow >= 0 && items != null && curRow < items.Length)
        {
            return items[curRow].GetData();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    ///  从这一行移动到其他行
    /// </summary>
    /// <param name="row"></param>
    public void MoveToRow(int row)
    {
        // row counts the rows scrolled from the bottom; curRow is the row centred there, as the
        // snap in Update sets it.
        curRow = rowCount - row - showCount / 2;
        scrollRect.verticalNormalizedPosition = row / (float)(rowCount - showCount);
    }

    public void SelectRow(int row)
    {
        ScrollItem[] items = GetComponentsInChildren<ScrollItem>();
        // row is 1-based and must satisfy 0 < row < item count; the row's data goes to SelectData,
        // which raises DataChanged.
        if (row > 0 && row < items.Length)
        {
            SelectData(items[row - 1].GetData());
        }
    }

    public void SelectData(string data)
    {
        if (DataChanged != null)
        {
            DataChanged();
        }
    }

    void ScrollEvent(Vector2 pos)
    {

    }

    public void AddData(string showData, string data)
    {
        // Each row is parented to the scroll content so the layout group places it; z and scale
        // are reset so it stays flat and unscaled.
        GameObject row = Instantiate(ItemPrefab, scrollRect.content.transform);
        row.transform.localPosition = new Vector3(row.transform.localPosition.x, row.transform.localPosition.y, 0);
        row.transform.localScale = new Vector3(1, 1, 1);
        var item = row.GetComponent<ScrollItem>();
        item.SetData(showData, data);
        item.parent = this;
        rowCount++;
    }
}
