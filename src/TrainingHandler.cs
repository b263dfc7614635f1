/*
 * Runs the training HUD. Start builds one label per WorldPop difficulty, and PrevLevel and
 * NextLevel move a bounded index through them, dimming the arrow at either end. Open shows the
 * result panel and enables input, Close reverses that, and Retry restarts at the chosen
 * difficulty. _retryLocked and the CanvasGroup flags are always set together. Home shows the
 * overlay, and GoToTitle loads Title when OverlayShowCompleted fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrainingHandler : MonoBehaviour
{
	public static TrainingHandler Instance { get; private set; }

	public Text scoreText;
	public Text levelText;
	public Image prevImage;
	public Image nextImage;
	public Animator overlayAnimator;
	public Animator panelAnimator;

	CanvasGroup _canvasGroup;
	Animator _trainingAnimator;

	List<string> _levelNames;

	int _currentLevelIndex = 0;

	/// <summary>
	/// Starts true, so Retry does nothing until Open has run.
	/// </summary>
	bool _retryLocked = true;
		
	// Use this for initialization
	void Awake()
	{
		Instance = this;

		_trainingAnimator = GetComponent<Animator> ();
		_canvasGroup = GetComponent<CanvasGroup> ();

		GameManager.Instance.GameMode = GameManager.GameType.TRAINING;
	}

	void Start ()
	{
		GUIAnimationEvents.OverlayShowCompleted += GoToTitle;

		_levelNames = new List<string> ();

		// With DifficultyCount 3 the labels are "Level 1" to "Level 3", and indices 0 to 2 match
		// the difficulties.
		for (int i = 0; i < WorldPop.Instance.DifficultyCount; i++)
		{
			_levelNames.Add ("Level " + (i + 1));
		}

		// The index starts at 0, so the previous arrow begins at half alpha.
		prevImage.color = new Color (1f, 1f, 1f, 0.5f);
	}

	public void OnDestroy()
	{
		GUIAnimationEvents.OverlayShowCompleted -= GoToTitle;
	}

	// Effects-related methods

	public void PlayBipSound()
	{
		SoundManager.Instance.PlayEffectRandomPitch("Bip Sound");
	}

	// Trainning hud-related methods

	public void Open()
	{
		scoreText.text = "" + GameManager.Instance.Points + "\npoint";

		// 1 gives "1\npoint" and 5 gives "5\npoints"; 0 also stays singular.
		if (GameManager.Instance.Points > 1)
			scoreText.text += "s";

		_trainingAnimator.SetTrigger ("Show Half");

		panelAnimator.SetTrigger ("Show With Margin");

		_retryLocked = false;

		_canvasGroup.interactable = true;
		_canvasGroup.blocksRaycasts = true;
	}

	public void Close()
	{
		_canvasGroup.interactable = false;
		_canvasGroup.blocksRaycasts = false;

		_trainingAnimator.SetTrigger ("Hide");

		panelAnimator.SetTrigger ("Hide With Margin");

		_retryLocked = true;
	}

	public void Home()
	{
		overlayAnimator.SetTrigger ("Show");
	}

	public void NextLevel()
	{
		// With 3 levels, moving from index 1 to 2 reaches the last label, so the next arrow is
		// dimmed.
		if (_currentLevelIndex < _levelNames.Count - 1)
		{
			_currentLevelIndex++;
			levelText.text = _levelNames [_currentLevelIndex];

			if (_currentLevelIndex == _levelNames.Count - 1)
				nextImage.color = new Color (1f, 1f, 1f, 0.5f);

			prevImage.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void PrevLevel()
	{
		if (_currentLevelIndex > 0)
		{
			_currentLevelIndex--;
			levelText.text = _levelNames [_currentLevelIndex];

			if (_currentLevelIndex == 0)
				prevImage.color = new Color (1f, 1f, 1f, 0.5f);

			nextImage.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void Retry()
	{
		if (_retryLocked)
			return;

		// The selected index is passed directly as the starting difficulty.
		WorldPop.Instance.StartDifficulty = _currentLevelIndex;

		// reset Training score
		GameManager.Instance.InitBestScore();

		InGameGUIHandler.Instance.UpdateBestHUD ();

		LevelManager.Instance.StartLevel();

		// Close runs after the level starts, locking Retry again until the next Open.
		Close ();
	}

	void GoToTitle()
	{
		SceneManager.LoadScene ("Title");
	}
}
