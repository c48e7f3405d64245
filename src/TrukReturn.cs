/*
 * Puts the locally stored orderId into the attached CDataWindow on Awake, then submits that window
 * 0.1 s after Start and shows the returned JSON or the server's error message.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

public class TrukReturn : MonoBehaviour 
{
    public string orderId;

	// Use this for initialization
    void Start()
    {
        StartInit();
	}

    void Awake()
    {
        orderId = LocalInfoAccess.GetLocalInfo("orderId");
        GetComponent<CDataWindow>().SetData("orderId", orderId);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void StartInit()
    {
        StartCoroutine(InitData());
    }

    IEnumerator InitData()
    {
        // The short wait lets the other components on the page finish their Start calls before the
        // submit.
        yield return new WaitForSeconds(0.1f);
        GetComponent<CDataWindow>().Submit(InitDataResult, null);
        yield return new WaitForSeconds(0.1f);
    }

    public void InitDataResult(string initDataResult)
    {
        JObject res = JObject.Parse(initDataResult);
        // ErrorCode "0000" marks success; any other code shows ErrorMessage and the window keeps
        // its current data.
        if (res["ErrorCode"].ToString() == "0000")
        {
            GetComponent<CDataWindow>().ShowData(initDataResult);
        }
        else
        {
            MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

    public void Back()
    {
        BackButtonScript.Back();
    }
}
