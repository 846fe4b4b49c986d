/*
 * Shows and hides a dialog through two Animators: a FadeIn bool on this object and a ScaleUp bool
 * on the frame. Closing only clears both bools, so the object stays active until
 * EndFadeOutAnimation runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class GUIDialog : MonoBehaviour {

	public GameObject imageDialogFrame;


	public GUIDialog () { // constructor

	}


	public void ShowDialog () {
		// The object is activated before its Animator is used, because an inactive GameObject's
		// Animator does not play.
		gameObject.SetActive (true);
		Animator anim = gameObject.GetComponent<Animator> ();
		anim.SetBool ("FadeIn", true);
		Animator imageanim = imageDialogFrame.GetComponent<Animator> ();
		imageanim.SetBool ("ScaleUp", true);
	}


	public void CloseDialog () {

		SoundManager.Instance.PlaySE (Sounds.Cancel);

		Animator imageanim = imageDialogFrame.GetComponent<Animator> ();
		imageanim.SetBool ("ScaleUp", false);
		Animator anim = gameObject.GetComponent<Animator> ();
		anim.SetBool ("FadeIn", false);

	}


	/// <summary>
	/// This is the only place the dialog is deactivated after CloseDialog.
	/// </summary>
	public void EndFadeOutAnimation () {
		gameObject.SetActive (false);
	}


}
