// The rules, branches and error paths the jobs rest on.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest {

	/// <summary>
	/// Opens the pack list from the title and waits for it to load.
	/// </summary>
	void ShowPackList() {
		Click("OnClickPlay");
		Run(0.5f);
	}

	/// <summary>
	/// Pack 0 is always open. Unlocking needs the floor of 80% of all earlier packs' questions: 3 ×
	/// 0.8 = 2.4 gives 2, and 6 × 0.8 = 4.8 gives 4. {1,0,0} has one clear and fails; {0,1,1} has
	/// two and passes, whichever questions they are.
	/// </summary>
	[Fact]
	public void PackUnlocksAtEightyPercentOfTheEarlierPacksQuestions() {
		ShowPackList();
		Data data = am.data;
		Assert.True(data.CheckPackClear(0));
		data.ClearDataList[0] = new[] { 1, 0, 0 };
		Assert.False(data.CheckPackClear(1));
		data.ClearDataList[0] = new[] { 0, 1, 1 };
		Assert.True(data.CheckPackClear(1));
		Assert.Equal(2, data.GetUnlockQuestionsNum(1));
		Assert.Equal(4, data.GetUnlockQuestionsNum(2));
	}

	/// <summary>
	/// True only when the call solves a pack's last open question. Pack 1 question 0 leaves others
	/// open; pack 0 questions 0 and 2 leave question 1 open; question 1 then completes the pack,
	/// and repeating it gives false. After a reload this is {1,1,1},{1,0,0}, 4 clears in all.
	/// </summary>
	[Fact]
	public void SetClearDataIsTrueOnlyForTheLastUnsolvedQuestionAndIsSaved() {
		ShowPackList();
		Data data = am.data;
		Assert.False(data.SetClearData(1, 0));
		Assert.True(data.SetClearData(0, 0) == false && data.SetClearData(0, 2) == false);
		Assert.True(data.SetClearData(0, 1));
		Assert.False(data.SetClearData(0, 1));
		data.LoadClearData();
		Assert.Equal(new List<int[]> { new[] { 1, 1, 1 }, new[] { 1, 0, 0 } }, data.ClearDataList);
		Assert.Equal(4, data.GetClearNumfromTitle());
	}

	[Fact]
	public void SavedProgressGrowsWhenAPackGainsQuestions() {
		// Written between Quit and Restart, so the launch starts from two saved entries for a
		// three-question pack. Clearing question 3 must still count, which gives 2.
		Engine.Quit();
		PlayerPrefs.SetString("dsD88Gga", "1,0");
		Restart();
		Play(1, 3);
		Click("OnClickAnswerButton");
		Assert.Equal(2, new Data().GetClearNumfromTitle());
	}

	[Fact]
	public void AllClearedPacksShowClearMarksUnlockAndComingSoon() {
		ShowPackList();
		// Clears both packs through the data directly, then goes Home and back so the list is
		// built again.
		for (int q = 0; q < 3; q++) {
			am.data.SetClearData(0, q);
			am.data.SetClearData(1, q);
		}
		Click("OnClickHome");
		Run(0.5f);
		ShowPackList();
		Assert.Equal("Street Corner", Text("PackName", 2));
		Assert.Equal("3/3", Text("ClearNum", 2));
		Assert.False(Active("LockImage"));
		Assert.True(Host.Find("PackButton(Clone)", 2).transform.GetChild(3).gameObject.activeSelf);
		Assert.True(Active("ComingSoon(Clone)"));
		// 6 = 3 + 3 cleared. Child 3 of the second pack button is active, and with no further pack
		// the coming-soon item appears.
		Assert.Equal("6", Text("ClearNumText"));
	}

	[Fact]
	public void UnreachableServerKeepsConfigDefaultsAndShowsTheErrorPanel() {
		// Serving the empty device folder makes every download fail. Loaded is still set, the
		// defaults stay (null share text, no ad order), no banner shows, and the list shows only
		// the error panel.
		Serve(folder);
		Restart();
		Assert.True(am.webConfig.loaded);
		Assert.Null(am.webConfig.shareFormat);
		Assert.Empty(am.webConfig.GetAdOrderArray("TITLE"));
		Assert.Contains("ConnectConfigFile Error", log);
		Assert.DoesNotContain("AdMob banner shown", log);
		ShowPackList();
		Assert.True(Active("PanelError"));
		Assert.False(Active("PackButton(Clone)"));
	}

	[Fact]
	public void ShortServerLinesAreSkippedAndAMissingPictureStillPlays() {
		// Copies the content tree into the device folder, so it can be changed for this test
		// alone.
		string content = Path.Combine(folder, "content");
		foreach (string file in Directory.GetFiles(Content, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(content, Path.GetRelativePath(Content, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		// Adds lines that must not break parsing and removes one background picture. Question 2
		// still plays, with a texture 0 wide.
		File.AppendAllText(Path.Combine(content, "Index_V1.txt"), "003,Soon\n");
		File.AppendAllText(Path.Combine(content, "001", "_1.txt"), "04,Extra\n");
		File.Delete(Path.Combine(content, "001", "tex", "BG_02_1.jpg"));
		Serve(content);
		Restart();
		Play(1, 2);
		Assert.Equal(0, game.BGImage.overrideSprite.texture.width);
	}

	[Fact]
	public void PacksQuestionsAndThumbnailsComeFromTheCacheOnceFetched() {
		OpenPack(1);
		Assert.Contains("Zip File Load from Web", log);
		// A missing folder after the first fetch forces the relaunch to use the cached index,
		// question file and zip contents.
		Serve(Path.Combine(folder, "gone"));
		Restart();
		OpenPack(1);
		Assert.Contains("IndexFile Load from Cache", log);
		Assert.Contains("Questionfile  Load from Cache", log);
		Assert.DoesNotContain("Zip File Load from Web", log);
		Assert.Equal(64, Host.Find("Thumbnail(Clone)", 3).GetComponent<Image>().sprite.texture.width);
	}

	[Fact]
	public void TutorialPicturesComeFromResourcesInTheLanguage() {
		// Question 1 uses language-suffixed pictures. After the answer, question 2 loads a
		// 108-wide picture that was stored in the cache on disk.
		Restart(SystemLanguage.Japanese);
		Play(1, 1);
		Assert.Equal("BG_01_jp", game.BGImage.overrideSprite.name);
		Assert.Equal("CH_01_jp", game.ChangeImage.overrideSprite.name);
		Click("OnClickAnswerButton");
		Run(3.5f);
		Assert.Equal(108, game.BGImage.overrideSprite.texture.width);
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "001", "tex", "BG_02_1.jpg")));
	}

	[Fact]
	public void ClearOfTheLastQuestionWrapsToTheFirstUnsolved() {
		// With question 0 cleared, answering question 3 wraps to index 1 (#2), the first unsolved
		// question from the start.
		ShowPackList();
		am.data.SetClearData(0, 0);
		Click("OnClickHome");
		Run(0.5f);
		Play(1, 3);
		Click("OnClickAnswerButton");
		Run(2.5f);
		Assert.Equal("#2", Text("QuestionNumText"));
		Assert.Equal(1, am.currentQuestionInfoNum);
	}

	[Fact]
	public void ClearOfThePacksLastUnsolvedQuestionShowsAllClearWithBonusHints() {
		// Solving the last open question stays on #3 and shows the clear panel with 5 bonus hints:
		// 5 + 5 = 10.
		ShowPackList();
		am.data.SetClearData(0, 0);
		am.data.SetClearData(0, 1);
		Click("OnClickHome");
		Run(0.5f);
		Play(1, 3);
		Click("OnClickAnswerButton");
		Run(2.5f);
		Assert.Equal("#3", Text("QuestionNumText"));
		Assert.True(Active("PanelClear"));
		Assert.Equal("5", Text("ClearHintNumText"));
		Assert.Equal("10", Text("HintNumText"));
	}

	[Fact]
	public void HintMasksStayInsideThePictureNearItsEdge() {
		// Question 2's answer lies near the edge. Over five hints, each followed by a miss and a
		// retry, the masks stay in range and the left mask's y offset equals minus the top mask's
		// height.
		Play(1, 2);
		for (int i = 0; i < 5; i++) {
			Click("OnClickHintButton");
			Assert.InRange(game.LeftMask.sizeDelta.x, 0, 100);
			Assert.InRange(game.TopMask.sizeDelta.y, 0, 300);
			Assert.Equal(-game.TopMask.sizeDelta.y, game.LeftMask.anchoredPosition.y);
			Click("OnClickMissButton");
			Click("OnClickRetry");
			Run(1.5f);
		}
	}

	[Fact]
	public void NoHintIsUsedWhenNoneAreLeft() {
		// With all five starting hints spent, the button opens no panel and the count stays 0.
		for (int i = 0; i < 5; i++) {
			am.data.UseHint();
		}
		Play(1, 1);
		Click("OnClickHintButton");
		Assert.False(game.HintPanel.activeSelf);
		Assert.Equal(0, am.data.HintNum);
	}

	[Fact]
	public void PauseAndEndAvoidAdMobWhenTheGameBannerWasAdMob() {
		// One extra play count makes the game banner come from network 3, and pause then shows ad
		// 4 as a medium rectangle. In test mode, pause and miss instead show ads 4 and 5 from
		// another network and no medium rectangle.
		am.data.CountUpPlayCount();
		Play(1, 1);
		Assert.Contains("sAdNW:3", log);
		Click("OnClickPause");
		Assert.Contains("[Ad] AdMob banner shown: 4 (MiddleCenter MEDIUM_RECTANGLE)", log);
		Restart();
		for (int i = 0; i < 11; i++) {
			Click("PushedTitleForTestMode");
		}
		Run(0.2f);
		Play(1, 1);
		Assert.Contains("[Ad] AdMob banner shown: 3 (UpperCenter SMART_BANNER)", log);
		ClearLog();
		Click("OnClickPause");
		Click("OnClickResume");
		Click("OnClickMissButton");
		Run(1);
		Assert.Contains("[Ad] Adfurikun shown: 4", log);
		Assert.Contains("[Ad] Adfurikun shown: 5", log);
		Assert.DoesNotContain("MEDIUM_RECTANGLE", log);
	}

	[Fact]
	public void InterstitialIsLoadedOnEveryNthPlayAndShownAfterAClear() {
		// The retry brings playCount to 3, at which the interstitial is loaded. Two more counts
		// are added during the clear's delay, after which it is shown once and is no longer ready.
		am.data.CountUpPlayCount();
		Play(1, 1);
		Assert.False(am.ads.isInterstitialAdReady);
		Click("OnClickMissButton");
		Click("OnClickRetry");
		Run(1.5f);
		Assert.Equal(3, am.data.playCount);
		Assert.True(am.ads.isInterstitialAdReady);
		Click("OnClickAnswerButton");
		am.data.CountUpPlayCount();
		am.data.CountUpPlayCount();
		Run(2.5f);
		Assert.Contains("[Ad] AdMob interstitial shown", log);
		Assert.False(am.ads.isInterstitialAdReady);
	}

	[Fact]
	public void PopUpShowsOnlyInJapaneseAfterThreePlaysOnItsRate() {
		// Only a Japanese launch shows the pop-up. After four extra counts an English relaunch
		// shows nothing and a Japanese one shows it; one more count stops it again.
		Restart(SystemLanguage.Japanese);
		Assert.DoesNotContain("i-mobile pop-up shown", log);
		for (int i = 0; i < 4; i++) {
			am.data.CountUpPlayCount();
		}
		Restart();
		Assert.DoesNotContain("i-mobile pop-up shown", log);
		Restart(SystemLanguage.Japanese);
		Assert.Contains("i-mobile pop-up shown", log);
		am.data.CountUpPlayCount();
		Restart(SystemLanguage.Japanese);
		Assert.DoesNotContain("i-mobile pop-up shown", log);
	}

	[Fact]
	public void AdsFreeShowsNoAdAndNoMovie() {
		// Set on the running instance: no ad line is logged in play or pause, and even with no
		// hints left the movie button stays hidden.
		am.ads.isAdsFree = true;
		for (int i = 0; i < 5; i++) {
			am.data.UseHint();
		}
		ClearLog();
		Play(1, 1);
		Click("OnClickPause");
		Assert.DoesNotContain("[Ad]", log);
		Click("OnClickExit");
		Run(0.5f);
		Assert.False(Active("OnClickMovieAd"));
	}
}
