/*
 * Lists the user's vehicles in a DragableTable and filters them by plate number or drop-down
 * values. Initialize asks the server for the vehicle count. InitializeCheck either shows the
 * no-car panel or loads the table, and shows the search box only for usrType "3". Each filter
 * replaces dt.retrieveArgs with a single pltNum filter and calls Retrieve. Drop-down choices are
 * kept in local info under "DropFilterClick" and joined by commas; searching and Back clear them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class CarListView : MonoBehaviour
{
    [SerializeField]
    private GameObject datatable;
    /// <summary>
    /// Set in Awake from datatable; every retrieval in this class goes through it.
    /// </summary>
    private DragableTable dt;
    //车辆类型模块
    public GameObject typeModel;
    //车辆审核状态
    public GameObject filterAuthStatPanel;
    //输入车牌号
    public InputField input;
    public DataControl carCount;
    //无车时的panel
    public GameObject noCarPanel;
    private Text inputText;
    public GameObject search;
    private bool hasRefresh;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Initialize());
    }

    void Awake()
    {
        dt = datatable.GetComponent<DragableTable>();
    }

    // Update is called once per frame
    void Update()
    {

    }



    IEnumerator Initialize()
    {
        WWWForm wwwform = new WWWForm();
        // The count request is sent first, and inputText is set only once the GameObject is
        // active; SearchVecleButtonClick reads it.
        CWebServiceClient.Request("CarMainScene", "GetPersonalDriverCount", wwwform, InitializeCheck);
        yield return new WaitUntil(() => this.gameObject.activeSelf);
        inputText = input.textComponent;
    }

    public void Initilized()
    {
        // Default query: a single pltNum "=" "0" filter that replaces any earlier filter.
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "0");
        dt.retrieveArgs = new System.Collections.Generic.List<RetrieveFilter> { filter };
        dt.Retrieve();
    }

    void InitializeCheck(string JSONString)
    {
        try
        {
            JObject json = JObject.Parse(JSONString);
            // Reads lowercase "errorCode"; a missing key yields null, and its ToString throws,
            // which lands in the catch below.
            if (json["errorCode"].ToString() == "0000")
            {
                carCount.SetData(json["carCount"].ToString());
                // A count of "0" shows the empty panel without querying the table; any other value
                // hides it and loads the default list.
                if (carCount.GetData().ToString()!="0")
                {
                    noCarPanel.SetActive(false);
                    Initilized();
                }
                
                else
                {
                    noCarPanel.SetActive(true);
                    
                }
            }
            // usrType is checked whatever the error code was.
            if (json["usrType"].ToString() == "3")
            {
                search.SetActive(true);
            }
            else
            {
                search.SetActive(false);
            }
        }
        catch
        {
            // Any parse or missing-key error ends here; if it happens before the usrType check,
            // the search box keeps its previous state.
            MessageBox.ShowMessage("服务器解析数据出错", "示例物流——温馨提示");
        }
    }

    //查找车辆信息
    public void SearchVecleButtonClick()
        {
        //重置所有点击事件的下拉框条件
        if (LocalInfoAccess.HasKey("DropFilterClick", "AuthStat"))
        {
            LocalInfoAccess.DeleteLocalFuncInfo("DropFilterClick","AuthStat");
        }

        if (LocalInfoAccess.HasKey("DropFilterClick", "LengthFilter"))
        {
            LocalInfoAccess.DeleteLocalFuncInfo("DropFilterClick", "LengthFilter");
        }

  	  //通过车牌号 搜索
  	  if (inputText.text!=null)
        {
            // Non-empty text searches by trimmed plate, so whitespace-only text becomes a search
            // for ""; empty text restores the default list.
            if (inputText.text!=string.Empty)
            {
                RetrieveFilter filter = new RetrieveFilter("pltNum", "=", inputText.text.Trim());
                dt.retrieveArgs = new System.Collections.Generic.List<RetrieveFilter> { filter };
                dt.Retrieve();
            }
            else {
                Initilized();
            }
        }
        // The drop-downs may be closed, so their entries are looked up inactive too.
        //车辆类型重置
        DropFilterClick typedrop = typeModel.GetComponentInChildren<DropFilterClick>(true);
        typedrop.ResetTextStyle();
        //车辆审核重置
        DropFilterClick authdrop = filterAuthStatPanel.GetComponentInChildren<DropFilterClick>(true);
        authdrop.ResetTextStyle();

    }

    //添加车辆
    public void AddCarDetailBin()
    {
        string userType = LocalInfoAccess.GetLocalInfo("user_type");
        // Sets edit type "1" in the "vhcleEdit" group before the add page opens.
        LocalInfoAccess.SetLocalInfo("vhcleEdit", "vhcleEditType", "1");

        //如果缓存中有选择司机，进入Aadd 面板之前
        //就将临时存储的司机信息全部清空 并进入新车信息输入界面
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
        }
        BackButtonScript.LoadPage("CarDataAdd");

    }

    //筛选车辆长度
    public void FilterLength(string value)
    {
        FilterArg filterArg = new FilterArg();
        filterArg.filterColumn = "length";
        filterArg.filterCompare = CompareOper.equal;
        filterArg.filterValue = value;
    }

    //筛选
    public void FilterAuthStat(string value)
    {
        // Joins this choice with any stored length filter: "A" with stored "B" becomes "A,B",
        // still sent as a pltNum filter.
        if (LocalInfoAccess.HasKey("DropFilterClick", "LengthFilter"))
        {
            value = value + "," + LocalInfoAccess.GetLocalInfo("DropFilterClick", "LengthFilter");
        }
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", value);
        dt.retrieveArgs = new System.Collections.Generic.List<RetrieveFilter> { filter };
        dt.Retrieve();

    }

    //并选
    public void FilterVhcle(string value)
    {
        // Joins this choice with any stored AuthStat filter: "A" with stored "B" becomes "A,B".
        if(LocalInfoAccess.HasKey("DropFilterClick", "AuthStat"))
        {
            value =  value + "," + LocalInfoAccess.GetLocalInfo("DropFilterClick", "AuthStat");
        }
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", value);
        dt.retrieveArgs = new System.Collections.Generic.List<RetrieveFilter> { filter };
        dt.Retrieve();
    }

    public void SortVhcleType()
    {

    }

    public void SortLength()
    {

    }

    //返回
    public void Back()
    {
        //重置所有点击事件的下拉框条件
        if (LocalInfoAccess.HasKey("DropFilterClick", "AuthStat"))
        {
            LocalInfoAccess.DeleteLocalFuncInfo("DropFilterClick", "AuthStat");
        }

        if (LocalInfoAccess.HasKey("DropFilterClick", "LengthFilter"))
        {
            LocalInfoAccess.DeleteLocalFuncInfo("DropFilterClick", "LengthFilter");
        }

        // After going back, a GameObject named "Panel" must exist with a MainLoad component, or
        // Find or GetComponent fails; its Initialize refreshes that page.
        BackButtonScript.Back();
        //刷新判断

        GameObject.Find("Panel").GetComponent<MainLoad>().Initialize();
    }



}
