using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OrderManage : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {
		
	}


    // 返回首页按钮
    public void BacktoHome()
    {

        BackButtonScript.Back();
        // The home screen is re-initialised through its static instance after going back.
        MainLoad._instance.Initialize();

    }

  
    void Start()
    {

    }
}
