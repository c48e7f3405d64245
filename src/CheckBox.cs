/*
 * Requires a Toggle and LayoutElement on its object and receives pointer-down events through a
 * handler with an empty body.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
[RequireComponent(typeof(LayoutElement))]
public class CheckBox : MonoBehaviour,IPointerDownHandler,IEventSystemHandler
{
   

    public void OnPointerDown(PointerEventData eventData) {

    }

     
    void Start()
    {
        
    }

    void Update()
    {

    }
}
