// Stand-in for the UniWebView plugin (a web view over the game): it keeps the page, HTML or
// script it is given and prints it, as nothing is drawn here.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    string address;
    bool toolBar;
    string page;
    string script;
    bool shown;

    public string url { get { return address; } set { address = value; } }
    public bool toolBarShow { set { toolBar = value; } }

    public void Load()
    {
        page = address;
        print("[web view] load " + address);
    }

    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        page = htmlString;
        print("[web view] html " + htmlString);
    }

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        shown = true;
        print("[web view] shown");
        if (finishAction != null) finishAction();
    }

    public void EvaluatingJavaScript(string javaScript)
    {
        script = javaScript;
        print("[web view] script " + javaScript);
    }
}
