// The game's scene and prefabs as the Unity player would load them: the objects that carry the scripts, the inspector
// references, and the assets registered under the paths that Resources.Load asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
	static readonly Assembly game = typeof(Building).Assembly;

	// Builds the scene (scripts awake in the order the game relies on); the first Step runs their Start.
	public static void Build()
	{
		roots.Clear();
		clickManager.instance = new clickManager();	// a new run starts with no window holding the clicks
		// Each name added here goes into Host.Absent; the map buttons L01–L45 are added the same
		// way in the loop below.
		foreach (var n in new[] { "icons", "icon_repair", "icon_upgrade", "icon_time", "icon_progress", "icon_check", "icon_task", "icon_pers", "!Message",
			"circle", "fx_repair", "fx_deleteblocker", "fx_axe_particle", "Background", "Background_water", "!input_lock!", "!buildingsHL!", "!avatar_rt!" })
			Host.Absent.Add(n);
		for (int n = 1; n <= 45; n++) Host.Absent.Add("L" + n.ToString("00"));	// each map button is on one page only
		// The screen size matches the cameras' 1366×768 resolution set below, and its centre
		// (683,384) is the position the screen roots are moved to at the end of Build.
		Screen.width = 1366;
		Screen.height = 768;

		foreach (var c in new[] { "cam_main", "cam_ui", "cam_scroll", "cam_scroll_2", "cam_dialogue" })
		{
			// orthographicSize is half the visible height, so 384 shows the full 768 pixels
			// vertically, one world unit per screen pixel.
			var cam = Add<Camera>("2D/" + c);
			cam.orthographicSize = 384;
			Add<tk2dCamera>("2D/" + c).resolution = new Vector2(1366, 768);
		}
		// Tagged so that a lookup of the main camera by tag finds cam_main rather than one of the
		// other four.
		Node("2D/cam_main").tag = "MainCamera";

		Windows();
		Hud();

		Button("Intro/btn");
		Add<tk2dTextMesh>("Intro/btn/text").text = "Intro";

		// The Menu root is centred at the end of Build but left out of the activation list there,
		// so it stays inactive after Build.
		Add<MenuController>("Menu");
		foreach (var b in new[] { "btnPlay", "btnExposition", "btnAchievements", "btnProfiles", "btnOptions", "btnCredits", "btnExit" })
			Button("Menu/buttons/" + b);
		Add<tk2dTextMesh>("Menu/user/name");

		MapScreen();

		// The screen's back object is made inactive before the Loading script is added, so the
		// loading screen starts hidden; Cinematic, Exposition, fade and Survey follow the same
		// pattern.
		Node("Loading/back").SetActive(false);
		Add<tk2dSlicedSprite>("Loading/back/loading/progress");
		Add<tk2dTextMesh>("Loading/back/text/text");
		Add<Loading>("Loading");

		Node("Cinematic/back").SetActive(false);
		// Each of the two cinematic buttons also gets an hl sprite child under it.
		foreach (var b in new[] { "back/btnNext", "back/btnSkip" }) { Button("Cinematic/" + b); Add<tk2dSprite>("Cinematic/" + b + "/hl"); }
		Add<SpriteRenderer>("Cinematic/back/back/fade");
		Add<tk2dTextMesh>("Cinematic/back/text");
		Add<Cinematic>("Cinematic");

		Node("Exposition/back").SetActive(false);
		Button("Exposition/back/btnMenu");
		foreach (var a in new[] { "stoneDummy", "solarDisk", "crystalOfLight", "dragoClaw", "amuletOfTears", "birdAutomata", "vialOfLife",
			"capturedLightning", "flyingEarth", "evergrowingBush", "stoneFocil", "pieceOfBuilding" })
		{
			Add<tk2dSprite>("Exposition/back/a/" + a).SetSprite(a);
			var hl = Add<tk2dSprite>("Exposition/back/a/" + a + "/HL");
			hl.SetSprite(a + "_hl");
			hl.color = new Color(1, 1, 1, 0);
			Button("Exposition/back/a/" + a + "/box");
		}
		Add<Exposition>("Exposition");

		Node("fade/black").SetActive(false);
		Add<tk2dSprite>("fade/black");
		Add<fade>("fade");
		Add<tk2dSprite>("cursor");
		Add<cursor>("cursor");

		Node("Survey/panel").SetActive(false);
		Button("Survey/panel/btnClose");
		Add<Survey>("Survey");

		Level();
		Add<EditorController>("Editor");
		// These scripts all share the one Game object and are added in the order listed.
		foreach (var t in new[] { typeof(bgMusic), typeof(Players), typeof(UserSettings), typeof(Achievements), typeof(Loader), typeof(Tasks),
			typeof(CinemaController), typeof(Cutscenes), typeof(ui_helper), typeof(Localization) })
			Add(t, "Game");

		// Prefabs runs before GameController is added, so every Prefabs/... and Editor_Icons/...
		// path is already registered with Host by then.
		Prefabs();
		Add<GameController>("Game");

		foreach (var name in new[] { "Intro", "Menu", "Map", "Loading", "Cinematic", "Exposition", "Survey" }) roots[name].transform.position = new Vector3(683, 384, 0);	// screens held at the centre, as UI_windows
		// Roots become active only here. Menu, Level and Editor are not listed and remain
		// inactive, and a missing key here would throw KeyNotFoundException.
		foreach (var name in new[] { "2D", "UI_windows", "UI", "Intro", "Map", "Loading", "Cinematic", "Exposition", "fade", "cursor", "Survey", "Game" })
			roots[name].SetActive(true);
	}

	// Objects by path "root/child/...", made where missing; a new root starts inactive.
	public static GameObject Node(string path)
	{
		// The path is split at the first slash only, so "UI/root/pause" gives ["UI", "root/pause"]
		// and a bare "UI" gives a single segment.
		var segs = path.Split(new[] { '/' }, 2);
		if (!roots.TryGetValue(segs[0], out var root))
		{
			root = roots[segs[0]] = new GameObject(segs[0]);
			root.SetActive(false);
		}
		var t = root.transform;
		// With a single segment the loop runs zero times and the root itself is returned.
		foreach (var seg in segs.Length == 1 ? new string[0] : segs[1].Split('/'))
		{
			// This matches only a direct child with exactly this name; if two children share the
			// name, the first in child order is used.
			var next = t.Cast<Transform>().FirstOrDefault(c => c.name == seg);
			// With worldPositionStays false, a new child keeps its default local transform and so
			// sits at its parent's position.
			if (next == null) (next = new GameObject(seg).transform).SetParent(t, false);
			t = next;
		}
		return t.gameObject;
	}

	/// <summary>
	/// A component of type t already on the object is reused, otherwise one is added. Either way
	/// Inspect fills its still-null fields, so a second Add on the same path returns the same
	/// component.
	/// </summary>
	static Component Add(Type t, string path)
	{
		var g = Node(path);
		var c = g.GetComponents(t).FirstOrDefault() ?? g.AddComponent(t);
		Inspect(c);
		return c;
	}
	static T Add<T>(string path) where T : Component => (T)Add(typeof(T), path);

	/// <summary>
	/// The BoxCollider is what marks the object as a click target for Clickable and as [click] in
	/// Show.
	/// </summary>
	static clickable Button(string path)
	{
		Add<BoxCollider>(path);
		return Add<clickable>(path);
	}

	// What the inspector gives a script: empty lists and texts, blank prefabs, child transforms.
	static void Inspect(Component c)
	{
		// The walk climbs from the concrete type through its base classes while they belong to the
		// game's assembly, so Building's fields are filled on a subclass but MonoBehaviour's are
		// not. DeclaredOnly keeps each field from being visited twice.
		for (var t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
			{
				// Readonly fields, [NonSerialized] fields and fields that already hold a value are
				// skipped, so a field initialised in code, like Achievements.Counts = new int[6],
				// keeps its value.
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
				var ft = f.FieldType;
				object v = null;
				if (ft == typeof(string)) v = "";
				else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
				else if (ft == typeof(GameObject)) v = Prefab(c.GetType().Name + "." + f.Name, PrefabScripts.TryGetValue(f.Name, out var s) ? s : new Type[0]);
				else if (ft == typeof(Transform)) v = c.transform.Find(f.Name);
				else if (ft.IsClass && ft.Assembly == game && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft)
					&& !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
				// When v stays null, as for a Transform with no direct child of that name or a
				// field of any other type, the field is left unchanged.
				if (v != null) f.SetValue(c, v);
			}
	}

	// Scripts on the prefabs that inspector fields of these names hold.
	static readonly Dictionary<string, Type[]> PrefabScripts = new Dictionary<string, Type[]>
	{
		["icon_repair"] = new[] { typeof(icon_repair_anim) },
		["icon_upgrade"] = new[] { typeof(icon_upgrade_anim) },
		["icon_time"] = new[] { typeof(icon_time_anim) },
		["icon_progress"] = new[] { typeof(icon_progress_anim) },
		["icon_check"] = new[] { typeof(icon_check_anim) },
		["icon_task"] = new[] { typeof(icon_task_anim) },
		["icon_pers"] = new[] { typeof(icon_pers_anim) },
		["ResDropped_Prefab"] = new[] { typeof(ResDropped) },
		["BonusPrefab"] = new[] { typeof(tk2dSprite), typeof(BoxCollider), typeof(clickable) },
		["ItemPrefab"] = new[] { typeof(tk2dSprite), typeof(BoxCollider), typeof(clickable) },
	};

	// A blank object held out of the scene, registered like an asset.
	static GameObject Prefab(string path, params Type[] scripts)
	{
		// The object's name is the text after the last slash: "Prefabs/Buildings/farm" gives
		// "farm". A path with no slash, such as "UIAnim.prefabResourceInc", is used whole because
		// LastIndexOf returns -1.
		var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Host.Register(path, g);
		// The circle child is made before the scripts are added and inspected, so Inspect's child
		// lookup by field name can already see it.
		if (scripts.Contains(typeof(icon_pers_anim))) new GameObject("circle").transform.parent = g.transform;
		// For the bonus prefab this hides the parent of text/shadow, that is, its text object.
		if (path == "BonusController.BonusPrefab") g.transform.Find("text/shadow").parent.gameObject.SetActive(false);
		// Scripts are added and inspected in array order; for BonusPrefab that is tk2dSprite, then
		// BoxCollider, then clickable.
		foreach (var t in scripts) Inspect(g.AddComponent(t));
		if (g.GetComponents<icon_time_anim>().Length > 0)
		{
			var front = g.transform.Find("front").gameObject;
			front.AddComponent<progressbar>();
			// The front of the time icon gets a progress bar over a 32×32 quad centred on its
			// origin, with corners at ±16 and UVs from 0 to 1 matching those corners.
			front.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-16, -16, 0), new Vector3(16, -16, 0), new Vector3(-16, 16, 0), new Vector3(16, 16, 0) },
				uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) } };
		}
		return g;
	}

	static void Windows()
	{
		// Each window script maps to space-separated button paths relative to its window child;
		// for example, windowWinner gets window/footer/button_ok and window/footer/button_replay.
		var buttons = new Dictionary<Type, string>
		{
			[typeof(windowBriffing)] = "footer/button",
			[typeof(windowWinner)] = "footer/button_ok footer/button_replay",
			[typeof(windowItem)] = "footer/button_ok",
			[typeof(windowItem2)] = "footer/button_ok",
			[typeof(windowLooser)] = "footer/button_ok footer/button_replay",
			[typeof(windowInGameMenu)] = "content/button_resume content/button_map content/button_options content/button_records content/button_exit content/button_replay content/button_gamemode",
			[typeof(windowOptions)] = "content/button_sound content/button_music footer/button_ok",
			[typeof(windowTableOfRecords)] = "footer/button_ok",
			[typeof(windowMode)] = "content/mode0 content/mode1 content/mode2 content/mode3 footer/button_ok footer/button_cancel",
			[typeof(windowAchivments)] = "footer/button_ok",
			[typeof(windowProfiles)] = "footer/button_add footer/button_select footer/button_delete content/list/0 content/list/1 content/list/2 content/list/3 content/list/4 content/list/5 content/list/6 content/list/7 content/list/8 content/list/9",
			[typeof(windowAreYou)] = "footer/button_ok footer/button_cancel",
			[typeof(windowCredits)] = "footer/button_ok",
			[typeof(windowCompleteItem)] = "footer/button_ok",
			[typeof(windowCrystall)] = "footer/button_ok",
			[typeof(windowNewPlayer)] = "footer/button_ok",
			[typeof(windowHelp)] = "footer/button_ok header/button_x footer/arrow_left footer/arrow_right",
			[typeof(windowFullItem)] = "footer/button_ok",
			[typeof(windowItemMulty)] = "footer/button_ok",
			[typeof(windowPhoto)] = "footer/button_ok",
			[typeof(windowReplay)] = "footer/button_ok footer/button_cancel",
			[typeof(windowTutorial)] = "header/button_x content/dontshow/cb",
			[typeof(windowTutorialBrif)] = "footer/button_ok",
		};
		Node("UI_windows").transform.position = new Vector3(683, 384, 0);	// 2D Toolkit's screen: (0,0) bottom-left, centre (683,384)
		foreach (var w in buttons)
		{
			var path = "UI_windows/" + w.Key.Name;
			// The window child is created inactive before its buttons and script, so every window
			// starts closed.
			Node(path + "/window").SetActive(false);
			foreach (var b in w.Value.Split(' ')) Button(path + "/window/" + b);
			// The script goes on UI_windows/<type name> after window and its buttons exist, so a
			// Transform field named window is filled by Inspect.
			Add(w.Key, path);
		}
		Add<tk2dTextMesh>("UI_windows/windowFullItem/window/header/itemname");
		Add<BoxCollider>("UI_windows/windowAchivments/window/content/slider");
		Add<dragable>("UI_windows/windowAchivments/window/content/slider").freezed = true;
		// Four briefing goal rows, numbered 0 to 3, each with a text and each hidden until used.
		for (int i = 0; i < 4; i++)
		{
			Add<tk2dTextMesh>("UI_windows/windowBriffing/window/content/goals_text/goals/" + i + "/text");
			Node("UI_windows/windowBriffing/window/content/goals_text/goals/" + i).SetActive(false);
		}
	}

	static void Hud()
	{
		Node("UI/root");
		Node("UI/root/pause").SetActive(false);
		Add<tk2dSprite>("UI/root/pause");
		Add<tk2dTextMesh>("UI/root/pause/text").text = "UI.pause";
		Button("UI/root/pause/collider");
		Add<tk2dCameraAnchor>("UI/root/resources_panel");
		Button("UI/root/resources_panel/btnPause");
		Add<tk2dSlicedSprite>("UI/root/resources_panel/back");
		// Each resource gets a sprite named res_ plus its key (res_tree for tree) and a num text
		// that starts at "0".
		foreach (var r in new[] { "tree", "food", "crystall", "water" })
		{
			Add<tk2dSprite>("UI/root/resources_panel/back/" + r).SetSprite("res_" + r);
			Add<tk2dTextMesh>("UI/root/resources_panel/back/" + r + "/num").text = "0";
		}
		Add<tk2dTextMesh>("UI/root/resources_panel/score");
		Add<tk2dTextMesh>("UI/root/resources_panel/level");
		Add<tk2dSlicedSprite>("UI/root/resources_panel/timer/fill");
		Node("UI/root/select").SetActive(false);
		Add<tk2dSprite>("UI/root/select");
		Node("UI/root/buildingInfo_panel").SetActive(false);
		Node("UI/root/buttons/cheatmode").SetActive(false);
		Add<Inventory>("UI/root/items");
		Add<tk2dSprite>("UI/root/items/back");
		Add<tk2dTextMesh>("UI/root/itemInfo/panel/text");
		Add<tk2dSlicedSprite>("UI/root/bonus_panel/back/fill");
		Add<tk2dTextMesh>("UI/root/bonus_panel/bonusInfo/panel/text");
		Node("UI/root/bonus_panel/bonusInfo").SetActive(false);
		Button("UI/root/cinema_skip/btn");
		Add<tk2dCameraAnchor>("UI/root/cinema_skip");
		Add<tk2dCameraAnchor>("UI/root/cinema_bottom");
		Add<tk2dCameraAnchor>("UI/root/tasks");
		Add<tk2dCameraAnchor>("UI/root/timer_panel");
		Add<tk2dTextMesh>("UI/root/capital/leafs");
		Add<Capital>("UI/root/capital");

		Node("UI/root/cinema_bottom/Dialogue/window").SetActive(false);
		// The dialogue window starts hidden and sits 150 units below cinema_bottom.
		Node("UI/root/cinema_bottom/Dialogue/window").transform.localPosition = new Vector3(0, -150, 0);
		Button("UI/root/cinema_bottom/Dialogue/window/frame/bg");
		Add<tk2dSprite>("UI/root/cinema_bottom/Dialogue/window/frame/back");
		Add<tk2dTextMesh>("UI/root/cinema_bottom/Dialogue/window/frame/text_back/text");
		// One avatar sprite per speaker, named avatar_ plus the speaker (avatar_jim for jim), all
		// hidden at first.
		foreach (var p in new[] { "abraham", "anna", "jim", "monk", "scientist" })
		{
			Add<tk2dSprite>("UI/root/cinema_bottom/Dialogue/window/frame/" + p).SetSprite("avatar_" + p);
			Node("UI/root/cinema_bottom/Dialogue/window/frame/" + p).SetActive(false);
		}
		Button("UI/root/cinema_bottom/Dialogue/window/btnSkip");
		Add<tk2dSprite>("UI/root/cinema_bottom/Dialogue/window/btnSkip/hl");
		Add<Dialogue>("UI/root/cinema_bottom/Dialogue");

		var arrows = new Transform[3];
		for (int i = 0; i < 3; i++) (arrows[i] = Node("UI/root/tutorial/arrow" + i).transform).gameObject.SetActive(false);
		Button("UI/root/tutorial/click");
		Node("UI/root/tutorial/hole").SetActive(false);
		// Inspect has already given arrows an empty array; this replaces it with the three hidden
		// arrow transforms.
		Add<Tutorial>("UI/root/tutorial").arrows = arrows;
		// the game keeps the hint window under the tutorial, which sits at the screen's centre as the windows do
		Node("UI/root/tutorial").transform.localPosition = new Vector3(683, 384, 0);
		// Reparenting with worldPositionStays false keeps windowTutorial's local transform, so it
		// follows the tutorial object's position.
		Node("UI_windows/windowTutorial").transform.SetParent(Node("UI/root/tutorial").transform, false);

		Add<iUI>("UI");
		Add<BonusController>("UI");
		Add<UIAnim>("UI").prefabResourceInc.transform.Find("num/shadow");
	}

	static void MapScreen()
	{
		Node("Map/Screen").SetActive(false);
		Add<Animation>("Map/Screen/back/selected");
		Add<tk2dSprite>("Map/Screen/back/selected/chip");
		for (int n = 1; n <= 45; n++)
		{
			// Fifteen buttons per page: L01–L15 go on Buttons0, L16–L30 on Buttons1 and L31–L45 on
			// Buttons2. Each page's paper sprite is Added once per button, but Add reuses it, so
			// three papers result.
			var page = "Map/Screen/back/Buttons" + (n - 1) / 15;
			Add<tk2dSprite>(page.Replace("Buttons", "paper"));
			var b = page + "/L" + n.ToString("00");
			// The x position restarts on each page: L01 is at -490, L15 at -490+14×70=490, and L16
			// is back at -490.
			Button(b).transform.localPosition = new Vector3(-490 + (n - 1) % 15 * 70, 0, 0);
			Add<tk2dSprite>(b);
			Add<tk2dTextMesh>(b + "/num").text = n.ToString();
			Node(b + "/lock");
			// Each button has three stars, numbered 1 to 3, each with an "on" sprite.
			for (int s = 1; s <= 3; s++) Add<tk2dSprite>(b + "/stars/" + s + "/on");
		}
		Add<tk2dTextMesh>("Map/Screen/back/locationInfo_panel/back/text");
		foreach (var b in new[] { "btnMenu", "btnPlay", "up", "down" }) Button("Map/Screen/buttons/" + b);
		Add<MapController>("Map");
	}

	static void Level()
	{
		// a map layer for each shipped level's background
		foreach (var file in System.IO.Directory.GetFiles(System.IO.Path.Combine(Application.streamingAssetsPath, "Levels"), "*.xml"))
		{
			var xml = new System.Xml.XmlDocument();
			xml.Load(file);
			Node("Level/Map/" + xml.SelectSingleNode("config/backgroundimage").Attributes["filename"].Value).SetActive(false);
		}
		// what level scripts look up on their layers: the darkness a torch lifts, the golden door's rays, the sandstorm, the forest the volcano burns
		Add<SpriteRenderer>("Level/Map/level6/darkness");
		Node("Level/Map/level6/Block");
		for (int i = 0; i < 3; i++) Node("Level/Map/level12/rays/" + i).SetActive(false);
		Add<Animator>("Level/Map/level22/sandstorm");
		Add<tk2dSprite>("Level/Map/level9/forest");
		// Each cinema actor is an actor_ child carrying its unit script; the key "mortess" uses
		// the Mortessa class.
		foreach (var (actor, t) in new[] { ("worker", typeof(Worker)), ("healer", typeof(Healer)), ("aerin", typeof(Aerin)), ("jim", typeof(Jim)),
			("mortess", typeof(Mortessa)), ("troll", typeof(Troll)), ("ship", typeof(Ship)), ("evilant", typeof(EvilAnt)), ("monk", typeof(Monk)), ("car", typeof(Car)) })
			Add(t, "Level/CinemaUnits/actor_" + actor);
		Add<BuildingsController>("Level/Buildings");
		Add<WayPointsController>("Level/WayPoints");
		Add<DecorsController>("Level/Decors");
		Add<UnitsController>("Level/Units");
		var rain = Add<Rainfall>("Level/Rainfall");
		(rain.min_raining_pause, rain.max_raining_pause, rain.min_raining_length, rain.max_raining_length) = (5, 20, 10, 30);
		// LevelController is added after all its children and their scripts exist.
		Add<LevelController>("Level");
		Node("Level").transform.position = new Vector3(683, 384, 0);	// where its camera anchor holds it
	}

	// Prefabs loaded by path: every building type whose class exists, units, cinematic pages, the editor's ring.
	static void Prefabs()
	{
		// Building classes are keyed by Key, so TreeOfLife_place becomes treeoflifeplace. Two
		// concrete classes with the same key would make ToDictionary throw.
		var classes = game.GetTypes().Where(t => typeof(Building).IsAssignableFrom(t) && !t.IsAbstract).ToDictionary(t => Key(t.Name));
		// These map enum names to class names where they differ; for example, blockerbrokenbridge
		// finds BlockerBridge.
		var named = new Dictionary<string, string> { ["main"] = "MainBuilding", ["lifetree"] = "TreeOfLife", ["lifetree_place"] = "TreeOfLife_place",
			["tree"] = "RTree", ["food"] = "RFood", ["crystall"] = "RCrystall", ["water"] = "RWater", ["blockerbrokenbridge"] = "BlockerBridge" };
		foreach (BuildingsController.buildingType type in Enum.GetValues(typeof(BuildingsController.buildingType)))
		{
			var name = type.ToString();
			// An enum value with no matching class gets no prefab at all.
			if (!classes.TryGetValue(Key(named.TryGetValue(name, out var n) ? n : name), out var cls)) continue;
			var g = Prefab("Prefabs/Buildings/" + name);
			// Every building prefab gets two 80×80 colliders, c0 and c1, under _colliders.
			foreach (var c in new[] { "c0", "c1" }) g.transform.Find("_colliders/" + c).gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			g.transform.Find("_anchor");
			// These buildings get a highlight sprite named with _hl at alpha 0, as the exposition
			// artifacts do.
			if (new[] { "water", "food", "blockerbulksticks", "blockerpit", "itemglasses_g2", "itemboxes" }.Contains(name))
			{
				var hl = g.transform.Find("hl").gameObject.AddComponent<tk2dSprite>();
				hl.SetSprite(name + "_hl");
				hl.color = new Color(1, 1, 1, 0);
			}
			if (name == "neutralstonebridge") g.transform.Find("Broken/0");	// the bridge animates its span among Broken's children
			if (name == "blockerant")	// the ant plays its clips on the model under ModelHolder, and its particles when it wakes
			{
				g.transform.Find("ModelHolder/ant").gameObject.AddComponent<Animation>();
				g.transform.Find("particles").gameObject.AddComponent<ParticleSystem>();
			}
			// The building's own script is added last, after its children exist, and is then
			// inspected like a scene script.
			Inspect(g.AddComponent(cls));
		}
		foreach (var (name, t) in new[] { ("worker", typeof(Worker)), ("aerin", typeof(Aerin)), ("jim", typeof(Jim)), ("healer", typeof(Healer)) })
			Prefab("Prefabs/Units/" + name, t);
		foreach (var name in new[] { "L01", "L16", "L31", "Outro" })
		{
			var g = Prefab("Prefabs/Cinematic/" + name);
			for (int p = 0; p < 3; p++)
			{
				var page = g.transform.Find(p.ToString()).gameObject;
				// Each cinematic has three hidden pages, numbered 0 to 2; for L16 their sprites
				// are cinematic_L16_0 through cinematic_L16_2.
				page.AddComponent<tk2dSprite>().SetSprite("cinematic_" + name + "_" + p);
				page.SetActive(false);
			}
		}
		Prefab("Prefabs/Editor/circle", typeof(circle));
		// decorations by collection (the wind animates the Animator under main) and the editor's icons, named as its buttons
		foreach (var (path, t) in new[] { ("EL1_1/decorpalm", typeof(DecorPalm)), ("EL1_1/decorbaobab", typeof(DecorBaobab)), ("EL1_1/decorgrass1", typeof(DecorGrass1)),
			("EL1_1/decorgrass2", typeof(DecorGrass2)), ("EL1_2/decorrush", typeof(DecorRush)), ("EL1_2/decorrollingstone", typeof(DecorRollingStone)),
			("EL1_2/decorfoam", typeof(DecorFoam)), ("EL1_2/decorwater", typeof(DecorWater)), ("EL1_2/decorfire", typeof(DecorFire)) })
		{
			// A decor prefab is named after its last path segment, so "EL1_1/decorpalm" is named
			// decorpalm and uses the sprite decorpalm.
			var g = Prefab("Prefabs/Decors/" + path, typeof(tk2dSprite), t);
			g.GetComponent<tk2dSprite>().SetSprite(g.name);
			g.transform.Find("main").gameObject.AddComponent<Animator>();
			// The editor icon is registered under the same collection path and carries the
			// prefab's name.
			Host.Register("Editor_Icons/" + path, new Texture2D(60, 60) { name = g.name });
		}
		foreach (var icon in new[] { "Tools/background", "Tools/resources", "Tools/waypoints", "Tools/buildings", "Tools/decor", "Tools/time", "Bonuses/speed", "Bonuses/freeze",
			"Bonuses/worker", "Bonuses/incpickup", "Bonuses/renew", "Bonuses/incgenerate", "Buildings/main", "Buildings/sawmill", "Buildings/farm", "Buildings/mine",
			"Buildings/well", "Buildings/griffin", "Buildings/renewable" })
			Host.Register("Editor_Icons/" + icon, new Texture2D(60, 60) { name = icon.Substring(icon.IndexOf('/') + 1) });
	}

	/// <summary>
	/// This makes class and enum names comparable by dropping underscores and case:
	/// "TreeOfLife_place" becomes "treeoflifeplace".
	/// </summary>
	static string Key(string name) => name.Replace("_", "").ToLowerInvariant();

	// The object that a typed ID (instance id) or PATH ("/root/child" or a name) means, active or not.
	public static GameObject Find(string idOrPath)
	{
		// Any integer string, including a negative one, is taken as an instance id and searched
		// among all objects under Host.Roots, inactive ones included. It returns null when nothing
		// has that id.
		if (int.TryParse(idOrPath, out var id))
			return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(g => g.GetInstanceID() == id);
		return GameObject.Find(idOrPath);
	}

	// A click goes to the object that holds the collider: the object itself or its first active child with one.
	public static GameObject Clickable(GameObject g) =>
		g.GetComponentsInChildren<Collider>().Select(c => c.gameObject).FirstOrDefault() ?? g;

	// What the screen shows under an object: each active object with id, name, position and what it displays.
	public static IEnumerable<string> Show(GameObject g, int depth = 0)
	{
		// An inactive object hides its whole subtree, so nothing under it is listed.
		if (!g.activeInHierarchy) yield break;
		var p = g.transform.position;
		// Lines are indented two spaces per level and positions rounded to whole units, for
		// example "  12345 pause (683,384)".
		var line = $"{new string(' ', depth * 2)}{g.GetInstanceID()} {g.name} ({p.x:0},{p.y:0})";
		// Newlines in text are escaped so each object stays on one output line.
		foreach (var t in g.GetComponents<tk2dTextMesh>()) line += $" text \"{t.text.Replace("\n", "\\n")}\"";
		foreach (var t in g.GetComponents<TextMesh>()) line += $" text \"{t.text}\"";
		// Alpha is shown only when below 1, with up to two decimals, such as "alpha 0.5".
		foreach (var s in g.GetComponents<tk2dBaseSprite>()) if (s.CurrentSprite != null) line += " sprite " + s.CurrentSprite.name + (s.color.a < 1 ? $" alpha {s.color.a:0.##}" : "");
		foreach (var s in g.GetComponents<tk2dSlicedSprite>()) line += $" size {s.dimensions.x:0}x{s.dimensions.y:0}";
		foreach (var s in g.GetComponents<SpriteRenderer>()) line += $" alpha {s.color.a:0.##}";
		foreach (var a in g.GetComponents<Animation>()) if (a.isPlaying) line += " anim " + a.playing;
		foreach (var a in g.GetComponents<Animator>()) if (a.state != null) line += " state " + a.state;
		foreach (var ps in g.GetComponents<ParticleSystem>()) if (ps.isPlaying) line += " playing";
		foreach (var m in g.GetComponents<bgMusic>()) line += $" sounds [{string.Join(", ", m.playing)}]";
		foreach (var a in g.GetComponents<Animator>()) foreach (var kv in a.parameters) line += $" {kv.Key}={kv.Value}";
		if (g.GetComponents<Collider>().Length > 0) line += " [click]";
		yield return line;
		// Children are listed depth-first in child order, each one level deeper.
		foreach (Transform c in g.transform)
			foreach (var l in Show(c.gameObject, depth + 1)) yield return l;
	}
}
