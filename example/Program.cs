// The host's part, which Unity would do for this game: it lays out the two scenes and the assets
// that the scripts find by name or read from inspector fields (Unity keeps those in scene and
// prefab files), starts the first scene and runs frames on the engine stand-in, fed by typed
// commands. Art is blank: textures, sprites, clips and fonts are named placeholders.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main sets the culture and save folder, Start hands the two scene builders below to Engine and
/// loads the first, commands then drive Engine, and Show prints Engine's state back.
/// </summary>
public static class Host {
	public const string FirstScene = "preloader";
	const string Commands = "commands: show | tap X Y | key Escape | key Space | drag DY | wait S | quit";

	public static void Main() {
		// Invariant culture here and for later threads, so float.Parse reads "480.5" with a dot,
		// and numbers print with a dot, whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must be set before Start, which creates this folder under the working directory.
		Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
		Start();
		Engine.Wait(1);
		Console.WriteLine(Commands);
		int printed = 0;
		string line;
		// Ends on "quit", at end of input (ReadLine gives null), or once the stub's
		// Application.Quit sets Engine.QuitRequested.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			// RemoveEmptyEntries lets words be split by several spaces; a blank line leaves no
			// words and is skipped.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// A missing word ("tap 5" throws on w[2]), a bad number or key name, or an exception
			// raised inside the engine call is printed after "? ", and the loop goes on.
			try {
				switch (w[0]) {
					case "show": Show(); break;
					case "tap": Engine.Tap(float.Parse(w[1]), float.Parse(w[2])); break;
					// Enum.Parse is case-sensitive and knows only the names the stub's KeyCode
					// defines: None, Escape, Space.
					case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); break;
					case "drag": Engine.Drag(float.Parse(w[1])); break;
					case "wait": Engine.Wait(float.Parse(w[1])); break;
					// Returns at once, so log lines from the last command are never printed.
					case "quit": return;
					default: Console.WriteLine(Commands); break;
				}
			}
			catch (Exception e) {
				Console.WriteLine("? " + e);
			}
			// printed counts the log lines already echoed, so each line appears once, after the
			// command that caused it, even a failed one.
			for (; printed < Engine.LogLines.Count; printed++) Console.WriteLine(Engine.LogLines[printed]);
		}
	}

	/// <summary>Screen 960x640, the scenes registered, the first scene loaded.</summary>
	public static void Start() {
		Screen.width = 960;
		Screen.height = 640;
		Directory.CreateDirectory(Application.persistentDataPath);
		// Each builder is registered under the scene name that loads ask for; LoadScene then
		// starts the first.
		Engine.AddScene(FirstScene, Preloader);
		Engine.AddScene("gameScreen", GameScreen);
		Engine.LoadScene(FirstScene);
	}

	/// <summary>What OnGUI drew in the last frame, then every active object on screen with a collider
	/// or a sprite, each with its screen point (to tap, where it has a collider) and its renderer's
	/// colour where that is not white.</summary>
	static void Show() {
		foreach (DrawnItem d in Engine.Drawn) {
			bool control = d.kind == "button" || d.kind == "slider";
			// The tap point is the rect's centre, turned from GUI's top-left coordinates into the
			// bottom-left ones "tap" takes: x 100, y 50, 200 by 40 gives tap 200 570, and
			// GUI.Tapped turns 570 back into 70, inside the rect.
			Console.WriteLine(d.kind + ": " + d.text + (control ? "  tap " + (int)(d.rect.x + d.rect.width / 2) + " " + (int)(Screen.height - d.rect.y - d.rect.height / 2) : ""));
		}
		Camera[] cameras = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null).ToArray();
		// Each object is printed through the first camera whose screen holds it; the break stops a
		// second print.
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && (g.GetComponent<Collider2D>() != null || g.GetComponent<SpriteRenderer>() != null))) {
			foreach (Camera c in cameras) {
				// MyPlayer at (0, -4) through Main Camera at (0, 0, -10), size 5, aspect 960/640 =
				// 1.5: x = (0 / 7.5 + 1) / 2 * 960 = 480, y = (-4 / 5 + 1) / 2 * 640 = 64.
				Vector3 s = c.WorldToScreenPoint(g.transform.position);
				if (s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
				Color32 k = g.renderer == null ? Color.white : g.renderer.material.color;
				string colour = k.r == 255 && k.g == 255 && k.b == 255 && k.a == 255 ? "" : "  color " + k.r + "," + k.g + "," + k.b + "," + k.a;
				// "tap " is printed only for objects with a Collider2D, since the stub's casts
				// test colliders alone.
				Console.WriteLine("object: " + g.name + " (" + LayerMask.LayerToName(g.layer) + ")  " + (g.GetComponent<Collider2D>() != null ? "tap " : "") + (int)s.x + " " + (int)s.y + colour);
				break;
			}
		}
	}

	static void Preloader() {
		GameObject background = new GameObject("Background");
		AudioSource music = background.AddComponent<AudioSource>();
		music.clip = new AudioClip("background_music");
		background.AddComponent<DontDestoryOnLoad>();
		// Fill supplies only textures, clips, fonts and skins, so loading_text and audio are set
		// by hand.
		LevelPreloader loader = Fill(new GameObject("LevelPreloader").AddComponent<LevelPreloader>());
		loader.loading_text = Sprite("loading_text", 0, -1, 3, 0.5f);
		loader.audio = music;
	}

	static void GameScreen() {
		// Unity's scene holds a Background too; DontDestoryOnLoad destroys this later copy.
		new GameObject("Background").AddComponent<DontDestoryOnLoad>();
		// Resources.Add overwrites entries under the same path, so building this scene again
		// replaces the prefabs instead of adding copies.
		Prefabs();

		GameObject manager = new GameObject("GameManager");
		MyGameManager game = manager.AddComponent<MyGameManager>();
		ProgressBar bar = manager.AddComponent<ProgressBar>();
		// Set before Fill, which skips fields that are not null, so these two stay 256x128 while
		// the bar's other textures get 64x64.
		bar.healthGrupArkaplanTasarimi = new Texture2D(256, 128) { name = "healthGrupArkaplanTasarimi" };
		bar.bulletGrupArkaplanTasarimi = new Texture2D(256, 128) { name = "bulletGrupArkaplanTasarimi" };
		Fill(bar);

		GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
		main.AddComponent<Camera>();
		main.transform.position = new Vector3(0, 0, -10);
		// The report is far from the play field, so the two cameras' taps never meet.
		GameObject second = new GameObject("GameOverCamera");
		second.AddComponent<Camera>();
		// At size 5 and aspect 1.5 this camera sees x from 92.5 to 107.5, and the main camera sees
		// -7.5 to 7.5.
		second.transform.position = new Vector3(100, 0, -10);

		GameObject barrel = new GameObject("Barrel");
		barrel.transform.position = new Vector3(6.3f, -1.5f, 0);
		BarrelMotor motor = Fill(barrel.AddComponent<BarrelMotor>());
		motor.audio = barrel.AddComponent<AudioSource>();
		motor.audio_gunshot = barrel.AddComponent<AudioSource>();
		motor.bullet_cursor = Engine.MakeAsset(Sprite("bullet_cursor", 0, 0, 0.3f, 0.3f));
		motor.bullet_cursor.AddComponent<CursorProperty>();
		GameObject holder = Child("BarrelHolder", barrel, 0, 0);
		for (int i = 0; i < 6; i++) {
			double a = Math.PI / 2 + i * Math.PI / 3;
			// Six chambers 60 degrees apart on a circle of radius 0.6, the first straight up: i =
			// 0 gives (0, 0.6), i = 1 about (-0.52, 0.3).
			GameObject chamber = Child("Mermi", holder, (float)(0.6 * Math.Cos(a)), (float)(0.6 * Math.Sin(a)));
			chamber.layer = LayerMask.NameToLayer("Mermi");
			chamber.AddComponent<CircleCollider2D>().radius = 0.25f;
		}
		// The same point relative to the barrel as the top chamber, since the holder sits at the
		// barrel's origin.
		Child("AktifMermiBulucu", barrel, 0, 0.6f);
		Child("txt_reload_warning", barrel, 0, -1.2f);

		GameObject player = Sprite("MyPlayer", 0, -4, 1.5f, 1.8f);
		player.layer = LayerMask.NameToLayer("MyPlayer");
		player.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.8f);

		GameObject menu = new GameObject("_menuButtons");
		MenuButtonManager buttons = Fill(menu.AddComponent<MenuButtonManager>());
		buttons.btn_replay = Button("btn_replay", 0, 0, false);
		buttons.btn_play = Button("btn_play", 0, 0, false);
		buttons.btn_pause = Button("btn_pause", 0, 0, true);
		buttons.btn_upgrade = Button("btn_upgrade", 0, 0, true);
		buttons.btn_upgrade_aktif = Button("btn_upgrade_aktif", 0, 0, false);
		// The field btn_info holds the object named btn_help.
		buttons.btn_info = Button("btn_help", 0, 0, true);
		buttons.btn_settings = Button("btn_settings", 0, 0, true);
		buttons.btn_main_link = Button("btn_info_main_link", -5.5f, 3.5f, false);
		buttons.mesaj_arka_plan = Sprite("mesaj_arka_plan", 0, 0, 13, 7, false);
		buttons.pg_main = Sprite("pg_main", 0, 0, 11, 6, false);
		// z = -3 puts this page nearer the cameras at z = -10 than the z = 0 buttons, and the
		// stub's casts list the lowest z first.
		buttons.pg_main.transform.position = new Vector3(0, 0, -3);
		Button("btn_info_howwhattoshoot", 0, 1, true).transform.parent = buttons.pg_main.transform;
		Button("btn_info_comboshots", 0, -1, true).transform.parent = buttons.pg_main.transform;
		buttons.pg_shootinfo = Sprite("pg_shootinfo", 0, 0, 11, 6, false);
		buttons.pg_comboshots = Sprite("pg_comboshots", 0, 0, 11, 6, false);

		GameObject report = new GameObject("GameOverReport");
		report.transform.position = new Vector3(100, 0, 0);
		GameOverButtonMotor gameOver = report.AddComponent<GameOverButtonMotor>();
		game.gameoverButtonMotor = gameOver;
		Report(report, "btn_play", 0, 1.8f);
		string[] gps = { "btn_gps_login", "btn_gps_logout", "btn_gps_leaderboard", "btn_gps_achievements", "btn_gps_rateus" };
		string[] facebook = { "btn_facebook_login", "btn_facebook_submit_score", "btn_facebook_invite_friends", "btn_facebook_screenshot_button" };
		// Local rows under the report: GPS buttons at x -4 to 4 in steps of 2 on y 0, and facebook
		// ones at -3, -1, 1, 3 on y -1.5, so around world x 100.
		for (int i = 0; i < gps.Length; i++) Report(report, gps[i], -4 + 2 * i, 0);
		for (int i = 0; i < facebook.Length; i++) Report(report, facebook[i], -3 + 2 * i, -1.5f);
		Report(report, "btn_ourGames", 0, -3);
		// Every public GameObject field of GameOverButtonMotor gets the report child with the same
		// name, so each such field needs a Report call above with exactly that name.
		foreach (FieldInfo f in typeof(GameOverButtonMotor).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(gameOver, report.transform.Find(f.Name).gameObject);
		for (int i = 0; i < 3; i++) {
			GameObject coin = Sprite("coin" + i, 0, 0, 0.8f, 0.8f);
			coin.transform.parent = report.transform;
			// Local x -1, 0, 1 give world x 99, 100, 101; coinList keeps them in that order.
			coin.transform.localPosition = new Vector3(-1 + i, 3.5f, 0);
			bar.coinList.Add(coin);
		}

		// The main camera sees y -5 to 5, so these points at y -6 lie just below the screen, and
		// the bonus points at x ±8 lie just past its sides at ±7.5.
		Point("FirlatmaNoktasi01", -5, -6);
		Point("FirlatmaNoktasi00", -3, -6);
		Point("FirlatmaNoktasi11", 5, -6);
		Point("FirlatmaNoktasi10", 3, -6);
		Point("BonusFirlatmaNoktasi00", -8, 3);
		Point("BonusFirlatmaNoktasi11", 8, 3);

		// Under the launch points and as wide as every flight: what falls unshot enters it.
		GameObject destroyer = Point("Destroyer", 0, -9);
		destroyer.AddComponent<DestroyerMotor>();
		BoxCollider2D floor = destroyer.AddComponent<BoxCollider2D>();
		// A trigger 80 wide at y -9; throwables carry a Rigidbody2D, which the stub's Simulate
		// needs on one side before it sends OnTriggerEnter2D.
		floor.size = new Vector2(80, 1);
		floor.isTrigger = true;
	}

	/// <summary>The prefabs the scripts load by path, and the combo sprites.</summary>
	static void Prefabs() {
		Throwable("bottle", AtilabilirObjeTipleri.NormalObje, BonusObjeTipleri.BonusYok, 5);
		Throwable("winebottle", AtilabilirObjeTipleri.NormalObje, BonusObjeTipleri.BonusYok, 5);
		Throwable("atnali", AtilabilirObjeTipleri.NormalObje, BonusObjeTipleri.BonusYok, 10);
		Throwable("serifyildizi", AtilabilirObjeTipleri.NormalObje, BonusObjeTipleri.BonusYok, 15);
		Throwable("siseyesil", AtilabilirObjeTipleri.NormalObje, BonusObjeTipleri.BonusYok, 5);
		// Throwable returns the component so each bonus amount can be set on the same line.
		Throwable("bonuscan", AtilabilirObjeTipleri.BonusObje, BonusObjeTipleri.BonusCan, 1).vuruldugundaBonusCanDegeri = 1;
		Throwable("bonuskumsaati", AtilabilirObjeTipleri.BonusObje, BonusObjeTipleri.BonusZaman, 1).vuruldugundaBonusZamanDegeri = 5;
		Throwable("bonuskursun", AtilabilirObjeTipleri.BonusObje, BonusObjeTipleri.BonusKursun, 1).vuruldugundaBonusKursunDegeri = 12;
		Throwable("patlayicidinamit", AtilabilirObjeTipleri.Patlayici, BonusObjeTipleri.BonusYok, 0);
		GameObject combo = Sprite("combo", 0, 0, 2, 1);
		combo.AddComponent<Animator>();
		combo.AddComponent<ComboObjesi>();
		Resources.Add("Prefabs/combo", combo);
		for (int i = 2; i <= 6; i++) Resources.Add("Sprites/combox" + i, new Sprite("combox" + i, 2, 1));
	}

	/// <summary>
	/// A throwable prefab at the origin: a body so the stub's physics makes it fall, a collider the
	/// sprite's size, and its kinds and points, stored under "Prefabs/" plus its name.
	/// </summary>
	static AtilabilirObjeler Throwable(string name, AtilabilirObjeTipleri type, BonusObjeTipleri bonus, int points) {
		GameObject g = Sprite(name, 0, 0, 1.2f, 1.6f);
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.6f);
		AtilabilirObjeler o = g.AddComponent<AtilabilirObjeler>();
		o.objeTuru = type;
		o.bonusTipi = bonus;
		o.vuruldugundaPuanDegeri = points;
		Resources.Add("Prefabs/" + name, g);
		return o;
	}

	static GameObject Sprite(string name, float x, float y, float width, float height, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
		// SetActive comes last, after the renderer is added.
		g.SetActive(active);
		return g;
	}

	static GameObject Button(string name, float x, float y, bool active) {
		GameObject g = Sprite(name, x, y, 1.2f, 1.2f, active);
		// Menu buttons go on the MenuObjeleri layer with a 1.2 box, the size of their sprite.
		g.layer = LayerMask.NameToLayer("MenuObjeleri");
		g.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
		return g;
	}

	static void Report(GameObject report, string name, float x, float y) {
		GameObject g = Sprite(name, 0, 0, 1.6f, 1.2f);
		g.layer = LayerMask.NameToLayer("GameOverGUI");
		g.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.2f);
		g.transform.parent = report.transform;
		// The child is made at the origin and then placed by localPosition, so x and y are
		// relative to the report.
		g.transform.localPosition = new Vector3(x, y, 0);
	}

	static GameObject Child(string name, GameObject parent, float x, float y) {
		GameObject g = Sprite(name, 0, 0, 0.4f, 0.4f);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Point(string name, float x, float y) {
		// Only a transform, no sprite or collider, so Show never lists it.
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>Inspector fields of art, sound and skins: blank ones named after their fields.</summary>
	static T Fill<T>(T behaviour) where T : MonoBehaviour {
		// GetFields gives T's public instance fields, T being the type at the call site; only null
		// fields are filled, so values set earlier stay, and fields of other types stay null.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(behaviour) == null)) {
			if (f.FieldType == typeof(Texture2D)) f.SetValue(behaviour, new Texture2D(64, 64) { name = f.Name });
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(behaviour, new AudioClip(f.Name));
			else if (f.FieldType == typeof(Font)) f.SetValue(behaviour, new Font { name = f.Name });
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(behaviour, new GUISkin { name = f.Name });
		}
		return behaviour;
	}
}
