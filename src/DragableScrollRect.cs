/*
 * A ScrollRect that records drag state for DragableTable. OnBeginDrag stores the start y, and
 * OnDrag sets beDraging and dragedY, which is positive when the pointer moved up on screen.
 * OnEndDrag sets beDraged, which the table clears after reading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragableScrollRect : ScrollRect{
	public bool beDraged;
	public bool beDraging;
	public float startY;
	public float dragedY;
	public override void OnEndDrag(PointerEventData eventData) {
		base.OnEndDrag (eventData);
		beDraged = true;
		beDraging = false;
	}

	public override void OnDrag(PointerEventData eventData) {
		base.OnDrag (eventData);
		beDraging = true;
		dragedY = eventData.position.y - startY;
	}
	
	public override void OnBeginDrag(PointerEventData eventData) {
		startY = eventData.position.y;
		base.OnBeginDrag (eventData);
	}
}
