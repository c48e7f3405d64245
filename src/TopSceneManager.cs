/*
 * Counts down from ten on countDownText, one tick per second after a one-second delay, then
 * activates the web view object and stops the repeating call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopSceneManager : MonoBehaviour {
    public GameObject webview;
    public Text countDownText;
    private int countDown = 10;
	// Use this for initialization
	void Start () {
        InvokeRepeating("Show", 1f, 1f);	
	}

    void Show()
    {
        countDown--;
        countDownText.text = "Show web view in " + countDown + "s";
        if (countDown == 0)
        {
            webview.SetActive(true);
            CancelInvoke();
        }
    }
}
