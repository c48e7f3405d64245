using UnityEngine;
using UnityEngine.EventSystems;

public class DeleteWare : MonoBehaviour, IPointerDownHandler {

    public GameObject parent;

    //删除货物
    public void OnPointerDown(PointerEventData eventData)
    {
        // Destroys the assigned parent, typically the whole cargo row, not just this icon.
        Destroy(parent);
       
    }
    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

  
}
