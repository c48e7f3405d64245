using UnityEngine;

/// <summary>
/// A tab of the order list: loads the orders of its status code through the Order it sits under.
/// </summary>
public class TitleButtonClick : MonoBehaviour
{
    /// <summary>
    /// The status code of this tab: "0", "2" or "4", as Order.InitDataFilter switches on them.
    /// </summary>
    public string status;

    public void InitData()
    {
        GetComponentInParent<Order>().OrderInit(status);
    }
}
