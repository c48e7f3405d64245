/*
 * Keeps a stack of saved pages so the app can go back without reloading scenes. LoadPage gathers
 * the active scene's root objects under one holder that survives scene loads, pushes it and loads
 * the next scene; Back pops a holder, destroys the current roots and makes the held objects roots
 * again. The sceneLoaded handler closes the wait message and hides the held page. LoadMainScene
 * keeps a separate list of cached scenes, keyed by scene name, so they can be switched on and off
 * instead of reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using System.Linq;
using Newtonsoft.Json;

public class BackButtonScript
{
    public int returnType;
    public static string CityData;
    public static Stack<UnityEngine.UI.Button> backButtons;
    private static Stack<GameObject> pageStack;

    public static string VersionNum = "1.1";

    // 从当前场景开始保存
    private static GameObject SaveScene(Scene curScene)
    {
        GameObject sceneBufferObject = new GameObject("sceneBufferObject");

        GameObject[] rootObjects = curScene.GetRootGameObjects();
        foreach (GameObject go in rootObjects)
        {
            // The new holder is itself a root of the active scene, so it is skipped by name, and
            // EventSystem is left out of the saved page.
            if (go.name != "sceneBufferObject" && go.name != "EventSystem")
                go.transform.parent = sceneBufferObject.transform;
        }
        // Pages are restored in the reverse order they were saved.
        pageStack.Push(sceneBufferObject);
        return sceneBufferObject;
    }

    // 外包接口进行手机返回弹出当前页
    public static void PopPage()
    {
        // Needs at least one saved page, since Stack.Pop throws InvalidOperationException on an
        // empty stack; the page is discarded, not restored.
        var curPage = pageStack.Pop();
        GameObject.DestroyImmediate(curPage);
    }

    // 读取保存的缓存场景
    private static void LoadScene(GameObject sceneBufferObject)
    {
        Scene curScene = SceneManager.GetActiveScene();
        GameObject[] rootObjs = curScene.GetRootGameObjects();
        foreach (GameObject go in rootObjs)
        {
            // Everything on screen is destroyed, except holders and EventSystem, so the saved page
            // fully replaces it.
            if (go.name != "sceneBufferObject" && go.name != "EventSystem")
                GameObject.DestroyImmediate(go);
        }

        // Moved into the active scene first, so the detached children are its roots again.
        SceneManager.MoveGameObjectToScene(sceneBufferObject, curScene);
        // Counting down keeps the indices valid while each child is detached.
        for (int i = sceneBufferObject.transform.childCount - 1; i >= 0; --i)
        {
            sceneBufferObject.transform.GetChild(i).parent = null;
        }
        // Only the empty holder remains to destroy; the restored objects are now plain roots.
        GameObject.DestroyImmediate(sceneBufferObject);
    }

    private static bool beInited = false;
    private static GameObject lastCanvas;
    private static GameObject curCanvas;
    // 初始化返回按钮
    public static void InitBackButtonScript()
    {
        if (pageStack == null)
            pageStack = new Stack<GameObject>();

        // endLoadingSubscribed is shared with LoadMainScene so EndLoading is subscribed only once.
        if (!endLoadingSubscribed)
        {
            SceneManager.sceneLoaded += EndLoading;
            endLoadingSubscribed = true;
        }
        beInited = true;
    }

    // 在场景加载后隐藏等待框
    // 隐藏此前可能隐藏的Canvas
    private static void EndLoading(Scene scene, LoadSceneMode mode)
    {
        MessageBox.HideMessage();
        // curCanvas holds the page saved just before the load, and hiding it stops that page
        // showing over the new scene.
        if (curCanvas != null)
            curCanvas.SetActive(false);
    }


    // 载入新场景并且压入页面栈
    public static void LoadPage(string scene)
    {
        if (!beInited)
            InitBackButtonScript();
        MessageBox.ShowWait("正在加载场景，请稍候……");
        Scene activeSC = SceneManager.GetActiveScene();
        // Set before loading so EndLoading can hide this holder once the new scene arrives.
        curCanvas = SaveScene(activeSC);

        if (curCanvas != null)
        {
            if (pageStack == null)
                pageStack = new Stack<GameObject>();

            // Without this the holder and its saved page would be destroyed along with the old
            // scene.
            UnityEngine.Object.DontDestroyOnLoad(curCanvas);

            // 跳转场景
            SceneManager.LoadScene(scene);
        }
        else
            MessageBox.ShowMessage("找不到当前画布，无法跳转页面", "norvitra——温馨提示");
    }

    // 返回上一页（对目标场景采用绝对路径查找）
    public static void Back()
    {
        // With no page stack yet, going back falls through to the cached Main1 scene.
        if (pageStack == null)  //  页栈为空时
        {
            LoadMainScene("Main1");
            return;
        }

        if (pageStack.Count <= 0) // 回到初始页面
        {
            MessageBox.SureCloseCallBack += delegate
            {
                Application.Quit();
                return;
            };

            MessageBox.ShowQuestion("已经达到最后一页了，您要退出系统吗？");
            return;
        }
        curCanvas = pageStack.Pop();
        // Restoring happens in the active scene with no scene load, so EndLoading does not run
        // here.
        LoadScene(curCanvas);
    }


    public static List<GameObject> mainScenes;
    private static bool endLoadingSubscribed = false;
    // tool: 载入常驻场景
    public static void LoadMainScene(string sceneName)
    {
        // 获得当前场景名
        Scene activeSC = SceneManager.GetActiveScene();
        string curSceneName = activeSC.name;
        if (mainScenes == null)
            mainScenes = new List<GameObject>();

        //根据目标场景名隐藏所有主场景
        bool hasLoaded = false;
        bool nofind = false;
        // The holder is named after the current scene, and the name check below finds it by that
        // name later.
        GameObject rememberObj = new GameObject(curSceneName);
        GameObject[] activeRoot = activeSC.GetRootGameObjects();
        foreach (GameObject root in activeRoot)
        {
            // 只有主场景元素会被记录
            if (root.name == "EventSystem" || root.name == "Main Camera")
            {
                continue;
            }
            // 当前缓存中是否已经有该元素，Linq表达式把已经在缓存中的元素移除
            var already = mainScenes.Where(cached => cached == root);
            if (already == null || already.Count() <= 0)
            {
                root.transform.SetParent(rememberObj.transform);
            }
        }

        // If any objects were gathered, the holder is cached and kept across loads. Otherwise the
        // first active cached holder is taken as the one to hide.
        if (rememberObj.transform.childCount > 0) // 如果有公用元素要被缓存，把它们缓存进公用的“rememberObj"中。
        {
            mainScenes.Add(rememberObj);
            UnityEngine.Object.DontDestroyOnLoad(rememberObj);
        }
        else  // 否则就在缓存中寻找一个
        {
            GameObject.DestroyImmediate(rememberObj);
            foreach (var scene in mainScenes)
            {
                // 避免重复使用
                if (scene.name == "EventSystem" || scene.name == "Main Camera")
                    continue;

                if (scene.activeSelf)
                {
                    rememberObj = scene;
                    break;
                }
            }
        }

        // 隐藏此前当前场景
        foreach (GameObject obj in mainScenes)
        {
            // For example, going from Main1 to Main2 caches a holder named Main1 and loads Main2.
            // Switching back then finds Main1, activates it, and hides the new Main2 holder
            // without a load.
            if (obj.name == sceneName)
            {
                obj.SetActive(true);
                hasLoaded = true;
            }
        }
        // 如果没有被缓存，则加载该场景
        if (!hasLoaded)
        {
            // 为了处理细节，将在本阶段就重新缓存的主场景放在下一个加载前再进行缓存
            if (!endLoadingSubscribed)
            {
                SceneManager.sceneLoaded += EndLoading;
                endLoadingSubscribed = true;
            }
            // EndLoading hides this holder after the requested scene has loaded.
            curCanvas = rememberObj;
            SceneManager.LoadScene(sceneName);
        }
        else if (rememberObj != null)
            // 否则直接进入
            rememberObj.SetActive(false);
    }

    // 清除有关页面相关的全部缓存
    public static void ClearBufferedScenes()
    {
        // Destroys every cached main scene and every saved page, leaving both collections empty.
        if (mainScenes != null)
        {
            foreach (var remember in mainScenes)
            {
                GameObject.DestroyImmediate(remember);
            }
            mainScenes.Clear();
        }

        if (pageStack != null)
        {
            while (pageStack.Count > 0)
            {
                GameObject page = pageStack.Pop();
                GameObject.DestroyImmediate(page);
            }
        }
    }
}

/// <summary>
/// 检索阀
/// </summary>
[Serializable]
public class RetrieveArgs
{
    [SerializeField]
    public string column;   //检索的字段名
    [SerializeField]
    public string compare;  //对比标记
    [SerializeField]
    public string value;    //欲检索数据
    public RetrieveArgs(string col, string comp, string val)
    {
        this.column = col;
        this.compare = comp;
        this.value = val;
    }
}
