/*
 * Registers a builder for each of the four scenes; the engine host runs the builder when
 * SceneManager loads that name. Each builder creates objects with new GameObject, adds components
 * and sets the fields the game's scripts read. The host holds back Awake while a builder runs, so
 * fields set after AddComponent are already in place when Awake and Start see them. BuildCommon
 * gives every scene its own sound, dialog and overlay objects, and the small helpers at the end
 * make children, labels, panels and named blank sprites.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes as the scene files would: the objects, their components and the
/// fields the handlers read. Sprites and clips are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Loading a name with no builder here fails with a missing-key error on the next frame.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("Title", BuildTitle);
		// The loader scene holds only this object; its Start asks for Game or Training, and that
		// scene loads on the following frame.
		EngineHost.RegisterScene("GameLoader", () => new GameObject("Game Loader").AddComponent<GameLoader>());
		EngineHost.RegisterScene("Game", () => BuildLevel(false));
		EngineHost.RegisterScene("Training", () => BuildLevel(true));
	}

	private static void BuildTitle()
	{
		Animator overlay = BuildCommon();

		TitleMenuHandler menu = new GameObject("Menu").AddComponent<TitleMenuHandler>();
		menu.blackOverlayAnimator = overlay;
		menu.splashObject = new GameObject("Splash");
		menu.splashObject.AddComponent<Animator>();
		// Inactive at load, so Splash and its two logo children are neither awoken nor printed
		// until SetActive(true), because a child counts as active only while its parent is.
		menu.splashObject.SetActive(false);
		menu.zalvetiaLogoAnimator = Child("First Logo", menu.splashObject).AddComponent<Animator>();
		menu.dimLogoAnimator = Child("Second Logo", menu.splashObject).AddComponent<Animator>();
		menu.titleScreenObject = new GameObject("Title Screen");
		menu.fireflyObject = new GameObject("Fireflies");

		menu.trainingObject = Child("Training Button", menu.titleScreenObject);
		// The image starts on the same sprite object that the menu keeps as its enabled sprite.
		menu.trainingObject.AddComponent<Image>().sprite = menu.enabledTrainingSprite = Blank("Training");
		menu.trainingObject.AddComponent<Button>();
		menu.enabledPressedTrainingSprite = Blank("Training Pressed");
		menu.disabledTrainingSprite = Blank("Training Locked");
		menu.disabledPressedTrainingSprite = Blank("Training Locked Pressed");

		menu.bestScoreObject = Child("Best Score", menu.titleScreenObject);
		menu.bestScoreShadow = Label("Best Score Shadow", menu.bestScoreObject);
		menu.bestScoreText = Label("Best Score Text", menu.bestScoreObject);

		menu.settingsPanelObject = Child("Settings Panel", menu.titleScreenObject);
		Label("Quality Label", menu.settingsPanelObject).gameObject.AddComponent<I18NTextComponent>().textKey = "dialog_quality_title";
		menu.settingsCheckImageObject = Child("Quality Check", menu.settingsPanelObject);
		// MuteButton makes its own Sound On sprite, a separate object from muteSprite, though both
		// print under the same name.
		menu.muteButton = MuteButton(menu.settingsPanelObject);
		menu.muteSprite = Blank("Sound On");
		menu.unmuteSprite = Blank("Sound Off");
		menu.adsButtonObject = Child("No Ads Button", menu.titleScreenObject);
		menu.restoreButtonObject = Child("Restore Button", menu.titleScreenObject);

		menu.creditsObject = new GameObject("Credits");
		menu.creditsObject.AddComponent<Animator>();
		menu.creditsObject.AddComponent<CanvasGroup>();
		CreditsHandler credits = menu.creditsObject.AddComponent<CreditsHandler>();
		credits.versionText = Label("Version", menu.creditsObject);
		credits.versionText.text = "v1.0";
		credits.panelAnimator = Child("Credits Panel", menu.creditsObject).AddComponent<Animator>();
		// The event script sits on the panel object, next to the animator whose Hide clip names
		// MenuFlyingCompleted.
		credits.panelAnimator.gameObject.AddComponent<CreditsPanelAnimationEvents>();
		credits.panelAnimator.AddClipEvent("Hide", 0.5f, "MenuFlyingCompleted");
	}

	/// <summary>
	/// The Game and Training scenes share the camera, the player, the world and the HUD; the
	/// game-over screen is the Game's, the training HUD the Training's.
	/// </summary>
	private static void BuildLevel(bool training)
	{
		Animator overlay = BuildCommon();

		GameObject player = new GameObject("Player");
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		// The Camera is added before the scripts because the frame loop calls OnRenderImage only
		// on scripts of an object that holds a Camera, which here are CameraController and
		// FlashEffect.
		camera.AddComponent<Camera>();
		CameraController follow = camera.AddComponent<CameraController>();
		follow.Player = player.transform;
		follow.Margin = new Vector2(1f, 1f);
		follow.Smoothing = new Vector2(3f, 3f);
		camera.AddComponent<FlashEffect>();

		WorldPop world = new GameObject("World").AddComponent<WorldPop>();
		// Three entries make DifficultyCount 3, and the loop gives PlayerMaxSpeed 8, 10 and 12 for
		// indexes 0, 1 and 2.
		world.LevelDifficulties = new LevelDifficultyParameters[3];
		for (int i = 0; i < world.LevelDifficulties.Length; i++)
		{
			world.LevelDifficulties[i] = new LevelDifficultyParameters { PlayerMaxSpeed = 8f + 2f * i };
		}
		// LevelManager's Start calls the HUD built below; this works because every Awake in the
		// scene runs after the builder returns and before any Start.
		new GameObject("Level").AddComponent<LevelManager>();

		InGameGUIHandler hud = new GameObject("HUD").AddComponent<InGameGUIHandler>();
		hud.OverlayAnimator = overlay;
		hud.Countdown = Label("Countdown", hud.gameObject).gameObject;
		// Hidden at load, so its Text is not awoken and PrintScreen skips it until it is shown.
		hud.Countdown.SetActive(false);
		hud.ScoreText = Label("Score", hud.gameObject);
		hud.BestText = Label("Best", hud.gameObject);
		hud.MuteButton = MuteButton(hud.gameObject);
		hud.MuteSprite = Blank("Sound On");
		hud.UnmuteSprite = Blank("Sound Off");

		if (training)
		{
			GameObject screen = Panel("Training Screen");
			TrainingHandler handler = screen.AddComponent<TrainingHandler>();
			handler.scoreText = Label("Training Score", screen);
			handler.levelText = Label("Level Name", screen);
			handler.levelText.text = "Level 1";
			handler.prevImage = Child("Previous Level", screen).AddComponent<Image>();
			handler.nextImage = Child("Next Level", screen).AddComponent<Image>();
			handler.overlayAnimator = overlay;
			handler.panelAnimator = Child("Training Panel", screen).AddComponent<Animator>();
		}
		else
		{
			GameObject screen = Panel("Game Over");
			GameOverHandler handler = screen.AddComponent<GameOverHandler>();
			handler.scoreText = Label("Game Over Score", screen);
			handler.overlayAnimator = overlay;
			handler.panelAnimator = Child("Game Over Panel", screen).AddComponent<Animator>();
			handler.adsButtonObject = Child("Game Over No Ads Button", screen);
		}

		// Built in both modes, after the mode's own screen.
		DebugHandler debug = new GameObject("Debug").AddComponent<DebugHandler>();
		debug.DifficultyText = Label("Difficulty", debug.gameObject);
		debug.FPSText = Label("FPS", debug.gameObject);
	}

	/// <summary>
	/// Every scene's sound, native dialogs and black overlay, whose Show clip ends in OverlayShow.
	/// </summary>
	private static Animator BuildCommon()
	{
		GameObject sound = new GameObject("Sound");
		// SoundManager requires an AudioSource, which AddComponent adds first. Clips are looked up
		// by name, so only Bip Sound plays, and any other name gives PlayOneShot a null clip.
		sound.AddComponent<SoundManager>().Effects = new AudioClip[] { new AudioClip { name = "Bip Sound" } };
		new GameObject("Native Dialogs").AddComponent<DialogManager>();

		GameObject overlay = new GameObject("Black Overlay");
		overlay.AddComponent<Image>();
		overlay.AddComponent<GUIAnimationEvents>();
		Animator animator = overlay.AddComponent<Animator>();
		animator.AddClipEvent("Show", 0.5f, "OverlayShow");
		return animator;
	}

	private static GameObject Panel(string name)
	{
		GameObject panel = new GameObject(name);
		panel.AddComponent<Animator>();
		panel.AddComponent<CanvasGroup>();
		return panel;
	}

	private static Button MuteButton(GameObject parent)
	{
		GameObject button = Child("Mute Button", parent);
		button.AddComponent<Image>().sprite = Blank("Sound On");
		return button.AddComponent<Button>();
	}

	private static Text Label(string name, GameObject parent)
	{
		return Child(name, parent).AddComponent<Text>();
	}

	private static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		// Only the parent link is set. The child stays in the host's object list in creation
		// order, which is also the order PrintScreen lists it in.
		child.transform.SetParent(parent.transform);
		return child;
	}

	private static Sprite Blank(string name)
	{
		// Each call makes a new sprite, so two calls with the same name give separate objects.
		return new Sprite { name = name };
	}
}
