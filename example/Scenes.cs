// The game's three scenes, built in code with the objects, prefabs and wiring that the scene files
// would hold. Prefabs are kept under an inactive "Prefabs" object, as they are not in the scene.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// LoadScene runs these builders while EngineHost is loading, so no Awake or OnEnable fires until
/// the whole scene is built. That is why fields such as ctrl.videoAds, set after AddComponent, are
/// already in place when those methods run.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		EngineHost.Register("SplashScreen", SplashScene);
		EngineHost.Register("MainMenu", MainMenu);
		EngineHost.Register("GameScene", GameScene);
	}

	/// <summary>
	/// A new object starts as a root of the active scene. Giving it a parent takes it off the root
	/// list, so only objects made with no parent stay roots.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.SetActive(active);
		return g;
	}

	static Text Label(Transform parent, string name, string text, bool active = true)
	{
		var label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Btn(Transform parent, string name, UnityAction onClick)
	{
		var button = Obj(name, parent).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	// An inactive panel with its text and buttons.
	static GameObject Panel(Transform parent, string name, string text, params (string, UnityAction)[] buttons)
	{
		var panel = Obj(name, parent, false);
		if (text != null) Label(panel.transform, "Text", text);
		foreach (var (label, onClick) in buttons) Btn(panel.transform, label, onClick);
		return panel;
	}

	// An effect or label that an Animation shows when it plays.
	static GameObject Animated(Transform parent, string name, string text)
	{
		var g = text == null ? Obj(name, parent, false) : Label(parent, name, text, false).gameObject;
		g.AddComponent<Animation>();
		return g;
	}

	static Transform Canvas()
	{
		var canvas = Obj("Canvas");
		// At a scale of 0.01, a world distance is 100 local units below the canvas: Translate(0,
		// 1, 0) on an object whose ancestors keep scale 1 adds 100 to its local y.
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		return canvas.transform;
	}

	/// <summary>
	/// Each call makes a separate inactive root, so nothing under it is awoken, started or updated,
	/// and Show skips it. A clone made with Instantiate keeps the prefab's own active flag, so it
	/// comes out active.
	/// </summary>
	static Transform Prefabs() => Obj("Prefabs", null, false).transform;

	static void SplashScene()
	{
		// Host treats input as blocked whenever no active root is named EventSystem.
		Obj("EventSystem");
		var splash = Obj("SplashScreen");
		splash.AddComponent<SplashScreen>();
		splash.AddComponent<OneSignalSetUp>();
		Label(Canvas(), "Logo", "Piano Tiles");
	}

	static void MainMenu()
	{
		Obj("EventSystem");
		var menu = Obj("MainMenu");
		var ctrl = menu.AddComponent<MainMenuController>();
		menu.AddComponent<BannerAds>();
		ctrl.videoAds = Obj("RewardedVideo").AddComponent<RewardedVideo>();
		ctrl.sample = Obj("Sample").AddComponent<AudioSource>();
		ctrl.backgroundMusic = Obj("BackgroundMusic").AddComponent<AudioSource>();
		var c = Canvas();
		ctrl.totalScoreText = Label(c, "TotalScore", "0");
		Btn(c, "Settings", ctrl.OpenSettings);
		ctrl.tabSongsBtn = Btn(c, "SongsTab", () => ctrl.ChangeTabs(true));
		ctrl.tabSongsBtn.interactable = false;
		ctrl.tabFavBtn = Btn(c, "FavoritesTab", () => ctrl.ChangeTabs(false));
		var scroll = Obj("ScrollView", c);
		ctrl.scrollRect = scroll.AddComponent<ScrollRect>();
		scroll.AddComponent<ScrollToTop>();
		// Every GameObject gets a RectTransform when it is made, which is why
		// GetComponent<RectTransform>() below finds one without it being added.
		ctrl.scrollView = Obj("Songs", scroll.transform);
		ctrl.scrollView.AddComponent<FavoritesManagerSong>();
		ctrl.scrollRect.content = ctrl.scrollView.GetComponent<RectTransform>();
		ctrl.scrollViewFavorites = Obj("Favorites", scroll.transform, false);
		ctrl.scrollViewFavorites.AddComponent<FavoritesManagerFavorite>();

		// No text is given, so the six buttons take indices 0 to 5, and the Music toggle added
		// next becomes child 6.
		ctrl.settings = Panel(c, "SettingsPanel", null, ("About", ctrl.OnAbout), ("Privacy", ctrl.OnPrivacy), ("More", ctrl.MoreBtn),
			("Rate", ctrl.RateBtn), ("Share", ctrl.OnShareBtn), ("Close", ctrl.CloseSettings));
		ctrl.musicControl = Obj("Music", ctrl.settings.transform).AddComponent<Toggle>();
		ctrl.musicControl.onValueChanged.AddListener(on => ctrl.MusicController());
		ctrl.aboutPanel = Panel(c, "AboutPanel", "About this game", ("Back", ctrl.OnAboutExit));
		ctrl.privacyPanel = Panel(c, "PrivacyPanel", "Privacy policy", ("Back", ctrl.OnPrivacyExit));
		ctrl.selectMode = Panel(c, "ModePanel", null, ("Classic", () => ctrl.ModeButtonPressed(0)),
			("Trial", () => ctrl.ModeButtonPressed(1)), ("Bomb", () => ctrl.ModeButtonPressed(2)), ("Close", ctrl.CloseModePanel));
		ctrl.exitPanel = Panel(c, "ExitPanel", "Exit the game?", ("Cancel", ctrl.OnCancelExit), ("Exit", ctrl.OnExit));
		ctrl.adsMessage = Panel(c, "AdMessage", "Watch an ad to play this song", ("Watch", ctrl.OnShowAd), ("NoThanks", ctrl.OnDontShowAd));
		ctrl.noAdPanel = Panel(c, "NoAdPanel", "No ad available", ("OK", ctrl.OnAdsOkClick));

		// The song button is built once under its own inactive Prefabs root. Instantiate points
		// each clone's titleText, favoriteToggle and other fields at that clone's own children.
		var b = Obj("SongButton", Prefabs());
		var song = b.AddComponent<SongButton>();
		b.AddComponent<Button>().onClick.AddListener(song.LoadGameScene);
		song.titleText = Label(b.transform, "Title", "");
		song.albumText = Label(b.transform, "Album", "");
		song.numberText = Label(b.transform, "Number", "");
		song.rewardedImage = Obj("RewardBadge", b.transform);
		song.favoriteToggle = Obj("Heart", b.transform).AddComponent<Toggle>();
		// This is set before the listener is attached, so the assignment cannot reach
		// ChangeToggleValue.
		song.favoriteToggle.isOn = false;
		song.favoriteToggle.onValueChanged.AddListener(on => song.ChangeToggleValue());
		song.sampleBtn = Btn(b.transform, "Sample", song.PlaySample);
		ctrl.button = b;
	}

	static void GameScene()
	{
		// The same EventSystem object becomes the input of both controllers.
		var input = Obj("EventSystem");
		var c = Canvas();
		var ui = c.gameObject.AddComponent<UIController>();
		var ctrl = Obj("Controller", c).AddComponent<PianoTilesController>();
		// Only the exact value 1 turns test mode on; an unset variable or any other value leaves
		// it off.
		ctrl.testMode = Environment.GetEnvironmentVariable("PIANO_TEST_MODE") == "1";
		ctrl.uiController = ui;
		ctrl.input = ui.input = input;
		ui.songTitle = Label(c, "SongTitle", "");
		ui.bestScore = Label(c, "Best", "");
		ui.scoreText = Label(c, "Score", "");
		ui.scoreText.gameObject.AddComponent<Animation>();
		var bottom = Obj("BottomPanel", c);
		Label(bottom.transform, "Hint", "Tap the first black tile");
		ui.bottomPanel = bottom.GetComponent<RectTransform>();
		ui.timeBar = Obj("TimeBar", c, false);
		ui.bar = Obj("Bar", ui.timeBar.transform).AddComponent<Image>();
		ui.gameOverScreen = Panel(c, "GameOver", null, ("Replay", ui.OnReplayBtn), ("Home", ui.OnHomeBtn), ("Share", ui.OnShareBtn));
		var o = ui.gameOverScreen.transform;
		ui.gameOverSognTitle = Label(o, "Title", "");
		ui.gameOverScore = Label(o, "Score", "");
		ui.gameOverBestScore = Label(o, "Best", "Best ");
		ctrl.interAds = Obj("InterstitialAds").AddComponent<InterstitialAds>();
		Obj("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
		((GameObject)Object.Instantiate(Resources.Load("Songs/BlueSteps", typeof(GameObject)))).tag = "Song";

		var p = Prefabs();
		// One Sparkle is shared. It lies outside the tile trees, so Instantiate finds no copy of
		// it, and every clone's sparkle still points at this object.
		var sparkle = Obj("Sparkle", p);
		sparkle.AddComponent<Animation>();
		ctrl.row = Obj("Row", p);
		ctrl.row.AddComponent<TilesRow>();
		ctrl.row.AddComponent<HorizontalLayoutGroup>();
		// Tiles in a row report the row's 150 as their rect height, because the row has a
		// HorizontalLayoutGroup; Host prints the row itself as h=150.
		ctrl.row.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 150);
		ctrl.startText = Label(p, "StartText", "Start").gameObject;

		ctrl.tile = Obj("Tile", p);
		var tile = ctrl.tile.AddComponent<PianoTile>();
		ctrl.tile.AddComponent<Image>();
		ctrl.tile.AddComponent<Animation>();
		tile.imgInsideTile = Obj("Inside", ctrl.tile.transform).AddComponent<Image>();
		tile.bombImg = Obj("Bomb", ctrl.tile.transform).AddComponent<Image>();
		// Host's Tile reads a tile as bomb only while this image is enabled.
		tile.bombImg.enabled = false;
		tile.touchEffect = Animated(ctrl.tile.transform, "TouchEffect", null);
		tile.scoreText = Animated(ctrl.tile.transform, "ScoreText", "+1");
		tile.sparkle = sparkle;

		// This prefab has no PianoTile, which is what makes Host print its tiles as long.
		ctrl.multiTile = Obj("MultiTile", p);
		var multi = ctrl.multiTile.AddComponent<MultiPianoTile>();
		ctrl.multiTile.AddComponent<Image>();
		ctrl.multiTile.AddComponent<Animation>();
		var effect = Obj("Effect", ctrl.multiTile.transform);
		effect.AddComponent<Animation>();
		multi.effect = effect.GetComponent<RectTransform>();
		// Its rect starts 150 wide and 0 high, as MultiTile has no layout group to lend it a
		// height.
		multi.effect.sizeDelta = new Vector2(150, 0);
		multi.ring = Obj("Ring", ctrl.multiTile.transform).AddComponent<Image>();
		multi.touchEffect = Animated(ctrl.multiTile.transform, "TouchEffect", null);
		multi.scoreText = Animated(ctrl.multiTile.transform, "ScoreText", "");
		multi.perfectText = Animated(ctrl.multiTile.transform, "PerfectText", "perfect");
		multi.sparkle = sparkle;
	}
}
