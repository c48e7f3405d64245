/*
 * Takes the departure and destination filters from the search form, stores both in local info as
 * "filter1" and "filter2", and opens OrderSearch, which reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SeekCondition : MonoBehaviour {
    public DataControl filter1;
    public DataControl filter2;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }

    public void SetSearchFilter()
    {
        // At least one field must be non-empty; the other is stored as well even when it is empty.
        if((filter1.GetData().ToString() != null && filter1.GetData().ToString().Length>0)|| (filter2.GetData().ToString() != null && filter2.GetData().ToString().Length >0))
        {
            LocalInfoAccess.SetLocalInfo("filter1", filter1.GetData().ToString());
            LocalInfoAccess.SetLocalInfo("filter2", filter2.GetData().ToString());
            BackButtonScript.LoadPage("OrderSearch");
        }
        else
        {
            MessageBox.ShowMessage("请输入查找条件", "示例物流——温馨提示");
        }
    }
}
