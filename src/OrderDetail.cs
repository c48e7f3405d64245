/*
 * Colours a row's sign and amount when the sign reads "+", and on request opens the
 * OrderManageCargo scene for the row's order id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OrderDetail : MonoBehaviour {
    public Text orderId;
    public Text FuHao;
    public Text Amount;

    // Use this for initialization
    void Start () {
        if (FuHao.GetComponent<DataControl>().GetData().ToString() == "+")
        {
            FuHao.color = new Color(1, 0.532f, 0.19607843f, 1);
            Amount.color = new Color(1, 0.532f, 0.19607843f, 1);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ReturnOrderDetail()
    {
        // Keeps the first 10 characters after the first colon, e.g. "No:1234567890AB" gives
        // "1234567890"; the text needs a colon and at least 10 characters after it.
        string[] parts = orderId.text.Split(':');
        string id = parts[1].Substring(0, 10);
        LocalInfoAccess.SetLocalInfo("FUNC_CAR_OWNER_ORDER_DETAIL", "carOrderDetail", id);
        SceneManager.LoadScene("OrderManageCargo");
    }
}
