/*
 * Drives the game-over panel: Open shows the score, plays the show animations, enables input and
 * Retry, and logs the result, and Close reverses this. The menu buttons share a one-second lock
 * that an Invoke of UnlockButtons releases, and each button calls AdsManager.MenuInterstitial
 * before checking that lock. Home plays the overlay animation, whose completion event loads the
 * Title scene through GoToTitle. Sharing goes through Facebook initialization and login before
 * posting to the feed. The optional ads button stays hidden until Open and is destroyed whenever
 * ads are disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameOverHandler : MonoBehaviour 
{
    public static GameOverHandler Instance { get; private set; }

	public Text scoreText;
    public Animator overlayAnimator;
    public Animator panelAnimator;
	public GameObject adsButtonObject;

	private CanvasGroup _canvasGroup;
	private Animator _gameOverAnimator;
	private bool _buttonsLocked;
    /// <summary>
    /// Starts true so Retry does nothing until Open unlocks it; Close locks it again.
    /// </summary>
    private bool _retryLocked = true;

	private void Awake()
	{
		Instance = this;
        // Waking this handler puts the game in GAME mode.
        GameManager.Instance.GameMode = GameManager.GameType.GAME;

        _gameOverAnimator = GetComponent<Animator>();
		_canvasGroup = GetComponent<CanvasGroup>();


		// Unity's Destroy takes effect at the end of the frame, after which the field compares
		// equal to null, so the later null checks skip the button.
		if(adsButtonObject != null)
		{
			adsButtonObject.SetActive(false);

			if(BuildManager.Instance.AdsEnabled == false)
			{
				Destroy(adsButtonObject);
			}
		}
	}



    // Use this for initialization
    private void Start () 
    {
        // Home only triggers the overlay animation; the scene change happens when that animation
        // raises OverlayShowCompleted. Both handlers are removed in OnDestroy so the static events
        // keep no destroyed object.
        GUIAnimationEvents.OverlayShowCompleted += GoToTitle;
		BuildManager.BuildVersionChanged += BuildChanged;
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
	}

	public void OnDestroy()
	{
        GUIAnimationEvents.OverlayShowCompleted -= GoToTitle;
        BuildManager.BuildVersionChanged -= BuildChanged;
	}

	public void PlayBipSound()
	{
		SoundManager.Instance.PlayEffectRandomPitch("Bip Sound");
	}

	/// <summary>
	/// Called on build changes; removes the ads button once ads are off.
	/// </summary>
	private void BuildChanged()
	{
		if(BuildManager.Instance.AdsEnabled == false && adsButtonObject != null)
		{
			Destroy(adsButtonObject);
		}
	}

	public void Open()
	{
        AdsManager.Instance.PauseTimer();

        // Stays singular for 0 and 1: a score of 1 shows point, 2 shows points.
        scoreText.text = "" + GameManager.Instance.Points + "\npoint";

		if(GameManager.Instance.Points > 1)
		{
			scoreText.text += "s";
        }

        _gameOverAnimator.SetTrigger("Show Half");
		panelAnimator.SetTrigger("Show With Margin");

        _retryLocked = false;

        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;

        if(GameManager.Instance.GameMode == GameManager.GameType.GAME)
        {
			Analytics.CustomEvent("Game Over", new Dictionary<string, object> { { "score", GameManager.Instance.Points }, {"difficulty", WorldPop.Instance.CurrentLevelDifficulty }});
		}
        else
        {
			Analytics.CustomEvent("Game Over Training", new Dictionary<string, object> { { "score", GameManager.Instance.Points }, {"difficulty", WorldPop.Instance.CurrentLevelDifficulty }});
		}

        if(adsButtonObject != null)
            adsButtonObject.SetActive(true);
	}

	public void Close()
	{
        AdsManager.Instance.ResumeTimer();

		_canvasGroup.interactable = false;
		_canvasGroup.blocksRaycasts = false;

        _gameOverAnimator.SetTrigger("Hide");
        panelAnimator.SetTrigger("Hide With Margin");

        _retryLocked = true;

        if(adsButtonObject != null)
        	adsButtonObject.SetActive(false);
    }

    public void Home()
	{
		AdsManager.Instance.MenuInterstitial();
        overlayAnimator.SetTrigger("Show");
    }

    private void GoToTitle()
    {
		SceneManager.LoadScene("Title");
    }

	public void Achievements()
	{
		AdsManager.Instance.MenuInterstitial();
        
		// The interstitial call above runs on every tap; the lock only stops repeated UI requests.
		// Invoke finds UnlockButtons by name, so renaming that method would leave the buttons
		// locked.
		if(_buttonsLocked == false)
		{
			_buttonsLocked = true;
			Invoke("UnlockButtons",1f);

			// Players who are not signed in get the sign-in dialog instead.
			if(Social.localUser != null && Social.localUser.authenticated)
			{
				Analytics.CustomEvent("Achievements", new Dictionary<string, object> { { "val", 1 } });
				Social.ShowAchievementsUI();
			}
			else 
			{
				DialogFactory.SocialConnectivity();
			}
		}
	}

	public void HighScores()
	{
		AdsManager.Instance.MenuInterstitial();

		if(_buttonsLocked == false)
		{
			_buttonsLocked = true;
			Invoke("UnlockButtons",1f);
			
			if(Social.localUser != null && Social.localUser.authenticated)
			{
				Analytics.CustomEvent("Leaderboard", new Dictionary<string, object> { { "val", 1 } });
				PlayGamesPlatform.Instance.ShowLeaderboardUI(Global.LeaderboardId);
			}
			else 
			{
				DialogFactory.SocialConnectivity();
			}
		}
	}

    public void Share()
    {
		AdsManager.Instance.MenuInterstitial();

		if(_buttonsLocked == false)
		{
            _buttonsLocked = true;
            Invoke("UnlockButtons",1f);

            // There are three states. Before SDK init, it initializes first and OnInitComplete
            // logs in. When already logged in, it posts directly. Otherwise it logs in and
            // LoginCallback posts.
            if(!FB.IsInitialized)
            {
                CallFBInit();
            }
            else if(FB.IsLoggedIn)
            {
                ShareOnFeed();
            }
            else 
            {
                CallFBLogin();
            }
        }
    }

    public void Retry()
	{
        if(_retryLocked == false)
        {
			Analytics.CustomEvent("Retry", new Dictionary<string, object> { { "val", 1 } });
            LevelManager.Instance.StartLevel();
            // Close locks Retry again, so further taps are ignored until the panel opens again.
            Close();
        }
    }

    private void ShareOnFeed()
    {
        string link = Global.ShareStoreUrl;
        string picture = Global.SharePictureUrl;
        // Posts the store link and picture with a description that contains the current score; the
        // empty strings leave the other feed fields unset.
        FB.Feed(string.Empty,link,"Flydasher",string.Empty,"I passed "+GameManager.Instance.Points+" obstacles in Flydasher. How far will you go ?",picture,string.Empty,string.Empty,string.Empty,string.Empty,null, FeedCallback);
    }

    private void FeedCallback(FBResult result)
    {
        // A null or empty Error counts as a successful share.
        if(result.Error == null || result.Error.Length == 0)
        {
			Analytics.CustomEvent("Share Facebook", new Dictionary<string, object> { { "val", 1 } });
        }
    }

    private void UnlockButtons()
    {
        _buttonsLocked = false;
    }

    private void CallFBInit()
    {
        FB.Init(OnInitComplete,OnHideUnity);
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Called when the Facebook dialog hides or shows the game; time is frozen while hidden and
        // resumes at normal speed afterwards.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnInitComplete()
    {
        if(!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
    }

	public void NoAds()
	{
		if(_buttonsLocked == false)
		{
            _buttonsLocked = true;
            Invoke("UnlockButtons",1f);

            // Only the FREE build offers the premium purchase; the tap still locks the buttons
            // on other builds.
            if(BuildManager.Instance.BuildVersion == BuildManager.BuildType.FREE)
            {
				Analytics.CustomEvent("No Ads", new Dictionary<string, object> { { "val", 1 } });
                DialogFactory.SupportPremium();       
            }
        }
	}

    private void CallFBLogin()
    {
        FB.Login("public_profile, email, user_friends, publish_actions", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        // Only a successful login goes on to post; errors and cancellations are only logged and
        // end the flow.
        if (result.Error != null)
        {
            Utils.LogOnlyInDebug("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Utils.LogOnlyInDebug("Login cancelled by Player");
        }
        else
        {
            Utils.LogOnlyInDebug("Login was successful!");
            ShareOnFeed();
        }
    }
}
