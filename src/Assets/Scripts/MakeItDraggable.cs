/*
 * Lets a UI element be dragged by moving its RectTransform by each drag event's pointer delta;
 * leaving the element only logs a message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class MakeItDraggable : MonoBehaviour, 
								IPointerExitHandler,
								IDragHandler
{
	private RectTransform rect;

	public void Awake() {
		rect = GetComponent<RectTransform>();
	}

	public void OnDrag(PointerEventData eventData) {
		print ("je rentre dans le Rect Transform");
		if(eventData == null)
			return;
		
		// Only x and y change, so z is kept.
		Vector3 pos = rect.position;
		pos.x += eventData.delta.x;
		pos.y += eventData.delta.y;
		rect.position = pos;
	} 
	
	public void OnPointerExit(PointerEventData eventData) {
		print ("je sors du Rect Transform");
	} 
}
