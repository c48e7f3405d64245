/*
 * Spins a loading icon 4 degrees per frame and stretches its parent to the full screen size.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
    int angle;

	// Use this for initialization
	void Start () {
        transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }
	
	// Update is called once per frame
	void Update () {
        angle-=4;
        transform.localRotation = Quaternion.Euler(0, 0, angle);

        if(Screen.width == 1080 && Screen.height == 1920)
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        }
        else
        {
            // Scales the 50×50 size on each axis; for example, on 540×960 it becomes 25×25, and on
            // screens that are not 9:16 the icon is not square.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(50f / 1080 * Screen.width, 50f / 1920 * Screen.height);
        }
    }
}
