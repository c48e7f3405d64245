/*
 * Clicking adds a picture. AddImage creates an image item and opens the picker through its
 * DataControl, and DestroyImage checks 0.1 s later whether a picture arrived. A loaded item is
 * moved under wareItem; an item with no picture is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class Ware : MonoBehaviour,IPointerClickHandler {

    public GameObject wareItem;
    public GameObject imageItem;
    public GameObject parentOBJ;
    int num = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AddImage()
    {
        // The count includes this add button, so with 9 children (the button and 8 pictures) one
        // more is allowed, and at 10 the nine-picture message is shown.
        if (transform.parent.childCount< 10)
        {
            GameObject image = Instantiate(imageItem);
            image.transform.localScale = new Vector3(1, 1, 1);
            image.GetComponentInChildren<DataControl>().ChooseImage();
            StartCoroutine(DestroyImage(image));
        }
        else
        {
            MessageBox.ShowMessage("最多添加9张唛头照片", "示例物流——温馨提示");
        }
        
    }

    IEnumerator DestroyImage(GameObject image)
    {
        // The picker has 0.1 s to set isImageLoaded or ImageLoadedFromWeb; if neither flag is set
        // by then, the item is destroyed.
        yield return new WaitForSeconds(0.1f);
        if (!image.GetComponentInChildren<ImageCallBcak>().isImageLoaded&&
            !image.GetComponentInChildren<ImageCallBcak>().ImageLoadedFromWeb)
        {
            Destroy(image);
        }
        else
        {
            // The button is moved out to parentOBJ while the image joins wareItem, then
            // re-parented last, so it stays the final sibling after the new picture.
            transform.SetParent(parentOBJ.transform);
            image.transform.SetParent(wareItem.transform);
            image.transform.localScale = new Vector3(1, 1, 1);
            image.GetComponentInChildren<DataControl>().transform.localScale = new Vector3(1, 1, 1);
            transform.SetParent(wareItem.transform);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        AddImage();
    }
}
