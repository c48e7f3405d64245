using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ImageCallBcak : MonoBehaviour {

	public bool isImageLoaded;
	public bool ImageLoadedFromWeb;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only the success result loads the texture. Any other result leaves the image unchanged.
	/// </summary>
	public void OnAvaterCallBack(string result)
	{
		if(result.Equals(ENUM_AVATAR_RESULT.eResult_Success.ToString()))
		{

			gameObject.GetComponent<RawImage>().color = new Color(255, 255, 255, 255);

			// The file is looked up by this object's name plus ".jpg" under persistentDataPath.
			StartCoroutine(LoadTexture(gameObject.name + ".jpg"));
		}
	}
	
    IEnumerator LoadTexture(string name)  
    {
        string path = "file://" + Application.persistentDataPath + "/" + name;  
        using (WWW www = new WWW(path))  
        {
            yield return www; 
	        if (www.isDone) 
	        {  
	            if(null == www.error)  
	            {  
	               gameObject.GetComponent<RawImage>().texture = www.texture; 
	               isImageLoaded = true;
					// The flag is set false here because this texture came from a local file.
					ImageLoadedFromWeb = false;
	           }  
	            else  
	            {  
	              isImageLoaded = false;
				   MessageBox.ShowMessage("图片读取失败", "蓝鲸物流——温馨提示");
	            }  
	        }  
	        else  
	        {  
	            isImageLoaded = false;
				MessageBox.ShowMessage("正在读取中", "蓝鲸物流——温馨提示");
	        }  
	    }  
    } 
	
}
