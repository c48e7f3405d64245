/*
 * DialUp reads the value of the DataControl on the same object and has the UniWebView set
 * window.location.href to a tel: URL for it. CreateFile writes one line of text to a path,
 * deleting any existing file first.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

public class Dial : MonoBehaviour {
    public string fileName;
    public void DialUp()
    {
        string tel = GetComponent<DataControl>().GetData().ToString();
        UniWebView web = GetComponent<UniWebView>();
        // JsonConvert.ToString with a single-quote delimiter escapes the value as a JavaScript
        // string literal, so quotes inside it cannot end the literal.
        web.EvaluatingJavaScript("window.location.href = " + JsonConvert.ToString("tel:" + tel, '\'') + ";");
    }
	// Update is called once per frame
	void Update () {
	
	}
    private void CreateFile(string pathname, string info)
    {
        StreamWriter fileWriter;
        FileInfo fileInfo = new FileInfo(pathname);
        if (!fileInfo.Exists)
        {
            fileWriter = fileInfo.CreateText();
        }
        else
        {
            fileInfo.Delete();
            fileWriter = fileInfo.CreateText();
        }
        fileWriter.WriteLine(info);
        fileWriter.Close();
        fileWriter.Dispose();
    }
}
