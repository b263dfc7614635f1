using UnityEngine;

/// <summary>
/// Runs the level of the Game and Training scenes: the best score at scene start, the start of a
/// level and the end of a run.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance { get; private set; }

	public void Awake()
	{
		Instance = this;

		// Loaded here so the HUD shows it in its Start.
		GameManager.Instance.InitBestScore();
	}

	public void Start()
	{
		InGameGUIHandler.Instance.StartCountdown();
	}

	/// <summary>
	/// Resets the run's counts and starts at the chosen difficulty.
	/// </summary>
	public void StartLevel()
	{
		GameManager.Instance.Reset();
		WorldPop.Instance.CurrentLevelDifficulty = WorldPop.Instance.StartDifficulty;
		InGameGUIHandler.Instance.UpdateScoreHUD();
		GameManager.Instance.UnPause();
	}

	/// <summary>
	/// Ends the run when the player collides. The best score is saved only when beaten.
	/// </summary>
	public void KillPlayer()
	{
		GameManager gm = GameManager.Instance;
		gm.Pause();

		AchievementManager.Instance.UpdateData(gm.Points, gm.Jumps, gm.Breaks, 1);

		if (gm.Points > gm.BestScore)
		{
			gm.SetBestScore(gm.Points);
		}

		InGameGUIHandler.Instance.RunFinished();
	}
}
