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
        // The home screen is re-initialised through its static instance when going back has shown
        // it; from a record's order page it stays hidden in the history, where it cannot start its
        // GPS coroutine.
        if (MainLoad._instance.gameObject.activeInHierarchy)
            MainLoad._instance.Initialize();

    }

  
    void Start()
    {

    }
}
