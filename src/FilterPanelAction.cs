using UnityEngine;
public class FilterPanelAction : MonoBehaviour {
	public string dataField;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	
	}
}
