/*
 * Handles the login form. OnLogin checks the sibling CDataWindow with Verify and, if it passes,
 * submits it with LoginResult as the callback. On ErrorCode 0000, LoginResult stores userName and
 * hides the parent form; on 0001 and 0002 it only prints ErrorMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class LoginScript : MonoBehaviour {

	public static string userName;

	private static Dictionary<string, int> dz;
	// Use this for initialization
	void Start () {
		// The static userName is reset to UnLogined each time a LoginScript starts.
		userName = "UnLogined";
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnLogin()
	{


        if(transform.parent.GetComponentInChildren<CDataWindow>().Verify()){
			transform.parent.GetComponentInChildren<CDataWindow>().Submit(LoginResult, null);

			} else {
			print ("数据校验失败");
		}
	}

    public void LoginResult(string result)
    {
        print(result);
        // JObject.Parse throws when the reply is not a JSON object.
        JObject jResult = JObject.Parse(result);
        switch (jResult["ErrorCode"].ToString())
        {
            case "0000":
                {
                    userName = jResult["userName"].ToString();
                    transform.parent.gameObject.SetActive(false);
                }break;
            case "0001":
                {
                    print(jResult["ErrorMessage"]);
                }break;
            case "0002":
                {
                    print(jResult["ErrorMessage"]);
                }break;
            default:break;
        }
    }
}
