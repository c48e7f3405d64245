/*
 * Sets a password for the locally stored user. SetPSD writes usrId into the CDataWindow as usrid,
 * then verifies and submits it. On ErrorCode "0000" the callback sets MainLoad.loginType to 1,
 * saves the returned usrId under Upgrade/LoginTypeId and loads Main1.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class Upgrade : MonoBehaviour
{

	// Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}

    public void SetPSD()
    {
        string id = LocalInfoAccess.GetLocalInfo("usrId");
        CDataWindow dw = GetComponent<CDataWindow>();
        string stringpsd = (string)dw.GetData("psd");
        dw.SetData("usrid", id);
        if (GetComponent<CDataWindow>().Verify())
        {
            GetComponent<CDataWindow>().Submit(SetPSDCallBack,null);
        }

    }

    private void SetPSDCallBack(string JSONString)
    {
        // A parse error or absent key is caught and dropped, so a bad reply shows nothing.
        try
        {
            JObject res = JObject.Parse(JSONString);
            if (res["ErrorCode"].ToString() == "0000")
            {
                MainLoad.loginType = 1;
                LocalInfoAccess.SetLocalInfo("Upgrade", "LoginTypeId", res["usrId"].ToString());
                BackButtonScript.LoadPage("Main1");
            }
        }
        catch (System.Exception ex)
        {

           
        }
    }


    public void Back()
    {
        // Back pops two pages and then loads LoginQuick, rather than making a single Back call.
        BackButtonScript.PopPage();
        BackButtonScript.PopPage();
        BackButtonScript.LoadPage("LoginQuick");
    }
}
