/*
 * Lets the user request a withdrawal. Start reads the balance that the asset screen stored locally
 * and enables submit only at 100 or more. AmountSumit verifies the CDataWindow, asks for
 * confirmation and then submits. AmoutSumitResult leaves the page on ErrorCode "0000".
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class CargoTiXian : MonoBehaviour
{

    public Button button_submit;
    public Text amount;
    public InputField submitamount;
    public Text cardHolder;



    // Use this for initialization
    void Start()
    {
        decimal balance;
        // decimal.Parse throws when the stored value is null or not numeric, so the asset screen
        // must have saved it first.
        balance = decimal.Parse(LocalInfoAccess.GetLocalInfo("carOwnerAmountManage", "amount"));
        // Below 100 the display is "0" and submit is disabled, e.g. a balance of 99.5 shows "0".
        if (balance < 100)
        {
            button_submit.interactable = false;
            amount.text = "0";
        }
        else
        {
            button_submit.interactable = true;
            // The decimals are dropped, then "###,###,###" groups the digits: 12345.6 becomes "12,345".
            amount.text = decimal.Floor(balance).ToString("###,###,###");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 提现申请
    /// </summary>
    public void AmountSumit()
    {
        try
        {
            if (GetComponent<CDataWindow>().Verify())
            {
                // The submit runs from the confirm handler, so nothing is sent until the user
                // accepts the question.
                MessageBox.SureCloseCallBack += () =>
                {
                    GetComponent<CDataWindow>().Submit(AmoutSumitResult);
                };
                MessageBox.ShowQuestion("确定提交申请吗");
            }
        }
        catch (System.Exception)
        {
            MessageBox.ShowMessage("请求服务器失败，请检查您的网络设置！", "示例物流——温馨提示");
        }
    }

    public void AmoutSumitResult(string message)
    {
        var res = JObject.Parse(message);
        if (res["ErrorCode"].ToString() == "0000")
        {
            // On success it loads AccountManageCargo and then calls PopPage twice.
            BackButtonScript.LoadPage("AccountManageCargo");
            BackButtonScript.PopPage();
            BackButtonScript.PopPage();
        }
        else
        {
            MessageBox.ShowMessage("账户余额数据丢失，提现申请提交失败！请与客服取得联系。", "示例物流——温馨提示");
        }
    }

    /// <summary>
    /// 设置提现金额最多为账户余额
    /// </summary>
    public void AmountMax()
    {
        // This copies the displayed, grouped text, e.g. "12,345", not the raw balance with
        // decimals.
        submitamount.text = amount.text;
    }

    public void back()
    {
        BackButtonScript.Back();
    }
}
