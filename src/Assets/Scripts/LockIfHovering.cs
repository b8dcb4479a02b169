/*
 * Drives the global flag StaticSwitches.HitWebScreen while the pointer drags this UI element and
 * IsDragable is false. The flag is set at drag start and on every drag event, then cleared at drag
 * end. When IsDragable is true, the flag is never touched.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class LockIfHovering : MonoBehaviour, 
							  IBeginDragHandler,
							  IDragHandler,
							  IEndDragHandler
{
	public bool IsDragable;

	public void OnBeginDrag(PointerEventData eventData) {
		print ("OnBeginDrag:il se passe quelquechose");
		if(!IsDragable) {
			StaticSwitches.HitWebScreen = true;
			Debug.Log("OnBeginDrag:Do something");
		}
		
	}
	public void OnDrag(PointerEventData eventData) {
		if(!IsDragable)
		{
			StaticSwitches.HitWebScreen = true;
			Debug.Log("OnDrag:Do something");
		}
	}
	public void OnEndDrag(PointerEventData eventData) {
		if(!IsDragable)
		{
			StaticSwitches.HitWebScreen = false;
			Debug.Log("OnEndDrag:Do something");
		}
	} 
}
