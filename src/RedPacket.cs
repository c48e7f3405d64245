using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Red packet list: retrieves the table after a short delay once the screen has started.
/// </summary>
public class RedPacket : MonoBehaviour {
    private CDataWindow dw;
    public DragableTable dt;
    // Use this for initialization
    void Start () {
        StartCoroutine(Initlized());
	}

    IEnumerator Initlized()
    {
        // The 0.1 s wait defers the retrieve until after the first frame's Start calls.
        yield return new WaitForSeconds(0.1f);
        dt.Retrieve();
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
