/*
 * Sends form posts to ASMX web services at serverUrl + service + ".asmx/" + method, adding the
 * stored user id and token from LocalInfoAccess. The four-argument Request waits in place for the
 * download and calls back before returning, while RequestAsync runs QueryAndCallBack as a
 * coroutine on the shared instance. The boolean Request builds on the synchronous path: ReadResult
 * stores the parsed reply in lastJson and the outcome in lastResult, which Request then returns.
 * Both paths hide showWaitMessage after the callback. Start also polls the message count every
 * three seconds into local info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using static MessageBox;
using System;

public class CWebServiceClient : MonoBehaviour
{
    /// <summary>
    /// Service and method names are appended with no separator, so this base must end with "/".
    /// </summary>
    public static string serverUrl = "https://coldchain.example:8000/";
    /// <summary>
    /// Set by Start, or created by GetInstance or RequestAsync when null; RequestAsync needs it to
    /// host coroutines.
    /// </summary>
    private static CWebServiceClient instance;
    private static Thread tokenThread;
    public delegate void CommandEndFunc(String JSONString);
    /// <summary>
    /// Created by InitMessage and hidden after each request's callback.
    /// </summary>
    public static GameObject showWaitMessage;
    void Start()
    {
        instance = this;
        StartCoroutine(UpdateSystemMessage());
        // Keeps the client and its polling coroutine alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public static CWebServiceClient GetInstance()
    {
        if(instance == null)
        {
            instance =new GameObject().AddComponent<CWebServiceClient>();            
            // The thread sleeps in 300 ms steps while the location service is running, then ends.
            tokenThread = new Thread(UpdateToken);
            tokenThread.Start();
        }
        return instance;
    }
    /// <summary>
    /// 初始化消息提示窗口
    /// </summary>
    public static void InitMessage()
    {
        if(showWaitMessage ==null)
        {
            GameObject frame = GameObject.Find("Canvas");
            if(frame!=null)
            {
                // Only created when a "Canvas" object exists; once set, later calls do nothing.
                showWaitMessage = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"),frame.transform);
            }
        }
    }
    private IEnumerator UpdateSystemMessage()
    {
        // Polling starts only after the location service stops running.
        while (Input.location.status == LocationServiceStatus.Running)
        {
            yield return new WaitForSeconds(3);
        }
        //更新系统每3秒钟获得一次消息
        WWW www;
        while (gameObject.activeSelf)
        {
            WWWForm form = new WWWForm();
             
            // Polls every three seconds while the object is active; a reply that fails to parse is
            // printed and the loop goes on.
            form.AddField("usrId", LocalInfoAccess.GetLocalInfo("usrId"));
            www = new WWW(serverUrl + "OwnerMainPage.asmx/ShowMsgCount", form);
            yield return new WaitUntil(() => www.isDone);
         
            string jsonString = www.text;
            try
            {               
                JObject jobj = JObject.Parse(jsonString);
                // A missing count and a count of "0" both store "0".
                if (jobj["msgCount"] != null && jobj["msgCount"].ToString() != "0")
                {
                    LocalInfoAccess.SetLocalInfo("NewMessageCount", jobj["msgCount"].ToString());
                }
                else
                {
                    LocalInfoAccess.SetLocalInfo("NewMessageCount", "0");
                }
            }
            catch (Exception)
            {
                print("解析JSON异常，网络连接不正常");
            }
            yield return new WaitForSeconds(3);
        }       
        yield return null;
    }
    public static void UpdateToken()
    {
        while (Input.location.status == LocationServiceStatus.Running)
        {
            Thread.Sleep(300);
        }
    }

    private void Update()
    {

    }
    //destMethod us the servic method name(function name)
    /// <summary>
    /// 向服务器发送请求，完成后调用回调函数。
    /// </summary>
    /// <param name="destService">服务web程序名称，一般为.asmx.cs文件名</param>
    /// <param name="destMethod">webservice方法名</param>
    /// <param name="form">传递到服务器的参数及方法</param>
    public static void Request(string destService, string destMethod,WWWForm form,CommandEndFunc callBack)
    {
        string usrId = LocalInfoAccess.GetLocalInfo("usrId");
        // Token fields are added only when a user id exists, and each value is sent under two
        // field names.
        if (usrId != null)
        {
            string userToken = LocalInfoAccess.GetLocalInfo("token");
            if (userToken != null)
            {
                form.AddField("systemUserToken", userToken);
                form.AddField("userToken", userToken);
            }
            form.AddField("systemUserName", usrId);
            form.AddField("userName", usrId);
        }
        WWW www = new WWW(serverUrl + destService + ".asmx/" + destMethod ,form);
        // Building a WaitUntil outside a coroutine does not yield, so this loop holds the calling
        // thread until the download is done.
        while (!www.isDone)
        {
            new WaitUntil(() => www.isDone);
        }
        if (callBack != null)
        {
            callBack(www.text);
        }

        if (showWaitMessage!=null &&showWaitMessage.activeSelf)
        {
            showWaitMessage.SetActive(false);
        }
    }

    /// <summary>
    /// 向服务器异步发送请求，完成后调用回调函数。
    /// </summary>
    /// <param name="destService">服务web程序名称，一般为.asmx.cs文件名</param>
    /// <param name="destMethod">webservice方法名</param>
    /// <param name="form">传递到服务器的参数及方法</param>
    /// <param name="callBack">返回的监听参数</param>
    public static void RequestAsync(string destService, string destMethod, WWWForm form, CommandEndFunc callBack)
    {
        if(instance==null)
        {
            // Returns at once; the callback runs later on this host's coroutine.
            GameObject gb = new GameObject("CWebServiceClientGameObject");
            instance = gb.AddComponent<CWebServiceClient>();
        }
        
        string usrId = LocalInfoAccess.GetLocalInfo("usrId");
        if (usrId != null)
        {
            string userToken = LocalInfoAccess.GetLocalInfo("token");
            if (userToken != null)
            {
                form.AddField("systemUserToken", userToken);
                form.AddField("userToken", userToken);
            }
            form.AddField("systemUserName", usrId);
            form.AddField("userName", usrId);
        }
        WWW www = new WWW(serverUrl + destService + ".asmx/" + destMethod, form);

        instance.StartCoroutine(QueryAndCallBack(www, callBack));
    }

    static IEnumerator QueryAndCallBack(WWW www,CommandEndFunc callback)
    {
        yield return new WaitUntil(() => www.isDone);
        if (callback != null)
        {
            callback(www.text);
        }
        if (showWaitMessage != null && showWaitMessage.activeSelf)
        {
            showWaitMessage.SetActive(false);
        }
    }
    /// <summary>
    /// Shared between ReadResult and the boolean Request; each call overwrites it.
    /// </summary>
    static bool lastResult;
    public static JObject lastJson;
    /// <summary>
    /// A null form becomes empty; the result is whatever ReadResult stored during the synchronous
    /// call, or false if the request throws.
    /// </summary>
    public static bool Request(string destService, string destMethod, WWWForm form=null)
    {
        if(form == null)
        {
            form = new WWWForm();
        }
        try
        {
        Request(destService, destMethod, form, ReadResult);
        }catch(Exception e)
        {
            MessageBox.ShowMessage("系统服务请求发生异常" + e.Message, "示例物流——温馨提示");
            lastResult = false;
        }
        return lastResult;
    }

    public static void ReadResult(string jsonString)
    {
        try {
            lastJson = JObject.Parse(jsonString);
            // Only "0000" counts as success; a reply with no ErrorCode throws on ToString and
            // lands in the catch as false.
            if (lastJson["ErrorCode"].ToString() == "0000")
            {
                lastResult =  true;
            }
            else
            {
                lastResult = false;
            }
        }
        catch(Exception)
        {
            MessageBox.ShowMessage("服务请求失败，请检查您的网络设置！", "示例物流——温馨提示");
            lastResult = false;
        }
    }
}
