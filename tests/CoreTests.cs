using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class CoreTests : GameTest
{
	/// <summary>
	/// Reading Instance creates the manager. The second of frames that follows lets sign-in
	/// complete before any report, as the first test asserts.
	/// </summary>
	private static GameManager SignedIn()
	{
		GameManager gm = GameManager.Instance;
		Run(1f);
		return gm;
	}

	/// <summary>
	/// Each iteration is one finished run with the same obstacle, jump and break counts; the fourth
	/// argument is always 1.
	/// </summary>
	private static void Runs(int count, int obstacles, int jumps, int breaks)
	{
		for (int i = 0; i < count; i++)
		{
			AchievementManager.Instance.UpdateData(obstacles, jumps, breaks, 1);
		}
	}

	/// <summary>
	/// Achievements set on the platform before GameManager exists act as a returning player's:
	/// bronze and gold complete, platinum half done. After sign-in, the best score is 65 and the
	/// crown is Gold. FirstAchievementCheckDone then stops a later sign-in from raising the score,
	/// even with a higher crown completed.
	/// </summary>
	[Fact]
	public void FirstStartAppliesMuteSignsInAndRestoresTheHighestCrownOnce()
	{
		// Stored before Instance is read, because AudioListener.pause is asserted directly after
		// creation.
		PlayerPrefs.SetInt("AudioIsMuted", 1);
		PlayGamesPlatform.Instance.ReportProgress(AchievementManager.BRONZECROWN, 100.0, success => { });
		PlayGamesPlatform.Instance.ReportProgress(AchievementManager.GOLDCROWN, 100.0, success => { });
		PlayGamesPlatform.Instance.ReportProgress(AchievementManager.PLATINUMCROWN, 50.0, success => { });
		GameManager gm = GameManager.Instance;
		Assert.True(AudioListener.pause);
		Assert.True(Logged("Crash reporting started for " + Global.UnityProjectId));
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.False(Social.localUser.authenticated);

		Run(1f);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(65, gm.BestScore);
		Assert.Equal(Player.CrownColor.Gold, AchievementManager.Instance.CrownType);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstAchievementCheckDone"));

		PlayGamesPlatform.Instance.ReportProgress(AchievementManager.PLATINUMMASTERCROWN, 100.0, success => { });
		gm.SocialAuthenticate();
		Run(1f);
		Assert.Equal(65, gm.BestScore);
	}

	/// <summary>
	/// Training bests are kept under PersonalBest plus StartDifficulty (here PersonalBest1) and
	/// game bests under PersonalBest. InitBestScore in training reads 8 back.
	/// </summary>
	[Fact]
	public void RunCountsResetAndBestScoresAreKeptPerModeAndTrainingLevel()
	{
		Play(GameManager.GameType.TRAINING, "Training");
		GameManager gm = GameManager.Instance;
		gm.AddPoints(3);
		gm.AddJumps(4);
		gm.AddBreaks(5);
		gm.Reset();
		Assert.Equal(0, gm.Points + gm.Jumps + gm.Breaks);

		WorldPop.Instance.StartDifficulty = 1;
		gm.SetBestScore(8);
		gm.GameMode = GameManager.GameType.GAME;
		gm.SetBestScore(20);
		Assert.Equal(8, PlayerPrefs.GetInt("PersonalBest1"));
		Assert.Equal(20, PlayerPrefs.GetInt("PersonalBest"));
		gm.GameMode = GameManager.GameType.TRAINING;
		gm.InitBestScore();
		Assert.Equal(8, gm.BestScore);
	}

	/// <summary>
	/// One run of 1000 obstacles, 1000 jumps and 10 breaks reports only the top tier of each
	/// lifetime count, not the lower ones. Nine more runs then report REBIRTH but not TRYHARDER.
	/// </summary>
	[Fact]
	public void LifetimeTiersReportOnlyTheHighestReached()
	{
		SignedIn();
		Runs(1, 1000, 1000, 10);
		Assert.True(Reported(AchievementManager.ELITEDRAGON) && Reported(AchievementManager.JUMPSTYLE) && Reported(AchievementManager.HOOLIGAN));
		Assert.False(Reported(AchievementManager.TEENDRAGON) || Reported(AchievementManager.BABYDRAGON) || Reported(AchievementManager.POGOSTICK));
		Runs(9, 40, 1, 0);
		Assert.True(Reported(AchievementManager.REBIRTH));
		Assert.False(Reported(AchievementManager.TRYHARDER));
	}

	/// <summary>
	/// One run of 65 obstacles and 30 breaks reports bronze through gold but not platinum, and sets
	/// CrownType to Gold.
	/// </summary>
	[Fact]
	public void CrownsAndSpecialsFollowTheRunsOwnCounts()
	{
		SignedIn();
		Runs(1, 65, 0, 30);
		Assert.True(Reported(AchievementManager.BRONZECROWN) && Reported(AchievementManager.SILVERCROWN) && Reported(AchievementManager.GOLDCROWN));
		Assert.False(Reported(AchievementManager.PLATINUMCROWN));
		Assert.Equal(Player.CrownColor.Gold, AchievementManager.Instance.CrownType);
		Assert.True(Reported(AchievementManager.ILOVEBASHING) && Reported(AchievementManager.HEADBANGER) && Reported(AchievementManager.KNUCKLEHEAD));
		Assert.False(Reported(AchievementManager.NATUREKILLER));
		Assert.True(Reported(AchievementManager.SUICIDE));
	}

	/// <summary>
	/// Nine runs under 10 obstacles followed by one of 10 break the streak. Only the tenth run in
	/// the next unbroken row reports NOOB.
	/// </summary>
	[Fact]
	public void NoobNeedsTenShortRunsInARow()
	{
		SignedIn();
		Runs(9, 9, 1, 0);
		Runs(1, 10, 1, 0);
		Runs(9, 0, 1, 0);
		Assert.False(Reported(AchievementManager.NOOB));
		Runs(1, 0, 1, 0);
		Assert.True(Reported(AchievementManager.NOOB));
	}

	/// <summary>
	/// A signed-in platform that refuses every report.
	/// </summary>
	private class RefusingPlatform : ISocialPlatform
	{
		/// <summary>
		/// Borrows the Play Games user, so the platform counts as signed in while every report
		/// fails through its callback.
		/// </summary>
		public ILocalUser localUser { get { return PlayGamesPlatform.Instance.localUser; } }

		public void LoadAchievements(Action<IAchievement[]> callback) { }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }

		public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }

		public void ShowAchievementsUI() { }
	}

	/// <summary>
	/// A refused report leaves CrownType at None. Once Activate restores the working platform, the
	/// same run reports bronze, so the refusal left the achievement open.
	/// </summary>
	[Fact]
	public void RefusedReportsLeaveTheAchievementToReportAgain()
	{
		SignedIn();
		Social.Active = new RefusingPlatform();
		Runs(1, 40, 0, 0);
		Assert.Equal(Player.CrownColor.None, AchievementManager.Instance.CrownType);
		PlayGamesPlatform.Activate();
		Runs(1, 40, 0, 0);
		Assert.True(Reported(AchievementManager.BRONZECROWN));
		Assert.Equal(Player.CrownColor.Bronze, AchievementManager.Instance.CrownType);
	}

	/// <summary>
	/// Training mode, and a null Social.Active, each stop reports. The null platform logs the
	/// not-connected message rather than throwing.
	/// </summary>
	[Fact]
	public void AchievementsAreReportedOnlyInGameAndWhenSignedIn()
	{
		GameManager.Instance.GameMode = GameManager.GameType.TRAINING;
		Run(1f);
		Runs(1, 200, 1, 0);
		GameManager.Instance.GameMode = GameManager.GameType.GAME;
		Social.Active = null;
		Runs(1, 200, 1, 0);
		Assert.False(Logged("Play Games: achievement"));
		Assert.True(Logged("Not connected to Social Game Services"));
		Assert.Equal(Player.CrownColor.None, AchievementManager.Instance.CrownType);
	}

	/// <summary>
	/// The MasterBronze crown survives Restart, so it is read back from playerData.dat. A file
	/// holding any other serialized type makes the next Instance throw.
	/// </summary>
	[Fact]
	public void ProgressFileKeepsTheCrownAndRefusesOtherTypes()
	{
		SignedIn();
		Runs(1, 100, 1, 0);
		AchievementManager.Instance.UpdateData(0, 1, 0, 1);
		Restart();
		Assert.Equal(Player.CrownColor.MasterBronze, AchievementManager.Instance.CrownType);

		Restart();
		using (FileStream file = File.Create(Application.persistentDataPath + "/playerData.dat"))
		{
			new BinaryFormatter().Serialize(file, new List<int> { 1 });
		}
		Assert.Throws<SerializationException>(() => AchievementManager.Instance);
	}

	/// <summary>
	/// Premium counts only when stored under Global.WSKey plus the device identifier, the key
	/// checked in the store test; a value under another key leaves FREE.
	/// </summary>
	[Fact]
	public void BuildIsFreeUntilThePremiumFlagIsStoredUnderTheDeviceKey()
	{
		Assert.Equal(BuildManager.BuildType.FREE, BuildManager.Instance.BuildVersion);
		Assert.True(BuildManager.Instance.AdsEnabled && !BuildManager.Instance.TrainingEnabled);

		SecurePlayerPrefs.SetString("Premium", "1", "another key");
		Restart();
		Assert.Equal(BuildManager.BuildType.FREE, BuildManager.Instance.BuildVersion);

		BuyPremium();
		Restart();
		Assert.Equal(BuildManager.BuildType.PREMIUM, BuildManager.Instance.BuildVersion);
		Assert.True(!BuildManager.Instance.AdsEnabled && BuildManager.Instance.TrainingEnabled);
	}

	/// <summary>
	/// Restart makes LanguageManager read the new culture. Italian has no text of its own here and
	/// gets the English text.
	/// </summary>
	[Fact]
	public void LanguageFollowsTheSystemWithEnglishForTheRest()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		Assert.Equal("Qualité", LanguageManager.Instance.GetText("dialog_quality_title"));
		Assert.Equal("Le jeu semble lent sur cet appareil.\nPasser en qualité basse ?", LanguageManager.Instance.GetText("dialog_quality_message"));
		Restart();
		CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
		Assert.Equal("Quality", LanguageManager.Instance.GetText("dialog_quality_title"));
		Assert.Equal("Not translated", LanguageManager.Instance.GetText("title_play"));
	}

	[Fact]
	public void LocalizedTextIsSetOnAwake()
	{
		Load("Title", 7f);
		TitleMenuHandler.Instance.ToggleSettings();
		Assert.Equal("Quality", GameObject.Find("Quality Label").GetComponent<UnityEngine.UI.Text>().text);
	}

	/// <summary>
	/// Matching is exact: a string naming no pattern, such as "bottom", gives None.
	/// </summary>
	[Fact]
	public void PatternNamesMatchExactly()
	{
		Assert.Equal(LevelDifficultyParameters.PatternType.StairsFallDashJump, LevelDifficultyParameters.GetPatternTypeForString("StairsFallDashJump"));
		Assert.Equal(LevelDifficultyParameters.PatternType.None, LevelDifficultyParameters.GetPatternTypeForString("bottom"));
	}

	/// <summary>
	/// Restoring with nothing owned opens no dialog. Buying unowned premium shows the decline
	/// dialog and leaves the build FREE.
	/// </summary>
	[Fact]
	public void StorePurchasesAndRestoresOnlyWhatIsOwned()
	{
		Load("Title");
		PurchasesManager.Instance.RestorePurchases();
		Assert.Null(Dialog);
		PurchasesManager.Instance.PurchaseItem("premium_version");
		Assert.Equal("Purchase failed: Payment declined: no payment method on this device [ok]", Dialog);
		Assert.Equal(BuildManager.BuildType.FREE, BuildManager.Instance.BuildVersion);

		InAppBilling.Instance.MarkOwned("premium_version");
		PurchasesManager.Instance.RestorePurchases();
		Assert.StartsWith("Restore purchases", Dialog);
		Assert.Equal(BuildManager.BuildType.PREMIUM, BuildManager.Instance.BuildVersion);
		Assert.Equal("1", SecurePlayerPrefs.GetString("Premium", "0", Global.WSKey + SystemInfo.deviceUniqueIdentifier));
	}

	/// <summary>
	/// The menu interstitial is held back at 59 seconds, while the game-over one shows at 61. With
	/// the timer paused, 61 seconds do not count. After resuming, buying premium still blocks it.
	/// </summary>
	[Fact]
	public void InterstitialsNeedAdsAndTheDelayAndWaitWhileGameOverIsOpen()
	{
		AdsManager ads = AdsManager.Instance;
		Run(59f);
		ads.MenuInterstitial();
		Assert.False(Logged("Ads: interstitial shown"));
		Run(2f);
		ads.GameOverInterstitial();
		Assert.True(Logged("Ads: interstitial shown"));

		UnityEngine.Debug.Logged.Clear();
		ads.PauseTimer();
		Run(61f);
		ads.MenuInterstitial();
		Assert.False(Logged("Ads: interstitial shown"));
		ads.ResumeTimer();
		Run(61f);
		BuyPremium();
		ads.MenuInterstitial();
		Assert.False(Logged("Ads: interstitial shown"));
	}
}
