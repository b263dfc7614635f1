/*
 * Exercises the title menu by loading the Title scene, pressing its buttons, answering dialogs and
 * advancing time with Run. It then checks active objects, sprite names, PlayerPrefs, logs and the
 * active scene. Free and premium builds are compared by calling BuyPremium before or after the
 * load. The last test shows the open menu reacts to a purchase made after loading.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void FirstOpenPlaysTheSplashAndALaterOpenOnlyHidesTheOverlay()
	{
		// These preferences must show on the title screen once the splash ends: best 12, quality
		// check off, mute sprite set.
		PlayerPrefs.SetInt("PersonalBest", 12);
		PlayerPrefs.SetInt("HighSettings", 0);
		PlayerPrefs.SetInt("AudioIsMuted", 1);
		Load("Title");
		TitleMenuHandler menu = TitleMenuHandler.Instance;
		Assert.True(menu.splashObject.activeSelf);
		Assert.False(menu.titleScreenObject.activeSelf);

		// Six seconds cover the splash; afterward the title and firefly show and the splash is
		// recorded as shown.
		Run(6f);
		Assert.False(menu.splashObject.activeSelf);
		Assert.True(menu.titleScreenObject.activeSelf && menu.fireflyObject.activeSelf);
		Assert.True(GameManager.Instance.SplashscreenShown);
		Assert.Equal("12", menu.bestScoreText.text);
		Assert.False(menu.settingsCheckImageObject.activeSelf);
		Assert.Equal("Sound Off", menu.muteButton.GetComponent<Image>().overrideSprite.name);
		// Comparing with == follows Unity's rule that destroyed objects equal null.
		Assert.True(menu.restoreButtonObject == null);
		Assert.Equal("Training Locked", menu.trainingObject.GetComponent<Image>().sprite.name);
		Assert.True(menu.adsButtonObject != null);

		// Clearing the log makes the overlay message checked next come only from the second load,
		// which skips the splash.
		UnityEngine.Debug.Logged.Clear();
		Load("Title");
		Assert.False(TitleMenuHandler.Instance.splashObject.activeSelf);
		Assert.True(Logged("Black Overlay Hide"));
	}

	[Fact]
	public void PremiumOpenHasTrainingAndNoAdsButtonAndHidesAnEmptyBestScore()
	{
		BuyPremium();
		Load("Title");
		TitleMenuHandler menu = TitleMenuHandler.Instance;
		Assert.Equal("Training", menu.trainingObject.GetComponent<Image>().sprite.name);
		Assert.True(menu.adsButtonObject == null);
		// With premium bought and no stored best, the best score object stays hidden.
		Assert.False(menu.bestScoreObject.activeSelf);
	}

	[Fact]
	public void StartGameLoadsTheGameThroughTheLoader()
	{
		Load("Title", 7f);
		TitleMenuHandler.Instance.StartGame();
		// At 0.2 s the overlay is shown but Title is still active; Game becomes active only after
		// another second.
		Run(0.2f);
		Assert.True(Logged("Black Overlay Show"));
		Assert.Equal("Title", EngineHost.ActiveScene);
		Run(1f);
		Assert.Equal("Game", EngineHost.ActiveScene);
		Assert.Equal(GameManager.GameType.GAME, GameManager.Instance.GameMode);
	}

	[Fact]
	public void TrainingAsksForPremiumInTheFreeBuildAndOpensInThePremiumBuild()
	{
		Load("Title", 7f);
		TitleMenuHandler.Instance.Training();
		Assert.StartsWith("Premium version", Dialog);
		DialogManager.Instance.Answer(true);
		// The store declines payment, so the build stays FREE; after BuyPremium the same button
		// loads Training.
		Assert.StartsWith("Purchase failed: Payment declined", Dialog);
		Assert.Equal(BuildManager.BuildType.FREE, BuildManager.Instance.BuildVersion);

		BuyPremium();
		TitleMenuHandler.Instance.Training();
		Run(1f);
		Assert.Equal("Training", EngineHost.ActiveScene);
		Assert.Equal(GameManager.GameType.TRAINING, GameManager.Instance.GameMode);
	}

	[Fact]
	public void HighScoresAndAchievementsOpenThePlatformOnlyWhenSignedIn()
	{
		Load("Title", 0.1f);
		TitleMenuHandler.Instance.HighScores();
		Assert.StartsWith("Sign in: To see the high scores", Dialog);
		DialogManager.Instance.Answer(true);
		Run(1.1f);
		// Answering yes signs in, and the log must then hold exactly two Connected : True entries.
		Assert.Equal(2, UnityEngine.Debug.Logged.FindAll(entry => entry == "Connected : True").Count);

		TitleMenuHandler.Instance.HighScores();
		// Achievements pressed right after HighScores does not open, but the same call after 1.1 s
		// more does.
		TitleMenuHandler.Instance.Achievements();
		Assert.True(Logged("leaderboard UI opened for YOUR_LEADERBOARD_ID"));
		Assert.False(Logged("achievements UI opened"));
		Run(1.1f);
		TitleMenuHandler.Instance.Achievements();
		Assert.True(Logged("achievements UI opened"));
	}

	[Fact]
	public void NoAdsOffersPremiumInTheFreeBuild()
	{
		Load("Title", 7f);
		TitleMenuHandler.Instance.NoAds();
		Assert.StartsWith("Support us", Dialog);
		DialogManager.Instance.Answer(true);
		// Accepting the offer starts a store purchase of premium_version.
		Assert.True(Logged("Store: purchase of premium_version"));
	}

	[Fact]
	public void CreditsOpenLinksAndCloseAtTheEndOfTheFlyOut()
	{
		Load("Title", 7f);
		TitleMenuHandler.Instance.Credits();
		CreditsHandler credits = CreditsHandler.Instance;
		// Credits start locked; Close unlocks them at once but leaves the panel active until the
		// fly-out ends within a second.
		Assert.True(credits.CreditsLocked);
		credits.OpenZalvetiaWebsite();
		credits.OpenDimWebsite();
		credits.OpenSylelixWebsite();
		// Two of the three links report an achievement, and all three log their URL.
		Assert.True(Reported(AchievementManager.GLITCHRFAN) && Reported(AchievementManager.DIMFAN));
		Assert.True(Logged("Open URL: " + Global.ZalvetiaUrl) && Logged("Open URL: " + Global.DimUrl) && Logged("Open URL: " + Global.SylelixUrl));

		credits.Close();
		Assert.False(credits.CreditsLocked);
		Assert.True(credits.gameObject.activeSelf);
		Run(1f);
		Assert.False(credits.gameObject.activeSelf);
	}

	[Fact]
	public void SettingsToggleQualityAndSound()
	{
		Load("Title", 7f);
		TitleMenuHandler menu = TitleMenuHandler.Instance;
		menu.ToggleSettings();
		Assert.True(menu.settingsPanelObject.activeSelf);
		// One toggle from the default quality saves 0 and hides the check image.
		menu.ToggleQuality();
		Assert.Equal(0, PlayerPrefs.GetInt("HighSettings"));
		Assert.False(menu.settingsCheckImageObject.activeSelf);

		menu.ToggleSound();
		Assert.True(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("AudioIsMuted"));
		Assert.True(Logged("Toggle Sound muted=True"));
		// Unmuting clears the listener pause, restores the Sound On sprite and logs the bip sound.
		menu.ToggleSound();
		Assert.False(AudioListener.pause);
		Assert.Equal("Sound On", menu.muteButton.GetComponent<Image>().overrideSprite.name);
		Assert.True(Logged("Sound: Bip Sound") && Logged("Toggle Sound muted=False"));
	}

	[Fact]
	public void RestoreWithTheStoreUnreachableShowsTheError()
	{
		Load("Title", 7f);
		InAppBilling.Instance.IsReachable = false;
		TitleMenuHandler.Instance.RestorePushed();
		Assert.StartsWith("Store connection", Dialog);
	}

	[Fact]
	public void PremiumBoughtWhileTheMenuIsOpenSwitchesTrainingAndRemovesTheAdsButton()
	{
		Load("Title", 7f);
		BuyPremium();
		TitleMenuHandler menu = TitleMenuHandler.Instance;
		// Buying after load updates both the normal and pressed training sprites and removes the
		// ads button.
		Assert.Equal("Training", menu.trainingObject.GetComponent<Image>().sprite.name);
		Assert.Equal("Training Pressed", menu.trainingObject.GetComponent<Button>().spriteState.pressedSprite.name);
		Assert.True(menu.adsButtonObject == null);
	}
}
