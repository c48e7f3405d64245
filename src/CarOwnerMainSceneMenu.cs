/*
 * Drives the car owner's main menu. Start hides the logout box and, once the object is active,
 * asks the CarMainScene service for personal info. The reply fills each child DataControl by its
 * dataField. LogOut only shows the confirmation box; OpenLoginView then clears the stored password
 * and opens the quick-login or normal login page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;  //Json库函数
using Newtonsoft.Json.Linq;

public class CarOwnerMainSceneMenu : MonoBehaviour
{

    public GameObject meesage;

    // Use this for initialization
	void Start () {
        StartCoroutine(Initialize());
        meesage.SetActive(false);
    }

    IEnumerator Initialize()
    {
		// The request waits until the menu object is active.
		yield return new WaitUntil(() => this.gameObject.activeSelf);
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("sss", string.Empty);
		CWebServiceClient.Request("CarMainScene", "GetPersonalInfo", wwwform, InitializeCheck);
    }

	public void GetInformation() {
		StartCoroutine (Initialize());
	}

	private void InitializeCheck(string jsonstring)
    {
       
		JObject objJson = JObject.Parse(jsonstring);
        // This reply uses lowercase errorCode and errorMessage keys, unlike the other handlers.
        if (objJson["errorCode"].ToString() == "0000")
        {
            DataControl[] datacontrol = GetComponentsInChildren<DataControl>();
            for (int i = 0; i < datacontrol.Length; i++)
            {
                if (datacontrol[i].dataField == "realName")
                {
                    datacontrol[i].SetData(objJson["realName"].ToString());
                }
				if (datacontrol [i].dataField == "phoneNumber") {
					// The phoneNumber field is filled from the usrId value of the reply.
					datacontrol [i].SetData (objJson ["usrId"].ToString());
				}
				if (datacontrol [i].dataField == "icon") {
					datacontrol [i].SetData (objJson ["icon"].ToString());
				}
            }

        }else{
            MessageBox.ShowMessage(objJson["errorMessage"].ToString(),"norvitra——温馨提示");
        }
    }

	// Update is called once per frame
	void Update () {
	}

    public void OpenLoginView()
    {
        meesage.SetActive(false);
        LocalInfoAccess.SetLocalInfo("password", string.Empty);
        //若是快捷登录来到此界面
        if (LocalInfoAccess.HasKey("LoginQuick", "UserType"))
        {
            BackButtonScript.LoadPage("LoginQuick");
            LocalInfoAccess.DeleteLocalFuncInfo("LoginQuick", "UserType");
        }
        else
        {
            BackButtonScript.LoadPage("Login");
        }
    }

    public void OpenEditorUserInfoBin()
    {
        BackButtonScript.LoadPage("COInfoEdit");
    }

    public void LogOut()
    {
        meesage.SetActive(true);
    }
}
