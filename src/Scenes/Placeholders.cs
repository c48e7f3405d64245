using UnityEngine;
using static Layout;

/// <summary>
/// Stand-in pages: Carriage, whose script is not in the project, and PayOff, which stands for the
/// payment service outside the scripts. Each says what it is and has 返回.
/// </summary>
public static class Placeholders
{
    [Builds("Carriage")]
    static void Carriage()
    {
        Plain("运力（此页的脚本不在项目中）");
    }

    /// <summary>Shows the amount the client handed over ("orderDetailprice") and pays nothing.</summary>
    [Builds("PayOff")]
    static void PayOff()
    {
        GameObject panel = Plain("支付（支付服务在本程序之外，此页不付款）");
        Label(panel, "orderDetailprice", LocalInfoAccess.GetLocalInfo("orderDetailprice"));
    }

    static GameObject Plain(string title)
    {
        GameObject panel = Node(Canvas(), "Panel");
        Label(panel, "Title", title);
        Button(panel, "BackButton", BackButtonScript.Back, "返回");
        return panel;
    }
}
