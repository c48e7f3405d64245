/*
 * Holds the navigation handlers for the driver view page. Before the car button opens CarDataAdd,
 * it sets vhcleEdit's vhcleEditType to "1" and removes any stored driverSelectedName.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DriverView : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    ///Back to the before page.
    /// </summary>
    public void Back()
    {
        BackButtonScript.Back();
    }
    public void LoadDriverDetailsAdd()
    {
        BackButtonScript.LoadPage("DriverDetailsAdd");
    }
    public void OnCarAddBtnClick()
    {
        LocalInfoAccess.SetLocalInfo("vhcleEdit", "vhcleEditType", "1");
        if (LocalInfoAccess.HasKey("driverSelectedName")) {
            LocalInfoAccess.DeleteLocalInfo("driverSelectedName");
        }
        
        BackButtonScript.LoadPage("CarDataAdd"); 
    }
}
