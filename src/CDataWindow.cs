/*
 * Binds a panel of DataControl children to web-service calls: it gathers their values into a
 * WWWForm to submit, fills them back from a JSON reply, and looks controls up by field name. Each
 * method that works on controls rescans them with GetComponentsInChildren, so controls added or
 * removed at runtime are seen on the next call. The boolean Submit goes through
 * CWebServiceClient's synchronous Request, which leaves the parsed reply in the static lastJson;
 * Submit then passes that reply to ShowData. Retrieve sends the configured filter rows with paging
 * fields and routes the reply text to ShowData(string).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using static CWebServiceClient;

/// <summary>
/// ReadWrite is fixed at 0, so Read and Hide take 1 and 2 in declaration order.
/// </summary>
public enum AccessType
{
    ReadWrite = 0,
    Read,
    Hide
}
public class CDataWindow : MonoBehaviour
{
    /// <summary>
    /// Service name used by both Submit overloads; the URL is built by CWebServiceClient as service
    /// + ".asmx/" + method.
    /// </summary>
    [SerializeField]
    public string submitService;
    /// <summary>
    /// Default method for both Submit overloads when their method argument is null.
    /// </summary>
    [SerializeField]
    public string submitMethod;
    [SerializeField]
    public CommandEndFunc SubmitResultProc;
    [SerializeField]
    public string retrieveService;
    [SerializeField]
    public string retrieveMethod;
    /// <summary>
    /// Key of the object inside a reply whose properties ShowData copies into controls; if the
    /// reply has no such key, ShowData changes nothing.
    /// </summary>
    public string dataObjectName;
    [SerializeField]
    public CommandEndFunc RetrieveResultProc;
    /// <summary>
    /// Each entry adds one column, compare and value field to the retrieve form in list order, so
    /// several filters send repeated keys.
    /// </summary>
    [SerializeField]
    public List<RetrieveArgs> args;
    /// <summary>
    /// Passed to every control's VerifyDataZX; Verify passes nothing to VerifyData.
    /// </summary>
    public GameObject messagebox;
    /// <summary>
    /// 驗證數據是否完整
    /// </summary>
    public bool Verify()
    {
        // Stops at the first control that fails, so later controls are not checked; with no
        // controls the result is true.
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach(DataControl each in inputs)
        {
            if(!each.VerifyData())
            {
                return false;
            }
        }
        return true;
    }
    public bool VerifyZX()
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach (DataControl each in inputs)
        {
            if (!each.VerifyDataZX(messagebox))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 返回圖片文件的字節數組
    /// </summary>
    public byte[] TextureToByte(string name)
    {
        return LoadTexture(name);
    }
    /// <summary>
    /// 加载图片文件
    /// </summary>
    /// <param name="name"></param>
    private byte[] LoadTexture(string name)
    {
        int FileSize = 0;
        //圖片保存的完整路徑
        string filepath = Application.persistentDataPath + "/" + name + ".jpg";
        if(File.Exists(filepath))
        {
            FileStream fs = File.OpenRead(filepath);

            //獲取文件的長度
            FileSize = (int)fs.Length;
            //初始化字符數組
            byte[] m_Bytes = new byte[FileSize];

            fs.Read(m_Bytes, 0, FileSize);
            fs.Close();

            return m_Bytes;
        }else
        {
            MessageBox.ShowMessage("找不到图片","示例物流——温馨提示");
            return null;
        }
       

    }
    /// <summary>
    /// Builds the submit form from every child control, or returns null if any step throws; both
    /// Submit overloads send nothing on null.
    /// </summary>
    private WWWForm buildForm()
    {
        try {
            DataControl[] inputs = GetComponentsInChildren<DataControl>();
            WWWForm form = new WWWForm();
            foreach (DataControl each in inputs)
            {
                if (each.dataType == DataTypeId.Image)
                {
                    //图片控件，通过AddBinaryData发送图片数组
                    ImageCallBcak img = each.GetComponentInChildren<ImageCallBcak>();
                    // An image control adds nothing when its picture came from the web or when no
                    // picture has been loaded.
                    if (img != null && img.ImageLoadedFromWeb)
                    {
                        continue;
                    }
                    else if (img != null && img.isImageLoaded && !img.ImageLoadedFromWeb)
                    {
                        // The local file is found by the ImageCallBcak object's name, so the saved
                        // jpg must carry that name.
                        form.AddBinaryData(each.dataField, TextureToByte(img.name));
                    }

                }
                else
                {
                    //字符或数字，通过addfield发送
                    object value = each.GetData();
                    // A value that trims to nothing, such as "  ", is left out of the form rather
                    // than sent empty.
                    if (value != null && value.ToString().Trim().Length > 0)
                    {
                        form.AddField(each.dataField, value.ToString());
                    }
                }
            }
            return form;
        }
        catch (Exception e)
        {
            print("CDataWindow提交数据发生错误，错误消息：" + e.Message);
        }
        return null;
    }


    /// <summary>
    /// 提交数据到某个方法
    /// </summary>
    /// <param name="func">需要回调的函数</param>
    /// <param name="method">为null则使用提交数据方法</param>
    public void Submit(CommandEndFunc func,string method=null)
    {
        if(method == null)
        {
            method = submitMethod;
        }
        WWWForm form = buildForm();
        if(form!=null)
            CWebServiceClient.Request(submitService, method, form, func);
    }

    /// <summary>
    /// 返回成功标志
    /// </summary>
    public bool Submit(bool needVerify =true,string method=null)
    {
        if(method == null)
        {
            method = submitMethod;
        }
        if(needVerify && !Verify())
        {
            return false;
        }
        WWWForm form =  buildForm();
        // As in Submit(CommandEndFunc), a null form means nothing is sent.
        if(form == null)
        {
            return false;
        }
        if(CWebServiceClient.Request(submitService,method,form))
        {            
            // On success the reply's dataObjectName object is copied back into the controls, so
            // server-filled values appear in the window.
            ShowData(CWebServiceClient.lastJson);
            return true;
        }
        else
        {
            // lastJson stays null only if no reply has ever parsed, because ReadResult keeps the
            // old value when parsing fails.
            if(CWebServiceClient.lastJson != null)
            {
                if (CWebServiceClient.lastJson["ErrorMessage"] != null)
                {
                    MessageBox.ShowMessage(CWebServiceClient.lastJson["ErrorMessage"].ToString(),"示例物流——温馨提示");
                }
            } else
            {
                MessageBox.ShowMessage("服务请求异常，请检查网络连接是否正常！", "示例物流——温馨提示");
            }
        }
        return false;
    }

    public void TestResultProc(string JSONString)
    {
        print(JSONString);
    }
   
    /// <summary>
    /// 检索数据
    /// </summary>
    /// <param name="pageRowCount">每页多少行数据，若小于或等于0则表示全部数据</param>
    /// <param name="page">第几页，从1开始</param>
    public void Retrieve(int pageRowCount,int page)
    {
        try {
            WWWForm form = new WWWForm();
            foreach (RetrieveArgs arg in args)
            {
                form.AddField("column", arg.column);
                form.AddField("compare", arg.compare);
                form.AddField("value", arg.value);
            }                
            form.AddField("pageSize", pageRowCount);
            form.AddField("page", page);
            if(LoginScript.userName!=null)
            {
                form.AddField("userLoginName", LoginScript.userName);
            }
            
            // The string overload of ShowData is chosen here, as CommandEndFunc takes the raw
            // reply text.
            CWebServiceClient.Request(retrieveService, retrieveMethod, form, ShowData);
        }
        catch (Exception e)
        {
            print("CDataWindow检索数据发生错误，错误消息：" + e.Message);
        }
    }
    /// <summary>
    /// For dataObjectName "order" and reply {"order":{"qty":5}}, a control with dataField " qty "
    /// receives 5, since the field is trimmed; the key match here is case-sensitive.
    /// </summary>
    public void ShowData(JObject data)
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        if (data[dataObjectName]==null)
        {
            return;
        }
        foreach (DataControl each in inputs)
        {
            if (each.dataField != null)
            {
                try
                {
                    if (data[dataObjectName][each.dataField.Trim()] != null)
                    {
                        each.SetData(data[dataObjectName][each.dataField.Trim()]);
                    }
                }
                catch (Exception )
                {
                    // A failure on one field shows a message and the loop goes on with the
                    // remaining controls.
                    MessageBox.ShowMessage(("数据窗口在使用Json数据[" + each.dataField + "]列时发生错误"), "示例物流——温馨提示");
                }
            }

        }
    }
    /// <summary>
    /// 使用系统反回的JSON数据显示数据窗内容
    /// </summary>
    /// <param name="JSONString"></param>
    public void ShowData(string JSONString)
    {
        try {
            JObject data = JObject.Parse(JSONString);
            ShowData(data);
        }
        catch(Exception e)
        {
            // A parse failure is only printed with the raw string; no message box is shown.
            print("CDataWindow显示数据发生错误，错误消息：" + e.Message +":JSonstring:"+JSONString);
        }
        
    }

    public void SetData(string dataField,object value)
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach (DataControl each in inputs)
        {
            // Match ignores case and surrounding spaces; only the first matching control is set,
            // and no match changes nothing.
            if (each.dataField != null && each.dataField.Trim().ToLower() == dataField.Trim().ToLower() )
            {
                each.SetData(value);
                return;
            }
        }
    }
    public object GetData(string dataField)
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach (DataControl each in inputs)
        {
            if (each.dataField != null && each.dataField.Trim().ToLower() == dataField.Trim().ToLower())
            {
                return each.GetData();
            }
        }
        // No match gives null, the same as a matching control whose value is null.
        return null;

    }
    /// <summary>
    /// 键值定输入控件获得数据
    /// </summary>
    /// <param name="dataField"></param>
    public DataControl GetDataControl(string dataField)
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach (DataControl each in inputs)
        {
            if (each.dataField != null && each.dataField.Trim().ToLower() == dataField.Trim().ToLower())
            {
                return each;
            }
        }
        return null;
    }
    /// <summary>
    /// 从本地缓存获得数据
    /// </summary>
    public void InitDataFromLocalInfo()
    {
        DataControl[] inputs = GetComponentsInChildren<DataControl>();
        foreach (DataControl each in inputs)
        {
            if (each.dataField != null)
            {
                string fieldName = LocalInfoAccess.GetLocalInfo(each.dataField.Trim());
                if(fieldName !=null && fieldName.Trim().Length > 0)
                {
                    // For example, dataField "city" storing "homeCity" sets the control to the
                    // value stored under "homeCity"; a blank first value leaves it untouched.
                    each.SetData(LocalInfoAccess.GetLocalInfo(fieldName));
                }
            }
        }
    }


}/* CDataWindow */
