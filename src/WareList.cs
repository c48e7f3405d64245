/*
 * Shows the order's goods list without editing. Awake puts orderId into the CDataWindow, Start
 * submits it 0.1 s later, and on success the table is filled and timeObject is added as an extra
 * row holding updateTime and updater.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

public class WareList : MonoBehaviour 
{
    public DataTable table;
    public GameObject timeObject; 

	// Use this for initialization
	void Start ()
    {
	    StartInit();
	}

    void Awake()
    {
        GetComponent<CDataWindow>().SetData("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
    }
	
    void StartInit()
    {
        StartCoroutine(InitData());
    }

    IEnumerator InitData()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<CDataWindow>().Submit(InitDataResult, null);
        yield return new WaitForSeconds(0.1f);
    }

    void InitDataResult(string initDataResult)
    {
        JObject res = JObject.Parse(initDataResult);
        // A non-"0000" reply shows ErrorMessage and leaves the table untouched.
        if (res["ErrorCode"].ToString() == "0000")
        {
            table.ShowDataByPrefab(initDataResult);

            // timeObject is filled before AddRow, so the added row already carries the reply's
            // updateTime and updater.
            timeObject.GetComponent<CDataWindow>().SetData("updateTime",res["updateTime"].ToString());
            timeObject.GetComponent<CDataWindow>().SetData("updater", res["updater"].ToString());
            table.AddRow(timeObject, -1);

            
        }
        else
        {
            MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

	// Update is called once per frame
	void Update ()
    {
	    
	}

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }


    
}
