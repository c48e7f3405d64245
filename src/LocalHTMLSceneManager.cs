using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LocalHTMLSceneManager : MonoBehaviour {
    /// <summary>
    /// If using html file stored inside project, this is the file name
    /// </summary>
    public string fileName;

    /// <summary>
    /// If using html text, this is the text in text field
    /// </summary>
    public string htmlText;

    /// <summary>
    /// Load html stored in a file
    /// </summary>
    public void LoadFromFile()
    {
        var uniWebView = CreateWebView();
        // fileName is relative to StreamingAssets. The helper builds the platform-specific URL.
        uniWebView.url = UniWebViewHelper.streamingAssetURLForPath(fileName);
        uniWebView.Load();
        // Shows without fade and without an edge transition. 0.4 is the animation duration.
        uniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }

    /// <summary>
    /// Load html from text
    /// </summary>
    public void LoadFromText()
    {
        var uniWebView = CreateWebView();
        uniWebView.LoadHTMLString(htmlText, null);
        uniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }

    /// <summary>
    /// Create the web view game object, or reuse the one there is
    /// </summary>
    /// <returns>Returns the create webview</returns>
    private UniWebView CreateWebView()
    {
        // An existing "WebView" object and its UniWebView component are reused.
        var webViewGameObject = GameObject.Find("WebView");
        if (webViewGameObject == null)
        {
            webViewGameObject = new GameObject("WebView");
        }

        var webView = webViewGameObject.GetComponent<UniWebView>();
        if (webView == null)
        {
            webView = webViewGameObject.AddComponent<UniWebView>();
        }
        // The toolbar is shown on each created view.
        webView.toolBarShow = true;
        return webView;
    }
}
