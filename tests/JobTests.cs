// One short test a job, as a player plays it.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest {

	/// <summary>
	/// Runs straight after the base constructor's Restart, so it sees a first launch: 5 hints,
	/// sound on, the English title sprite, the config loaded, ads initialised and the first banner
	/// logged, with no pop-up and no sign-in.
	/// </summary>
	[Fact]
	public void LaunchShowsTheTitleWithFirstRunDataAndTitleAds() {
		Assert.Equal("Title", Engine.loadedLevel);
		Assert.Equal("5", Text("HintText"));
		Assert.True(Host.Find("OnValueChangedSound").GetComponent<Toggle>().isOn);
		Assert.Equal("TitleEN", Host.Find("PushedTitleForTestMode").GetComponent<Image>().sprite.name);
		Assert.True(am.webConfig.loaded);
		Assert.True(am.ads.initializedAd);
		Assert.Contains("[Ad] AdMob banner shown: 1 (LowerCenter SMART_BANNER)", log);
		Assert.DoesNotContain("i-mobile pop-up", log);
		Assert.DoesNotContain("[GameService] signed in", log);
	}

	[Fact]
	public void RelaunchKeepsSettingsAndChecksTheLoginBonus() {
		// Turns sound off, signs in and adds 100 hints, then quits before rewinding the stored
		// date preference by one day, so the next launch sees a new day.
		Click("OnValueChangedSound");
		Click("PushedGoogleButton");
		am.data.AddHint(100);
		Engine.Quit();
		PlayerPrefs.SetString("ja67JSsss", System.DateTime.Now.AddDays(-1).ToShortDateString());
		Restart();
		Assert.Contains("Login Bonus !", log);
		Assert.False(Host.Find("OnValueChangedSound").GetComponent<Toggle>().isOn);
		Assert.Equal("99", Text("HintText"));
		Assert.Contains("Player Connected Game Service", log);
		// Quits under a different current culture and then restores it. The launch that follows is
		// on the same day and must not grant the bonus again.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");
		Engine.Quit();
		CultureInfo.CurrentCulture = culture;
		Restart();
		Assert.DoesNotContain("Login Bonus !", log);
	}

	[Fact]
	public void SoundOffIsSavedAndSilencesTheGame() {
		Click("OnValueChangedSound");
		Assert.Equal(1, am.data.soundOff);
		// Clearing here keeps any sound logged by the toggle click itself out of the check.
		ClearLog();
		Click("PushedLBButton");
		Click("OnClickPlay");
		Run(0.5f);
		Assert.DoesNotContain("Play sound", log);
		Click("OnClickHome");
		Run(0.5f);
		// Turning sound back on must make the very next button play its sound.
		Click("OnValueChangedSound");
		Click("PushedLBButton");
		Assert.Contains("Play sound: BUTTONON", log);
	}

	[Fact]
	public void PackListShowsNamesClearCountsAndLocks() {
		Click("OnClickPlay");
		Run(0.5f);
		Assert.Equal("Select", Engine.loadedLevel);
		Assert.Equal("Tutorial", Text("PackName"));
		Assert.Equal("0/3", Text("ClearNum"));
		// The locked second pack shows an empty name and the star count needed to unlock it.
		Assert.Equal("", Text("PackName", 2));
		Assert.Equal("2 Stars to unlock", Text("LockText"));
		Assert.False(Active("ComingSoon(Clone)"));
		Assert.False(Active("PanelError"));
		// Showing the list stores the index file in the temporary cache, which later launches can
		// read.
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "Index_V1.txt")));
	}

	[Fact]
	public void OpeningAPackShowsNumberedThumbnailsThenGoesBack() {
		OpenPack(1);
		Assert.Equal(new[] { "1", "2", "3" }, new[] { 1, 2, 3 }.Select(n => Text("NumText", n)));
		Assert.Equal(64, Host.Find("Thumbnail(Clone)", 3).GetComponent<Image>().sprite.texture.width);
		Assert.False(Active("ClearImage"));
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "001", "tex", "TH_02_1.jpg")));
		// Going back to packs removes the thumbnails but stays in the Select scene; only Home
		// loads Title.
		Click("OnClickPackSelect");
		Assert.False(Active("Thumbnail(Clone)"));
		Assert.Equal(AppManager.GameState.PackSelect, am.gamestate);
		Click("OnClickHome");
		Assert.Equal("Title", Engine.loadedLevel);
	}

	[Fact]
	public void PlayingFadesTheChangeInAndTimesOut() {
		// Timeline: after 2 s the slider is about 28, so it counts down from about 30 in seconds.
		// It is green while the change is hidden, yellow while it fades in (about 6 s in), and red
		// once it is fully shown (about 11 s). At about 31 s the game ends with the slider at 0.
		Play(1, 1);
		GameController gc = game;
		Assert.Equal("BG_01_en", gc.BGImage.overrideSprite.name);
		Assert.Equal("CH_01_en", gc.ChangeImage.overrideSprite.name);
		Assert.Equal("#1", Text("QuestionNumText"));
		Run(2);
		Assert.Equal(new Color(0, 1, 0), gc.SliderMaterial.color);
		Assert.Equal(0, gc.ChangeImage.color.a);
		Assert.InRange(gc.TimeSlider.value, 27.5f, 28.5f);
		Run(4);
		Assert.Equal(Color.yellow, gc.SliderMaterial.color);
		Assert.InRange(gc.ChangeImage.color.a, 0.1f, 0.9f);
		Run(5);
		Assert.Equal(Color.red, gc.SliderMaterial.color);
		Assert.Equal(1, gc.ChangeImage.color.a);
		Run(20);
		Assert.Equal(AppManager.GameState.GameEnd, am.gamestate);
		Assert.Equal(0, gc.TimeSlider.value);
		Assert.True(Active("PanelGameEnd"));
	}

	[Fact]
	public void AnswerSavesTheClearSendsTheScoreAndLoadsTheNextQuestion() {
		// Signing in first makes the score submission go out instead of logging Not Connected.
		Click("PushedGoogleButton");
		Play(1, 1);
		Click("OnClickAnswerButton");
		Assert.True(Active("AnsImage"));
		// 2.5 seconds covers the answer display and the loading of question 2.
		Run(2.5f);
		Assert.Equal("#2", Text("QuestionNumText"));
		Assert.Equal(1, new Data().GetClearNumfromTitle());
		Assert.Contains("SubmitScore:1", log);
		Assert.DoesNotContain("Not Connected", log);
		Click("OnClickPause");
		Click("OnClickExit");
		Run(0.5f);
		Assert.True(Host.Find("Thumbnail(Clone)").transform.GetChild(0).gameObject.activeSelf);
		Click("PushedLBButton");
		Assert.Contains("[GameService] leaderboard LeaderboardID: 1", log);
	}

	[Fact]
	public void MissEndsTheGameAndStopsTheTimer() {
		Play(1, 1);
		Click("OnClickMissButton");
		Assert.True(Active("MissImage"));
		Assert.Equal(AppManager.GameState.GameEnd, am.gamestate);
		// A miss must freeze the slider: its value is the same one second later.
		float left = game.TimeSlider.value;
		Run(1);
		Assert.Equal(left, game.TimeSlider.value);
		Assert.True(Active("PanelGameEnd"));
		Assert.Contains("ShowAdsEnd()", log);
	}

	[Fact]
	public void HintUsesOneHintAndMasksAllButTheAnswer() {
		Play(1, 1);
		// Two clicks use only one hint (5 becomes 4), both on screen and in the reloaded save, so
		// a second click while the panel is open costs nothing.
		Click("OnClickHintButton");
		Click("OnClickHintButton");
		Assert.True(game.HintPanel.activeSelf);
		Assert.Equal("4", Text("HintNumText"));
		Data saved = new Data();
		saved.LoadData();
		Assert.Equal(4, saved.HintNum);
		Assert.InRange(game.LeftMask.sizeDelta.x, 0, 440);
		Assert.InRange(game.TopMask.sizeDelta.y, 0, 700);
	}

	[Fact]
	public void PauseResumeExitRetryAndBackToSelect() {
		Play(1, 1);
		Click("OnClickPause");
		// Pause sets the time scale to 0, so the slider holds still until Resume and then moves
		// down again.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("PanelPause"));
		float left = game.TimeSlider.value;
		Run(1);
		Assert.Equal(left, game.TimeSlider.value);
		Click("OnClickResume");
		Assert.Equal(AppManager.GameState.Playing, am.gamestate);
		Assert.False(Active("PanelPause"));
		Run(1);
		Assert.True(game.TimeSlider.value < left);
		Click("OnClickPause");
		Click("OnClickExit");
		Run(0.5f);
		Assert.Equal("Select", Engine.loadedLevel);
		Assert.Equal("3", Text("NumText", 3));
		Click("Thumbnail(Clone)", 2);
		Run(1.5f);
		Click("OnClickMissButton");
		// Retry replays the same question, #2, rather than the next one.
		Click("OnClickRetry");
		Run(1.5f);
		Assert.Equal(AppManager.GameState.Playing, am.gamestate);
		Assert.Equal("#2", Text("QuestionNumText"));
		Click("OnClickMissButton");
		Click("OnClick2SelectButton");
		Run(0.5f);
		Assert.Equal(AppManager.GameState.QuestionSelect, am.gamestate);
		Assert.Equal("Select", Engine.loadedLevel);
	}

	[Fact]
	public void ShareOnIOSGivesHintsAndOnAndroidStartsTheIntent() {
		// On iPhone the share posts the configured message, adds 5 hints (5 to 10), records the
		// share and closes the panel. On Android the same flow starts an intent instead.
		Restart(platform: RuntimePlatform.IPhonePlayer);
		Play(1, 1);
		Click("OpenSharePanel");
		Click("OnClickTwitterShare");
		Assert.Contains("[Share] Twitter post: I spotted the change! http://game.example/aha", log);
		Assert.Equal("10", Text("HintNumText"));
		Assert.Equal(1, am.data.iShareDone);
		Assert.False(Active("SharePanel"));
		Restart();
		Play(1, 1);
		Click("OpenSharePanel");
		Click("OnClickFaceBookShare");
		Assert.Contains("[Share] intent to facebook.katana: I spotted the change! http://game.example/aha", log);
		Assert.Equal("10", Text("HintNumText"));
	}

	[Fact]
	public void AdsFollowTheOrderAndTheMovieGivesHints() {
		// Every shown ad carries a running count: 1 on the title, 2 on the pack list, 3 at the top
		// of the game screen, and 4 from another network on pause.
		Click("OnClickPlay");
		Run(0.5f);
		Assert.Contains("[Ad] AdMob banner shown: 2 (LowerCenter SMART_BANNER)", log);
		Click("OnClickHome");
		Run(0.5f);
		Play(1, 1);
		Assert.Contains("[Ad] AdMob banner shown: 3 (UpperCenter SMART_BANNER)", log);
		Click("OnClickPause");
		Assert.Contains("[Ad] Adfurikun shown: 4", log);
		// Spending all five hints makes the select screen offer the movie. Watching it gives 5
		// hints back and hides the button.
		for (int i = 0; i < 5; i++) {
			am.data.UseHint();
		}
		Click("OnClickExit");
		Run(0.5f);
		Click("OnClickMovieAd");
		Assert.Contains("[Ad] Unity Ads movie shown: rewardedVideoZone", log);
		Assert.Equal("5", Text("HintNumText"));
		Assert.False(Active("OnClickMovieAd"));
	}

	[Fact]
	public void GameServiceSignsInShowsTheLeaderboardAndSignsOut() {
		// The same button toggles sign-in, which is kept as iPlayInAuto 1 or 0. Once signed out,
		// the leaderboard logs Not Connected.
		Click("PushedGoogleButton");
		Assert.Equal(1, am.data.iPlayInAuto);
		Click("PushedLBButton");
		Assert.DoesNotContain("Not Connected", log);
		Click("PushedGoogleButton");
		Assert.Contains("[GameService] signed out", log);
		Assert.Equal(0, am.data.iPlayInAuto);
		Click("PushedLBButton");
		Assert.Contains("Not Connected", log);
	}

	[Fact]
	public void AlertSubscriptionRegistersOnceAndClosesTheDialog() {
		// The user ID exists once the dialog opens and stays the same after a relaunch. The second
		// OK logs no new subscription.
		Click("PushedAlertButton");
		Assert.True(Active("DialogAlert"));
		string userID = am.data.userID;
		Assert.NotEmpty(userID);
		Click("PushedOKButtonAlertDialog");
		Assert.Contains("Subscribed", log);
		Assert.Equal(1, am.data.subscrAlert);
		Assert.False(Active("DialogAlert"));
		Restart();
		Click("PushedAlertButton");
		Click("PushedOKButtonAlertDialog");
		Assert.Equal(userID, am.data.userID);
		Assert.DoesNotContain("Subscribed", log);
	}

	[Fact]
	public void CompanyPagesFollowTheLanguage() {
		Click("OnClickWasabi");
		Click("OnClickMoreWasabi");
		// In English both company buttons open the same page, so it is logged twice. In Japanese
		// the second button opens a separate work page.
		Assert.Equal(2, log.Split("OpenURL: http://company-en.example/\n").Length - 1);
		Restart(SystemLanguage.Japanese);
		Click("OnClickWasabi");
		Click("OnClickMoreWasabi");
		Assert.Contains("OpenURL: http://company-jp.example/\n", log);
		Assert.Contains("OpenURL: http://company-jp.example/work/", log);
	}

	[Fact]
	public void ElevenTapsOnTheTitleLoadTheTestConfig() {
		// Ten taps leave test mode off. The eleventh switches it on and reloads the config from
		// the test file, whose share text and title ad differ.
		for (int i = 0; i < 10; i++) {
			Click("PushedTitleForTestMode");
		}
		Assert.False(am.webConfig.isTestMode);
		Click("PushedTitleForTestMode");
		Run(0.2f);
		Assert.True(am.webConfig.isTestMode);
		Assert.Equal("[test] I spotted the change! ", am.webConfig.shareFormat);
		Assert.Contains("[Ad] nend shown: nendAdTitleBanner", log);
	}

	[Fact]
	public void UIPartsFollowLanguageScreenAndPointer() {
		Restart(SystemLanguage.Japanese);
		Assert.Equal("あそぶ", Host.Find("OnClickPlay").transform.GetChild(0).GetComponent<Text>().text);
		Assert.True(Active("Help01JP"));
		Assert.False(Active("Help01EN"));
		Assert.Equal("TitleJP", Host.Find("PushedTitleForTestMode").GetComponent<Image>().sprite.name);
		// The cube turns 90 degrees in one second of frames, checked to one decimal place.
		float angle = Host.Find("Cube").transform.eulerAngles.y;
		Run(1);
		Assert.Equal(angle + 90, Host.Find("Cube").transform.eulerAngles.y, 1);
		// The top panel is placed from the 640x960 screen at game start; changing the screen
		// afterwards must not move it. -150 × (640/960) / (360/640) = -100 / 0.5625 ≈ -177.8.
		Screen.width = 640;
		Screen.height = 960;
		Play(1, 1);
		Screen.width = 1080;
		Screen.height = 1920;
		Assert.Equal(-150 * (640f / 960f) / (360f / 640f), ((RectTransform)Host.Find("PanelTop").transform).anchoredPosition.y, 1);
		GUIEvent pointer = Host.Find("OnClickHintButton").GetComponent<GUIEvent>();
		int events = 0;
		pointer.eventBeginDrag.AddListener(() => events++);
		pointer.eventEndDrag.AddListener(() => events++);
		ClearLog();
		// The drag fires the begin and end listeners once each. The click after it logs the button
		// sound directly before the hint sound.
		Assert.True(Host.Drag("OnClickHintButton"));
		Click("OnClickHintButton");
		Assert.Equal(2, events);
		Assert.Contains("Play sound: BUTTONON\nPlay sound: HINT", log);
	}
}
