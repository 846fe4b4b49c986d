/*
 * Forwards the EventSystem's pointer and drag callbacks on this UI element to UnityEvents assigned
 * in the Inspector. The PointerEventData is dropped, so listeners receive no arguments.
 * Pointer-down also plays the Open sound before its listeners run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GUIEvent: MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,IDragHandler,IBeginDragHandler,IEndDragHandler {

	public UnityEvent eventBeginDrag;
	public UnityEvent eventDrag;
	public UnityEvent eventEndDrag;


	public UnityEvent eventPointerEnter;
	public UnityEvent eventPointerExit;

	public UnityEvent eventPointerDown;
	public UnityEvent eventPointerUp;




	/// <summary>
	/// The EventSystem calls the drag handlers only during a drag: begin once, OnDrag on each
	/// pointer move, end once on release.
	/// </summary>
	public void OnBeginDrag(PointerEventData ped)
	{
		eventBeginDrag.Invoke();
	}

	public void OnDrag(PointerEventData ped)
	{
		eventDrag.Invoke();
	}

	public void OnEndDrag(PointerEventData ped)
	{
		eventEndDrag.Invoke();
	}




	public void OnPointerEnter (PointerEventData ped) {
		eventPointerEnter.Invoke ();

	}


	public void OnPointerExit (PointerEventData ped) {
		eventPointerExit.Invoke ();
	}



	public void OnPointerDown(PointerEventData ped)
	{
		// Every press plays this sound, whether or not any listener is assigned.
		SoundManager.Instance.PlaySE (Sounds.Open);

		eventPointerDown.Invoke ();
	}


	public void OnPointerUp(PointerEventData ped)
	{
		eventPointerUp.Invoke ();
	}

}
