/*
 * Validates and posts a new truck-list entry. After the CDataWindow check, it requires a picture
 * loaded into the RawImage under picture1 and reads that picture's saved JPEG bytes. It then
 * gathers the text of every DataControl and posts it with orderId and a locally stored manfstSeq
 * to CarOwnerAddTrukList. A picture that was not loaded, an unreadable file or any empty field
 * stops the submit with a message. On success the callback loads BillList and pops two pages.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.IO;
using UnityEngine.UI;

public class TurkListAdd : MonoBehaviour
{
    public Text manfstSeq;
    public Image picture1;

	//提交
	public void SumbitBtnClick()
    {
        
        // When Verify returns false, this method does nothing further.
        if (GetComponent<CDataWindow>().Verify())
        {
            // The picture slot must hold a RawImage child; without one, the else branch asks the
            // user to upload a picture.
            if (picture1.gameObject.GetComponentInChildren<RawImage>() != null)
            {
                RawImage rawImage = picture1.gameObject.GetComponentInChildren<RawImage>();
                // A picture counts as uploaded only when the RawImage carries ImageCallBcak with
                // isImageLoaded set; both failing cases show the same prompt and return.
                if (rawImage.GetComponent<ImageCallBcak>() == null)
                {
                    MessageBox.ShowMessage("请上传新图片", "示例物流——温馨提示");
                    return;
                }
                else if (rawImage.GetComponent<ImageCallBcak>() != null)
                {
                    if (!rawImage.GetComponent<ImageCallBcak>().isImageLoaded)
                    {
                        MessageBox.ShowMessage("请上传新图片", "示例物流——温馨提示");
                        return;
                    }
                }

                if (rawImage.GetComponent<ImageCallBcak>() != null)
                {
                    if (rawImage.GetComponent<ImageCallBcak>().isImageLoaded)
                    {
                        WWWForm form = new WWWForm();
                        // The field name is "picture"; the bytes are read from the file saved
                        // under the RawImage's name; a missing file, already told as 找不到图片,
                        // stops the submit.
                        byte[] picture = TextureToByte(rawImage.name);
                        if (picture == null)
                        {
                            return;
                        }
                        form.AddBinaryData("picture", picture);

                        // Fields are collected from every DataControl under this object; the
                        // manfstSeq control is skipped because that value is taken from local
                        // storage further down.
                        DataControl[] dataControls = GetComponentsInChildren<DataControl>();
                        foreach (DataControl item in dataControls)
                        {
                            InputField inputField = item.gameObject.GetComponent<InputField>();
                            if (item.dataField == "manfstSeq")
                            {
                                continue;
                            }
                            // An InputField sends its trimmed text, otherwise a Text sends its
                            // text untrimmed, and a control with neither is passed over; any empty
                            // value aborts with a prompt and discards the form built so far.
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
                        // manfstSeq comes from the local entry stored under
                        // FUNC_CAR_OWNER_ADDTRUKLIST and MANFSTSEP, not from the on-screen
                        // control.
                        form.AddField("manfstSeq", LocalInfoAccess.GetLocalInfo("FUNC_CAR_OWNER_ADDTRUKLIST", "MANFSTSEP"));

                        CWebServiceClient.Request("CarCheckScene", "CarOwnerAddTrukList", form, RefreshCallBack);
                    }
                }
            }
            else
            {
                MessageBox.ShowMessage("请上传图片", "示例物流——温馨提示");
                return;
            }

        }

    }

    public void RefreshCallBack(string JsonString)
    {
        JObject res = JObject.Parse(JsonString);
        // Only ErrorCode "0000" navigates; any other code shows ErrorMessage and the page stays as
        // it is.
        if (res["ErrorCode"].ToString() == "0000")
        {
            // 返回列表，并且刷新
            BackButtonScript.LoadPage("BillList");
            BackButtonScript.PopPage();
            BackButtonScript.PopPage();
        }
        else
        {
            MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

    /// <summary>
    /// Returns the bytes from LoadTexture, or null after a message when the file does not exist.
    /// </summary>
    public byte[] TextureToByte(string name)
    {
        return LoadTexture(name);
    }

    private byte[] LoadTexture(string name)
    {
        // The picture is expected at persistentDataPath/<name>.jpg, so a RawImage named img1 is
        // read from .../img1.jpg.
        string path = Application.persistentDataPath + "/" + name + ".jpg";
        if (File.Exists(path))
        {
            FileStream files = File.OpenRead(path);
            int length = 0;
            // The whole file goes into one buffer sized from the stream length, filled by a single
            // Read call.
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

    public void Back()
    {
        BackButtonScript.Back();

    }
}
