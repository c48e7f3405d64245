/*
 * Switches an InputField between masked and plain text when its Toggle is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class WatchPassword : MonoBehaviour,IPointerClickHandler {
    public InputField input;
    public void OnPointerClick(PointerEventData eventData)
    {
        //隐藏密码内容
        if (GetComponent<Toggle>().isOn)
        {
            // With the Toggle on, the content is masked; with it off, the content is shown.
            input.contentType = InputField.ContentType.Password;
            input.Select();
            // Both branches select the field and flip interactable after changing the content type
            // so the field refreshes its display.
            input.interactable = false;
            input.interactable = true;
        }
        else//显示密码
        {
            input.contentType = InputField.ContentType.Standard;
            input.Select();
            input.interactable = false;
            input.interactable = true;
        }
    }


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
