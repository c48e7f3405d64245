/*
 * Shows the pictures and submitter for an order. Awake puts orderId into the CDataWindow, and
 * Start submits it after 0.1 s. InitImage copies the three picture fields, the formatted update
 * time and the driver name into the window. Each non-empty entry of the reply's ware array becomes
 * a copy of imageModel under imageListWare. A null or empty reply shows a system error message.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

public class WareListInit : MonoBehaviour {

    public string orderId;
    public GameObject timeObject;
    public GameObject imageListBefore;
    public GameObject imageModel;
    public GameObject imageListAfter;
    public GameObject imageListWare;

	// Use this for initialization
	void Start ()
    {
	    StartInit();
	}

    public void InitImage(string JsonString)
    {
        if (JsonString != null && JsonString.Length > 0)
        {
            // updateTime goes through DateTime.Parse and is rewritten as yyyy-MM-dd HH:mm:ss, so a
            // time string that cannot be parsed throws FormatException.
            JObject res = JObject.Parse(JsonString);
            //装柜前
            GetComponent<CDataWindow>().SetData("shipPic1", res["shipPic1"].ToString());
            //装柜后
            GetComponent<CDataWindow>().SetData("shipPic2", res["shipPic2"].ToString());
            //清单
            GetComponent<CDataWindow>().SetData("crgListPic", res["crgListPic"].ToString());
            //提交时间
            GetComponent<CDataWindow>().SetData("driverInfo", DateTime.Parse(res["updateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
            //提交人
            GetComponent<CDataWindow>().SetData("driverInfo2", res["driverName"].ToString());

            // ware is a JSON array of picture values; for ["a.jpg",""], the empty entry is skipped
            // and one image is created.
            JArray jsonArray = JArray.Parse(res["ware"].ToString());

            foreach (JToken token in jsonArray)
            {
                if (token.ToString() != null && token.ToString().Length > 0)
                {
                    // 生成唛头图片到 imageListWare 的子物体
                    GameObject image = Instantiate(imageModel);
                    // Scale is reset to 1 after SetParent, and again on the DataControl, before
                    // SetData hands it the picture value.
                    image.transform.SetParent(imageListWare.transform);
                    image.transform.localScale = new Vector3(1, 1, 1);
                    image.GetComponentInChildren<DataControl>().transform.localScale = new Vector3(1, 1, 1);
                    image.GetComponentInChildren<DataControl>().SetData(token.ToString());
                }
            }
        }
        else
        {
            MessageBox.ShowMessage("系统异常", "示例物流——温馨提示");
        }
        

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
        StartCoroutine(DataInit());
    }

    IEnumerator DataInit()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<CDataWindow>().Submit(InitImage,null);
        yield return new WaitForSeconds(0.1f);
    }

    public void Back()
    {
        BackButtonScript.Back();
    }
}
