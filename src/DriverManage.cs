using UnityEngine;

public class DriverManage : MonoBehaviour {


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void BacktoHome()
    {
        // Pops one page only.
        BackButtonScript.Back();
    }
}
