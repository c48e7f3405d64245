/*
 * Shows modal UI panels under the active scene's canvas: a plain notice, a confirm dialog with
 * sure and cancel buttons, a wait indicator and a totals panel. Panels are built from Resources
 * prefabs on demand and kept in static fields, so all callers share one set of each. GetInstance
 * builds the notice and confirm panels together; SetConentAndTitle and OnCancel dereference those
 * fields, so ShowMessage, ShowQuestion or GetInstance must have run first. ShowQuestion stores a
 * callback that OnSure runs once and clears, while OnCancel and Escape clear it unrun.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class MessageBox : MonoBehaviour {

    /// <summary>
    /// Callback type for ShowQuestion, held in callBackFunc until a button closes the dialog.
    /// </summary>
    public delegate void SureCommandBackFunc();
    /// <summary>
    /// Subscribers run on the next OnSure and are then all removed; OnCancel and Escape remove them
    /// without running them.
    /// </summary>
    public static event Action SureCloseCallBack;//确定后回调
    public static MessageBox instance;
    /// <summary>
    /// Set to 0 by OnSure and 1 by OnCancel, so it records which button closed the last dialog.
    /// </summary>
    public static int selection = 0;
    static GameObject messagePanel;
    static GameObject confirmPanel;
    static GameObject waitPanel;
    static GameObject totalInfoPanel;
    static SureCommandBackFunc callBackFunc; 
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Escape hides only the plain notice and drops its callbacks, as OnCancel does; the confirm
        // panel stays open.
        if (Input.GetKeyDown(KeyCode.Escape) && messagePanel != null) {
            messagePanel.SetActive(false);
            SureCloseCallBack = null;
            callBackFunc = null;
        }
	}
    /// <summary>
    /// 得到根Canvas
    /// </summary>
    public static GameObject GetRootCanvas() {
        // Searches in three passes, each skipping inactive objects: an active root that carries a
        // Canvas itself, then a Canvas nested under an active root, then one under
        // BackButtonScript.mainScenes; returns null if none is found, and callers that read
        // .transform on the result then throw.
        Scene scene = SceneManager.GetActiveScene();
        GameObject[] rootGameObjects = scene.GetRootGameObjects();
        foreach (GameObject obj in rootGameObjects) {
            //优先寻找以Canvas为Root的GameObject
            if (obj.activeSelf && obj.GetComponent<Canvas>() != null) {
                return obj;
            }
        }
        // The nested Canvas's own object is returned, not the root that holds it.
        foreach (GameObject obj in rootGameObjects) {
            if (obj.activeSelf) {
                Canvas can = obj.GetComponentInChildren<Canvas>();
                if (can != null) {
                    return can.gameObject;
                }
            }
        }
        foreach (GameObject obj in BackButtonScript.mainScenes) {
            if (obj.activeSelf) {
                Canvas can = obj.GetComponentInChildren<Canvas>();
                if (can != null) {
                    return can.gameObject;
                }
            }
        }
        return null;
    }
    public static GameObject GenerateMessageBox() {
        // The new notice is parented to the root canvas, and its offsets are zeroed below so it
        // stretches to fill that canvas.
        GameObject res = Instantiate(Resources.Load<GameObject>("Prefabs/MessageBox"), GetRootCanvas().transform);   
        instance = res.GetComponent<MessageBox>();
        res.transform.localPosition = new Vector3(res.transform.localPosition.x, res.transform.localPosition.y, 0);
        RectTransform pos = res.GetComponent<RectTransform>();
        pos.offsetMax = new Vector2(0, 0);
        pos.offsetMin = new Vector2(0, 0);
        pos.localScale = new Vector3(1f, 1f, 1f);
        // Only the first Button in hierarchy order is wired to OnSure.
        Button sureBtn = res.transform.GetComponentInChildren<Button>();
        sureBtn.onClick.AddListener(OnSure);
        return res;
    }
    public static MessageBox GetInstance() {
        // Both panels are rebuilt if either has been destroyed, for example with the canvas they
        // were parented to; the one left is destroyed first.
        if (instance == null || messagePanel == null || confirmPanel == null) {
            if (messagePanel != null)
                DestroyImmediate(messagePanel);
            if (confirmPanel != null)
                DestroyImmediate(confirmPanel);
            messagePanel=GenerateMessageBox();
            // Instantiated without a parent and attached with SetParent, so the offsets and scale
            // are reset afterwards to fit the canvas.
            confirmPanel = Instantiate(Resources.Load<GameObject>("Prefabs/ConfirmBox"));
            confirmPanel.transform.SetParent(GetRootCanvas().transform);
            RectTransform pos = confirmPanel.GetComponent<RectTransform>();
            pos.offsetMax = new Vector2(0, 0);
            pos.offsetMin = new Vector2(0, 0);
            pos.localScale = new Vector3(1f, 1f, 1f);
            // Handlers are matched by object name; any other button in the prefab gets none.
            Button[] btnList = confirmPanel.GetComponentsInChildren<Button>();
            foreach (Button btn in btnList) {
                if (btn.name == "SureButton") {
                    btn.onClick.AddListener(OnSure);
                } else if (btn.name == "CancelButton") {
                    btn.onClick.AddListener(OnCancel);
                }

            }
        }
        return instance;
    }



    //设置信息框中的文字信息
    public static void SetConentAndTitle(string content, string title= "示例物流——温馨提示") {
        // Texts named TitleText and ContentText receive the title and content; other Text children
        // are left unchanged.
        Text[] textList=messagePanel.GetComponentsInChildren<Text>();
        if (messagePanel.activeSelf)
        {
            textList = messagePanel.GetComponentsInChildren<Text>();
        }
        else
        {
            // ShowQuestion hides the notice before calling this, so the text lands in the confirm
            // panel.
            textList = confirmPanel.GetComponentsInChildren<Text>();
        }
        foreach (Text text in textList) {
			if (text.name == "TitleText") {
				text.text = title;

			} else if (text.name == "ContentText") {
				text.text= content;
			}
		}
    }
    
    public static void OnSure() {
        // Both panels are hidden first, then event subscribers run before the stored callback.
        selection = 0;
        if (messagePanel != null) {
            messagePanel.SetActive(false);
        }
        if (confirmPanel != null) {
            confirmPanel.SetActive(false);
        }
        if (SureCloseCallBack != null) {
            SureCloseCallBack();
            SureCloseCallBack = null;
        }
        if (callBackFunc != null) {
            callBackFunc();
        }
        callBackFunc = null;
    }
    /// <summary>
    /// Needs both panels to exist, as GetInstance ensures when it attaches this handler.
    /// </summary>
    public static void OnCancel() {
        selection = 1;
        messagePanel.SetActive(false);
        confirmPanel.SetActive(false);
        SureCloseCallBack = null;
        callBackFunc = null;
    }
    //显示无按钮提示框
    public static void ShowMessage(string message, string title= "示例物流——温馨提示")
    {
        // Each call replaces the notice with a fresh prefab instance; the confirm panel is left as
        // it is.
        if (messagePanel != null)
        {
            DestroyImmediate(messagePanel);
            messagePanel = null;
        }
        messagePanel = GenerateMessageBox();
        SetConentAndTitle(message, title);
	}

    //显示确认对话框
    public static void ShowQuestion(string message, string title, Transform parent,SureCommandBackFunc callBack=null) {
        // GetInstance makes sure both panels exist before they are toggled below.
        GetInstance();
        messagePanel.SetActive(false);
        confirmPanel.SetActive(true);
        MessageBox.SetConentAndTitle(message, title);
        // The panel moves to the caller's parent on each call; setting localPosition last puts it
        // at that parent's origin.
        confirmPanel.transform.SetParent(parent);
        confirmPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        confirmPanel.transform.position = new Vector3(0, 0, 0);
        confirmPanel.transform.localPosition = new Vector3(0, 0, 0);
        callBackFunc = callBack;
    }

    public static void ShowQuestion(string message, string title, SureCommandBackFunc callBack=null) {
        ShowQuestion(message, title, GetRootCanvas().transform, callBack);
    }
    public static void ShowQuestion(string message) {
        // The cast picks the overload taking a callback, since a bare null would also fit the
        // Transform overload.
        ShowQuestion(message, "示例物流——消息确认", (SureCommandBackFunc)null);
    }

    /// <summary>
    /// The wait panel is built once and reused; HideMessage only deactivates it.
    /// </summary>
    public static void ShowWait(string message= "正在读取数据，请稍候……") {
		if (waitPanel == null) {
            waitPanel = Instantiate(Resources.Load<GameObject>("Prefabs/MessageShowWait"));
            waitPanel.transform.SetParent(GetRootCanvas().transform);
            RectTransform pos = waitPanel.GetComponent<RectTransform>();
            pos.offsetMax = new Vector2(0, 0);
            pos.offsetMin = new Vector2(0, 0);
            pos.localScale = new Vector3(1f, 1f, 1f);
        }
        // Moved to the current root canvas on every call, so it follows a change of active canvas.
        waitPanel.transform.SetParent(GetRootCanvas().transform);
        waitPanel.SetActive(true);
        // The message goes to the first Text found in the panel.
        waitPanel.GetComponentInChildren<Text>().text = message;
	}

    public static void ShowTotalInfo(string message) {
        if (totalInfoPanel == null)
        {
            totalInfoPanel = Instantiate(Resources.Load<GameObject>("Prefabs/MessageTotal"));
            totalInfoPanel.transform.SetParent(GetRootCanvas().transform);
            RectTransform pos = totalInfoPanel.GetComponent<RectTransform>();
            pos.offsetMax = new Vector2(0, 0);
            pos.offsetMin = new Vector2(0, 0);
            pos.localScale = new Vector3(1f, 1f, 1f);
        }
        else {
            totalInfoPanel.transform.SetParent(GetRootCanvas().transform);
        }
        // The message is handed to the DataControl in the panel, built the same lazy way as the
        // wait panel.
        totalInfoPanel.GetComponentInChildren<DataControl>().SetData(message);
        totalInfoPanel.SetActive(true);
    }

    /// <summary>
    /// Only the wait panel is affected; notice and confirm panels close through OnSure, OnCancel or
    /// Escape.
    /// </summary>
    public static void HideMessage() {
        if (waitPanel != null) {
            waitPanel.SetActive(false);
        }
    }


}
