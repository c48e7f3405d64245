using UnityEngine;

public class Loading : MonoBehaviour {
    int x;

	// Use this for initialization
	void Start () {
        transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }
	
	// Update is called once per frame
	void Update () {
        x-=4;
        transform.localRotation = Quaternion.Euler(0, 0, x);

        if(Screen.width == 1080 && Screen.height == 1920)
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        }
        else
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(50f / 1080 * Screen.width, 50f / 1920 * Screen.height);
        }
    }
}
