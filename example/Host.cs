// The start: does the host's part that Unity's editor and player do. It builds the menu and mission
// scenes in code, as the scene files would, with blank placeholders for art, runs the frames and
// takes the user's actions typed on standard input, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static driver for the engine stub: Open queues the menu, Do and Click turn one action into
/// engine calls plus frames, and Screen prints the live objects as text; the tests call these same
/// methods without Main.
/// </summary>
public static class Host {

	/// <summary>
	/// Each simulated frame moves the clock by this many seconds, so one second of waiting is 50
	/// frames.
	/// </summary>
	public const float frameTime = 0.02f;

	public static void Main () {
		Open ();
		Console.Write (Screen ());
		string line;
		// Stops at end of input, where ReadLine gives null, or once Application.Quit has set
		// hasQuit; a screen is printed after every line, even one that clicked nothing.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			Do (line.Trim ());
			Console.Write (Screen ());
		}
	}

	/// <summary>
	/// Registers the scenes and loads the menu. Home loads 0, Next loads 1, PlayLevel and Restart load 2.
	/// </summary>
	public static void Open () {
		SceneManager.builders [0] = Menu;
		SceneManager.builders [1] = Menu;
		SceneManager.builders [2] = Mission;
		// LoadScene only records the request and the scene is built in the next frame, so Wait
		// (0.1f) runs five frames that build and wake the menu and run Start and a few Updates
		// before the first screen.
		SceneManager.LoadScene (0);
		Wait (0.1f);
	}

	/// <summary>
	/// One user action: a button or toggle name, "wait S", "key P", and two stand-ins for the flight
	/// and weapons that this code base does not hold: "down" destroys an enemy, "hit N" damages the jet.
	/// </summary>
	public static void Do (string action) {
		string[] words = action.Split (' ');
		switch (words [0]) {
		case "wait":
			Wait (float.Parse (words [1]));
			return;
		case "key":
			// The key counts as pressed for one frame only: Frame resets Input.pressed to None
			// when it ends, so GetKeyDown sees it in that frame's Updates.
			Input.pressed = Enum.Parse<KeyCode> (words [1]);
			break;
		case "down":
			GameController.targets--;
			break;
		case "hit":
			// FindObjectOfType skips inactive objects and all three jets are built inactive, so
			// the hit lands on the first jet that has been activated and does nothing before that.
			DamageManager jet = UnityEngine.Object.FindObjectOfType<DamageManager> ();
			if (jet) {
				jet.HP -= int.Parse (words [1]);
				// dead follows HP on each hit: HP 100 and "hit 150" leave -50 and dead true.
				jet.dead = jet.HP <= 0;
			}
			break;
		default:
			// Click runs its own frame when it finds something, so this case returns instead of
			// reaching the shared frame below.
			if (!Click (action)) {
				Console.WriteLine ("nothing to click: " + action);
			}
			return;
		}
		SceneManager.Frame (frameTime);
	}

	public static void Wait (float seconds) {
		// The frame count is seconds / frameTime rounded: 1.5 gives 75 frames, 0.1 gives 5, and
		// less than half a frame gives none.
		for (int i = 0; i < Math.Round (seconds / frameTime); i++) {
			SceneManager.Frame (frameTime);
		}
	}

	/// <summary>
	/// Clicks a shown Button or Toggle by name, as the event system would, and runs that frame.
	/// </summary>
	public static bool Click (string name) {
		// Searches in creation order; among duplicate names, such as the three jet-page Next
		// buttons, only the one on the shown page qualifies. A Toggle is picked whether or not it
		// is enabled, a Button only if Clickable.
		GameObject g = SceneManager.objects.FirstOrDefault (o => o.name == name && Shown (o) && (Clickable (o) || o.GetComponent<Toggle> () != null));
		if (g == null) {
			return false;
		}
		Toggle toggle = g.GetComponent<Toggle> ();
		if (toggle != null) {
			toggle.isOn = !toggle.isOn;
			toggle.onValueChanged.Invoke (toggle.isOn);
		} else {
			g.GetComponent<Button> ().onClick.Invoke ();
		}
		SceneManager.Frame (frameTime);
		return true;
	}

	// Active, and not slid away by its panel's animator or scaled to nothing.
	static bool Shown (GameObject g) {
		// Walks from the object up to the root: any ancestor with zero x scale, like
		// LevelCompletePanel as built, or with an Animator whose PauseMenuOff is set hides it and
		// everything below.
		for (Transform t = g.transform; t != null; t = t.parent) {
			Animator anim = t.GetComponent<Animator> ();
			if (t.localScale.x == 0 || (anim != null && anim.GetBool ("PauseMenuOff"))) {
				return false;
			}
		}
		return g.activeInHierarchy;
	}

	static bool Clickable (GameObject g) {
		Button button = g.GetComponent<Button> ();
		Image image = g.GetComponent<Image> ();
		// The Button and any Image on the same object must both be enabled, so the jet pages'
		// Select buttons, whose Image starts disabled, show as [disabled] and cannot be clicked.
		return button != null && button.enabled && (image == null || image.enabled) && Shown (g);
	}

	/// <summary>
	/// The scene's index, then each shown object that shows something, with its text, value or state.
	/// </summary>
	public static string Screen () {
		// Each shown object with something to report becomes one line of two spaces, its name, a
		// colon and its states, the form the tests search for, e.g. Coins: "750".
		string screen = "scene " + SceneManager.sceneIndex + "\n";
		foreach (GameObject g in SceneManager.objects.Where (Shown)) {
			string state = "";
			foreach (Component c in g.GetComponents<Component> ()) {
				// Components report in the order they were added. Image cases are tried in turn: a
				// sprite prints its name, else a fill under 1 prints a percent (0.64 gives 64%
				// filled), else an enabled Image prints image unless a Button on it reports
				// instead; a disabled, full, spriteless Image adds nothing.
				switch (c) {
				case Text t: state += " \"" + t.text + "\""; break;
				case Slider s: state += " " + s.value + "/" + s.maxValue; break;
				case Toggle t: state += t.isOn ? " on" : " off"; break;
				case Button b: state += Clickable (g) ? " [button]" : " [disabled]"; break;
				case Image i when i.sprite: state += " " + i.sprite.name; break;
				case Image i when i.fillAmount < 1: state += " " + Math.Round (i.fillAmount * 100) + "% filled"; break;
				case Image i when i.enabled && g.GetComponent<Button> () == null: state += " image"; break;
				case SpriteRenderer r when r.enabled: state += " sprite shown"; break;
				case AudioSource a when a.mute: state += " muted"; break;
				case DamageManager d: state += " HP " + d.HP + (d.dead ? " dead" : "") + " at " + d.transform.position; break;
				}
			}
			if (state != "") {
				screen += "  " + g.name + ":" + state + "\n";
			}
		}
		return screen;
	}

	/// <summary>
	/// Creating a GameObject adds it to the scene's object list, so creation order here is the
	/// order Click and Screen search; a null parent makes a root object.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active = true) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent?.transform;
		// During a scene build SetActive wakes nothing; Frame wakes the whole scene once the
		// builder returns.
		g.SetActive (active);
		return g;
	}

	static Text Label (string name, GameObject parent, string text, bool active = true) {
		Text label = Make (name, parent, active).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button Button (string name, GameObject parent, Action onClick) {
		GameObject g = Make (name, parent);
		g.AddComponent<Image> ();
		Button button = g.AddComponent<Button> ();
		button.onClick.AddListener (onClick);
		return button;
	}

	static GameObject Panel (string name, GameObject parent, bool active) {
		GameObject panel = Make (name, parent, active);
		panel.AddComponent<Animator> ();
		return panel;
	}

	static Toggle Toggle (string name, GameObject parent, Action<bool> onValueChanged) {
		Toggle toggle = Make (name, parent).AddComponent<Toggle> ();
		toggle.onValueChanged.AddListener (onValueChanged);
		return toggle;
	}

	public static void Menu () {
		GameObject canvas = Make ("Canvas", null);
		canvas.AddComponent<AudioSource> ();
		GameObject music = Make ("Music", canvas);
		music.AddComponent<AudioSource> ();
		MenuManager1 menu = music.AddComponent<MenuManager1> ();
		GameObject main = menu.mainMenuPanel = Panel ("MainMenuPanel", canvas, true);
		GameObject weapons = menu.weaponsPanel = Panel ("Weapons", canvas, false);
		GameObject levels = menu.levelSelectionPanel = Panel ("LevelSelectionPanel", canvas, false);
		GameObject settings = menu.settingsPanel = Panel ("SettingsPanel", canvas, false);
		GameObject bonus = menu.BonusPanel = Panel ("BonusPanel", canvas, false);
		GameObject loading = menu.LoadingPanel = Panel ("LoadingPanel", canvas, false);
		GameObject rateUs = menu.rateUsPanel = Panel ("RateUsPanel", canvas, false);
		GameObject moreGames = menu.moreGamesPanel = Panel ("MoreGamesPanel", canvas, false);
		menu.coins = Label ("Coins", canvas, "");
		menu.UnsuffiecentBalance = Label ("InsufficientBalance", canvas, "Insufficient balance", false);
		menu.UnsuffiecentBalance.gameObject.AddComponent<PurchaseFadeOut> ();
		menu.PurchaseSuccesfully = Label ("PurchaseSuccessful", canvas, "Purchased", false);
		menu.PurchaseSuccesfully.gameObject.AddComponent<PurchaseFadeOut> ();

		Button ("Play", main, menu.Play);
		Button ("Settings", main, menu.Settings);
		Button ("RateUs", main, menu.RateUsPanel);
		Button ("MoreGames", main, menu.MoreGamesPanel);
		Button ("Bonus", main, menu.BonusButton);
		Button ("Quit", main, menu.quit);

		// Jet pages come first and in the order of guns; Next and Prev wrap around.
		menu.GunsParents = Make ("GunsParents", canvas);
		GameObject[] pages = new GameObject[3];
		menu.guns = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// n copies i because all iterations share one loop variable; lambdas capturing i would
			// all see 3.
			int n = i;
			GameObject page = pages [n] = Make (n.ToString (), weapons, n == 0);
			menu.guns [n] = Make ("JetModel" + n, menu.GunsParents, false);
			menu.guns [n].AddComponent<Image> ();
			// The current page goes to thisWeapon first. Next opens page (n + 1) % 3 and Prev (n +
			// 2) % 3, one back with wraparound: from page 0, Next opens 1 and Prev opens 2.
			Button ("Next", page, () => { menu.thisWeapon (page); menu.NextWeapon (pages [(n + 1) % 3]); });
			Button ("Prev", page, () => { menu.thisWeapon (page); menu.PrevWeapon (pages [(n + 2) % 3]); });
			GameObject select = null, buy = null;
			select = Button ("Select", page, () => menu.SelectWeapon (select)).gameObject;
			// Pages 1 and 2 start with Select disabled and a Buy button priced n * 2000, so 2000
			// and 4000; page 0 has no Buy.
			if (n > 0) {
				select.GetComponent<Image> ().enabled = false;
				buy = Button ("Buy", page, () => menu.BuyWeapon (buy)).gameObject;
				Label ("Price", buy, (n * 2000).ToString ());
				buy.AddComponent<UnlockWeapons> ().select = select;
			}
		}
		Button ("Back", weapons, () => { menu.DeactivateMenu (weapons); menu.ActivateMenu (main); });

		for (int i = 0; i < 10; i++) {
			// Button names count from 1 but PlayLevel and the icon get the zero-based n, so Level1
			// plays level 0.
			int n = i;
			Button level = Button ("Level" + (n + 1), levels, () => menu.PlayLevel (n));
			level.gameObject.AddComponent<LevelIconController> ().level = n;
			Make ("Lock", level.gameObject).AddComponent<Image> ();
		}
		Button ("BackToJets", levels, () => { menu.DeactivateMenu (levels); menu.ActivateMenu (weapons); });

		Loadiing loader = loading.AddComponent<Loadiing> ();
		loader.loading = Make ("Fill", loading).AddComponent<Image> ();
		loader.loading.fillAmount = 0;
		loader.loadTxt = Label ("Percent", loading, "");
		loader.speed = 1;
		loadingText dots = loading.AddComponent<loadingText> ();
		dots.loading = Label ("LoadingText", loading, "");
		dots.TextArray = new string[] { "Loading.", "Loading..", "Loading..." };

		menu.tilt = Toggle ("Tilt", settings, menu.Tilt);
		menu.joystick = Toggle ("Joystick", settings, menu.JoyStick);
		menu.selectControllerTxt = Label ("SelectController", settings, "Select a control", false).gameObject;
		menu.musicOn = new Sprite { name = "MusicOn" };
		menu.musicOff = new Sprite { name = "MusicOff" };
		menu.musicButton = Button ("MusicButton", settings, menu.MusicToggle);
		menu.musicButton.GetComponent<Image> ().sprite = menu.musicOn;
		Button ("CloseSettings", settings, menu.CloseSettings);
		Button ("CloseRateUs", rateUs, menu.CloseRateuspanel);
		Button ("CrossPromotion", moreGames, menu.CrossPromotionAd);
		Button ("CloseMoreGames", moreGames, menu.CloseMoreGamesPanel);
		Button ("RewardedAd", bonus, menu.ShowRewardedAd);
		Button ("CloseBonus", bonus, menu.CloseBonusPanel);
		menu.notAvailableTxt = Label ("NotAvailable", bonus, "No video available", false).gameObject;
	}

	public static void Mission () {
		GameObject canvas = Make ("Canvas", null);
		GameController game = Make ("GameController", null).AddComponent<GameController> ();
		TextTyper typer = game.gameObject.AddComponent<TextTyper> ();
		GameObject objective = Make ("ObjectivePanel", canvas);
		typer.anim = objective.AddComponent<Animator> ();
		typer.anim.enabled = false;
		typer.text = Label ("Objective", objective, "");

		game.playerJets = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject jet = game.playerJets [i] = Make ("Jet" + i, null, false);
			jet.AddComponent<PlayerController> ();
			jet.AddComponent<DamageManager> ();
			jet.AddComponent<AudioSource> ();
			jet.AddComponent<boundary> ().rayDistance = 500;
		}
		// Level i holds i + 1 enemies, each with its radar marker on layer 9; the first is straight
		// ahead of the spawn point.
		game.levels = new GameObject[10];
		game.spawnPoints = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			GameObject spawn = game.spawnPoints [i] = Make ("Spawn" + i, null);
			spawn.transform.position = new Vector3 (i * 1000, 100, 0);
			game.levels [i] = Make ("Level" + i, null, false);
			// For level i, j runs from 0 to i, so level 2 holds three enemies at x 2000, 2100 and
			// 2200, each 200 along z from its spawn at (2000, 100, 0).
			for (int j = 0; j <= i; j++) {
				GameObject enemy = Make ("Enemy" + j, game.levels [i]);
				enemy.tag = "Enemy";
				enemy.transform.position = spawn.transform.position + new Vector3 (j * 100, 0, 200);
				GameObject marker = Make ("Marker", enemy);
				// Each marker is a sphere of radius 10 at its enemy's position, which
				// Physics.Raycast can hit; its SpriteRenderer starts hidden.
				marker.layer = 9;
				marker.transform.position = enemy.transform.position;
				marker.AddComponent<SphereCollider> ().radius = 10;
				marker.AddComponent<SpriteRenderer> ().enabled = false;
			}
		}

		// Several panels hold a Home button; Click takes the first one that is shown, so only the
		// open panel's copy answers.
		game.pausePanel = Make ("PausePanel", canvas, false);
		Button ("Resume", game.pausePanel, game.Resume);
		Button ("Home", game.pausePanel, game.Home);
		game.gameOverPanel = Make ("GameOverPanel", canvas, false);
		Button ("Home", game.gameOverPanel, game.Home);
		Button ("Restart", game.gameOverPanel, game.Restart);
		game.levelCompletePanel = Make ("LevelCompletePanel", canvas, false);
		// Zero x scale keeps this panel and its buttons hidden in Shown even once it is active,
		// until its scale changes.
		game.levelCompletePanel.transform.localScale = new Vector3 (0, 1, 1);
		Button ("Next", game.levelCompletePanel, game.Next);
		Button ("Home", game.levelCompletePanel, game.Home);
		Button ("RateUs", game.levelCompletePanel, game.RateUs);
		game.targetsText = Label ("Targets", canvas, "");
		game.hpText = Label ("HPText", canvas, "");
		game.hp = Make ("HP", canvas).AddComponent<Slider> ();
		Make ("Background", game.hp.gameObject).AddComponent<Image> ();
		Make ("Fill", game.hp.gameObject).AddComponent<Image> ();
		game.missionAccomplishedText = Label ("MissionAccomplished", canvas, "Mission accomplished", false).gameObject;
		GameObject calibration = game.calliberationgImage = Make ("Calibration", canvas);
		calibration.AddComponent<Image> ();
		Button ("Calibrate", calibration, () => game.Collaborate (calibration));
		game.joyStickControls = Make ("JoystickControls", canvas);
		game.joyStickControls.AddComponent<Image> ();
		game.tiltControls = Make ("TiltControls", canvas);
		game.tiltControls.AddComponent<Image> ();
	}
}
