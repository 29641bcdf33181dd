/*
 * xUnit tests drive the game through the stubbed engine as the console start does: Run builds the
 * Game scene from a fresh load, runs one frame and returns the save folder. Each test then plays
 * seconds, clicks method names or presses keys, and checks the screen, the ad stubs and the saved
 * XML. Engine, ad and store state is static and outlives a test, so Run resets the banner, the
 * loaded interstitial and the video result before loading. Passing an earlier folder to Run starts
 * the game again on that folder's save file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test a job of shared/JOBS.md, then the rules that the jobs rest on. Each starts the program as
/// the start does, on a fresh save folder unless it is given the last one.
/// </summary>
public class Tests
{
	static string Run(string dir = null)
	{
		// A new temporary folder has no save file, so GeneralCanvas starts from new GameData; the
		// folder of an earlier run loads what that run saved.
		Application.persistentDataPath = dir ?? Directory.CreateTempSubdirectory().FullName;
		GoogleMobileAd.banner = null;
		GoogleMobileAd.interstitialLoaded = false;
		Advertisement.result = ShowResult.Finished;
		Engine.loader = Example.Build;
		// fresh destroys the kept canvas and overlay too, so each test gets a new GeneralCanvas
		// that reads the folder just set instead of carrying an earlier test's data.
		Engine.Load("Game", true);
		Engine.Frame();
		return Application.persistentDataPath;
	}
	static string Saved()
	{
		return File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameData.xml"));
	}
	static string Credits()
	{
		return AdMan.instance.messageCountText.text;
	}
	static bool Shown(string popup)
	{
		// Find sees active objects only, so this is true exactly while the popup is active.
		return GameObject.Find(popup) != null;
	}
	static bool Dark()
	{
		// Throws if the overlay is inactive, as Find then gives null.
		return GameObject.Find("BlackArea").GetComponent<Animator>().GetBool("Running");
	}
	static string State()
	{
		return (Dark() ? "dark " : "clear ") + (Camera.main.GetComponent<GameManager>().isRunning ? "running" : "paused");
	}

	[Fact]
	public void StartShowsBannerPreloadsInterstitialAndHidesPopups()
	{
		Run();
		Assert.True(GoogleMobileAd.banner.visible);
		Assert.True(GoogleMobileAd.interstitialLoaded);
		Assert.Equal("0", Credits());
		Assert.DoesNotContain("PopUp", Example.Screen());
	}

	[Fact]
	public void VideoAdCreditComesTwoSecondsAfterStartAndNotAgainWithinFiveHours()
	{
		string dir = Run();
		// Play(1.5) runs 6 frames of 0.25 s and Play(1) 4 more, so the checks fall 1.5 s and 2.5 s
		// after the setup frame, either side of the two seconds in the test's name.
		Engine.Play(1.5f);
		Assert.Equal("0", Credits());
		Engine.Play(1);
		Assert.Equal("1", Credits());
		Assert.Equal(1, GameObject.Find("MessageCounter").GetComponent<Animator>().GetInteger("messageCount"));
		Assert.Contains("<messagesCount>1<", Saved());
		// Restarting from the same folder reads messagesCount 1 back from the file, and 3 s later,
		// well past the first credit's time, the count has not moved.
		Run(dir);
		Engine.Play(3);
		Assert.Equal("1", Credits());
	}

	[Fact]
	public void RunningPlayGivesACreditEvery750SecondsAndRatedPlayersAreNotPrompted()
	{
		Run();
		GeneralCanvas.instance.gameDataObject.userRated = true;
		// 0.25 is exact in binary, so Play(750) runs exactly 3000 frames with no rounding drift;
		// userRated is set before any of them, so no rate popup is expected.
		Engine.Play(750);
		Assert.Equal("1", Credits());
		Engine.Play(1);
		Assert.Equal("2", Credits());
		Assert.Contains("<messagesCount>2<", Saved());
		Assert.False(Shown("RatePopUp"));
	}

	[Fact]
	public void PausedPlayBringsNeitherCreditNorRatePromptCloser()
	{
		Run();
		// Nothing closes the purchase popup, so all 1000 s pass paused; the one credit expected is
		// the first.
		Engine.Click("ShowPurchasePopUp");
		Engine.Play(1000);
		Assert.Equal("1", Credits());
		Assert.False(Shown("RatePopUp"));
	}

	[Fact]
	public void RatePromptPausesAfter120SecondsAndComesBack420SecondsAfterHiding()
	{
		Run();
		Engine.Play(120);
		Assert.False(Shown("RatePopUp"));
		Engine.Play(1);
		Assert.True(Shown("RatePopUp"));
		Assert.Equal("dark paused", State());
		// Comparing floats for equality holds here because a stopped Timer adds nothing, so the
		// value stays the same float.
		float played = Camera.main.GetComponent<GameManager>().timer.seconds;
		Engine.Play(10);
		Assert.Equal(played, Camera.main.GetComponent<GameManager>().timer.seconds);
		Engine.Click("HideRatePopUp");
		Assert.Equal("clear running", State());
		// 419 s falls short of and 421 s passes the 420 s in the test's name, bracketing that
		// moment from both sides.
		Engine.Play(419);
		Assert.False(Shown("RatePopUp"));
		Engine.Play(2);
		Assert.True(Shown("RatePopUp"));
	}

	[Fact]
	public void PurchasePopUpPausesAndShowsPrices()
	{
		Run();
		Engine.Click("ShowPurchasePopUp");
		Assert.True(Shown("PurchasePopUp"));
		Assert.Equal("dark paused", State());
		Assert.Equal("$0.99", AdMan.instance.hints5Price.text);
		Assert.Equal("$1.99", AdMan.instance.hints15Price.text);
		Engine.Click("HidePurchasePopUp");
		Assert.False(Shown("PurchasePopUp"));
		Assert.Equal("clear running", State());
	}

	[Fact]
	public void VideoPopupOpensWithCreditsAndExplainPopUpWithout()
	{
		Run();
		Engine.Click("ShowVideoPopup");
		Assert.True(Shown("ExplainPopUp"));
		Assert.Equal("dark paused", State());
		Engine.Click("HideExplainPopUp");
		Assert.False(Shown("ExplainPopUp"));
		Assert.Equal("clear running", State());
		// The first ShowVideoPopup comes before any credit, so the explain popup opens; two
		// seconds of play bring the first credit, after which the same click opens the video
		// popup.
		Engine.Play(2);
		Engine.Click("ShowVideoPopup");
		Assert.True(Shown("VideoPopUp"));
		Assert.Equal("dark paused", State());
		Engine.Click("HideVideoPopup");
		Assert.False(Shown("VideoPopUp"));
		Assert.Equal("clear running", State());
	}

	[Fact]
	public void FinishedVideoSpendsTheCreditAndAddsAHint()
	{
		Run();
		Engine.Play(2);
		Engine.Click("ShowVideoPopup");
		Engine.Click("StartVideoAd");
		Assert.False(Shown("VideoPopUp"));
		Assert.Equal("0", Credits());
		Assert.Equal("1", AdMan.instance.hintsCountText.text);
		Assert.Contains("<messagesCount>0<", Saved());
		Assert.Contains("<numberOfHints>1<", Saved());
	}

	[Fact]
	public void SkippedVideoSpendsTheCreditWithoutAHint()
	{
		Run();
		Engine.Play(2);
		// Set after Run, since Run puts the result back to Finished.
		Advertisement.result = ShowResult.Skipped;
		Engine.Click("StartVideoAd");
		Assert.Equal("0", Credits());
		Assert.Contains("<messagesCount>0<", Saved());
		Assert.Contains("<numberOfHints>0<", Saved());
	}

	[Fact]
	public void WithNoAdReadyExplainVideoPopUpOpensAndHidingClosesBoth()
	{
		Run();
		Engine.Play(2);
		Engine.Click("ShowVideoPopup");
		Advertisement.ready = false;
		Engine.Click("StartVideoAd");
		Assert.True(Shown("ExplainVideoPopUp") && Shown("VideoPopUp"));
		Assert.Equal("1", Credits());
		Engine.Click("HideExplainVideoPopUp");
		Assert.False(Shown("ExplainVideoPopUp") || Shown("VideoPopUp"));
		Assert.Equal("clear running", State());
	}

	[Fact]
	public void BannerHidesAndRefreshes()
	{
		Run();
		Engine.Click("RefreshBanner");
		Engine.Click("HideBanner");
		Assert.Equal(1, GoogleMobileAd.banner.refreshed);
		Assert.False(GoogleMobileAd.banner.visible);
	}

	[Fact]
	public void InterstitialIsShownAndTheNextPreloaded()
	{
		Run();
		// interstitialsShown is never reset between tests, so the count is compared with its value
		// before the click.
		int shown = GoogleMobileAd.interstitialsShown;
		Engine.Click("ShowInterstitial");
		Assert.Equal(shown + 1, GoogleMobileAd.interstitialsShown);
		Assert.True(GoogleMobileAd.interstitialLoaded);
	}

	[Fact]
	public void FullVersionHasNoBannerNorInterstitial()
	{
		string dir = Run();
		GeneralCanvas.instance.gameDataObject.fullVersionBool = true;
		// The flag must reach the file, since the next Run makes a new canvas that reads only the
		// save.
		GeneralCanvas.instance.SaveGameDataToFile(GeneralCanvas.instance.gameDataObject);
		Run(dir);
		Engine.Click("HideBanner");
		Engine.Click("RefreshBanner");
		Engine.Click("ShowInterstitial");
		// Run set banner to null before loading, so null here means the full version created no
		// banner at all.
		Assert.Null(GoogleMobileAd.banner);
		Assert.False(GoogleMobileAd.interstitialLoaded);
	}

	[Fact]
	public void OverlayDarkensClearsAndClearsWhenEnabled()
	{
		Run();
		BlackArea.Show();
		Assert.True(Dark());
		BlackArea.Hide();
		Assert.False(Dark());
		BlackArea.Show();
		GameObject overlay = GameObject.Find("BlackArea");
		// Turning the overlay off and on calls OnEnable on each of its components, and the test
		// expects that to clear the dark set just before.
		overlay.SetActive(false);
		overlay.SetActive(true);
		Assert.False(Dark());
	}

	[Fact]
	public void BackKeyLoadsMenuWhereItOpensTheExitDialogInstead()
	{
		Run();
		Engine.Press(KeyCode.Escape);
		// Update sees the key in this frame, and the Menu load it asks for runs at the end of the
		// same frame.
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		// Pointing the Menu back key at Game checks that it opens the exit dialog rather than
		// loading that scene.
		GameObject.Find("BackKey").GetComponent<EscapeEvent>().sceneName = "Game";
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Shown("DialogPanel") && Dark());
		Engine.Click("Cancel");
		Assert.False(Shown("DialogPanel") || Dark());
		Engine.Click("OnClick");
		Engine.Click("Confirm");
		// Engine.quit is not reset by Run, so once Confirm sets it, it stays set for later tests.
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SavedGameIsRestoredAtNextStart()
	{
		string dir = Run();
		Engine.Play(2);
		// No popup has to be open: Click finds StartVideoAd on whichever active component declares
		// it.
		Engine.Click("StartVideoAd");
		Run(dir);
		Assert.Equal(1, GeneralCanvas.instance.gameDataObject.numberOfHints);
		Assert.Equal(0, GeneralCanvas.instance.gameDataObject.messagesCount);
	}
}
