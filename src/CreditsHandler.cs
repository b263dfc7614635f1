/*
 * Controls the credits screen. Open plays the show animations and lets its CanvasGroup take input,
 * while Close shows a menu interstitial, plays the hide animations and blocks input again. The
 * object deactivates itself once a MenuFlyingCompleted notification arrives. The link methods log
 * an analytics event and open the browser, and two of them also complete an achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class CreditsHandler : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so CreditsPanelAnimationEvents can reach the credits screen.
    /// </summary>
    public static CreditsHandler Instance { get; private set; }

	public bool CreditsLocked;

	public Animator panelAnimator;
	public Text versionText;

	private CanvasGroup _canvasGroup;
	private Animator _creditsAnimator;

	private void Awake()
	{
		Instance = this;
        _creditsAnimator = GetComponent<Animator>();
		_canvasGroup = GetComponent<CanvasGroup>();

		// Input stays blocked until Open.
		_canvasGroup.blocksRaycasts = false;
		_canvasGroup.interactable = false;
	}

	private void Start()
	{
		// This is a static event, so a MenuFlyingCompleted raised by any GUIAnimationEvents
		// deactivates this object. OnDestroy removes the handler so the event keeps no reference
		// to a destroyed object.
		GUIAnimationEvents.MenuFlyingCompleted += CloseFinished;
    }

	public void OnDestroy()
	{
		GUIAnimationEvents.MenuFlyingCompleted -= CloseFinished;
	}

	public void Open()
	{
		CreditsLocked = true;
        _creditsAnimator.SetTrigger("Show Half");
		panelAnimator.SetTrigger("Show");
		_canvasGroup.blocksRaycasts = true;
		_canvasGroup.interactable = true;
    }

	public void Close()
	{
		AdsManager.Instance.MenuInterstitial();
        _creditsAnimator.SetTrigger("Hide");
		panelAnimator.SetTrigger("Hide");
		CreditsLocked = false;
		_canvasGroup.blocksRaycasts = false;
		_canvasGroup.interactable = false;
	}

	public void CloseFinished()
	{
		gameObject.SetActive(false);
	}

	public void OpenZalvetiaWebsite()
	{
		AchievementManager.Instance.CompleteAchievement(AchievementManager.GLITCHRFAN);
		Analytics.CustomEvent("Zalvetia Website", new Dictionary<string, object> { { "val", 1 } });
		Application.OpenURL(Global.ZalvetiaUrl);
    }

	public void OpenDimWebsite()
	{
		AchievementManager.Instance.CompleteAchievement(AchievementManager.DIMFAN);
		Analytics.CustomEvent("Galtefen Website", new Dictionary<string, object> { { "val", 1 } });
		Application.OpenURL(Global.DimUrl);
    }

	public void OpenSylelixWebsite()
	{
		Analytics.CustomEvent("Sylelix Website", new Dictionary<string, object> { { "val", 1 } });
		Application.OpenURL(Global.SylelixUrl);
    }
}
