using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RouteDetail : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }
}
