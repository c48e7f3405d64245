using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Page whose only action is going back.
/// </summary>
public class Usrflew : MonoBehaviour
{
	// Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Back()
    {
        BackButtonScript.Back();
    }



}
