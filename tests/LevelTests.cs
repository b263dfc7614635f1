/*
 * Drives the game and training scenes through the shared GameTest helpers: it sets PlayerPrefs,
 * starts a mode, advances simulated time with Run, then checks HUD text, logged messages, saved
 * preferences and the active scene. Score keys follow the mode. Game mode uses PersonalBest, while
 * training appends the level's difficulty, so entering training reads PersonalBest0 and moving to
 * level 3 uses PersonalBest2. Game-over and training screens accept Retry and Home only after the
 * player has died, and Home returns to Title within a second.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void GameStartsWithTheBestScoreAndACountdownBeforeTheLevel()
	{
		PlayerPrefs.SetInt("PersonalBest", 7);
		Play(GameManager.GameType.GAME, "Game", 0.5f);
		InGameGUIHandler hud = InGameGUIHandler.Instance;
		Assert.Equal("7", hud.BestText.text);
		Assert.True(Logged("Black Overlay Hide"));
		Assert.True(hud.Countdown.activeSelf);
		Assert.Equal("3", hud.Countdown.GetComponent<UnityEngine.UI.Text>().text);
		// A scale strictly between 0.01 and 0.99 half a second in shows the countdown digit is
		// mid-animation, not at rest.
		Assert.InRange(hud.Countdown.transform.localScale.x, 0.01f, 0.99f);
		Assert.True(GameManager.Instance.IsPaused);

		// Three more seconds let the countdown finish, after which the digit must be hidden and
		// the game unpaused.
		Run(3f);
		Assert.False(hud.Countdown.activeSelf);
		Assert.False(GameManager.Instance.IsPaused);
	}

	[Fact]
	public void TrainingStartsWithItsLevelsBestScoreAndOpensTheTrainingHud()
	{
		// Training reads the key suffixed with 0, the first level's difficulty, rather than the
		// plain PersonalBest key.
		PlayerPrefs.SetInt("PersonalBest0", 4);
		Play(GameManager.GameType.TRAINING, "Training");
		Assert.Equal("4", InGameGUIHandler.Instance.BestText.text);
		Assert.True(Logged("Training Screen Show Half"));
	}

	[Fact]
	public void HudShowsTheScoreAndTogglesSound()
	{
		Play(GameManager.GameType.GAME, "Game", 4f);
		GameManager.Instance.AddPoints(2);
		InGameGUIHandler.Instance.UpdateScoreHUD();
		Assert.Equal("2", InGameGUIHandler.Instance.ScoreText.text);

		InGameGUIHandler.Instance.ToggleSound();
		// Muting pauses the global AudioListener and swaps the button's override sprite to the one
		// named Sound Off.
		Assert.True(AudioListener.pause && Logged("Toggle Sound muted=True"));
		Assert.Equal("Sound Off", InGameGUIHandler.Instance.MuteButton.GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
	}

	[Fact]
	public void KillPlayerEndsTheRunAndKeepsOnlyABetterBestScore()
	{
		Play(GameManager.GameType.GAME, "Game", 4f);
		GameManager.Instance.AddPoints(12);
		LevelManager.Instance.KillPlayer();
		Assert.True(GameManager.Instance.IsPaused);
		// A first run of 12 beats the empty best, so it is saved, posted, reported as an
		// achievement and written to playerData.dat.
		Assert.Equal(12, PlayerPrefs.GetInt("PersonalBest"));
		Assert.Equal("12\npoints", GameOverHandler.Instance.scoreText.text);
		Assert.True(Logged("score 12 posted to YOUR_LEADERBOARD_ID"));
		Assert.True(Reported(AchievementManager.BABYDRAGON));
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/playerData.dat"));

		GameOverHandler.Instance.Retry();
		GameManager.Instance.AddPoints(1);
		// A second run of 1 leaves the saved best at 12, and the label switches to the singular
		// point.
		LevelManager.Instance.KillPlayer();
		Assert.Equal(12, PlayerPrefs.GetInt("PersonalBest"));
		Assert.Equal("1\npoint", GameOverHandler.Instance.scoreText.text);
	}

	[Fact]
	public void GameOverRetriesOnlyWhileOpenAndGoesHome()
	{
		Play(GameManager.GameType.GAME, "Game", 4f);
		GameOverHandler gameOver = GameOverHandler.Instance;
		// Retry before the player dies is ignored: nothing is logged and the ads button stays
		// hidden.
		gameOver.Retry();
		Assert.False(Logged("Retry"));
		Assert.False(gameOver.adsButtonObject.activeSelf);

		LevelManager.Instance.KillPlayer();
		Assert.True(gameOver.adsButtonObject.activeSelf);
		gameOver.Retry();
		Assert.True(Logged("Retry") && !GameManager.Instance.IsPaused);
		Assert.False(gameOver.adsButtonObject.activeSelf);

		gameOver.Home();
		Run(1f);
		Assert.Equal("Title", EngineHost.ActiveScene);
	}

	[Fact]
	public void GameOverSharesOnFacebookAndOffersPremium()
	{
		Play(GameManager.GameType.GAME, "Game", 4f);
		GameManager.Instance.AddPoints(3);
		LevelManager.Instance.KillPlayer();
		GameOverHandler.Instance.Share();
		Assert.True(Logged("Facebook: feed post \"I passed 3 obstacles"));
		Assert.True(Logged("Share Facebook"));

		Run(1.1f);
		GameOverHandler.Instance.NoAds();
		Assert.StartsWith("Support us", Dialog);
	}

	[Fact]
	public void GameOverWithAdsOffHasNoAdsButton()
	{
		BuyPremium();
		Play(GameManager.GameType.GAME, "Game", 4f);
		// The check uses == because Unity's overloaded equality treats a destroyed object as null
		// even while the C# reference remains.
		Assert.True(GameOverHandler.Instance.adsButtonObject == null);
		LevelManager.Instance.KillPlayer();
		GameOverHandler.Instance.NoAds();
		Assert.Null(Dialog);
	}

	[Fact]
	public void TrainingHudPicksALevelAndRetriesItWithItsOwnBestScore()
	{
		PlayerPrefs.SetInt("PersonalBest2", 9);
		Play(GameManager.GameType.TRAINING, "Training");
		TrainingHandler training = TrainingHandler.Instance;
		// PrevLevel at level 1 stays there, and three NextLevel calls stop at level 3, where the
		// next arrow dims to alpha 0.5.
		training.PrevLevel();
		Assert.Equal("Level 1", training.levelText.text);
		training.NextLevel();
		training.NextLevel();
		training.NextLevel();
		Assert.Equal("Level 3", training.levelText.text);
		Assert.Equal(0.5f, training.nextImage.color.a);
		Assert.Equal(1f, training.prevImage.color.a);

		training.Retry();
		// The shown level is one above the difficulty, so Level 3 runs difficulty 2 and reads its
		// best, 9, from PersonalBest2.
		Assert.Equal(2, WorldPop.Instance.CurrentLevelDifficulty);
		Assert.Equal("9", InGameGUIHandler.Instance.BestText.text);
		GameManager.Instance.AddPoints(11);
		LevelManager.Instance.KillPlayer();
		// Scoring 11 beats 9, so only the training key changes while the game-mode PersonalBest
		// stays 0.
		Assert.Equal(11, PlayerPrefs.GetInt("PersonalBest2"));
		Assert.Equal(0, PlayerPrefs.GetInt("PersonalBest"));
		Assert.Equal("11\npoints", training.scoreText.text);

		training.Home();
		Run(1f);
		Assert.Equal("Title", EngineHost.ActiveScene);
	}

	[Fact]
	public void CameraFollowsAheadOfThePlayerAtAFixedHeightAndShakes()
	{
		Play(GameManager.GameType.GAME, "Game");
		GameObject camera = GameObject.Find("Main Camera");
		GameObject.Find("Player").transform.position = new Vector3(20f, 3f, 0f);
		Run(5f);
		// The camera leads the player by 5 × width / height / 2; on a 16:9 screen that is about
		// 4.44, so x settles between roughly 23.44 and 24.44.
		float ahead = 20f + 5f * Screen.width / Screen.height / 2f;
		Assert.InRange(camera.transform.position.x, ahead - 1f, ahead);
		Assert.Equal(0f, camera.transform.position.y);

		camera.GetComponent<CameraController>().Shake(1f, 0.5f);
		Run(0.1f);
		// After Shake(1, 0.5), y must leave 0 but stay within ±0.5, and return to exactly 0 a
		// second later.
		Assert.InRange(camera.transform.position.y, -0.5f, 0.5f);
		Assert.NotEqual(0f, camera.transform.position.y);
		Run(1f);
		Assert.Equal(0f, camera.transform.position.y);
	}

	[Fact]
	public void FlashFadesThroughTheMaterialThenSwitchesOff()
	{
		Play(GameManager.GameType.GAME, "Game");
		FlashEffect flash = GameObject.Find("Main Camera").GetComponent<FlashEffect>();
		flash.Flash(1f, 0.8f, 0f);
		Run(0.5f);
		// The window brackets 0.4, half of the 0.8 passed in, half a second after the flash
		// starts.
		Assert.InRange(Graphics.LastBlitMaterial.GetFloat("_FlashIntensity"), 0.35f, 0.45f);

		Run(1f);
		// Once the flash ends the component disables itself, and an unchanged blit count shows no
		// further blits.
		Assert.False(flash.enabled);
		int blits = Graphics.BlitCount;
		Run(0.5f);
		Assert.Equal(blits, Graphics.BlitCount);

		// With 1 as the third argument, the intensity read at 0.1 s and 0.2 s must match, so the
		// level holds over that span.
		flash.Flash(1f, 0.5f, 1f);
		Run(0.1f);
		float level = Graphics.LastBlitMaterial.GetFloat("_FlashIntensity");
		Run(0.1f);
		Assert.Equal(level, Graphics.LastBlitMaterial.GetFloat("_FlashIntensity"));
	}

	[Fact]
	public void DebugOverlayShowsOnlyInDebugModeWithFpsAndDifficulty()
	{
		Play(GameManager.GameType.GAME, "Game");
		Assert.Null(GameObject.Find("Debug"));

		GameManager.Instance.DebugMode = true;
		Load("Game", 1.1f);
		// With DebugMode set and the scene reloaded, FPS must read 60 or 61 and difficulty start
		// at 0.
		Assert.Matches("^FPS : 6[01]$", GameObject.Find("FPS").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("Difficulty : 0", GameObject.Find("Difficulty").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void QualityDialogSavesLowQualityAndReloadsTheModesScene()
	{
		Play(GameManager.GameType.TRAINING, "Training");
		TrainingHandler before = TrainingHandler.Instance;
		DialogFactory.QualitySettings();
		DialogManager.Instance.Answer(true);
		Run(0.1f);
		// The default of 1 means a result of 0 proves the low setting was actually written.
		Assert.Equal(0, PlayerPrefs.GetInt("HighSettings", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("LowQualityDialogShown"));
		Assert.Equal("Training", EngineHost.ActiveScene);
		// A different TrainingHandler instance proves the Training scene was reloaded.
		Assert.NotSame(before, TrainingHandler.Instance);
	}

	[Fact]
	public void OnlineDialogShowsItsLocalizedNotice()
	{
		Load("Title");
		DialogFactory.OnlineConnectivity();
		Assert.Equal("No connection: An internet connection is needed for this.\nPlease check your connection. [ok]", Dialog);
	}
}
