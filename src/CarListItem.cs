/*
 * Shows one car row in the car list. Start picks the audit-status sprite from the status label's
 * text. A tap reads the plate from the child named 车牌号, stores it with edit type "2" in local
 * info, clears any selected driver, and loads the CarData page, where CarDetailAdd reads that edit
 * type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class CarListItem : MonoBehaviour, IPointerClickHandler
{
    public GameObject table;
    private string usrId;
    private string pltNum;//用户ID和服务区域传递过来的车辆ID
    private int row;
    private Text vhcleTypeText;//车辆类型，赋值到车辆详细界面的对应位置
    private Text lcnseNoText;
    public GameObject authStatImage;//审核标志赋值到这里


    // Use this for initialization
    void Start()
    {
        ChangeAuthImg();
    }

    // Update is called once per frame
    void Update()
    {

    }
	
	public void OpenCarDetails() {
	}
		
    // 点击后获取车牌号
    public void getItemInfo()
    {
        //获取车牌号
        pltNum = transform.FindChild("pltNumText").GetComponent<Text>().text;
    }

    /// <summary>
    /// Only the three label texts below change the sprite; any other text keeps the sprite the
    /// prefab already has.
    /// </summary>
    private void ChangeAuthImg()////证件照认证标签显示改变
    {
        new WaitUntil(() => this.gameObject.activeSelf);
        switch (authStatImage.GetComponentInChildren<Text>().text)
        {
            case "审核中":
                // The sprites load from Resources, so these paths must exist under a Resources
                // folder.
                authStatImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status");
                break;
            case "审核OK":
                authStatImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status1");
                break;
            case "审核NG":
                authStatImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status2");
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The tap reads the child named 车牌号, while getItemInfo reads pltNumText.
        pltNum = transform.FindChild("车牌号").GetComponent<Text>().text;
        // CarDetailAdd.Awake reads this value into its editType control.
        LocalInfoAccess.SetLocalInfo("vhcleEdit", "vhcleEditType", "2");
        LocalInfoAccess.SetLocalInfo("vhcleEdit", "pltNum", this.pltNum);
        if (LocalInfoAccess.HasKey("driverSelectedName"))
        {
            LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
        }

        BackButtonScript.LoadPage("CarData");  //跳转至车辆编辑界面
    }
}
