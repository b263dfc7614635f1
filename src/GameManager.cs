using UnityEngine;

/// <summary>
/// Lazily created singleton. The first access starts crash reporting, activates Play Games, begins
/// sign-in and applies the saved mute setting.
/// </summary>
public class GameManager
{
	public enum GameType { TRAINING, GAME }

	private static GameManager _instance;

	/// <summary>
	/// Set the game mode. Could be training or game.
	/// </summary>
	public GameType GameMode;

	/// <summary>
	/// Gets the points.
	/// </summary>
	public int Points { get; private set; }

	/// <summary>
	/// Gets the number of jumps.
	/// </summary>
	public int Jumps { get; private set; }

	/// <summary>
	/// Gets the number of breaks.
	/// </summary>
	public int Breaks { get; private set; }

	/// <summary>
	/// Gets the best score.
	/// </summary>
	public int BestScore { get; private set; }

	/// <summary>
	/// Gets the game state.
	/// </summary>
	public bool IsPaused { get; private set; }

	/// <summary>
	/// Gets or sets the splashscreen state.
	/// </summary>
	public bool SplashscreenShown { get; set; }

	/// <summary>
	/// Gets or sets the debug state.
	/// </summary>
	public bool DebugMode { get; set; }

	/// <summary>
	/// Gets the singleton instance of GameManager.
	/// </summary>
	public static GameManager Instance  
	{
		get
		{
			return _instance ?? (_instance = new GameManager());
		}
	}

	/// <summary>
	/// Singleton constructor.
	/// </summary>
	private GameManager()
	{
		Points = 0;
		Jumps = 0;
		Breaks = 0;
		BestScore = 0;
		IsPaused = true;
		DebugMode = false;

        // Defaults to GAME, so stats and achievements are tracked unless the mode is switched to
        // TRAINING.
        GameMode = GameType.GAME;

        UnityEngine.CrashLog.CrashReporting.Init(Global.UnityProjectId, string.Empty, string.Empty);

		// Activating Play Games before Authenticate routes Social calls to it.
		GooglePlayGames.PlayGamesPlatform.Activate();
		SocialAuthenticate();

		// A missing key reads as 0, which leaves sound on.
		if (PlayerPrefs.GetInt("AudioIsMuted") == 1)
		{
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}
	}

	public void SocialAuthenticate()
	{
		Social.localUser.Authenticate(success => {
			Utils.LogOnlyInDebug("Connected : " + success.ToString());
			// Crowns are restored from the platform only after a successful sign-in while the flag
			// is unset. AchievementManager sets the flag once a load succeeds.
			if (success && PlayerPrefs.GetInt("FirstAchievementCheckDone", 0) == 0)
			{
				AchievementManager.Instance.CheckAchievements();
			}
		});
	}

	/// <summary>
	/// Reset points, jumps and breaks.
	/// </summary>
	public void Reset()
	{
		Points = 0;
		Jumps = 0;
		Breaks = 0;
	}

	/// <summary>
	/// Sets the points to the given value.
	/// </summary>
	/// <param name="points">Point.</param>
	public void ResetPoints(int points)
	{
		Points = points;
	}

	/// <summary>
	/// Adds the points to the current point value.
	/// </summary>
	/// <param name="pointsToAdd">Points to add.</param>
	public void AddPoints(int pointsToAdd)
	{
		Points += pointsToAdd;
	}

	/// <summary>
	/// Sets the jumps to the given value.
	/// </summary>
	/// <param name="jumps">Jumps.</param>
	public void ResetJumps(int jumps)
	{
		Jumps = jumps;
	}

	/// <summary>
	/// Adds the jumps to the current jump value.
	/// </summary>
	/// <param name="jumpsToAdd">Jumps to add.</param>
	public void AddJumps(int jumpsToAdd)
	{
		Jumps += jumpsToAdd;
	}

	/// <summary>
	/// Sets the breaks to the given value.
	/// </summary>
	/// <param name="breaks">Breaks.</param>
	public void ResetBreaks(int breaks)
	{
		Breaks = breaks;
	}

	/// <summary>
	/// Adds the breaks to the current break value.
	/// </summary>
	/// <param name="breaksToAdd">Breaks to add.</param>
	public void AddBreaks(int breaksToAdd)
	{
		Breaks += breaksToAdd;
	}

	/// <summary>
	/// Loads the best score from the device.
	/// </summary>
	public void InitBestScore()
	{
		// Training keeps one best score per start difficulty, under "PersonalBest" suffixed with
		// WorldPop.Instance.StartDifficulty. The real game uses the single key "PersonalBest".
		// SetBestScore must use the same keys.
		if (GameMode == GameType.TRAINING)
		{
			BestScore = PlayerPrefs.GetInt("PersonalBest" + WorldPop.Instance.StartDifficulty, 0);
		}
		else
		{
			BestScore = PlayerPrefs.GetInt("PersonalBest", 0);
		}
	}

	/// <summary>
	/// Sets the best score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void SetBestScore(int score)
	{
		// Overwrites without comparing, so callers decide whether the score is better.
		BestScore = score;
		if (GameMode == GameType.TRAINING)
		{
			PlayerPrefs.SetInt("PersonalBest" + WorldPop.Instance.StartDifficulty, BestScore);
		}
		else
		{
			PlayerPrefs.SetInt("PersonalBest", BestScore);
		}
	}
	
	/// <summary>
	/// Set the game state to paused.
	/// </summary>
	public void Pause()
	{
		IsPaused = true;
	}
	
	/// <summary>
	/// Set the game state to started.
	/// </summary>
	public void UnPause()
	{
		IsPaused = false;
	}
}
