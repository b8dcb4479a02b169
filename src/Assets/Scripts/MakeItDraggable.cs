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
		PointerEventData ev = eventData as PointerEventData;
		if(ev == null)
			return;
		
		Vector3 pos = rect.position;
		pos.x += ev.delta.x;
		pos.y += ev.delta.y;
		rect.position = pos;
	} 
	
	public void OnPointerExit(PointerEventData eventData) {
		print ("je sors du Rect Transform");
	} 
}
