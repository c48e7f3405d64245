/*
 * Keeps a toggle's label colour in step with its state: white when on, black when off. On Start it
 * subscribes to WareSet.clearInfo and turns itself on if wareText already contains its label. A
 * clear turns it off and sets the label back to black.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordColorChange : MonoBehaviour {

    public Text wareText;
	// Use this for initialization
	void Start () 
    {
        // Subscribes in Start; OnDestroy unsubscribes.
        WareSet.clearInfo += WareSet_clearInfo;
        wareTypeText();
	}

    void OnDestroy()
    {
        WareSet.clearInfo -= WareSet_clearInfo;
    }

    void WareSet_clearInfo()
    {
        gameObject.GetComponent<Toggle>().isOn = false;
        gameObject.GetComponentInChildren<Text>().color = Color.black;

    }


    
	// Update is called once per frame
	void Update () {
	
	}

    public void WordColorChange1()
    {
        if (gameObject.GetComponent<Toggle>().isOn)
        {
            gameObject.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            gameObject.GetComponentInChildren<Text>().color = Color.black;
        }
        
    }

    public void wareTypeText()
    {
        // Contains is a substring test, so a label that is part of a longer listed name also turns
        // on.
        if (wareText.text.Contains(transform.GetComponentInChildren<Text>().text))
        {
            gameObject.GetComponent<Toggle>().isOn = true;
            gameObject.GetComponentInChildren<Text>().color = Color.white;
        }
        
    }
}
