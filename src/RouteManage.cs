using UnityEngine;
using UnityEngine.SceneManagement;

public class RouteManage : MonoBehaviour {
    public DataTable byPltNum;
    public DataTable byRoute;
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
