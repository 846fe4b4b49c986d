/*
 * At start, scales this panel's anchored y by the screen's aspect ratio divided by 360/640, but
 * only when the screen is narrower than 760 pixels; wider screens are unchanged.
 */
using UnityEngine;


public class PanelPositionChangerForAd : MonoBehaviour {

	// 360 / 640
	private readonly float fBaseRate = 360.0f / 640.0f;

	// マージンの移動をしない最小幅
	// 640 * ( 1136 / 960 )
	private readonly int widthNoChangeMin = 760;


	// Use this for initialization
	void Start () {

		float fAspect = (float)Screen.width / (float)Screen.height;
		// Example: a 480x960 screen has aspect 0.5, so the rate is about 0.889 and y shrinks by
		// that factor.
		float fRate = fAspect / fBaseRate;
		Debug.Log("Screen.width:" + Screen.width + " fAspect:" + fAspect + " fRate:" + fRate);

		if (Screen.width < widthNoChangeMin) {
			RectTransform rt = GetComponent<RectTransform> ();

			Vector2 vPos = rt.anchoredPosition;
			vPos.y *= fRate; 
			rt.anchoredPosition = vPos;

		}
	}




}
