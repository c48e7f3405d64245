/*
 * Builds a scrollable Unity UI table inside tableContent from the columns list, fills it with rows
 * parsed from web-service JSON, and sends edited rows back through CWebServiceClient. Awake lays
 * out an optional header row with title buttons, a filter row and a select-all checkbox. The
 * AddRow overloads then create or adopt row objects, give each a DataRow with a rowNumber, and
 * shift the rows behind it so that child order follows the numbers. Rows are tracked twice: in
 * rowObjects, which keeps hidden rows, and by searching active DataRow children, which is what
 * rowCount and the index-based getters and setters use. Filtering hides rows by deactivating them,
 * sorting reorders children without renumbering them, and the scroll methods map a rowNumber to a
 * normalized scroll position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

/// <summary>
/// Makes sure a ToggleGroup exists on this object for the singleSelect setter to attach row toggles
/// to.
/// </summary>
[RequireComponent(typeof(ToggleGroup))]
public class DataTable : MonoBehaviour
{

    #region Attributes
    /// <summary>
    /// Sprite shown centred in the ScrollRect viewport while the table has no rows; when it is
    /// null, no placeholder is ever created.
    /// </summary>
    public Sprite blankImage;

    private bool _singleSelect;
    /// <summary>
    /// Setting this walks every active Toggle under the table, the header select-all box included.
    /// True puts them all in this object's ToggleGroup and switches each one off; false takes them
    /// out of any group. When no Toggle is found, the assignment is dropped and the stored value
    /// keeps its old state.
    /// </summary>
    [SerializeField]
    public bool singleSelect
    {
        get { return _singleSelect; }
        set
        {
            Toggle[] tgls = GetComponentsInChildren<Toggle>();
            if (tgls != null && tgls.Length > 0)
            {
                if (value)
                {
                    foreach (Toggle tgl in tgls)
                    {
                        tgl.group = GetComponent<ToggleGroup>();
                        tgl.isOn = false;
                    }
                }
                else
                {
                    foreach (Toggle tgl in tgls)
                    {
                        tgl.group = null;
                    }
                }
                _singleSelect = value;
            }
        }
    }

    /// <summary>
    /// Searched anew on each read, so it counts only active DataRow children. Header and filter
    /// rows carry no DataRow, and rows hidden by a filter drop out because GetComponentsInChildren
    /// skips inactive objects by default.
    /// </summary>
    public int rowCount
    {
        get { return GetComponentsInChildren<DataRow>().Length; }
    }

    //行高
    public int rowHeight = 0;
    //头部行
    public Sprite columnTitleImage;
    //空白提示图片
    GameObject blankPanel = null;

    //列信息(列标题，列字段，列类型)
    public List<ColumnInfo> columns;

    /// <summary>
    /// Template for each header cell; Awake expects a Text child, an Image and a LayoutElement on
    /// it, and the header checkbox copies its sprite and its text colour.
    /// </summary>
    [SerializeField]
    //列标题按钮模板
    private Button titleBarModel;
    /// <summary>
    /// Template cloned by AddRow(int) for each cell of a read-only, non-image column.
    /// </summary>
    [SerializeField]
    //网格控件模板
    private GameObject gridModel;
    /// <summary>
    /// Template for editable cells; it must hold an InputField somewhere below it, whose content
    /// type and character limit AddRow(int) sets from the column.
    /// </summary>
    [SerializeField]
    //可编辑网格控件模板
    private GameObject editGridModel;
    /// <summary>
    /// Row template. AddRow(int) fills a clone with one control per column, while ShowDataByPrefab
    /// uses a clone as a complete row whose DataControls already name their fields; Awake also
    /// clones it for the header row.
    /// </summary>
    [SerializeField]
    //数据行模板
    private GameObject rowModel;
    /// <summary>
    /// Service and method names passed to CWebServiceClient.Request by Submit, which refuses to
    /// send while either one is null.
    /// </summary>
    [SerializeField]
    public string submitService;
    [SerializeField]
    public string submitMethod;
    /// <summary>
    /// Service and method names used by RetrieveData.
    /// </summary>
    [SerializeField]
    public string retrieveService;
    [SerializeField]
    public string retrieveMethod;
    /// <summary>
    /// Parent of the header row, the filter row and every data row. Its height is grown and shrunk
    /// by hand as rows come and go, and Awake replaces any GridLayoutGroup on it with a
    /// VerticalLayoutGroup.
    /// </summary>
    [SerializeField]
    //数据行容器
    private GameObject tableContent;
    /// <summary>
    /// When set, Awake builds a header row; the filter row and the select-all checkbox are only
    /// built inside that branch, so they need this flag too.
    /// </summary>
    [SerializeField]
    private bool hasTitle;
    /// <summary>
    /// Adds a checkbox to every row built by AddRow(int) and a select-all checkbox to the header. A
    /// modified row that has a CheckBox is submitted only while it is ticked.
    /// </summary>
    [SerializeField]
    public bool hasCheckBox;
    [SerializeField]
    private GameObject CheckBoxModel;
    /// <summary>
    /// Key of the row count in a JSON object reply; a positive value there makes ShowData read the
    /// rows from the rowName key.
    /// </summary>
    [SerializeField]
    private string rowNumberName = "RowNumber";
    /// <summary>
    /// Key whose value, when present in a reply, is shown in a message box before any rows are
    /// loaded.
    /// </summary>
    [SerializeField]
    private string messageName = "Message";
    /// <summary>
    /// Key of the array holding the row objects in a counted reply.
    /// </summary>
    [SerializeField]
    private string rowName = "Datas";
    /// <summary>
    /// Static so that the static SortCompare can read it; it is therefore shared by every
    /// DataTable, and SortByDataField sets it right before sorting.
    /// </summary>
    private static string sortField; //排序所依据的字段
    /// <summary>
    /// Sum of the column widths, computed in Awake and used to widen tableContent when the header
    /// is built.
    /// </summary>
    private int RowWidth = 0;   //行宽度
    /// <summary>
    /// Every row added through AddRow, active or hidden. Deletion, filtering and DeleteAllRows walk
    /// this list, so rows hidden by filters can still be shown again and destroyed.
    /// </summary>
    private List<Transform> rowObjects;
    /// <summary>
    /// Active filter conditions; each one can only hide rows, so the set is reapplied from a fully
    /// shown table whenever one is removed or changed.
    /// </summary>
    private List<FilterArg> filters;
    /// <summary>
    /// Builds the filter row under the header in Awake; it takes effect only together with
    /// hasTitle.
    /// </summary>
    [SerializeField]
    private bool hasFilterModel;
    [SerializeField]
    private GameObject filterModel;
    #endregion
    #region AttributeReset
    /// <summary>
    /// Row targeted by the last ScrollToRow or MoveToRow call; ScrollRoutine reads it when it
    /// starts.
    /// </summary>
    public int curRow;
    /// <summary>
    /// Running scroll coroutine, kept so that a new scroll request can stop the old one first.
    /// </summary>
    Coroutine scrollRoutine;
    /// <summary>
    /// True while ScrollRoutine is easing the view, false once it arrives or MoveToRow cancels it.
    /// </summary>
    public bool isScroll;
    #endregion

    #region FunctionMethods
    //缺省图片显示
    private void ShowBlankImage()
    {
        // Builds the placeholder once and afterwards only re-activates it. It is parented to the
        // ScrollRect viewport, so the table needs a ScrollRect on the same object. The table's own
        // anchors are also forced to the centre, and the image's y offset is 410 minus half the
        // table height: a table 600 high gives 410 - 300 = 110.
        if (blankImage == null)
        {
            return;
        }
        if (blankPanel == null)
        {
            blankPanel = new GameObject("GridTableBlankImage");
            RectTransform blankRect = blankPanel.AddComponent<RectTransform>();
            blankPanel.transform.SetParent(GetComponent<ScrollRect>().viewport.transform, false);
            blankRect.sizeDelta = new Vector2(252, 252);
            blankRect.anchorMax = blankRect.anchorMin = new Vector2(0.5f, 0.5f);
            RectTransform tableRect = GetComponent<RectTransform>();
            tableRect.anchorMax = tableRect.anchorMin = new Vector2(0.5f, 0.5f);
            blankRect.anchoredPosition = new Vector2(0, 410 - tableRect.sizeDelta.y / 2);
            blankPanel.AddComponent<Image>().sprite = blankImage;
        }
        else
        {
            blankPanel.SetActive(true);
        }
    }
    //缺省图片隐藏
    private void HideBlankImage()
    {
        // Leaves the placeholder object in place for the next ShowBlankImage; it is only
        // deactivated.
        if (blankPanel != null)
        {
            blankPanel.SetActive(false);
        }
    }

    //检索控件数据
    public void RetrieveData(int pageRowCount, int page, string RetrieveFilterString, CWebServiceClient.CommandEndFunc ShowFunc)
    {
        // The placeholder is shown as soon as a query starts; the first AddRow in the reply
        // handling hides it again, so it stays visible when the reply yields no rows. The form
        // carries the filter text, the page size, the page number and, when a user is logged in,
        // the user name. Only exceptions raised while building or sending the request are caught
        // here; the reply is handled later by ShowFunc.
        ShowBlankImage();
        try
        {
            WWWForm form = new WWWForm();
            form.AddField("FilterString", RetrieveFilterString);
            form.AddField("pageSize", pageRowCount);
            form.AddField("page", page);
            if (LoginScript.userName != null)
            {
                form.AddField("userName", LoginScript.userName);
            }
            CWebServiceClient.Request(retrieveService, retrieveMethod, form, ShowFunc);
        }
        catch (Exception ex)
        {
            print("CDataTable检索数据发生错误，错误消息：" + ex.Message);
        }
    }
    #endregion
    #region UnityMethods
    /// <summary>
    /// rowObjects and filters are created here, so the row and filter methods rely on Awake having
    /// run first.
    /// </summary>
    void Awake()
    {
        rowObjects = new List<Transform>();
        filters = new List<FilterArg>();

        // DestroyImmediate is used so the GridLayoutGroup is already gone when the
        // VerticalLayoutGroup is added, since Destroy only removes a component at the end of the
        // frame.
        GridLayoutGroup grid = tableContent.GetComponent<GridLayoutGroup>();
        if (grid != null)
        {
            DestroyImmediate(grid);
        }
        VerticalLayoutGroup layout = tableContent.GetComponent<VerticalLayoutGroup>();
        if (layout == null)
        {
            layout = tableContent.AddComponent<VerticalLayoutGroup>();
        }
        // Leaving force-expand off lets each row keep the height its LayoutElement asks for
        // instead of being stretched to fill tableContent.
        layout.childForceExpandHeight = false;
        // tableContent starts one row high, before any header or data row exists; every AddRow
        // then adds its row's height on top.
        tableContent.GetComponent<RectTransform>().sizeDelta = new Vector2(tableContent.GetComponent<RectTransform>().sizeDelta.x, rowHeight);
        RowWidth = 0;
        foreach (ColumnInfo col in columns)
        {
            RowWidth += col.width;
        }

        if (hasTitle)
        {
            // The header is a clone of the row template filled with one title button per column;
            // RowWidth is recomputed alongside and reaches the same total as the loop above.
            GameObject row = GameObject.Instantiate(rowModel);
            RowWidth = 0;
            foreach (ColumnInfo col in columns)
            {
                Button colBar = GameObject.Instantiate(titleBarModel);
                colBar.GetComponentInChildren<Text>().text = col.title;
                colBar.GetComponent<Image>().sprite = columnTitleImage;
                colBar.GetComponent<LayoutElement>().minWidth = col.width;
                colBar.GetComponent<LayoutElement>().preferredHeight = rowHeight;
                colBar.transform.SetParent(row.transform);
                RowWidth += col.width;
            }
            if (tableContent.GetComponent<RectTransform>().sizeDelta.x < RowWidth)
            {
                // When the columns are wider than the content, the width is set to the summed
                // column width. For example, with columns of 300 and 200, it becomes 500.
                tableContent.GetComponent<RectTransform>().sizeDelta = new Vector2(RowWidth, tableContent.GetComponent<RectTransform>().sizeDelta.y);
            }

            row.transform.SetParent(tableContent.transform);
            row.transform.localScale = new Vector3(1, 1, 1);
            // Removes the DataRow the template may carry, so that the header is not counted or
            // renumbered with the data rows.
            if (row.GetComponent<DataRow>() != null)
            {
                Destroy(row.GetComponent<DataRow>());
            }
            LayoutElement le = row.GetComponent<LayoutElement>();
            if (le == null)
            {
                le = row.AddComponent<LayoutElement>();
            }
            le.minHeight = rowHeight;
            le.preferredHeight = rowHeight;
            row.transform.localPosition = new Vector3(row.transform.localPosition.x, row.transform.localPosition.y, 0);
            // The filter row is parented after the header, so it appears directly beneath it in
            // the vertical layout.
            if (hasFilterModel)
            {
                GenerateFilters();
            }
            if (hasCheckBox)
            {
                // The select-all box borrows the title button's sprite and label colour, which
                // requires CheckBoxModel to have an Image as its first child and a Text as its
                // second. Its toggle drives SelectAllRow.
                GameObject cbox = GameObject.Instantiate(CheckBoxModel);
                cbox.transform.GetChild(0).GetComponent<Image>().sprite = titleBarModel.GetComponent<Image>().sprite;
                cbox.transform.GetChild(1).GetComponent<Text>().color = titleBarModel.transform.GetChild(0).GetComponent<Text>().color;
                cbox.transform.GetChild(1).GetComponent<Text>().text = "全选";

                cbox.GetComponent<LayoutElement>().minWidth = 200;
                cbox.transform.SetParent(row.transform);
                cbox.GetComponent<Toggle>().onValueChanged.AddListener(SelectAllRow);
                cbox.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    void Start()
    {
    }
    void Update()
    {

    }
    #endregion
    #region DataManage
    /// <summary>
    /// Inserts a sample row at position 5, or appends it when the table has five rows or fewer; its
    /// four values go to the first four columns by index.
    /// </summary>
    public void AddRowTest()
    {
        List<object> values = new List<object>() { rowCount, "hello" + rowCount, "aa", "bb" };
        AddRow(values,5);
    }
    /// <summary>
    /// Adopts a ready-made row object instead of building one. Its RectTransform height becomes the
    /// table's rowHeight and its LayoutElement minHeight, so the last adopted row sets the height
    /// later AddRow(int) calls use. The active DataRow children are gathered before the new row is
    /// parented, so the new row is not among them.
    /// </summary>
    public int AddRow(GameObject row, int afterRow = -1)
    {
        HideBlankImage();
        rowHeight = (int)row.GetComponent<RectTransform>().sizeDelta.y;
        LayoutElement le = row.GetComponent<LayoutElement>();
        if (le == null)
        {
            le = row.AddComponent<LayoutElement>();
        }
        le.minHeight = rowHeight;
        rowObjects.Add(row.transform);
        DataRow dRow = row.GetComponent<DataRow>();
        if (dRow == null)
        {
            dRow = row.AddComponent<DataRow>();
        }
        // A value of afterRow inside 0..rowCount-1 is the position the new row takes; anything
        // else appends. With rows 0, 1 and 2, afterRow values of -1, 3 and 7 all give the new row
        // number 3.
        int insertRowNum = 0;
        if (afterRow >= 0 && afterRow < rowCount)
        {
            insertRowNum = afterRow;
        }
        else
        {
            insertRowNum = rowCount;
        }
        DataRow[] datarows = GetComponentsInChildren<DataRow>();
        //插入位置开始，后续行位置后移一行
        foreach (DataRow elem in datarows)
        {
            // As in AddRow(int), the row that held insertRowNum moves down too, so the new row
            // takes its number.
            if (elem.rowNumber >= insertRowNum)
            {
                elem.rowNumber++;
                elem.transform.SetParent(null);
            }
        }
        // The shifted rows were detached above and are re-attached after the new row; SetParent
        // places each child last, so they end up below it in their previous order.
        row.transform.SetParent(tableContent.transform);
        // SetParent keeps the world transform by default, so local z and scale are reset to undo
        // what the canvas transform leaves on the row.
        row.transform.localPosition = new Vector3(row.transform.localPosition.x, row.transform.localPosition.y, 0);
        row.transform.localScale = new Vector3(1, 1, 1);
        foreach (DataRow elem in datarows)
        {
            if (elem.rowNumber > insertRowNum)
            {
                elem.transform.SetParent(tableContent.transform);
                elem.transform.localPosition = new Vector3(elem.transform.localPosition.x, elem.transform.localPosition.y, 0);
                elem.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        RectTransform rtf = tableContent.GetComponent<RectTransform>();
        // The content grows by the new row's own height, the same value stored as its
        // LayoutElement minHeight, which DeleteAllRows later subtracts.
        rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, rtf.sizeDelta.y + row.GetComponent<RectTransform>().sizeDelta.y);
        dRow.rowNumber = insertRowNum;

        row.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        return insertRowNum;
    }
    //插入一行默认行，其中包括若干空控件
    public int AddRow(int afterRow = -1)
    {
        // Builds a row from rowModel with one cell per column, created in column order, followed
        // by the optional checkbox.
        HideBlankImage();
        GameObject row = Instantiate(rowModel);
        LayoutElement le = row.GetComponent<LayoutElement>();
        if (le == null)
        {
            le = row.AddComponent<LayoutElement>();
        }

        le.minHeight = rowHeight;
        le.preferredHeight = rowHeight;
        rowObjects.Add(row.transform);
        DataRow dRow = row.GetComponent<DataRow>();
        if (dRow == null)
        {
            dRow = row.AddComponent<DataRow>();
        }
        int insertRowNum = 0;
        // Same numbering rule as AddRow(GameObject): a position inside 0..rowCount-1 is taken,
        // anything else appends.
        if (afterRow >= 0 && afterRow < rowCount)
        {
            insertRowNum = afterRow;
        }
        else
        {
            insertRowNum = rowCount;
        }
        List<object> values = new List<object>();
        foreach (ColumnInfo col in columns)
        {
            values.Add(new object());
            GameObject ctrler;
            // Editable columns always get an InputField cell, image columns included; only
            // read-only image columns get a bare RawImage object, and every other read-only column
            // clones gridModel.
            if (col.editable)
            {
                ctrler = GameObject.Instantiate(editGridModel);
                InputField inputField = ctrler.GetComponentInChildren<InputField>();
                // Number maps to integer input, Float and Money both allow decimals, and every
                // other type, dates included, allows free text.
                switch (col.dataType)
                {
                    case DataTypeId.Number:
                        inputField.contentType = InputField.ContentType.IntegerNumber;
                        break;
                    case DataTypeId.Float:
                        inputField.contentType = InputField.ContentType.DecimalNumber;
                        break;
                    case DataTypeId.Money:
                        inputField.contentType = InputField.ContentType.DecimalNumber;
                        break;
                    default:
                        inputField.contentType = InputField.ContentType.Standard;
                        break;
                }
                inputField.characterLimit = col.maxLength;
            }
            else if (col.dataType==DataTypeId.Image)
            {
                ctrler = new GameObject("RawImage"+col.dataField);
                ctrler.AddComponent<RectTransform>();
                ctrler.AddComponent<CanvasRenderer>();
                ctrler.AddComponent<RawImage>();
            }
            else
            {
                ctrler = GameObject.Instantiate(gridModel);
            }
            // Every cell gets a LayoutElement so that the row layout gives it the column width and
            // the table's row height.
            if (ctrler.GetComponent<LayoutElement>() == null)
            {
                ctrler.AddComponent<LayoutElement>();
            }
            ctrler.GetComponent<LayoutElement>().minWidth = col.width;
            ctrler.GetComponent<LayoutElement>().preferredWidth = col.width;
            ctrler.GetComponent<LayoutElement>().preferredHeight = rowHeight;

            ctrler.transform.SetParent(row.transform);
            // The DataControl is looked up anywhere in the cell, its root included, and added to
            // the root only when none exists. It receives the column's type, field and format, and
            // the filter code matches it by that field.
            DataControl dCol = ctrler.GetComponentInChildren<DataControl>();
            if (dCol == null)
            {
                dCol = ctrler.AddComponent<DataControl>();
            }
            dCol.dataType = col.dataType;
            dCol.dataField = col.dataField;
            dCol.DateTimeFormat = col.format;
        }

        // The row checkbox becomes the last child of the row, after all column cells.
        if (hasCheckBox)
        {
            GameObject cbox = Instantiate(CheckBoxModel);
            cbox.GetComponent<LayoutElement>().minWidth = 100;
            cbox.transform.SetParent(row.transform);
        }
        DataRow[] datarows = GetComponentsInChildren<DataRow>();
        //插入位置开始，后续行位置后移一行
        foreach (DataRow elem in datarows)
        {
            if (elem.rowNumber >= insertRowNum)
            {
                elem.rowNumber++;
                elem.transform.SetParent(null);
            }
        }
        row.transform.SetParent(tableContent.transform);
        row.transform.localScale = new Vector3(1, 1, 1);
        // Only rows numbered above the new one were detached, so this puts every one of them back
        // after it.
        foreach (DataRow elem in datarows)
        {
            if (elem.rowNumber > insertRowNum)
            {
                elem.transform.SetParent(tableContent.transform);
            }
        }
        RectTransform rtf = tableContent.GetComponent<RectTransform>();
        // Grows the content by the table-wide rowHeight, the same value given to the row's
        // LayoutElement minHeight.
        rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, rtf.sizeDelta.y + rowHeight);
        dRow.rowNumber = insertRowNum;
        return insertRowNum;
    }
    //插入一行包含数据，rowData为返回的行数据
    public int AddRow(List<object> rowData, int afterRow = -1)
    {
        // Values are assigned by column index through SetItemData, so values beyond the number of
        // columns fail its range check and are dropped, and cells without a value are left
        // untouched. The returned number is the one AddRow(int) gave the row.
        HideBlankImage();
        int row = AddRow(afterRow);
        for (int col = 0; col < rowData.Count; col++)
        {
            SetItemData(row, col, rowData[col]);
        }
        return row;
    }
    //为某个控件赋数据
    public void SetItemData(int row, int column, object data)
    {
        //判断范围越界
        if (row >= 0 && row < this.rowCount && column >= 0 && column < columns.Count)
        {
            // The range check above uses rowCount, which counts only active rows. The row is then
            // picked by its position among the active DataRow children in hierarchy order, which
            // equals rowNumber only while the children stay in number order, as they do after
            // AddRow but not after SortByDataField. Exceptions from DataRow.SetData are printed
            // and not rethrown.
            try
            {
                DataRow[] rows = GetComponentsInChildren<DataRow>();
                if (rows.Length <= row)
                {
                    return;
                }
                rows[row].SetData(column, data);
            }
            catch (Exception ex)
            {
                print(ex.Message);
            }
        }
    }
    /// <summary>
    /// Writes by field name on the given row object; objects without a DataRow are ignored.
    /// </summary>
    public void SetItemData(GameObject row, string column, object data)
    {
        DataRow dRow=row.GetComponent<DataRow>();
        if (dRow == null)
        {
            return;
        }
        dRow.SetData(column, data);
    }

    /// <summary>
    /// Picks the row by position among the active DataRow children, like SetItemData. A position
    /// out of range throws inside the try, is printed, and yields null.
    /// </summary>
    public object GetItemData(int row, int column)
    {
        try
        {
            return GetComponentsInChildren<DataRow>()[row].GetData(column);
        }
        catch (Exception ex)
        {
            print(ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Reads by column index from the given row object; returns null when the object has no DataRow
    /// or when the read throws.
    /// </summary>
    public object GetItemData(GameObject row, int column)
    {
        DataRow drow=row.GetComponent<DataRow>();
        if (drow==null)
        {
            return null;
        }
        try
        {
            return drow.GetData(column);
        }
        catch (Exception ex)
        {
            print(ex.Message);
        }
        return null;
    }
    /// <summary>
    /// Works like the index overload above, but selects the cell by field name.
    /// </summary>
    public object GetItemData(GameObject row, string column)
    {
        DataRow drow = row.GetComponent<DataRow>();
        if (drow == null)
        {
            return null;
        }
        try
        {
            return drow.GetData(column);
        }
        catch (Exception ex)
        {
            print(ex.Message);
        }
        return null;
    }
    private int GetRowPos(int row) //返回行在tableContent中的位置
    {
        return transform.childCount + (hasTitle ? 1 : 0);
    }
    /// <summary>
    /// 获得表格指定行某列的数据
    /// </summary>
    /// <param name="row">行号，从0开始，等于表格ds的行号</param>
    /// <param name="dataField">列字段</param>
    /// <returns>指定列的类型化数据，日期和数字都带格式转换，如果要访问原始数据，参变DS.table[rowindex][dataField]</returns>
    public object GetItemData(int row, string dataField)
    {
        //判断范围越界
        if (row >= 0)
        {
            // Unlike the index-based accessors, this one finds the row by its rowNumber, which
            // sorting leaves unchanged. Hidden rows are not searched, and a negative or unknown
            // number returns null.
            DataRow[] rows = GetComponentsInChildren<DataRow>();
            foreach (DataRow elem in rows)
            {
                if (elem.rowNumber == row)
                {
                    return elem.GetData(dataField);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 显示数据，数据来自Web服务器返回的Json
    /// </summary>
    /// <param name="JsonString"></param>
    public void ShowData(string JsonString)
    {
        // Blank or null replies are rejected before the current rows are touched. Otherwise all
        // rows are deleted and the filters cleared, then the reply is read either as an object
        // with a positive count under rowNumberName and a row array under rowName, or as a bare
        // array of row objects. Loaded rows are marked OldRow, so Submit skips them.
        if (JsonString == null || JsonString.Trim().Length < 1)
        {
            print("DataTable显示数据异常，服务器未正确返回JsonString");
            return;
        }
        try
        {
            //先删除原有数据
            DeleteAllRows();

            //清空过滤器
            ClearFilters();

            //加载数据
            JObject reply = new JObject();
            // A parse failure leaves reply as an empty JObject. That empty object falls through to
            // the bare-array branch below.
            try
            {
                JObject parsed = JObject.Parse(JsonString);
                if (parsed != null)
                {
                    reply = parsed;
                }
            }
            catch (Exception)
            { }
            if (reply[this.messageName] != null)
            {
                MessageBox.ShowMessage(reply[this.messageName].ToString(), "norvitra——温馨提示");
            }

            // The count is cast to int, so a non-numeric value throws into the outer catch. A
            // count of 0 loads nothing, even when the row array has items.
            if (reply[this.rowNumberName] != null && (int)(reply[this.rowNumberName]) > 0)
            {
                JArray rows = (JArray)reply[this.rowName];
                foreach (JToken item in rows)
                { 
                    int row = AddRow();
                    for (int col = 0; col < columns.Count; col++)
                    {
                        // Each cell gets the JToken found under its column's trimmed dataField, or
                        // null when the item object lacks that key; the token itself is handed to
                        // DataRow.SetData.
                        SetItemData(row, col, item[columns[col].dataField.Trim()]);
                    }
                    // SetRowStatus finds the row by position, which equals the number just
                    // returned because the rows are appended in order after the filters were
                    // cleared.
                    SetRowStatus(row, RowStatus.OldRow);
                }
            }
            else if (reply[this.rowNumberName]==null && reply[this.rowNumberName]==null && reply[this.messageName]==null)
            {
                // Reached when the reply has neither the count key nor the message key, which
                // includes a bare array and any text that failed to parse as an object; anything
                // here that is not a JSON array makes JArray.Parse throw into the outer catch. An
                // object with a message but no count reaches neither branch, so only the message
                // is shown.
                JArray rows = JArray.Parse(JsonString);
                foreach (JToken item in rows)
                { 
                    int row = AddRow();
                    for (int col = 0; col < columns.Count; col++)
                    {
                        SetItemData(row, col, item[columns[col].dataField.Trim()]);
                    }
                    SetRowStatus(row, RowStatus.OldRow);
                }
            }
        }
        catch(Exception ex)
        {
            MessageBox.ShowMessage("类DataTable的ShowData发生错误，错误代码：" + ex.Message + "\n服务器返回消息：" + JsonString, "norvitra——温馨提示");
        }
    }

    /// <summary>
    /// 借助预设显示数据，数据来自Web服务器返回的Json
    /// </summary>
    /// <param name="JsonString"></param>
    public void ShowDataByPrefab(string JsonString)
    {
        // Handles the reply like ShowData, but each row is a full clone of rowModel whose
        // DataControls already carry their dataField; the columns list is not consulted when
        // filling cells. Controls without a field name are skipped, and a field the item lacks
        // passes a null token.
        if (JsonString == null || JsonString.Trim().Length < 1)
        {
            print("DataTable显示数据异常，服务器未正确返回JsonString");
            return;
        }
        try
        {
            //先删除原有数据
            DeleteAllRows();

            //清空过滤器
            ClearFilters();

            //加载数据
            JObject reply = new JObject();
            try
            {
                JObject parsed = JObject.Parse(JsonString);
                if (parsed != null)
                {
                    reply = parsed;
                }
            }
            catch (Exception)
            { }
            if (reply[this.messageName] != null)
            {
                MessageBox.ShowMessage(reply[this.messageName].ToString(), "norvitra——温馨提示");
            }

            if (reply[this.rowNumberName] != null && (int)(reply[this.rowNumberName]) > 0)
            {
                JArray rows = (JArray)reply[this.rowName];
                foreach (JToken item in rows)
                {
                    // The row is parented to tableContent inside AddRow(GameObject), so it is not
                    // counted before its number is given.
                    GameObject inst=Instantiate(rowModel);
                    // afterRow defaults to -1, so each row is appended, and the clone's own height
                    // becomes the table's rowHeight.
                    AddRow(inst);
                    DataControl[] datacon = inst.GetComponentsInChildren<DataControl>();
                    foreach (DataControl elem in datacon)
                    {
                        if (elem.dataField != null)
                            elem.SetData(item[elem.dataField.Trim()]);
                    }
                    // The status is set on the clone directly instead of through the
                    // position-based SetRowStatus.
                    inst.GetComponent<DataRow>().rowStatus = RowStatus.OldRow;
                }
            }
            else if (reply[this.rowNumberName]==null && reply[this.rowNumberName]==null && reply[this.messageName]==null)
            {
                JArray rows = JArray.Parse(JsonString);
                foreach (JToken item in rows)
                {
                    GameObject inst=Instantiate(rowModel);
                    AddRow(inst);
                    DataControl[] datacon = inst.GetComponentsInChildren<DataControl>();
                    foreach (DataControl elem in datacon)
                    {
                        if (elem.dataField != null)
                            elem.SetData(item[elem.dataField.Trim()]);
                    }
                    inst.GetComponent<DataRow>().rowStatus = RowStatus.OldRow;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.ShowMessage("类DataTable的ShowData发生错误，错误代码：" + ex.Message + "\n服务器返回消息：" + JsonString, "norvitra——温馨提示");
        }
    }
    //删除某行，行号为从0开始的序号
    public void DeleteRow(int row)
    {
        // Bounds are checked against rowObjects, which includes hidden rows. The list is copied
        // because the matching row is removed from it inside the loop. Rows numbered above the
        // deleted one move up by one: with rows 0 to 3, deleting 1 renumbers 2 and 3 to 1 and 2.
        // Detaching before Destroy drops the row from child searches in the current frame.
        if (row < 0 || row >= rowObjects.Count)
        {
            return;
        }
        foreach (Transform elem in rowObjects.ToArray())
        {
            if (elem.GetComponent<DataRow>().rowNumber > row)
            {
                elem.GetComponent<DataRow>().rowNumber--;
            }
            else if (elem.GetComponent<DataRow>().rowNumber == row)
            {
                rowObjects.Remove(elem);
                elem.SetParent(null);
                Destroy(elem.gameObject);
            }
        }
    }
    public void DeleteRow(GameObject rowObj)
    {
        // Only rows added through AddRow are handled; any other object is left as it is.
        if (rowObjects.Contains(rowObj.transform))
        {
            rowObjects.Remove(rowObj.transform);
        }
        else
        {
            return;
        }
        DataRow dRow = rowObj.GetComponent<DataRow>();
        if (dRow == null)
        {

            return;
        }
        // After the removal above, a rowNumber not below the remaining count marks the last row,
        // so nothing needs renumbering: with 3 rows, deleting row 2 leaves a count of 2.
        if (dRow.rowNumber >= rowObjects.Count)
        {
            rowObj.transform.SetParent(null);
            Destroy(rowObj);
            return;
        }
        foreach (Transform elem in rowObjects)
        {
            if (elem.GetComponent<DataRow>().rowNumber > dRow.rowNumber)
            {
                elem.GetComponent<DataRow>().rowNumber--;
            }
        }
        rowObj.transform.SetParent(null);
        Destroy(rowObj);
    }
    //删除所有行
    public void DeleteAllRows()
    {
        // Detaches before destroying so that rows added in the same frame count and number
        // correctly. The tableContent height loses each row's height again.
        RectTransform rtf = tableContent.GetComponent<RectTransform>();
        // Each row must carry a LayoutElement, which every AddRow overload guarantees. The list is
        // cleared only after the loop, since removing items while enumerating it would throw.
        foreach (Transform elem in rowObjects)
        {
            rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, rtf.sizeDelta.y - elem.GetComponent<LayoutElement>().minHeight);
            elem.SetParent(null);
            Destroy(elem.gameObject);
        }
        rowObjects.Clear();
    }
    //获取表格中被选择的所有行
    public List<int> GetSelectedRows()
    {
        // Returns the rowNumber of every active row whose CheckBox child has its Toggle on, in
        // hierarchy order; rows without a CheckBox never count.
        DataRow[] datarows = GetComponentsInChildren<DataRow>();
        List<int> rows = new List<int>();
        foreach (DataRow elem in datarows)
        {
            //获取checkbox列
            CheckBox cbox = elem.GetComponentInChildren<CheckBox>();
            if (cbox != null && cbox.GetComponent<Toggle>().isOn && elem.rowNumber >= 0)
            {
                rows.Add(elem.rowNumber);
            }
        }
        return rows;
    }
    //选中某行
    public void SelectRow(int row, bool select)
    {
        // Picks the row by position among the active DataRow children. Negative or too-large
        // positions and rows without a CheckBox do nothing. Setting isOn fires the Toggle's
        // onValueChanged only when the value changes.
        if (row < 0)
        {
            return;
        }
        DataRow[] datarows = GetComponentsInChildren<DataRow>();
        if (row >= datarows.Length)
        {
            return;
        }
        CheckBox cbox = datarows[row].GetComponentInChildren<CheckBox>();
        if (cbox != null)
        {
            cbox.GetComponent<Toggle>().isOn = select;
        }
    }
    //全选/全部不选
    public void SelectAllRow(bool select)
    {
        // Sets every active Toggle under tableContent, the header's select-all box included; a
        // Toggle set to the value it already holds raises no change event, so this does not call
        // itself again.
        Toggle[] tgls = tableContent.GetComponentsInChildren<Toggle>();
        foreach (Toggle elem in tgls)
        {
            elem.isOn = select;
        }
    }
    #endregion
    #region Sort
    /// <summary>
    /// Active rows are detached, sorted and re-attached in the new order, which the
    /// VerticalLayoutGroup follows. Header and filter rows carry no DataRow and stay on top, and
    /// hidden rows keep their place, so the sorted rows end up after them. rowNumber is not
    /// changed, so the position-based accessors no longer line up with the numbers after a sort.
    /// </summary>
    public void SortByDataField(string dataField, bool asc = true)
    {
        List<DataRow> rows = new List<DataRow>(GetComponentsInChildren<DataRow>());
        sortField = dataField;
        foreach (DataRow elem in rows)
        {
            elem.transform.SetParent(null);
        }
        rows.Sort(SortCompare);
        // SortCompare puts the bigger value first, so ascending order is its reverse.
        if (asc)
        {
            rows.Reverse();
        }
        foreach (DataRow elem in rows)
        {
            elem.transform.SetParent(tableContent.transform);
        }
    }
    private static DataControl GetDataControl(Transform row, string fieldName)
    {
        DataControl[] dCols = row.GetComponentsInChildren<DataControl>();
        foreach (DataControl elem in dCols)
        {
            if (elem.dataField == fieldName)
            {
                return elem;
            }
        }
        return null;
    }

    //比较两行中名为fieldName的第column列，用于控制台和代码排序中
    private static int SortCompare(DataRow row1, DataRow row2)
    {
        // Orders rows descending on sortField, where a negative result puts row1 first; a row
        // without that column is placed before the other. Each value is unboxed to the C# type for
        // its data type, so GetData must return exactly a bool, DateTime, float, int or double, or
        // the cast throws. Data types not listed compare as equal.
        DataControl col1 = row1.GetColumn(sortField);
        if (col1 == null)
        {
            return -1;
        }
        DataControl col2 = row2.GetColumn(sortField);
        if (col2 == null)
        {
            return 1;
        }
        switch (col1.dataType)
        {
            // True sorts before false.
            case DataTypeId.Bool:
                bool bl1 = (bool)(col1.GetData());
                bool bl2 = (bool)(col2.GetData());
                if (bl1 && !bl2)
                {
                    return -1;
                }
                else if (bl2 && !bl1)
                {
                    return 1;
                }
                break;
            case DataTypeId.Datetime:
                DateTime dtm1 = (DateTime)(col1.GetData());
                DateTime dtm2 = (DateTime)(col2.GetData());
                if (dtm1 > dtm2)
                {
                    return -1;
                }
                else if (dtm1 < dtm2)
                {
                    return 1;
                }
                break;
            case DataTypeId.Float:
                float fl1 = (float)(col1.GetData());
                float fl2 = (float)(col2.GetData());
                if (fl1 > fl2)
                {
                    return -1;
                }
                else if (fl1 < fl2)
                {
                    return 1;
                }
                break;
            case DataTypeId.Number:
                int i1 = (int)(col1.GetData());
                int i2 = (int)(col2.GetData());
                if (i1 > i2)
                {
                    return -1;
                }
                else if (i1 < i2)
                {
                    return 1;
                }
                break;
            case DataTypeId.Money:
                double m1 = (double)(col1.GetData());
                double m2 = (double)(col2.GetData());
                if (m1 > m2)
                {
                    return -1;
                }
                else if (m1 < m2)
                {
                    return 1;
                }
                break;
            // Text compares character codes one by one, so culture plays no part; when one string
            // is a prefix of the other, the longer comes first. "abc" against "ab" returns -1, and
            // after the Reverse for ascending order "ab" comes first.
            case DataTypeId.ShortText:
            case DataTypeId.LongText:
                char[] ch1 = col1.GetData().ToString().ToCharArray();
                char[] ch2 = col2.GetData().ToString().ToCharArray();

                for (int index = 0; index < ch1.Length && index < ch2.Length; index++)
                {
                    if (ch1[index] > ch2[index])
                    {
                        return -1;
                    }
                    else if (ch1[index] < ch2[index])
                    {
                        return 1;
                    }
                    else
                    {
                        continue;
                    }
                }
                if (ch1.Length > ch2.Length)
                {
                    return -1;
                }
                else if (ch1.Length < ch2.Length)
                {
                    return 1;
                }
                break;
            default:
                return 0;
        }
        return 0;
    }
    #endregion
    #region DataModify
    //修改某行的更改状态
    public void SetRowStatus(int row, RowStatus status)
    {
        // Picks the row by position, like SetItemData; a position out of range is ignored.
        DataRow[] rows = GetComponentsInChildren<DataRow>();
        if (row >= 0 && row < rows.Length)
        {
            rows[row].rowStatus = status;
        }
    }
    //保存数据
    public void Submit(CWebServiceClient.CommandEndFunc callBackFunc)
    {
        // Only null names are refused; empty strings still reach the request.
        if (submitMethod == null || submitService == null)
        {
            MessageBox.ShowMessage("你没有设置DataTable的submitService或submitMethod，无法进行提交", "norvitra——温馨提示");
            return;
        }

        // All qualifying rows go into a single form: for each one a Row field with its rowNumber,
        // one field per column named after its dataField, and a Status field. The same field names
        // therefore repeat once per row, in hierarchy order, and null cell values are sent as
        // empty strings.
        WWWForm form = new WWWForm();
        DataRow[] rows = GetComponentsInChildren<DataRow>();
        foreach (DataRow elem in rows)
        {
            //判断此行需要更改
            if (elem.rowStatus == RowStatus.NewModified || elem.rowStatus == RowStatus.OldModified)
            {
                // A modified row with no CheckBox is always sent; a row with a CheckBox is sent
                // only while it is ticked.
                CheckBox cbox = elem.GetComponentInChildren<CheckBox>();

                //此行被选中
                if (cbox == null || cbox.GetComponent<Toggle>().isOn)
                {
                    form.AddField("Row", elem.rowNumber);
                    foreach (ColumnInfo col in columns)
                    {
                        object Data = elem.GetData(col.dataField);
                        if (Data != null)
                        {
                            form.AddField(col.dataField, Data.ToString());
                        }
                        else
                        {
                            form.AddField(col.dataField, string.Empty);
                        }
                    }
                    form.AddField("Status", elem.rowStatus.ToString());
                }
            }
        }
        // The request is sent even when no row qualified, with an empty form.
        CWebServiceClient.Request(submitService, submitMethod, form, callBackFunc);
    }
    //数据保存后处理函数范例，跟服务器写的保存后返回的Json字符串有关，可复制修改----@
    public void ExampleSubmitCallBack(string JsonString)
    {
        // Expects a JSON array with one object per submitted row, holding a boolean Result and the
        // row number Row. Successful rows are reset to OldRow through the position-based
        // SetRowStatus, and failed ones are listed one-based: failures for rows 0 and 3 give the
        // list 1,4. An empty array counts as full success with 0 rows.
        if (JsonString == null || JsonString.Trim().Length < 1)
        {
            print("系统异常，服务器未正确返回处理结果");
            return;
        }
        try
        {
            int saveCount = 0;
            string failedRows = "第";
            JArray rows = JArray.Parse(JsonString);
            foreach (JToken row in rows)
            {
                bool res = row.Value<bool>("Result");
                int rowN = row.Value<int>("Row");
                if (res)
                {
                    SetRowStatus(rowN, RowStatus.OldRow);
                    saveCount++;
                }
                else
                {
                    // rowN + 1 is evaluated as an integer before the comma is appended, so row 3
                    // adds "4,".
                    failedRows += rowN + 1 + ",";
                }
            }
            if (saveCount == rows.Count)
            {
                MessageBox.ShowMessage("数据提交成功，共有" + saveCount + "行数据受到影响，所做修改已经全部保存到服务器", "norvitra——温馨提示");
            }
            else
            {
                // The last character of failedRows, the trailing comma, is cut off.
                MessageBox.ShowMessage("数据提交结束，共有" + saveCount + "行数据受到影响，" + failedRows.Substring(0, failedRows.Length - 1) + "未能成功保存，请检查输入格式是否正确", "norvitra——温馨提示");
            }
        }
        catch (Exception ex)
        {
            print("系统显示处理结果时发生错误：" + ex.Message + ",结果字符串：" + JsonString);
        }
    }
    //数据保存后处理函数范例-------@@
    #endregion
    #region FilterMethods
    public void AddFilter(FilterArg filter)
    {
        // Filters are matched on column, operator and value, and an exact duplicate is ignored. A
        // new filter is applied to every tracked row before it is stored; since a filter can only
        // hide rows, the rows already hidden stay hidden and nothing needs reapplying.
        FilterArg found = filters.Find(delegate(FilterArg arg)
      {
          return arg.filterColumn == filter.filterColumn && arg.filterCompare == filter.filterCompare && arg.filterValue == filter.filterValue;
      });
        //如果过滤条件尚未存在，直接加入
        if (found == null)
        {
            FilterData(filter);
            filters.Add(filter);
        }
    }
    /// <summary>
    /// Because a filter only hides rows, removing one means showing every tracked row and
    /// reapplying the remaining filters. That happens even when no matching filter was found.
    /// </summary>
    public void RemoveFilter(FilterArg filter)
    {
        FilterArg found = filters.Find(delegate(FilterArg arg)
        {
            return arg.filterColumn == filter.filterColumn && arg.filterCompare == filter.filterCompare && arg.filterValue == filter.filterValue;
        });
        //如果过滤条件存在，移除
        if (found != null)
        {
            FilterData(filter);
            filters.Remove(found);
        }
        foreach (Transform row in rowObjects)
        {
            row.gameObject.SetActive(true);
        }
        foreach (FilterArg elem in filters)
        {
            FilterData(elem);
        }
    }
    public void ClearFilters()
    {
        // filters is null until Awake runs, so a call before that does nothing.
        if (filters != null)
        {
            filters.Clear();
            foreach (Transform row in rowObjects)
            {
                row.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 过滤
    /// </summary>
    /// <param name="filter"></param>
    private void FilterData(FilterArg filter)
    {
        // Applies one filter to every tracked row, hidden ones included; a row already hidden
        // stays hidden whatever the result.
        foreach (Transform row in rowObjects)
        {
            FilterData(filter, row.GetComponent<DataRow>());
        }
    }
    /// <summary>
    /// Only the first control bound to the filter's column is tested, and the row is deactivated
    /// when that check returns false; nothing here re-activates a row. A row with no control for
    /// the column is left as it is. The filter value reaches the DataControl check methods as a
    /// string.
    /// </summary>
    private void FilterData(FilterArg filter, DataRow row)
    {
        DataControl[] cols = row.GetComponentsInChildren<DataControl>();
        foreach (DataControl elem in cols)
        {
            if (elem.dataField == filter.filterColumn)
            {
                switch (filter.filterCompare)
                {
                    case CompareOper.bigger:
                        if (elem.CheckBigger(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.equal:
                        if (elem.CheckEqual(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.include:
                        if (elem.CheckInclude(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.lengthBigger:
                        if (elem.CheckLengthBigger(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.lengthEqual:
                        if (elem.CheckLengthEqual(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.lengthNoBigger:
                        if (elem.CheckLengthNotBigger(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.lengthNoSmaller:
                        if (elem.CheckLengthNotSmaller(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.lengthSmaller:
                        if (elem.CheckLengthSmaller(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.notBigger:
                        if (elem.CheckNotBigger(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.notSmaller:
                        if (elem.CheckNotSmaller(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.smaller:
                        if (elem.CheckSmaller(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.notEqual:
                        if (elem.CheckNotEqual(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                    case CompareOper.notInclude:
                        if (elem.CheckNotInclude(elem.GetData(), filter.filterValue.ToString()) == false)
                        {
                            row.gameObject.SetActive(false);
                        }
                        break;
                }
                break;
            }
        }
    }
    /// <summary>
    /// 产生一行编辑过滤器的面板，并返回这些面板
    /// </summary>
    /// <returns></returns>
    private GameObject GenerateFilters()
    {
        // Builds the filter row as a plain object with a HorizontalLayoutGroup under tableContent,
        // then adds one panel per column, each as wide as its column. Each panel's dropdown lists
        // the operators GetCompares allows for the column type. Typing in a panel's InputField
        // calls UpdateFilter, which identifies the column through the panel's FilterPanelAction
        // and its dataField.
        GameObject filterRow = new GameObject("filterRow");
        filterRow.AddComponent<RectTransform>();
        HorizontalLayoutGroup hlg = filterRow.AddComponent<HorizontalLayoutGroup>();
        hlg.childForceExpandHeight = true;
        filterRow.transform.SetParent(tableContent.transform);
        foreach (ColumnInfo col in columns)
        {
            GameObject filterPanel = GameObject.Instantiate(filterModel);
            Dropdown cmp = filterPanel.GetComponentInChildren<Dropdown>();
            cmp.options.Clear();
            string defaultOper;
            List<CompareOper> items = GetCompares(col.dataType, out defaultOper);
            foreach (CompareOper elem in items)
            {
                cmp.options.Add(new Dropdown.OptionData(StringEnum.GetStringValue(elem)));
            }
            // The dropdown needs a direct child named Label; its caption is set to the default
            // operator text here instead of by selecting an option, and UpdateFilter later reads
            // the operator back from it.
            cmp.transform.FindChild("Label").GetComponent<Text>().text = defaultOper;
            filterPanel.AddComponent<LayoutElement>().minWidth = col.width;
            filterPanel.transform.SetParent(filterRow.transform);
            filterPanel.transform.localScale = new Vector3(1, 1, 1);
            InputField inf = filterPanel.GetComponentInChildren<InputField>();
            inf.onValueChanged.AddListener(UpdateFilter);
            FilterPanelAction fpa = filterPanel.GetComponent<FilterPanelAction>();
            if (fpa == null)
            {
                fpa = filterPanel.AddComponent<FilterPanelAction>();
            }
            fpa.dataField = col.dataField;
        }
        return filterRow;
    }
    /// <summary>
    /// The text-change event passes only the new text, so the panel being edited is found as the
    /// one whose InputField has focus; when none is focused, for example when the text is set from
    /// code, nothing happens. Each column holds at most one filter: the existing one is updated in
    /// place, blank text removes it, and other text creates it when it is missing.
    /// </summary>
    private void UpdateFilter(string value)
    {
        FilterPanelAction[] fpas = GetComponentsInChildren<FilterPanelAction>();
        FilterArg filterArg = null;
        foreach (FilterPanelAction elem in fpas)
        {
            if (elem.GetComponentInChildren<InputField>().isFocused)
            {
                foreach (FilterArg flt in filters)
                {
                    if (flt.filterColumn == elem.dataField)
                    {
                        filterArg = flt;
                        break;
                    }
                }
                if (value == null || value.Trim().Length <= 0)
                {
                    if (filterArg == null)
                    {
                        return;
                    }
                    filters.Remove(filterArg);
                }
                else
                {
                    if (filterArg == null)
                    {
                        filterArg = new FilterArg();
                        filters.Add(filterArg);
                    }
                    filterArg.filterColumn = elem.dataField;
                    // The operator is mapped from the dropdown caption with StringEnum, so the
                    // caption text must match one of CompareOper's string values.
                    filterArg.filterCompare = (CompareOper)StringEnum.GetEnumValue(typeof(CompareOper), elem.GetComponentInChildren<Dropdown>().transform.FindChild("Label").GetComponent<Text>().text);
                    filterArg.filterValue = elem.GetComponentInChildren<InputField>().text;
                }
                // Every tracked row is shown again and then tested against all filters, so a
                // loosened or removed filter reveals the rows the earlier value had hidden.
                foreach (Transform row in rowObjects)
                {
                    row.gameObject.SetActive(true);
                    foreach (FilterArg elem2 in filters)
                    {
                        FilterData(elem2, row.GetComponent<DataRow>());
                    }
                }
                return;
            }
        }
    }
    /// <summary>
    /// getCompares 根据 EDataTypeId 返回不同类型的 CompareOper 集合以及对应的默认操作符
    /// </summary>
    /// <param name="typeid">EDataTypeId类型</param>
    /// <param name="defaultOper">默认操作符</param>
    /// <returns>CompareOper 集合</returns>
    public List<CompareOper> GetCompares(DataTypeId typeid, out string defaultOper)
    {
        // Bool and SingleChoice columns offer only equality; Money, Number, Datetime and Float
        // offer the six equality and ordering tests; text-like columns offer inclusion, equality
        // and five length tests, and every other type gets equality only. defaultOper is the
        // caption shown before the user picks: the include text for text-like columns, the equal
        // text otherwise.
        List<CompareOper> compares = new List<CompareOper>();
        switch (typeid)
        {
            case DataTypeId.Bool:
            case DataTypeId.SingleChoice:
                compares.Add(CompareOper.equal);
                defaultOper = "等于";
                break;
            case DataTypeId.Money:
            case DataTypeId.Number:
            case DataTypeId.Datetime:
            case DataTypeId.Float:
                compares.Add(CompareOper.equal);
                compares.Add(CompareOper.bigger);
                compares.Add(CompareOper.smaller);
                compares.Add(CompareOper.notEqual);
                compares.Add(CompareOper.notBigger);
                compares.Add(CompareOper.notSmaller);
                defaultOper = "等于";
                break;
            case DataTypeId.ShortText:
            case DataTypeId.LongText:
            case DataTypeId.Command:
            case DataTypeId.NumberSequence:
                compares.Add(CompareOper.include);
                compares.Add(CompareOper.equal);
                compares.Add(CompareOper.lengthEqual);
                compares.Add(CompareOper.lengthBigger);
                compares.Add(CompareOper.lengthSmaller);
                compares.Add(CompareOper.lengthNoSmaller);
                compares.Add(CompareOper.lengthNoBigger);
                defaultOper = "包含";
                break;
            default:
                compares.Add(CompareOper.equal);
                defaultOper = "等于";
                return compares;
        }
        return compares;
    }

    //滚动到某行
    //根据DataRow中的rowNumber推算此行在滚动条中的位置
    public void ScrollToRow(int row)
    {
        // Stopping the previous coroutine keeps two scrolls from moving the view at once; curRow
        // is stored first because ScrollRoutine reads it when it starts.
        if(scrollRoutine!=null)
            StopCoroutine(scrollRoutine);
        curRow = row;
        scrollRoutine=StartCoroutine(ScrollRoutine());
    }
    public void MoveToRow(int row){
		if(scrollRoutine!=null)
            StopCoroutine(scrollRoutine);
        // isScroll is cleared here because the stopped coroutine would otherwise never reset it.
        isScroll = false;
        curRow = row;
        // Jumps straight to the row with no easing, to where ScrollRoutine eases. With rowCount
        // 10, curRow 0 gives destPos 1, the top.
        float destPos = (float)(rowCount - curRow) / (float)(rowCount);
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        scrollRect.verticalNormalizedPosition= destPos;
    }
    /// <summary>
    /// Moves the view by a fiftieth of the starting distance after each wait of at least 0.01
    /// seconds, so the trip takes about 50 steps. Row 0 targets 1, the top, and each later row
    /// lowers the target by 1/rowCount. It stops once the remaining gap is no more than one step:
    /// going from 1 to 0.5 for row 5 of 10, the step is -0.01 and the loop ends with the view
    /// within about 0.01 of 0.5.
    /// </summary>
    IEnumerator ScrollRoutine()
    {
        isScroll = true;
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        float destPos = (float)(rowCount - curRow) / (float)(rowCount);
        float step = (destPos - scrollRect.verticalNormalizedPosition) / 50;
        
        while (Mathf.Abs(scrollRect.verticalNormalizedPosition - destPos) > Mathf.Abs(step))
        {
            scrollRect.verticalNormalizedPosition += step;
            yield return new WaitForSeconds(0.01f);
        }
        isScroll = false;
        yield return null;
    }
    #endregion
}
