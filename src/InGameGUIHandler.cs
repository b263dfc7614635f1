/*
 * Runs the in-run HUD: score and best labels, a mute button whose state is kept in PlayerPrefs
 * under AudioIsMuted, and a 3-2-1 countdown that starts the level. In training mode the training
 * panel replaces the countdown. When a run ends, RunFinished sends GAME players to the game-over
 * panel, posting the score first if they are signed in, and sends everyone else to the training
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;

public class InGameGUIHandler : MonoBehaviour 
{
    public static InGameGUIHandler Instance { get; private set; }

	public Animator OverlayAnimator;

	public GameObject Countdown;
	public Text ScoreText;
	public Text BestText;

    public Button MuteButton;

    public Sprite MuteSprite;
    public Sprite UnmuteSprite;

    private Image _muteImageComponent;

    private Text _countdownText;

    public void Awake()
    {
        Instance = this;
    }

	public void Start()
	{
        _muteImageComponent = MuteButton.GetComponent<Image>();

        if(GameManager.Instance.GameMode == GameManager.GameType.GAME)
        {
            // Fetched here only in GAME mode; CountdownAnimation fetches it itself if it is still
            // missing.
            _countdownText = Countdown.GetComponent<Text>();
        }

        // Only the icon is synced here; ToggleSound sets the listener's pause and volume.
        if(PlayerPrefs.GetInt("AudioIsMuted")==1)
        {
            _muteImageComponent.overrideSprite = UnmuteSprite;
        }

		UpdateBestHUD();

		OverlayAnimator.SetTrigger("Hide");
	}

	public void RunFinished()
    {
        UpdateBestHUD();

        if(GameManager.Instance.GameMode == GameManager.GameType.GAME)
        {
            if(Social.localUser != null && Social.localUser.authenticated)
            {
                // The score is reported on every GAME run while signed in, not only on a new best;
                // the callback only logs the result.
                Social.ReportScore(GameManager.Instance.Points,Global.LeaderboardId,(bool success) =>
                                   {
                    Utils.LogOnlyInDebug("Post Score status : "+success);
                });   
            }

            GameOverHandler.Instance.Open ();
			AdsManager.Instance.GameOverInterstitial();
        }
        else 
        {
            TrainingHandler.Instance.Open();
        }
    }

    public void UpdateBestHUD()
    {
        BestText.text = GameManager.Instance.BestScore.ToString();
    }

    public void UpdateScoreHUD()
    {
        ScoreText.text = GameManager.Instance.Points.ToString();
    }

	public void ToggleSound()
    {
		// A missing key reads as 0, so the first toggle mutes. Muting pauses the listener and
		// zeroes its volume, and unmuting restores both before playing the bip so that it is
		// heard.
		if(PlayerPrefs.GetInt("AudioIsMuted")==0)
        {
            PlayerPrefs.SetInt("AudioIsMuted",1);
            AudioListener.pause = true;
            AudioListener.volume = 0f;
            _muteImageComponent.overrideSprite = UnmuteSprite;
		}
        else 
        {
            PlayerPrefs.SetInt("AudioIsMuted",0);
            AudioListener.pause = false;
            AudioListener.volume = 1f;
			SoundManager.Instance.PlayEffectRandomPitch("Bip Sound");
            _muteImageComponent.overrideSprite = MuteSprite;
        }
		// The logged value is true when sound is off after the toggle.
		Analytics.CustomEvent("Toggle Sound", new Dictionary<string, object> { { "muted", PlayerPrefs.GetInt("AudioIsMuted")==1 } });

    }

    public void StartCountdown()
    {
        if(GameManager.Instance.GameMode == GameManager.GameType.GAME)
        {
            StartCoroutine(CountdownAnimation());
        }
        else 
        {
            TrainingHandler.Instance.Open();
        }
    }

    private IEnumerator CountdownAnimation()
    {
        // Unity's implicit bool test is false for a missing or destroyed component.
        if(!_countdownText)
        {
            _countdownText = Countdown.GetComponent<Text>();
        }

        _countdownText.text = "3";
        Countdown.SetActive(true);
        // The first digit shrinks from the current scale to 0 over a second. For 2 and 1,
        // ScaleFrom jumps to full size and shrinks back to the current scale, so each digit lasts
        // one second and the level starts about three seconds after the call.
        iTween.ScaleTo(Countdown, iTween.Hash("x",0f,"y",0f,"z",1f,"time",1f,"easetype","easeInCubic"));
        yield return new WaitForSeconds(1f);

        _countdownText.text = "2";
        iTween.ScaleFrom(Countdown, iTween.Hash("x",1f,"y",1f,"z",1f,"time",1f,"easetype","easeInCubic"));
        yield return new WaitForSeconds(1f);

        _countdownText.text = "1";
        iTween.ScaleFrom(Countdown, iTween.Hash("x",1f,"y",1f,"z",1f,"time",1f,"easetype","easeInCubic"));
        yield return new WaitForSeconds(1f);

        Countdown.SetActive(false);

        LevelManager.Instance.StartLevel();
    }
}
