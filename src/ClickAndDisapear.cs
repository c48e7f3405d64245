/*
 * Hides target, or this object when target is unset, whenever the primary button is pressed
 * outside this object's rectangle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickAndDisapear : MonoBehaviour, IPointerDownHandler
{
    public GameObject target;

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            var rect = gameObject.GetComponent<RectTransform>().rect;
            // The test treats transform.position as the rectangle's centre in screen pixels. It
            // matches the drawn box only with a centred pivot on an unscaled canvas measured in
            // pixels.
            if (Mathf.Abs(Input.mousePosition.x - transform.position.x) > rect.width / 2 || Mathf.Abs(Input.mousePosition.y - transform.position.y) > rect.height / 2)
            {
                if (target != null)
                {
                    target.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
