// The scenes "Title", "Select" and "Game", built in code with what the Unity scenes held.
using System;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Names of the ten Ads fields that each get their own NendAdBanner. They are set by name,
	/// because Engine.SetField reaches private fields as well.
	/// </summary>
	static readonly string[] nendFields = {
		"nendAdTitleBanner", "nendAdSelectBanner", "nendAdGameBanner", "nendAdPauseRect", "nendAdEndRect",
		"appbankAdTitleBanner", "appbankAdSelectBanner", "appbankAdGameBanner", "appbankAdPauseRect", "appbankAdEndRect",
	};

	/// <summary>
	/// These names are the only ones Application.LoadLevel can build. Engine.Build looks the
	/// builder up with the dictionary indexer, so any other name throws KeyNotFoundException.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("Select", Select);
		Engine.RegisterScene("Game", Game);
	}

	/// <summary>
	/// Engine.Build calls Awake on these objects only after the builder returns, so every field
	/// assigned here is already set when the components wake.
	/// </summary>
	static void Title() {
		GameObject app = Obj("AppManager", null);
		app.tag = "AppManager";
		app.AddComponent<AppManager>();
		app.AddComponent<WebConfig>();
		Ads ads = app.AddComponent<Ads>();
		app.AddComponent<Data>();
		// SetField takes the first field of that exact name. First throws
		// InvalidOperationException when no field matches.
		Engine.SetField(ads, "adfurikun", app.AddComponent<AdfurikunUtility>());
		foreach (string field in nendFields) {
			Engine.SetField(ads, field, Add<NendAdBanner>(field, app.transform));
		}

		GameObject sound = Obj("SoundManager", null);
		sound.tag = "SoundManager";
		SoundManager sm = sound.AddComponent<SoundManager>();
		sm.BGM = new AudioClip[0];
		sm.Voice = new AudioClip[0];
		// BGM and Voice stay empty. SE holds one clip per SEID, in the enum's value order and
		// named after it, so the clip for SEID.HIT is named HIT.
		sm.SE = Enum.GetNames(typeof(SoundManager.SEID)).Select(n => new AudioClip { name = n }).ToArray();

		Transform canvas = Obj("Canvas", null).transform;
		TitleController tc = Add<TitleController>("TitleController", canvas);
		// Button objects are named after the handler they call, so the same name works as a click
		// command. This one also carries the title image.
		tc.TitleImage = Btn("PushedTitleForTestMode", canvas, tc.PushedTitleForTestMode).gameObject.AddComponent<Image>();
		tc.TitleImage.sprite = Picture("TitleJP", 900, 400);
		tc.EnglishTitle = Picture("TitleEN", 900, 400);
		tc.toggleSound = Add<Toggle>("OnValueChangedSound", canvas);
		tc.toggleSound.onValueChanged.AddListener(tc.OnValueChangedSound);
		Localized(tc.toggleSound.transform, "Sound", "サウンド");
		tc.HintText = Label("HintText", canvas, "");
		Localized(Btn("OnClickPlay", canvas, tc.OnClickPlay).transform, "Play", "あそぶ");
		Btn("OnClickWasabi", canvas, tc.OnClickWasabi);
		Btn("OnClickMoreWasabi", canvas, tc.OnClickMoreWasabi);
		Btn("PushedLBButton", canvas, tc.PushedLBButton);
		Btn("TestAdMobInterstitial", canvas, tc.TestAdMobInterstitial);
		Btn("PushedAlertButton", canvas, tc.PushedAlertButton);
		Btn("PushedGoogleButton", canvas, tc.PushedGoogleButton);

		// Built inactive. Animator.AddEvent here makes SetBool("FadeIn", false) call
		// EndFadeOutAnimation, while SetBool("FadeIn", true) calls nothing.
		GameObject dialog = Obj("DialogAlert", canvas, false);
		GUIDialog gd = dialog.AddComponent<GUIDialog>();
		dialog.AddComponent<Animator>().AddEvent("FadeIn", false, gd.EndFadeOutAnimation);
		gd.imageDialogFrame = Obj("DialogFrame", dialog.transform);
		gd.imageDialogFrame.AddComponent<Animator>();
		Localized(gd.imageDialogFrame.transform, "Get an alert when new packs arrive?", "新しいパックのお知らせを受け取りますか？");
		// The OK button gets two listeners, added in this order: the controller's handler, then
		// the dialog's CloseDialog.
		Btn("PushedOKButtonAlertDialog", gd.imageDialogFrame.transform, tc.PushedOKButtonAlertDialog, gd.CloseDialog);
		Btn("CloseDialog", gd.imageDialogFrame.transform, gd.CloseDialog);
		tc.panelDialogAlert = dialog;

		HelpContents help = Add<HelpContents>("Help", canvas);
		help.objectImage01EN = Image("Help01EN", help.transform);
		help.objectImage02EN = Image("Help02EN", help.transform);
		help.objectImage01JP = Image("Help01JP", help.transform);
		help.objectImage02JP = Image("Help02JP", help.transform);

		Add<DummyCubeRotation>("Cube", null);
	}

	/// <summary>
	/// The loading panel starts shown and the error panel hidden. All three counters start as empty
	/// text.
	/// </summary>
	static void Select() {
		Transform canvas = Obj("Canvas", null).transform;
		SelectController sc = Add<SelectController>("SelectController", canvas);
		sc.HintNumText = Label("HintNumText", canvas, "");
		sc.ClearNumText = Label("ClearNumText", canvas, "");
		sc.LeaderboardText = Label("LeaderboardText", canvas, "");
		sc.contentTrans = Obj("PackList", canvas).transform;
		GameObject grid = Obj("QuestionGrid", canvas);
		sc.GridCanvasGroup = grid.AddComponent<CanvasGroup>();
		sc.gridCotentTrans = Obj("Grid", grid.transform).transform;
		sc.panelLoading = Label("PanelLoading", canvas, "Loading...").gameObject;
		sc.panelError = Label("PanelError", canvas, "No pack could be loaded").gameObject;
		sc.panelError.SetActive(false);
		sc.buttonMovieAd = Btn("OnClickMovieAd", canvas, sc.OnClickMovieAd).gameObject;
		Btn("OnClickPackSelect", canvas, sc.OnClickPackSelect);
		Btn("OnClickHome", canvas, sc.OnClickHome);
		Btn("PushedLBButton", canvas, sc.PushedLBButton);
		Btn("OnClickLevelXX", canvas, sc.OnClickLevelXX);

		// Built like any scene object, then Engine.Asset takes it and its children out of the
		// scene list before the builder returns. So it is never awoken or shown by Host.Screen,
		// only handed to the controller as a prefab.
		PackButtonScript pack = Add<PackButtonScript>("PackButton", null);
		pack.PackButton = pack.gameObject.AddComponent<Button>();
		pack.PackName = Label("PackName", pack.transform, "");
		pack.ClearNum = Label("ClearNum", pack.transform, "");
		pack.LockImage = Obj("LockImage", pack.transform);
		pack.LockText = Label("LockText", pack.LockImage.transform, "");
		pack.ClearImage = Obj("ClearImage", pack.transform);
		sc.ButtonPrefab = Engine.Asset(pack.gameObject);

		ThumbnailButton thumb = Add<ThumbnailButton>("Thumbnail", null);
		thumb.gameObject.AddComponent<Button>();
		thumb.ButtonImage = thumb.gameObject.AddComponent<Image>();
		thumb.ClearImage = Obj("ClearImage", thumb.transform);
		thumb.NumText = Label("NumText", thumb.transform, "");
		sc.ThumbnailButtonPrefab = Engine.Asset(thumb.gameObject);

		sc.Dummy = Engine.Asset(Obj("Dummy", null));
		sc.prefabDummyPackComingSoon = Engine.Asset(Label("ComingSoon", null, "Coming soon").gameObject);
	}

	static void Game() {
		Transform canvas = Obj("Canvas", null).transform;
		GameController gc = Add<GameController>("GameController", canvas);
		gc.ThinkingTime = 30;
		gc.ChangeSpeed = 1;
		// The background image sits on the miss button, and the answer button is its child.
		// Host.Click reaches only the named object, so clicking OnClickAnswerButton does not also
		// fire the miss button.
		gc.BGImage = Btn("OnClickMissButton", canvas, gc.OnClickMissButton).gameObject.AddComponent<Image>();
		gc.ChangeImage = Add<Image>("ChangeImage", gc.BGImage.transform);
		gc.answerButton = (RectTransform)Btn("OnClickAnswerButton", gc.BGImage.transform, gc.OnClickAnswerButton).transform;
		gc.HintPanel = Obj("HintPanel", gc.BGImage.transform);
		gc.TopMask = (RectTransform)Obj("TopMask", gc.HintPanel.transform).transform;
		gc.BottomMask = (RectTransform)Obj("BottomMask", gc.HintPanel.transform).transform;
		gc.LeftMask = (RectTransform)Obj("LeftMask", gc.HintPanel.transform).transform;
		gc.RightMask = (RectTransform)Obj("RightMask", gc.HintPanel.transform).transform;
		// AnsImage, MissImage, PanelReady and PanelClear start inactive. Host.Find cannot see
		// them, or anything under them, until they are activated.
		gc.AnsImage = Obj("AnsImage", canvas, false);
		gc.AnsImage.AddComponent<Animator>();
		gc.MissImage = Obj("MissImage", canvas, false);
		gc.TimeSlider = Add<Slider>("TimeSlider", canvas);
		gc.SliderMaterial = new Material();
		// The slider's Image holds the same Material instance as SliderMaterial. Any colour set
		// through SliderMaterial therefore shows in the screen's colour part.
		gc.TimeSlider.gameObject.AddComponent<Image>().material = gc.SliderMaterial;
		gc.HintNumText = Label("HintNumText", canvas, "");
		gc.QuestionNumText = Label("QuestionNumText", canvas, "");
		Btn("OnClickHintButton", canvas, gc.OnClickHintButton).gameObject.AddComponent<GUIEvent>();
		Btn("OnClickPause", canvas, gc.OnClickPause);
		// The lambda reads gc.SharePanel when clicked, not when built, so assigning the panel on
		// the next line is in time.
		Btn("OpenSharePanel", canvas, () => gc.SharePanel.SetActive(true));
		gc.SharePanel = Obj("SharePanel", canvas);
		Btn("OnClickTwitterShare", gc.SharePanel.transform, gc.OnClickTwitterShare);
		Btn("OnClickFaceBookShare", gc.SharePanel.transform, gc.OnClickFaceBookShare);

		gc.panelPause = Obj("PanelPause", canvas);
		Btn("OnClickResume", gc.panelPause.transform, gc.OnClickResume);
		Btn("OnClickExit", gc.panelPause.transform, gc.OnClickExit);
		gc.panelGameEnd = Obj("PanelGameEnd", canvas);
		Localized(gc.panelGameEnd.transform, "Game Over", "ゲームオーバー");
		Btn("OnClickRetry", gc.panelGameEnd.transform, gc.OnClickRetry);
		Btn("OnClick2SelectButton", gc.panelGameEnd.transform, gc.OnClick2SelectButton);
		gc.panelReady = Obj("PanelReady", canvas, false);
		gc.ReadyCanvasGroup = gc.panelReady.AddComponent<CanvasGroup>();
		gc.panelReadyImage = Add<Image>("Ready", gc.panelReady.transform);
		gc.panelLoad = Label("PanelLoad", canvas, "Loading...").gameObject;
		gc.panelClear = Obj("PanelClear", canvas, false);
		Localized(gc.panelClear.transform, "All clear! Bonus hints:", "全問クリア！ボーナスヒント:");
		gc.ClearHintNumText = Label("ClearHintNumText", gc.panelClear.transform, "0");
		// A second object named OnClick2SelectButton, beside the one in PanelGameEnd. While both
		// are active, Host.Find's n is what picks between them.
		gc.ClearExitButtonImage = Btn("OnClick2SelectButton", gc.panelClear.transform, gc.OnClick2SelectButton).gameObject.AddComponent<Image>();
		((RectTransform)Add<PanelPositionChangerForAd>("PanelTop", canvas).transform).anchoredPosition = new Vector2(0, -150);
	}

	/// <summary>
	/// A null parent makes a root. With active false, the object and its children are hidden from
	/// Host, and their behaviours get no Start or Update.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text) {
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Adds a child named Label showing the English text, and stores both strings on its
	/// TextLocalizer by field name. Many objects share the name Label, so Host.Find needs n to tell
	/// them apart.
	/// </summary>
	static void Localized(Transform parent, string english, string japanese) {
		TextLocalizer localizer = Label("Label", parent, english).gameObject.AddComponent<TextLocalizer>();
		Engine.SetField(localizer, "sEnglish", english);
		Engine.SetField(localizer, "sJapanese", japanese);
	}

	/// <summary>
	/// Listeners are added in the order passed. Passing none gives a button whose click does
	/// nothing beyond the pointer events.
	/// </summary>
	static Button Btn(string name, Transform parent, params UnityAction[] calls) {
		Button button = Add<Button>(name, parent);
		foreach (UnityAction call in calls) {
			button.onClick.AddListener(call);
		}
		return button;
	}

	/// <summary>
	/// The texture is named before Sprite.Create, which copies that name to the sprite. The screen
	/// then shows, for example, [image TitleJP 900x400].
	/// </summary>
	static Sprite Picture(string name, int width, int height) {
		Texture2D tex = new Texture2D(width, height);
		tex.name = name;
		return Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0, 0));
	}

	/// <summary>
	/// Returns the object, not the Image. Its sprite is a blank 540x810 picture named after the
	/// object.
	/// </summary>
	static GameObject Image(string name, Transform parent) {
		Image image = Add<Image>(name, parent);
		image.sprite = Picture(name, 540, 810);
		return image.gameObject;
	}
}
