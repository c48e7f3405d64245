/*
 * Edits the truck-list entry keyed by the locally stored orderId and manfstSeqTxt. Start waits 0.1
 * s, requests CarOwnerTrukListEditStart and passes the reply to the CDataWindow's ShowData. The
 * submit posts every DataControl's text, plus a picture only when a new local image was loaded.
 * Delete asks for confirmation first and then posts DeleteTrukList. A successful edit or delete
 * loads BillList and pops two pages, while any other reply leads to no action.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using System.IO;

public class TurkListEdit : MonoBehaviour
{

    /// <summary>
    /// Set inside Initilized and used there as the target for the loading reply.
    /// </summary>
    private CDataWindow dw;
    public Image picture1;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Initilized());
	}

    private IEnumerator Initilized()
    {
        yield return new WaitForSeconds(0.1f);
        dw=GetComponent<CDataWindow>();
        WWWForm form = new WWWForm();
        form.AddField("manfstSeq", LocalInfoAccess.GetLocalInfo("manfstSeqTxt"));
        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
        CWebServiceClient.Request("CarCheckScene", "CarOwnerTrukListEditStart", form, dw.ShowData);
        
    }
	
	
    //修改
    public void SumbitBtnClick()
    {
        RawImage rawImage = picture1.gameObject.GetComponentInChildren<RawImage>();

        WWWForm form = new WWWForm();
        // 图片
        if (rawImage != null)
        {
            if (rawImage.GetComponent<ImageCallBcak>() != null)
            {
                // A picture is attached only when it was loaded in this session and not fetched
                // from the web, so editing only the text sends no picture field.
                if (rawImage.GetComponent<ImageCallBcak>().isImageLoaded&&!rawImage.GetComponent<ImageCallBcak>().ImageLoadedFromWeb)
                {
                    form.AddBinaryData("picture", TextureToByte(rawImage.name));
                }
            }
        }

        // Fields are gathered as on the add page: manfstSeq is skipped, InputField text is trimmed
        // and Text is not, and any empty value aborts with a prompt.
        DataControl[] dataControls = GetComponentsInChildren<DataControl>();
        foreach (DataControl item in dataControls)
        {
            InputField inputField = item.gameObject.GetComponent<InputField>();
            if (item.dataField == "manfstSeq")
            {
                continue;
            }
            if (inputField != null)
            {
                if (inputField.text == null || inputField.text.Length == 0)
                {

                    MessageBox.ShowMessage("请完善清单信息", "示例物流——温馨提示");
                    return;
                }

                form.AddField(item.dataField, inputField.text.Trim());
            }
            else
            {
                Text text = item.gameObject.GetComponent<Text>();

                if (text != null)
                {
                    if (text.text == null || text.text.Length == 0)
                    {

                        MessageBox.ShowMessage("请完善清单信息", "示例物流——温馨提示");
                        return;
                    }

                    form.AddField(item.dataField, text.text);
                }
            }
        }

        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
        form.AddField("manfstSeq", LocalInfoAccess.GetLocalInfo("manfstSeqTxt"));

        // Edits post to the same CarOwnerAddTrukList service as adds, with manfstSeq taken from
        // manfstSeqTxt, the key Start used to load the entry.
        CWebServiceClient.Request("CarCheckScene", "CarOwnerAddTrukList", form, RefreshCallBack);

    }

    public void RefreshCallBack(string JsonString)
    {
        JObject res = JObject.Parse(JsonString);
        // A non-"0000" reply leaves the page unchanged and shows no message.
        if (res["ErrorCode"].ToString() == "0000")
        {
            // 返回列表，并且刷新
            BackButtonScript.LoadPage("BillList");
            BackButtonScript.PopPage();
            BackButtonScript.PopPage();
        }
        else
        {

        }
    }

    public byte[] TextureToByte(string name)
    {
        return LoadTexture(name);
    }

    private byte[] LoadTexture(string name)
    {
        int length = 0;
        // The picture path follows the add page: persistentDataPath/<RawImage name>.jpg.
        string path = Application.persistentDataPath + "/" + name + ".jpg";
        if (File.Exists(path))
        {
            FileStream files = File.OpenRead(path);
            length = (int)files.Length;
            byte[] byteImage = new byte[length];
            files.Read(byteImage, 0, length);
            files.Close();
            return byteImage;
        }
        else
        {
            MessageBox.ShowMessage("找不到图片", "示例物流——温馨提示");
        }

        return null;

    }



    public void OnDeleteBtnClick()
    {
        // The confirm handler is attached before the question opens, so confirming runs
        // MessageBox_SureCloseCallBack.
        MessageBox.SureCloseCallBack += MessageBox_SureCloseCallBack;

        //消息提示
        MessageBox.ShowQuestion("确定要删除此条清单的信息吗？");
    }
    void MessageBox_SureCloseCallBack()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
        // The delete form uses the key manfstSep, not manfstSeq, which is the same key the list
        // page's bulk delete sends.
        form.AddField("manfstSep", LocalInfoAccess.GetLocalInfo("manfstSeqTxt"));
        
        CWebServiceClient.Request("CarCheckScene", "DeleteTrukList", form, DeleteCallBack);

    }
    void DeleteCallBack(string jsonString)
    {
        JObject res = JObject.Parse(jsonString);
        // On success this follows the same navigation as a successful edit; other codes do
        // nothing.
        if (res["ErrorCode"].ToString() == "0000")
        {
            // 返回列表，并且刷新
            BackButtonScript.LoadPage("BillList");
            BackButtonScript.PopPage();
            BackButtonScript.PopPage();
        }
        else
        {

        }
    }

    public void Back()
    {
        BackButtonScript.Back();

    }

}
