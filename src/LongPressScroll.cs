/*
 * A scroll view that ends a child button's long press when a drag of the list finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LongPressScroll : ScrollRect {

	public bool isDrag{get; private set;}
	[SerializeField]private LongPressButton pressedButton;

	protected void Start(){
		base.Start ();
		// Only buttons already under the scroll view at Start get this reference.
		LongPressButton[] buttons = this.GetComponentsInChildren<LongPressButton> ();
		for(int i=0;i<buttons.Length;++i){
			buttons [i].scroll = this;
		}
	}

	/// <summary>
	/// Remembers the button so OnEndDrag can end its press; the result says whether a drag is under
	/// way.
	/// </summary>
	public bool CheckPressedStill(LongPressButton button){
		pressedButton = button;
		if (isDrag) {
			return true;
		}
		return false;
	}

	public override void OnBeginDrag(PointerEventData eventData){
		base.OnBeginDrag (eventData);
		isDrag = true;
	}

	public override void OnEndDrag(PointerEventData eventData){
		base.OnEndDrag (eventData);
		isDrag = false;
		if (pressedButton) {
			pressedButton.EndPress ();
		}
		pressedButton = null;
	}
}
