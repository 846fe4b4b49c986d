/*
 * A question thumbnail in the selection grid that holds its question info and image; on click it
 * records the question as current in AppManager and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThumbnailButton : MonoBehaviour {
	public enum ThumbnailState{
		ROCK,
		UNROCK,
		CLEAR,
	}
	public ThumbnailState currentState;
	public GameObject ClearImage;
	public Image ButtonImage;
	public Text NumText;

	/// <summary>
	/// Set once a texture is assigned; the selection screen counts these to tell when all
	/// thumbnails have loaded.
	/// </summary>
	public bool SetTextureflag { get; private set;}

	RectTransform myRect;
	QuestionInfo myInfo;

	void Awake () {
		myRect = GetComponent<RectTransform>();
		SetTextureflag = false;
	}
	
	void Start () {
		Button objButton = GetComponent<Button> ();
		objButton.onClick.AddListener (() => {
			
			// Clicks are ignored until SetQuestionInfo has been called, which happens together
			// with the texture.
			if(myInfo==null){
				return;
			}
			AppManager.Instance.currentQuestionInfo = myInfo;
			// Position of this info in the current pack's list, or -1 if it is absent.
			AppManager.Instance.currentQuestionInfoNum = AppManager.Instance.PackInfoList[AppManager.Instance.currentPackNum].QuestionInfoList.IndexOf(myInfo);
			Application.LoadLevel("Game");
			SoundManager.Instance.PlaySE( (int) SoundManager.SEID.BUTTONON);
		});
	}
	
	void Update () {
	
	}

	public void SetCurrentState(ThumbnailState state){
		currentState = state;
		if(currentState == ThumbnailState.ROCK){
			ClearImage.SetActive(false);
		}
		if(currentState == ThumbnailState.UNROCK){
			ClearImage.SetActive(false);
		}
		if(currentState == ThumbnailState.CLEAR){
			ClearImage.SetActive(true);
		}
	}

	public void SetThumbnailTexture(Texture2D texture){
		Debug.Log("SetTexture");
		SetTextureflag = true;
		// The sprite covers the whole texture with its pivot at the bottom-left; opaque white
		// shows the texture untinted.
		ButtonImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.0f,0.0f));
		ButtonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f); 
	}

	public void SetQuestionInfo(QuestionInfo info){
		myInfo = info;
	}

	public void SetNumText(int n){
		NumText.text = n.ToString();
	}
}
