/*
 * Collects an order's receipt, made of three photos and a handwritten signature, and uploads it
 * with the order id. UploadReceipt starts the CaptureCut coroutine, which captures the signature,
 * waits briefly and checks that every photo slot has an image and that the signature was written.
 * It then asks the user to confirm. Confirming calls UpLoadReceipt, which reads the signature file
 * and the locally taken photos and posts the form; ReceiptResult handles the reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using System.IO;

public class ReceiptUpload : MonoBehaviour {
    public Signature signature;
    public DataControl image1;
    public DataControl image2;
    public DataControl image3;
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

    IEnumerator CaptureCut()
    {
        // Capturing comes before the wait, giving the capture a tenth of a second before anything
        // reads its result.
        signature.Capture();
        yield return new WaitForSeconds(0.1f);
        // A slot passes when it has an ImageCallBcak child whose image was loaded locally or from
        // the web. Checks run in order image1, image2, image3, then signature, and only the first
        // failure is reported, after which the coroutine ends without uploading.
        if (image1.GetComponentInChildren<ImageCallBcak>() == null || (!image1.GetComponentInChildren<ImageCallBcak>().isImageLoaded && !image1.GetComponentInChildren<ImageCallBcak>().ImageLoadedFromWeb))
        {
            MessageBox.ShowMessage("卸货中照片不可为空", "示例物流——温馨提示");
            yield return null;
        }
        else if (image2.GetComponentInChildren<ImageCallBcak>() == null || (!image2.GetComponentInChildren<ImageCallBcak>().isImageLoaded && !image2.GetComponentInChildren<ImageCallBcak>().ImageLoadedFromWeb))
        {
            MessageBox.ShowMessage("卸货完照片不可为空", "示例物流——温馨提示");
            yield return null;
        }
        else if (image3.GetComponentInChildren<ImageCallBcak>() == null || (!image3.GetComponentInChildren<ImageCallBcak>().isImageLoaded && !image3.GetComponentInChildren<ImageCallBcak>().ImageLoadedFromWeb))
        {
            MessageBox.ShowMessage("入库单照片不可为空", "示例物流——温馨提示");
            yield return null;
        }
        else if (!signature.isAfterWrite)
        {
            MessageBox.ShowMessage("手写签字不可为空", "示例物流——温馨提示");
            yield return null;
        }
        else
        {
            // The upload is attached to the message box's close callback before the question is
            // shown, so nothing is sent until that box is closed.
            MessageBox.SureCloseCallBack += () =>
            {
                UpLoadReceipt();
            };
            MessageBox.ShowQuestion("您确认要提交了吗？");
        }
    }
    //提交回执
    public void UploadReceipt()
    {
        //调用截图函数
        StartCoroutine(CaptureCut());
    }
    /// <summary>
    /// Note the capital L: this private method does the sending, while the public UploadReceipt
    /// only starts validation.
    /// </summary>
    private void UpLoadReceipt()
    {
        WWWForm form = new WWWForm();
        WWW www = new WWW("file://" + signature.fileName);
        while (!www.isDone)
        {
            new WaitForSeconds(0.1f);
        }
        form.AddBinaryData("signature", www.bytes);
        
        //添加图片信息
        ImageCallBcak icb = image1.GetComponentInChildren<ImageCallBcak>();
        // Only photos loaded locally, not from the web, are sent; a web-loaded image adds no field
        // for its slot.
        if (icb != null && icb.isImageLoaded && !icb.ImageLoadedFromWeb)
        {
            form.AddBinaryData("picture1", TextureToByte(icb.name));
        }
        icb = image2.GetComponentInChildren<ImageCallBcak>();
        if (icb != null && icb.isImageLoaded && !icb.ImageLoadedFromWeb)
        {
            form.AddBinaryData("picture2", TextureToByte(icb.name));
        }
        icb = image3.GetComponentInChildren<ImageCallBcak>();
        if (icb != null && icb.isImageLoaded && !icb.ImageLoadedFromWeb)
        {
            form.AddBinaryData("picture3", TextureToByte(icb.name));
        }
        form.AddBinaryData("signature", www.bytes);
        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));

        // Sent to the ReceiptUpLoad action of CarCheckScene; the reply is handled by
        // ReceiptResult.
        CWebServiceClient.Request("CarCheckScene", "ReceiptUpLoad", form, ReceiptResult);
    }
    private void ReceiptResult(string result){
        JObject json = JObject.Parse(result);
        // "0001", "0002" and "9999" show the server's message; "0000" opens OrderDetail4 and pops
        // twice; any other code shows a generic error.
        switch (json["ErrorCode"].ToString())
        {
            case "0001":
                MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
                break;
            case "0002":
                MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
                break;
            case "0000":
                BackButtonScript.LoadPage("OrderDetail4");
                BackButtonScript.PopPage();
                BackButtonScript.PopPage();
                break;
            case "9999":
                MessageBox.ShowMessage(json["ErrorMessage"].ToString(), "示例物流——温馨提示");
                break;
            default:
                MessageBox.ShowMessage("系统发生异常，请联系客服！", "示例物流——温馨提示");
                break;
        }
    }
    #region 图片
    public byte[] TextureToByte(string name)
    {
        return LoadTexture(name);
    }
    byte[] LoadTexture(string name)
    {
        // The file name comes from the image object's name, e.g. an object named "pic1" maps to
        // persistentDataPath + "/pic1.jpg".
        string path = Application.persistentDataPath + "/" + name + ".jpg";
        if (File.Exists(path))
        {
            FileStream files = File.OpenRead(path);
            int length=0;
            length=(int)files.Length;
            byte[] imgByte = new byte[length];
            files.Read(imgByte, 0, length);
            files.Close();
            return imgByte;
        }
        // A missing file shows a message and returns null, which is then passed to AddBinaryData
        // as that picture's data.
        MessageBox.ShowMessage("找不到图片", "示例物流——温馨提示");
        return null;
    }
    #endregion
}
