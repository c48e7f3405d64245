/*
 * Represents one row of the driver list. On Start it chooses a status sprite for the row's parent
 * image from the status text. A click stores the row's phone number as driverEdit/driverId and
 * opens DriverData, which loads that driver.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class DriverListItem : MonoBehaviour, IPointerClickHandler {

   //认证状态图片
    public GameObject authStateImage;
    //手机号
    public Text phoneNum;
    // Use this for initialization
    void Start () {
        ChangeAuthImg();
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// 改变认证状态的图片
    /// </summary>
    private void ChangeAuthImg()
    {
        var wait = new WaitUntil(() => this.gameObject.activeSelf);
        string strAuthState = authStateImage.GetComponent<Text>().text;
        // Text other than the three status strings leaves the sprite unchanged, and the text must
        // already be set when Start runs.
        if (strAuthState.Equals("审核中"))
        {
            authStateImage.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status");

        } if (strAuthState.Equals("审核OK"))
        {
            authStateImage.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/status1");
        } if (strAuthState.Equals("审核NG"))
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
        // DriverData sends this stored phone number as driverId in its request.
        BackButtonScript.LoadPage("DriverData");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        LoadDriverDetails();
    }
}
