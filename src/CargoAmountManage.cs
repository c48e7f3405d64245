/*
 * Shows the account balance screen. On Start it submits the attached CDataWindow, and the callback
 * fills the window's fields from the JSON reply. The reply's amount is kept in the static amount
 * field and also saved to local storage under carOwnerAmountManage/amount, which is where the
 * withdrawal screen reads it. The other methods only move between pages through BackButtonScript.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

//总资产画面
public class CargoAmountManage : MonoBehaviour
{

    //账户余额
    public static string amount;

	public GameObject resCount;
	
    void Start()
    {
        //账户余额显示
        ShowBalance();
    }

    void Update()
    {

    }

    /// <summary>
    /// 返回
    /// </summary>
    public void Back()
    {
        BackButtonScript.Back();
    }

    /// <summary>
    /// 按钮事件—>提现
    /// </summary>
    public void SceneLoadToTiXian()
    {
        BackButtonScript.LoadPage("TiXian");
    }

    /// <summary>
    /// 按钮事件—>抢单记录
    /// </summary>
    public void SceneLoadToCargoResRecord()
    {
        BackButtonScript.LoadPage("CargoResRecord");
    }

    /// <summary>
    /// 账户余额显示
    /// </summary>
    public void ShowBalance()
    {
        CDataWindow dw = GetComponent<CDataWindow>();
        dw.Submit(this.ShowBalanceCallBack);
    }

    private void ShowBalanceCallBack(string JSONString)
	{
        var dw = GetComponent<CDataWindow>();
	    // Any parse or missing-key error ends the update silently at that point, and fields set
	    // before it keep their values.
	    try {
            var result = JObject.Parse(JSONString);
            // A resCount of "0" hides the resCount object instead of showing a zero. Any other
            // value is written into the window.
            if( result["resCount"].ToString() == "0" ){
                resCount.SetActive(false);
            }else{
                dw.SetData("resCount", result["resCount"].ToString());
            }
            dw.SetData("total", result["total"].ToString());
            dw.SetData("amount", result["amount"].ToString());
            dw.SetData("redPacket", result["redPacket"].ToString());
            // The withdrawal page parses this stored value in its Start, so it must be saved
            // before that page opens.
            amount = result["amount"].ToString();
            LocalInfoAccess.SetLocalInfo("carOwnerAmountManage", "amount", amount);
	   }
	   catch(Exception) {}
	}

    /// <summary>
    /// 按钮事件—>订单管理
    /// </summary>
    public void SceneLoadToOrderManage()
    {
    }
}
