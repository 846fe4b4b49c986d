/*
 * Sets the text and font of a UI Text on the same object at Start by system language: Japanese
 * uses the Japanese fields, any other language the English ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TextLocalizer :  MonoBehaviour {

	[SerializeField]
	private Font fontEnglish;
	[SerializeField]
	private Font fontJapanese;

	[SerializeField]
	private string sEnglish = string.Empty;
	[SerializeField]
	private string sJapanese = string.Empty;

	// Use this for initialization
	void Start () {

		Text TextComponent = this.GetComponent<Text>();
		
		// Without a Text component nothing happens; an empty string or a null font leaves the
		// existing value unchanged.
		if (TextComponent != null)
		{
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				if(sJapanese != string.Empty){
					TextComponent.text = sJapanese;
				}
			} else {
				if(sEnglish != string.Empty){
					TextComponent.text = sEnglish;
				}
			}

			if (Application.systemLanguage == SystemLanguage.Japanese) {
				if(fontJapanese != null){
					TextComponent.font = fontJapanese;
				}
			} else {
				if(fontEnglish != null){
					TextComponent.font = fontEnglish;
				}
			}
		}
	}
}
