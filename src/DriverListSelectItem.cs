/*
 * A driver row used when picking a driver for a vehicle. Start sets the status sprite from the
 * status text. A click saves the driver's name and id locally and goes back to the vehicle page,
 * then asks the panel named Panel1 to read them.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class DriverListSelectItem : MonoBehaviour, IPointerClickHandler
{
    //认证状态图片
    public GameObject authStateImage;
    //手机号
    public Text phoneNum;
    public DataControl driverId, driverName;

    // Use this for initialization
    void Start()
    {
        ChangeAuthImg();
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// 改变认证状态的图片
    /// </summary>
    private void ChangeAuthImg()
    {
        var wait = new WaitUntil(() => this.gameObject.activeSelf);
        string strAuthState = authStateImage.GetComponent<Text>().text;
        // Text other than these three status values leaves the sprite unchanged.
        if (strAuthState.Equals("审核中"))
        {
            authStateImage.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status");

        }
        if (strAuthState.Equals("审核OK"))
        {
            authStateImage.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status1");
        }
        if (strAuthState.Equals("审核NG"))
        {
            authStateImage.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status2");
        }
    }
    /// <summary>
    /// 进入司机详细信息的方法
    /// </summary>
    public void LoadDriverDetails()
    {
        //将选择司机的手机号存储起来
        LocalInfoAccess.SetLocalInfo("driverEdit", "driverId", phoneNum.text);
        BackButtonScript.LoadPage("DriverData");
    }
    /// <summary>
    /// 进入车辆详细信息的方法
    /// </summary>
    public void LoadCarDataSense ()
    {
        // Values are read from the DataControl fields, not from phoneNum.
        LocalInfoAccess.SetLocalInfo("driverSelectedName", driverName.GetData().ToString());
        LocalInfoAccess.SetLocalInfo("driverID", driverId.GetData().ToString());
        var editType = LocalInfoAccess.GetLocalInfo("vhcleEdit", "vhcleEditType");
        // vhcleEditType "1" targets CarDetailAdd and "2" targets CarDetailView. Any other value
        // stores the driver but neither goes back nor updates a panel.
        switch (editType)
        {
            case "1":
                BackButtonScript.Back();
                // GameObject.Find only sees active objects, so this relies on Panel1 being active
                // once Back has shown the previous page.
                GameObject.Find("Panel1").GetComponent<CarDetailAdd>().SetDriverInfo();
                break;

            case "2":
                BackButtonScript.Back();
                GameObject.Find("Panel1").GetComponent<CarDetailView>().SetDriverInfo();
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        LoadCarDataSense();
    }
}
