using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cargo entry row. The static fields are shared by every instance, so all rows read and write the
/// same category, name, weight and volume values.
/// </summary>
public class CarTrukListEdit : MonoBehaviour {


    public static string category;        //货物大分类
    public static string subcategory;        //货物小分类
    public static string cargoName;        //货物名称
    public static string weight;        //货物重量
    public static string volume;          //货物容积

    public GameObject fisttype;
    public GameObject main;
    public Text manfstSep;
    public Button delete;
    private GameObject categoryPicker;
    private GameObject s;

    void Awake()
    {
        // 厂区sep
        manfstSep.text = LocalInfoAccess.GetLocalInfo("FUNC_CAR_OWNER_ADDTRUKLIST", "MANFSTSEP");
        // 厂区id
        string manfstType = LocalInfoAccess.GetLocalInfo("ManfstType");
        // Only the exact string "1" disables delete. Any other value, including null, leaves the
        // button usable.
        if (manfstType == "1")
        {
            delete.interactable = false;
        }
        else
        {
            delete.interactable = true;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame. The first Text child always shows the category, with "-" and the
        // subcategory only when one is set.
        if (category != null)
        {
            Text[] ts = GetComponentsInChildren<Text>();
            ts[0].text = category;
            if (subcategory != null)
            {
                // For example, category "A" and subcategory "B" display as "A-B".
                ts[0].text = category + "-" + subcategory;
            }
            else
            {
                ts[0].text = category;
            }
        }
        else
        {
            Text[] ts = GetComponentsInChildren<Text>();
            ts[0].text = "请选择货物分类";
        }
    }

    /// <summary>
    /// 货物大小分类选择
    /// </summary>
    public void fisttypeselect() {

        categoryPicker = Instantiate(fisttype);
        categoryPicker.transform.SetParent(main.transform);
        categoryPicker.transform.localPosition = new Vector3(0, 0, 0);
        categoryPicker.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// 获取货物信息
    /// </summary>
    public void trukname()
    {
        InputField[] input = GetComponentsInChildren<InputField>();
        // The first InputField child is taken to be the name field. If the children are reordered,
        // name and weight get swapped.
        cargoName = input[0].text;
    }
    /// <summary>
    /// 获取货物重量
    /// </summary>
    public void trukweight() {
        InputField[] input = GetComponentsInChildren<InputField>();
        // The second InputField child is the weight. This index throws if there are fewer than two
        // InputFields.
        weight = input[1].text;
    }

    /// <summary>
    /// 获取货物体积
    /// </summary>
    public void trukvolume()
    {
        volume = GetComponent<CDataWindow>().GetData("volume").ToString();
    }

    /// <summary>
    /// 是否删除货物
    /// </summary>
    public void deletetrukmessage() {
    }
}
