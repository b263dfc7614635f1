using UnityEngine.Advertisements;
using UnityEngine;

/// <summary>
/// Lazily created singleton. An interstitial is shown only when ads are on and the timer has run
/// InterstitialDelay seconds since the last one.
/// </summary>
public class AdsManager
{
	private const float InterstitialDelay = 60f;

	private static AdsManager _instance;

	private float _timerStart;

	/// <summary>
	/// When the timer was paused, or null while it runs.
	/// </summary>
	private float? _pausedAt;

	public static AdsManager Instance
	{
		get
		{
			return _instance ?? (_instance = new AdsManager());
		}
	}

	private AdsManager()
	{
		_timerStart = Time.time;
	}

	public void MenuInterstitial()
	{
		ShowInterstitial();
	}

	public void GameOverInterstitial()
	{
		ShowInterstitial();
	}

	/// <summary>
	/// Stops the timer while the game-over screen is open.
	/// </summary>
	public void PauseTimer()
	{
		if (_pausedAt == null)
		{
			_pausedAt = Time.time;
		}
	}

	public void ResumeTimer()
	{
		if (_pausedAt != null)
		{
			_timerStart += Time.time - _pausedAt.Value;
			_pausedAt = null;
		}
	}

	private void ShowInterstitial()
	{
		float now = _pausedAt ?? Time.time;

		if (BuildManager.Instance.AdsEnabled && now - _timerStart >= InterstitialDelay)
		{
			Advertisement.Show();
			_timerStart = now;
		}
	}
}
