using UnityEngine;
using UnityEngine.EventSystems;

public class CheckImage : MonoBehaviour, IPointerDownHandler {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //删除货物
    public void OnPointerDown(PointerEventData eventData)
    {
        // Removes only this object, on pointer down rather than on a completed click.
        Destroy(gameObject);


    }
   
}
