/*
 * Chooses the help images by system language: the JP pair for Japanese and the EN pair for every
 * other language. It toggles all four objects once in Start, so the choice is not updated later.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpContents : MonoBehaviour {

	public GameObject objectImage01EN;
	public GameObject objectImage02EN;
	public GameObject objectImage01JP;
	public GameObject objectImage02JP;


	// Use this for initialization
	void Start () {

		if (Application.systemLanguage == SystemLanguage.Japanese) {

			objectImage01EN.SetActive (false);
			objectImage02EN.SetActive (false);
			objectImage01JP.SetActive (true);
			objectImage02JP.SetActive (true);

		} else {

			objectImage01EN.SetActive (true);
			objectImage02EN.SetActive (true);
			objectImage01JP.SetActive (false);
			objectImage02JP.SetActive (false);
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
