/*
 * Drives the title screen. Start restores saved state from PlayerPrefs (mute flag, best score,
 * quality), sets up the training button for the current build, and either plays the splash
 * sequence or hides the black overlay. Menu buttons share _buttonsLocked so further taps are
 * ignored while an action is under way: some actions release it after one second through Invoke,
 * Training releases it when its dialog is dismissed, and starting a game keeps it held. StartGame
 * only sets the game mode and shows the overlay, and the scene switch happens in LoadGameScene
 * once OverlayShowCompleted fires. The three event subscriptions made in Start are removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TitleMenuHandler : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at whichever title handler awoke most recently.
	/// </summary>
	public static TitleMenuHandler Instance { get; private set; }

	public Animator blackOverlayAnimator;
	public Animator zalvetiaLogoAnimator;
	public Animator dimLogoAnimator;
	public GameObject titleScreenObject;
	public GameObject splashObject;
	public GameObject fireflyObject;

	public GameObject creditsObject;

	public GameObject trainingObject;

	public GameObject bestScoreObject;
	public Text bestScoreShadow;
	public Text bestScoreText;

	public Sprite enabledTrainingSprite;
	public Sprite enabledPressedTrainingSprite;
	public Sprite disabledTrainingSprite;
	public Sprite disabledPressedTrainingSprite;

	public GameObject settingsPanelObject;
	public GameObject settingsCheckImageObject;
	public Button muteButton;
	public Sprite muteSprite;
	public Sprite unmuteSprite;

	public GameObject adsButtonObject;
	public GameObject restoreButtonObject;

	GameManager _gm;
	/// <summary>
	/// Mirrors the stored HighSettings value (1 means high); Start overwrites this default before
	/// it is read.
	/// </summary>
	bool _highSettings = true;
	Animator _splashAnimator;
	Image _muteImageComponent;

	Button _trainingButton;
	Image _trainingImage;

	/// <summary>
	/// Shared gate for StartGame, HighScores, Achievements, Training and NoAds; Credits uses
	/// CreditsHandler's own lock instead.
	/// </summary>
	bool _buttonsLocked = false;
	bool _settingsShown = false;

	LanguageManager _languageManager;

	public void Awake()
	{
		Instance = this;

		_gm = GameManager.Instance;
		_languageManager = LanguageManager.Instance;
	}

	public void Start ()
	{
		_muteImageComponent = muteButton.GetComponent<Image> ();

		// These events are reached through their types rather than an instance, so the handlers
		// would stay attached after this object is destroyed unless OnDestroy removes them.
		GUIAnimationEvents.OverlayShowCompleted += LoadGameScene;
		DialogFactory.OnTrainingDialogDismiss += UnlockButtons;
		BuildManager.BuildVersionChanged += TrainingStateChanged;

		// A stored AudioIsMuted of 1 shows unmuteSprite, the same sprite ToggleSound sets when
		// muting; a missing key reads as 0 and keeps the default sprite.
		if(muteButton != null)
			if (PlayerPrefs.GetInt ("AudioIsMuted") == 1)
			{
				_muteImageComponent.overrideSprite = unmuteSprite;
			}

		// The restore button is removed whenever it is assigned, whatever the build.
		if (restoreButtonObject != null)
			Destroy (restoreButtonObject);

		if (trainingObject != null)
		{
			_trainingButton = trainingObject.GetComponent<Button> ();
			_trainingImage = trainingObject.GetComponent<Image> ();

			// When training is enabled the button keeps the sprites it was authored with and only
			// the ads button is removed; later changes go through TrainingStateChanged.
			if (!BuildManager.Instance.TrainingEnabled)
			{
				_trainingImage.sprite = disabledTrainingSprite;

				// A new SpriteState sets only the pressed sprite; its other sprite fields stay
				// null.
				var spriteState = new SpriteState ();
				spriteState.pressedSprite = disabledPressedTrainingSprite;

				_trainingButton.spriteState = spriteState;
			}
			else
			{
				if (adsButtonObject != null)
					Destroy (adsButtonObject);
			}
		}

		// BEST SCORE
		int bestScore = PlayerPrefs.GetInt ("PersonalBest", 0);

		// A best score of 0, which is also the default when none is saved, hides the panel; a
		// saved 42 sets both the shadow and the main text to "42".
		if (bestScore == 0)
		{
			bestScoreObject.SetActive (false);
		}
		else
		{
			bestScoreShadow.text = "" + bestScore;
			bestScoreText.text = "" + bestScore;
		}

		// SETTINGS
		_highSettings = Convert.ToBoolean(PlayerPrefs.GetInt ("HighSettings", 1));
		// HighSettings defaults to 1 when unset, so quality starts high; Convert.ToBoolean maps 0
		// to false and any other value to true.
		settingsCheckImageObject.SetActive (_highSettings);
		settingsPanelObject.SetActive (false);

		// SPLASHSCREENS
		if (splashObject != null && !_gm.SplashscreenShown)
		{
			// The splash plays only if splashObject is assigned and GameManager has not marked it
			// shown. The title and fireflies stay hidden until LaunchSplashscreens turns them back
			// on.
			_splashAnimator = splashObject.GetComponent<Animator> ();
			splashObject.SetActive (true);

			titleScreenObject.SetActive (false);
			fireflyObject.SetActive (false);
			StartCoroutine (LaunchSplashscreens ());
		}
		else
		{
			// With no splash, the overlay is only hidden to reveal the title screen.
			blackOverlayAnimator.SetTrigger ("Hide");
		}
	}

	public void OnDestroy()
	{
		GUIAnimationEvents.OverlayShowCompleted -= LoadGameScene;
		DialogFactory.OnTrainingDialogDismiss -= UnlockButtons;
		BuildManager.BuildVersionChanged -= TrainingStateChanged;
	}

	// Effects-related methods

	public void PlayBipSound()
	{
		SoundManager.Instance.PlayEffectRandomPitch("Bip Sound");
	}

	// Menu-related methods

	public void StartGame()
	{
		// Nothing in this class clears the lock once a game starts, so repeated taps cannot start
		// a second launch.
		if (_buttonsLocked)
			return;

		_buttonsLocked = true;

		// start the game
		GameManager.Instance.GameMode = GameManager.GameType.GAME;
		// The game mode is set before the overlay starts, so it is already in place when
		// LoadGameScene runs.
		StartCoroutine (LaunchAnimBeforeGame ());

		Analytics.CustomEvent ("Start Game", new Dictionary<string, object>
			{
				{ "val", 1 },
			});
	}

	/// <summary>
	/// Runs when OverlayShowCompleted fires and loads GameLoader asynchronously.
	/// </summary>
	public void LoadGameScene()
	{
		SceneManager.LoadSceneAsync ("GameLoader");
	}

	/// <summary>
	/// Handler for BuildVersionChanged. Unlike Start, it also restores the enabled sprites. It uses
	/// _trainingImage and _trainingButton, which Start assigns only when trainingObject is set.
	/// </summary>
	void TrainingStateChanged()
	{
		if (!BuildManager.Instance.TrainingEnabled)
		{
			_trainingImage.sprite = disabledTrainingSprite;

			var spriteState = new SpriteState ();
			spriteState.pressedSprite = disabledPressedTrainingSprite;

			_trainingButton.spriteState = spriteState;
		}
		else
		{
			_trainingImage.sprite = enabledTrainingSprite;

			var spriteState = new SpriteState ();
			spriteState.pressedSprite = enabledPressedTrainingSprite;

			_trainingButton.spriteState = spriteState;

			if (adsButtonObject != null)
				Destroy (adsButtonObject);
		}
	}

	void UnlockButtons()
	{
		_buttonsLocked = false;
	}

	/// <summary>
	/// Waits one frame, then shows the overlay if an animator is assigned.
	/// </summary>
	IEnumerator LaunchAnimBeforeGame ()
	{
		yield return null;

		if (blackOverlayAnimator != null)
			blackOverlayAnimator.SetTrigger ("Show");
	}

	/// <summary>
	/// Timeline: company logo shown for 2.5 s, then 0.8 s until the second logo, which shows for
	/// 1.5 s. The splash is hidden 0.8 s later and deactivated after another 0.8 s, for 6.4 s in
	/// all. The shown flag is set only at the end, so the sequence plays again if this object is
	/// destroyed partway through.
	/// </summary>
	IEnumerator LaunchSplashscreens()
	{
		zalvetiaLogoAnimator.SetTrigger ("Show");
		yield return new WaitForSeconds (2.5f);
		zalvetiaLogoAnimator.SetTrigger ("Hide");

		yield return new WaitForSeconds (0.8f);
		dimLogoAnimator.SetTrigger ("Show");

		yield return new WaitForSeconds (1.5f);
		dimLogoAnimator.SetTrigger ("Hide");

		// The title and fireflies are turned on while the splash is still active, 1.6 s before it
		// is deactivated.
		titleScreenObject.SetActive (true);
		fireflyObject.SetActive (true);

		yield return new WaitForSeconds (0.8f);
		_splashAnimator.SetTrigger ("Hide");

		yield return new WaitForSeconds (0.8f);
		splashObject.SetActive (false);

		_gm.SplashscreenShown = true;
	}

	public void HighScores()
	{
		// The interstitial request comes before the lock check, so it runs on every tap, even
		// while locked.
		AdsManager.Instance.MenuInterstitial ();

		if (_buttonsLocked)
			return;

		_buttonsLocked = true;
		// Invoke looks the method up by name, so renaming UnlockButtons would stop this unlock
		// without a compile error.
		Invoke ("UnlockButtons", 1);

		// Without a signed-in local user, the connectivity dialog is shown instead of the
		// leaderboard.
		bool isAuthenticated = (Social.localUser != null && Social.localUser.authenticated);

		if (isAuthenticated)
		{
			Analytics.CustomEvent ("Leaderboard", new Dictionary<string, object>
				{
					{ "val", 1 },
				});

			// The leaderboard opens through PlayGamesPlatform with Global.LeaderboardId, while
			// Achievements uses the generic Social API.
			PlayGamesPlatform.Instance.ShowLeaderboardUI (Global.LeaderboardId);
		}
		else
			DialogFactory.SocialConnectivity ();
	}

	public void Achievements()
	{
		AdsManager.Instance.MenuInterstitial ();

		if (_buttonsLocked)
			return;

		_buttonsLocked = true;
		Invoke ("UnlockButtons", 1);

		bool isAuthenticated = (Social.localUser != null && Social.localUser.authenticated);

		if (isAuthenticated)
		{
			Analytics.CustomEvent ("Achievements", new Dictionary<string, object>
				{
					{ "val", 1 },
				});

			Social.ShowAchievementsUI ();
		}
		else
		{
			DialogFactory.SocialConnectivity ();
		}
	}

	/// <summary>
	/// No timed unlock here. When enabled, the lock stays held while the game launches; otherwise
	/// the premium dialog opens and UnlockButtons runs on OnTrainingDialogDismiss.
	/// </summary>
	public void Training()
	{
		if (_buttonsLocked)
			return;

		_buttonsLocked = true;

		if (BuildManager.Instance.TrainingEnabled)
		{
			// start the training game
			Analytics.CustomEvent ("Training", new Dictionary<string, object>
				{
					{ "val", 1 },
				});

			GameManager.Instance.GameMode = GameManager.GameType.TRAINING;
			StartCoroutine (LaunchAnimBeforeGame ());
		}
		else
		{
			DialogFactory.TrainingPremium();
		}
	}

	public void NoAds()
	{
		if (_buttonsLocked)
			return;

		_buttonsLocked = true;
		Invoke ("UnlockButtons", 1);

		// Only the FREE build shows the premium dialog. Other builds just lock for 1 second.
		if (BuildManager.Instance.BuildVersion == BuildManager.BuildType.FREE)
		{
			Analytics.CustomEvent ("No Ads", new Dictionary<string, object>
				{
					{ "val", 1 },
				});

			DialogFactory.SupportPremium();
		}
	}

	public void Credits()
	{
		AdsManager.Instance.MenuInterstitial ();

		// Credits ignores _buttonsLocked and uses CreditsHandler's own lock.
		if (CreditsHandler.Instance.CreditsLocked)
			return;

		Analytics.CustomEvent ("Credits", new Dictionary<string, object>
			{
				{ "val", 1 },
			});

		// The credits object is activated before Open is called on the handler.
		creditsObject.SetActive (true);
		CreditsHandler.Instance.Open ();
	}

	/// <summary>
	/// Start hides the panel, so the first call shows it and each later call flips it.
	/// </summary>
	public void ToggleSettings()
	{
		if (_settingsShown)
			_settingsShown = false;
		else
			_settingsShown = true;
		settingsPanelObject.SetActive(_settingsShown);
	}

	/// <summary>
	/// Writes PlayerPrefs and the cached flag together, so the check image and the next Start
	/// agree.
	/// </summary>
	public void ToggleQuality()
	{
		if (_highSettings)
		{
			PlayerPrefs.SetInt ("HighSettings", 0);
			_highSettings = false;
		}
		else
		{
			PlayerPrefs.SetInt ("HighSettings", 1);
			_highSettings = true;
		}

		Analytics.CustomEvent ("Toggle Quality", new Dictionary<string, object>
			{
				{ "high", _highSettings }
			});

		settingsCheckImageObject.SetActive (_highSettings);
	}

	public void ToggleSound()
	{
		AdsManager.Instance.MenuInterstitial ();

		if (muteButton != null)
		{
			// The stored flag, not the sprite, decides the direction: 0 means currently unmuted,
			// so this call mutes.
			if (PlayerPrefs.GetInt ("AudioIsMuted") == 0)
			{
				PlayerPrefs.SetInt ("AudioIsMuted", 1);

				AudioListener.pause = true;
				AudioListener.volume = 0;
				_muteImageComponent.overrideSprite = unmuteSprite;
			}
			else
			{
				PlayerPrefs.SetInt ("AudioIsMuted", 0);

				AudioListener.pause = false;
				AudioListener.volume = 1;
				// The bip plays after the listener is unpaused and its volume restored, so it is
				// audible as confirmation.
				SoundManager.Instance.PlayEffectRandomPitch ("Bip Sound");
				_muteImageComponent.overrideSprite = muteSprite;
			}

			// The "muted" value is true when the stored flag is 1 after the toggle.
			Analytics.CustomEvent ("Toggle Sound", new Dictionary<string, object>
				{
					{ "muted", PlayerPrefs.GetInt ("AudioIsMuted") == 1 }
				});
		}
	}

	public void RestorePushed()
	{
		PurchasesManager.Instance.RestorePurchases ();
	}
}
