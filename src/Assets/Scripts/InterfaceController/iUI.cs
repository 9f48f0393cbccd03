/*
 * Drives the in-game HUD as a scene-wide singleton. Awake caches the UI camera, the scroll cameras
 * and the window transforms, and Start replaces localization keys in text meshes with translated
 * strings before calling Reset. The building info balloon is built by ShowBaloon and ShowInfo for
 * whichever building cursorOver holds, and Update refreshes its progress bar every frame while it
 * rescales the windows to the screen height. Selection runs as two coroutines that both read and
 * clear selectOb and cursorOver: SelectAnim pulses a frame around the selected building and
 * DeselectAnim fades it out. Pause, unpause and the locked-window flag all write Time.timeScale,
 * and Win and AddScore feed the score that UpdateScore animates on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Serializable MonoBehaviour whose public methods are virtual so subclasses can override them.
/// Other scripts reach it through the static instance that Awake assigns.
/// </summary>
[System.Serializable]
public class iUI : MonoBehaviour {

	/// <summary>
	/// Balloon kinds handled by ShowBaloon. info shows the building's own header and text,
	/// notenaughresources lists the missing resource amounts, and nopath shows nothing.
	/// </summary>
	public enum MessageType { info, notenaughresources, nopath };
	/// <summary>
	/// Written by Pause, PauseFast and PauseFade. It is fadeIn or fadeOut while the overlay alpha
	/// animates, and opened or closed once the fade has finished.
	/// </summary>
	public enum PauseStatus { fadeIn, fadeOut, opened, closed }

	/// <summary>
	/// Assigned in Awake, so the last iUI to wake is the one other scripts see. It is excluded from
	/// serialization.
	/// </summary>
	[System.NonSerialized]
	public static iUI instance;
	
	/// <summary>
	/// First child of this object and the parent of the HUD parts looked up by path: the pause
	/// overlay, the resources panel, the info panel, the selection frame and the tutorial. Enable
	/// and Disable toggle it.
	/// </summary>
	protected Transform root;

	public int GameMode;
	/// <summary>
	/// Kept at zero or above by IncGoldLeafs and DecGoldLeafs, which push the new value to Capital
	/// after every change.
	/// </summary>
	public int GoldLeafs;
	
	public Language_js Language = Language_js.Russian;
	
	[DoNotSerialize]
	public Camera camUI;
	/// <summary>
	/// Cleared by Reset. AddScore ignores points while it is false, and InGame requires it to be
	/// true.
	/// </summary>
	public bool LevelLoaded;
	
	
	/// <summary>
	/// Building the info panel was last laid out for. IsInfoFor compares against it, and HideInfo
	/// sets it to null.
	/// </summary>
	Building _infoShowFor;
	/// <summary>
	/// Selection frame transform. Start looks it up, and Select looks it up again if it is still
	/// unset.
	/// </summary>
	Transform select;
	/// <summary>
	/// Currently selected building. A running SelectAnim loop continues only while this still
	/// equals the building it started for.
	/// </summary>
	Building selectOb;
	/// <summary>
	/// Building the balloon describes. ShowBaloon does nothing while it is null.
	/// </summary>
	Building cursorOver;
	/// <summary>
	/// Last balloon kind shown. UpdateBaloon replays it.
	/// </summary>
	MessageType _baloonType;
	
	bool infoTableShow;
	/// <summary>
	/// Set by Pause, PauseFast, Win and Lose. While it is true, the lockedwindow setter will not
	/// restart time.
	/// </summary>
	bool paused;
	bool _lockedwindow;
	
	/// <summary>
	/// Actual score. The number on screen lags behind it and catches up through UpdateScore.
	/// </summary>
	int score;
	/// <summary>
	/// Guard that lets only one UpdateScore loop animate the counter at a time.
	/// </summary>
	bool _animScore;

	
	/// <summary>
	/// AddIcon clones icon_repair and icon_upgrade under a building's icons node.
	/// </summary>
	public GameObject icon_repair;
	public GameObject icon_upgrade;
	public GameObject icon_time;
	public GameObject icon_progress;
	public GameObject icon_check;
	public GameObject icon_task;
	public GameObject icon_pers;
	
	public GameObject ResDropped_Prefab;

	public PauseStatus pauseStatus;

	/// <summary>
	/// Window transforms found in Awake. Update rescales most of them to the screen height every
	/// frame.
	/// </summary>
	Transform wndTutorial;
	Transform wndTutorialHole;
	Transform wndBrif;
	Transform wndLoose;
	Transform wndIGM;
	Transform wndWinner;
	Transform wndItem;
	Transform wndItem2;
	Transform wndOptions;
	Transform wndTableOfRecords;
	Transform wndMode;
	Transform wndAchievments;
	Transform wndProfile;

	/// <summary>
	/// Background of the resources bar. Awake and every Update set its width to the screen width
	/// plus 10.
	/// </summary>
	tk2dSlicedSprite res_panel;

	public bool tutShow;
	public bool tutDontshowagain;

	/// <summary>
	/// Scroll cameras whose viewport regions Update recomputes from the current scale factor.
	/// </summary>
	tk2dCamera camScroll;
	tk2dCamera camScroll2;

	/// <summary>
	/// Finds scene objects by absolute path, so /2D/cam_ui, /2D/cam_scroll, /2D/cam_scroll_2 and
	/// /UI_windows must exist when this runs.
	/// </summary>
	public virtual void Awake()
	{
		// root has to be set first because every FindChild below searches under it.
		root = transform.GetChild(0);
		instance = this;
		camUI = GameObject.Find("/2D/cam_ui").camera;
		camScroll = GameObject.Find("/2D/cam_scroll").GetComponent(typeof(tk2dCamera)) as tk2dCamera;
		camScroll2 = GameObject.Find("/2D/cam_scroll_2").GetComponent(typeof(tk2dCamera)) as tk2dCamera;
		
		Transform windows = GameObject.Find("/UI_windows").transform;
		
		(root.FindChild("pause/collider").GetComponent(typeof(clickable)) as clickable).OnClick = delegate(GameObject go) { UnPause(); };
			
		// The pause button opens the in-game menu. btnIn and btnOut are empty here and exist as
		// override points.
		clickable panelbtn = root.FindChild("resources_panel/btnPause").GetComponent(typeof(clickable)) as clickable;
		panelbtn.OnClick = InGameMenuOpen;
		panelbtn.OnIn = btnIn;
		panelbtn.OnOut = btnOut;
		
		res_panel = root.FindChild("resources_panel/back").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite;
		Vector2 panelDims = res_panel.dimensions;
		// Update repeats this sizing, so the bar follows later changes in screen width.
		panelDims.x = Screen.width+10;
		res_panel.dimensions = panelDims;
		
		wndTutorial = root.FindChild("tutorial");
		wndTutorialHole = wndTutorial.FindChild("hole");
		wndBrif = windows.FindChild("windowBriffing");
		wndWinner = windows.FindChild("windowWinner");
		wndItem = windows.FindChild("windowItem");
		wndItem2 = windows.FindChild("windowItem2");
		wndLoose = windows.FindChild("windowLooser");
		wndIGM = windows.FindChild("windowInGameMenu");
		wndOptions = windows.FindChild("windowOptions");
		wndTableOfRecords = windows.FindChild("windowTableOfRecords");
		wndMode = windows.FindChild("windowMode");
		wndAchievments = windows.FindChild("windowAchivments");
		wndProfile = windows.FindChild("windowProfiles");

		// Passing true includes inactive children, so anchors inside hidden parts also follow the
		// UI camera.
		Component[] cameraAnchors = GetComponentsInChildren(typeof(tk2dCameraAnchor), true);
		for (int i = 0; i < cameraAnchors.Length; i++)
			(cameraAnchors[i] as tk2dCameraAnchor).AnchorCamera = camUI;

		// Awake runs before any Start, so the language file is loaded before Start translates keys
		// with GetText.
		LoadLanguage(Language);
	}

	/// <summary>
	/// Accepts negative amounts, and the result is clamped at zero. For example, 3 leafs plus -5
	/// gives 0. Enable calls this with 0 only to push the current count to Capital.
	/// </summary>
	public virtual void IncGoldLeafs(int i)
	{
		GoldLeafs += i;
		if (GoldLeafs < 0) 
			GoldLeafs = 0;
		
		Capital.instance.SetLeafs(GoldLeafs);
	}

	/// <summary>
	/// Same clamp as IncGoldLeafs. For example, 4 leafs minus 10 gives 0, not -6.
	/// </summary>
	public virtual void DecGoldLeafs(int i)
	{
		GoldLeafs -= i;
		if (GoldLeafs < 0)
			GoldLeafs = 0;
		
		Capital.instance.SetLeafs(GoldLeafs);
	}

	public virtual void btnIn(GameObject ob)
	{
	}

	public virtual void btnOut(GameObject ob)
	{
	}

	public virtual void Enable() 
	{ 
		root.active = true;
		IncGoldLeafs(0);
	}

	public virtual void Disable() { root.active = false; }

	/// <summary>
	/// Re-enables the HUD after loading, which also sends the leaf count to Capital again.
	/// </summary>
	public virtual void OnDeserialized() 
	{
		Enable();
	}

	public virtual void LoadLanguage(Language_js lng)
	{
		LanguageManager_js.LoadLanguageFile(lng);
	}

	/// <summary>
	/// Any text mesh whose text begins with "UI." or "Tutorial." is treated as a key and replaced
	/// by its translation. The scan covers three trees, this object, /UI_windows and /Intro, and
	/// includes inactive objects.
	/// </summary>
	public virtual void Start () 
	{
		// Runs as a coroutine, so the dialogue XML keeps loading while the rest of Start
		// continues.
		StartCoroutine(Dialogue.instance.LoadXml(Language));
		
		foreach (tk2dTextMesh item in GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{
			// IndexOf equal to 0 means the prefix is at the very start. Text that only contains a
			// prefix further in is left unchanged.
			if (item.text.IndexOf("UI.") == 0 || item.text.IndexOf("Tutorial.") == 0)
			{
				item.text = LanguageManager_js.GetText(item.text);
				item.Commit();
			}
		}
		foreach (tk2dTextMesh item in GameObject.Find("/UI_windows").GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{
			if (item.text.IndexOf("UI.") == 0 || item.text.IndexOf("Tutorial.") == 0)
			{
				item.text = LanguageManager_js.GetText(item.text);
				item.Commit();
			}
		}
		foreach (tk2dTextMesh item in GameObject.Find("/Intro").GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{
			if (item.text.IndexOf("UI.") == 0 || item.text.IndexOf("Tutorial.") == 0)
			{
				item.text = LanguageManager_js.GetText(item.text);
				item.Commit();
			}
		}

		select = root.FindChild("select");

		// Reset puts the camera, pause flag, score, dialogue, units and level back to a fresh
		// state.
		Reset();
	}

	public virtual void HelpOpen()
	{
		windowHelp.instance.Show();
	}

	public virtual void InGameMenuOpen(GameObject ob)
	{
		(ob.GetComponent(typeof(clickable)) as clickable).MouseOver = false;
		
		windowInGameMenu.instance.Show();
	}

	/// <summary>
	/// Ignored while the editor is in edit mode.
	/// </summary>
	public virtual void MapOpen()
	{
		if (EditorController.EditMode)
			return;
		
		MapController.instance.Open();
	}

	/// <summary>
	/// Unloads the loaded content, closes the level and then opens the menu. All of it is skipped
	/// in edit mode.
	/// </summary>
	public virtual void MenuOpen()
	{

		if (EditorController.EditMode)
			return;

		Loader.instance.Unload();

		LevelController.instance.Close();
		MenuController.instance.Open();
	}

	/// <summary>
	/// Moves the camera back to (0, 0, -900). GameController, UnitsController and LevelController
	/// are null-checked, but Dialogue and windowItemMulty are called without a check. Inventory is
	/// cleared only when UnitsController exists.
	/// </summary>
	public virtual void Reset()
	{
		Camera.mainCamera.transform.localPosition = new Vector3(0, 0, -900);
		paused = false;
		Dialogue.instance.FastClose();
		
		if (GameController.instance)
			GameController.instance.Restart();
		
		ClearScore();
		Dialogue.instance.Clear();
		
		if (UnitsController.instance)
		{
			UnitsController.instance.SetAerin(false);
			UnitsController.instance.SetHealer(false);
			UnitsController.instance.SetJim(false);
			UnitsController.instance.DeleteAllWorkers();
			
			Inventory.instance.Clear();
		}

		if (LevelController.instance)
			LevelController.instance.Reset();
		
		windowItemMulty.instance.Reset();
			
		LevelLoaded = false;
	}

	/// <summary>
	/// Centers the visible icons in a row spaced 50 apart. An icon is skipped if its icons
	/// component has show false or if it is inactive, and an icon without the component counts as
	/// long as it is active. Example: 3 visible icons give a start of -(150)/2 + 25 = -50, so the x
	/// positions are -50, 0 and 50.
	/// </summary>
	public virtual void IconRearrange(Building b)
	{
		Transform iconsParent = b.transform.FindChild("icons");
		icons iInfo = null;
		
		List<Transform> show_icons = new List<Transform>();
		int cnt = 0;
		foreach (Transform icon in iconsParent)
		{
			iInfo = icon.GetComponent(typeof(icons)) as icons;
			
			if (iInfo && !iInfo.show)
				continue;
			
			if (!icon.active)
				continue;
			
			show_icons.Add(icon);
			cnt++;
		}
		int cc = 0;
		foreach (Transform icon in show_icons)
		{
			int dX = -(cnt*50)/2 + 25;
			Vector3 iconPos = icon.localPosition;
			iconPos.x = dX + (cc++)*50;
			icon.localPosition = iconPos;
		}
		
		show_icons.Clear();
	}

	/// <summary>
	/// Creates the icons holder on the first call, placed at the building's InfoPos with local z
	/// set to -120. For the listed building types only, it then adds a repair icon and an upgrade
	/// icon at the holder's origin. Each call clones a new pair.
	/// </summary>
	public virtual void AddIcon(Building b)
	{
		Transform icons = b.transform.FindChild("icons");
		Transform icon;

		if (!icons)
		{
			icons = new GameObject("icons").transform;
			icons.parent = b.transform;
			icons.position = b.InfoPos;
			Vector3 iconsPos = icons.localPosition;
			iconsPos.z = -120;
			icons.localPosition = iconsPos;
		}

		icon = null;
		
		if (b is MainBuilding || b is Workshop || b is Canteen
			|| b is Pumphouse || b is Farm || b is Mine
			|| b is Sawmill || b is Well || b is JimPlace)
		{
			icon = (Instantiate(icon_repair) as GameObject).transform;
			icon.name = "icon_repair";
			icon.parent = icons;
			icon.localPosition = new Vector3(0, 0, 0);
			
			icon = (Instantiate(icon_upgrade) as GameObject).transform;
			icon.name = "icon_upgrade";
			icon.parent = icons;
			icon.localPosition = new Vector3(0, 0, 0);
		}
	}

	/// <summary>
	/// Fills, sizes and places the floating info panel for b. The text is committed before any size
	/// is read, because every size below comes from the rendered text bounds.
	/// </summary>
	private void ShowInfo(string header, string text, Building b)
	{
		string body = String.Empty;
		string post = String.Empty;

		// The placeholders %tree, %food, %crystall and %water become single characters built from
		// these code points with ConvertFromUtf32. body and post are empty, so nothing is added
		// around those characters.
		int[] Icons = new int[] { 2001, 2002, 2003, 2004 };
		
		text = text
			.Replace("%tree", body + char.ConvertFromUtf32(Icons[0])+post)
			.Replace("%food", body + char.ConvertFromUtf32(Icons[1])+post)
			.Replace("%crystall", body + char.ConvertFromUtf32(Icons[2])+post)
			.Replace("%water", body + char.ConvertFromUtf32(Icons[3])+post);
			
		text = post + text;


		// The placeholders are replaced before this return, but in edit mode nothing is shown and
		// _infoShowFor keeps its old value.
		if (EditorController.EditMode)
			return;
		
		Transform o = root.FindChild("buildingInfo_panel");

		tk2dTextMesh tHeader = (o.FindChild("back/header").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		tk2dTextMesh tText = (o.FindChild("back/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);

		tHeader.text = header;
		tText.text = text;
		
		tHeader.Commit();
		tText.Commit();
		
		Transform pr = o.FindChild("back/progress");

		// The bar is hidden by default and shown only in the two cases below.
		pr.active = false;
			
		tk2dSlicedSprite prBar = (pr.FindChild("bar").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		Transform prFill = pr.FindChild("bar/fill");
		
		// обновление прогресса
		
		if (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(cursorOver) == typeof(Renewable))
		{
			// The test above matches the exact Renewable type, so subclasses fall through to the
			// IResourceGenerator test instead. For a Renewable, the bar shows while
			// ResourceAvailable is false.
			Renewable ren = cursorOver as Renewable;
			pr.active = !ren.ResourceAvailable();
		}
		else
			
		if (cursorOver is IResourceGenerator)
		{
			// For a generator, the bar shows only from level 1 up. This width is set again further
			// down, once the background width is known.
			pr.active = (cursorOver.Level > 0);
			float w = Mathf.Max(tHeader.renderer.bounds.extents.x, tText.renderer.bounds.extents.x)*2;
			Vector2 prBarDims = prBar.dimensions;
			prBarDims.x = w;
			prBar.dimensions = prBarDims;
		}
		

		// конец обновления
		
		
		o.active = true;
		
		
		// установка размеров фона по размеру текста
		tk2dSlicedSprite back = (o.FindChild("back").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		
		// Width is twice the larger half-width of header and text, plus 40 of padding. Example: a
		// text half-width of 100 gives 240.
		float bw = Mathf.Max(tHeader.renderer.bounds.extents.x, tText.renderer.bounds.extents.x)*2 + 40;
		Vector2 backDims = back.dimensions;
		backDims.x = bw;
		back.dimensions = backDims;

		// Height is 40, plus 20 for every 9.6 units of text half-height, plus 20 when the bar is
		// shown. Example: a half-height of 19.2 with the bar shown gives 40 + 40 + 20 = 100.
		float by = 40 + 20*(tText.renderer.bounds.extents.y/9.6f) + (pr.gameObject.activeSelf ? 20 : 0);
		backDims = back.dimensions;
		backDims.y = by;
		back.dimensions = backDims;

		
		// The inner background is kept 13 shorter than the outer one.
		float indent = (back.dimensions.y - 13);
		tk2dSlicedSprite innerBack = (back.transform.FindChild("back").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		Vector2 innerDims = innerBack.dimensions;
		innerDims.y = indent;
		innerBack.dimensions = innerDims;

		
		// расположение прогресса по размеру фона
		
		float barWidth = (o.FindChild("back").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite).dimensions.x-20;
		// The bar spans the background width minus 20. Example: a background 240 wide gives a bar
		// 220 wide.
		Vector2 barDims = prBar.dimensions;
		barDims.x = barWidth;
		prBar.dimensions = barDims;
		
		// The fill starts 10 in from the bar's left edge. For a bar 220 wide that is x = -100.
		float fillX = -prBar.dimensions.x/2 + 10;
		
		Vector3 fillPos = prFill.localPosition;
		fillPos.x = fillX;
		prFill.localPosition = fillPos;
		

		// расположение инфы возле рамки здания
		Vector3 worldPos = b.InfoPos;
		// Converted to screen space so the panel can be clamped horizontally: its center stays at
		// least half a panel width away from each screen edge.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		
		if (screenPos.x < (back.dimensions.x/2))
			screenPos.x =(back.dimensions.x/2);
		else
			if (screenPos.x > (Screen.width - back.dimensions.x/2))
				screenPos.x = (Screen.width - back.dimensions.x/2);
			
		// The bar's y is set to -(height - 20). For a background 100 high that is -80.
		float PromY = -(back.dimensions.y-20);
		Vector3 prPos = pr.localPosition;
		prPos.y = PromY;
		pr.localPosition = prPos;
				
		// The clamped screen point is mapped back through the UI camera and then raised by the
		// background's full rendered height.
		o.transform.position = camUI.ScreenToWorldPoint(screenPos) + new Vector3(0, back.renderer.bounds.extents.y*2, 0);
		

		// If that raise puts the panel above the tk2d camera's native resolution height, y is
		// capped at that height.
		if (o.transform.position.y > (camUI.GetComponent(typeof(tk2dCamera)) as tk2dCamera).resolution.y)
		{
			float maxY = (camUI.GetComponent(typeof(tk2dCamera)) as tk2dCamera).resolution.y;
			Vector3 oPos = o.transform.position;
			oPos.y = maxY;
			o.transform.position = oPos;
		}
			
		// Local z is fixed at -12 after the world-space moves.
		Vector3 oLocalPos = o.transform.localPosition;
		oLocalPos.z = -12;
		o.transform.localPosition = oLocalPos;

		// Recorded last, so IsInfoFor matches only after a complete layout.
		_infoShowFor = b;
	}

	/// <summary>
	/// Replaces only the body text of the panel already shown for b. It returns false in edit mode
	/// or when the panel belongs to a different building. Height here is 220, plus 90 per 9.6 units
	/// of half-height, plus 70 when the bar is active, which differs from the constants ShowInfo
	/// uses.
	/// </summary>
	private bool ChangeInfoText(string text, Building b, int error)
	{
		if (EditorController.EditMode)
			return false;
		
		if (!IsInfoFor(b))
			return false;
		
		Transform o = root.FindChild("buildingInfo_panel");
		tk2dTextMesh tText = (o.FindChild("back/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		
		Transform pr = o.FindChild("back/progress");
		pr.active = (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(cursorOver) == typeof(Renewable));

		tText.text = text;
		tText.Commit();
		
		tk2dSlicedSprite fon = (root.FindChild("buildingInfo_panel/back").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		float indent = (220 + 90*(tText.renderer.bounds.extents.y/9.6f) + (pr.gameObject.activeSelf ? 70 : 0));
		Vector2 fonDims = fon.dimensions;
		fonDims.y = indent;
		fon.dimensions = fonDims;

		
		print("2 - " + (pr.active ? 100 : 0));
		
		return true;
	}

	public virtual void HideInfo()
	{
		Transform o = root.FindChild("buildingInfo_panel");
		
		o.active = false;
		_infoShowFor = null;
	}

	/// <summary>
	/// A null b matches when no panel is shown, because HideInfo sets the field to null.
	/// </summary>
	public virtual bool IsInfoFor(Building b)
	{
		return _infoShowFor == b;
	}

	public virtual Building SelectedBuilding
	{
		get { return selectOb; }
	}

	/// <summary>
	/// Coroutine that owns the selection frame while b stays selected. Reselecting the same
	/// building returns at once, and a null b hands over to DeselectAnim. The loop ends when b is
	/// destroyed or when selectOb changes.
	/// </summary>
	public virtual IEnumerator SelectAnim(Building b) {
		if (selectOb == b)
			yield break;
			
		if (!b)
		{
			StartCoroutine(DeselectAnim());
			yield break;
		}
		
		Bounds bounds = b.SelectPos;
		
		// Scale ratios that make the frame sprite's bounds match b's SelectPos. Example: a
		// building half-width of 60 over a sprite half-width of 30 gives 2, so the x scale swings
		// between 2.0 and 2.1.
		float dx = bounds.extents.x/(select.GetComponent(typeof(tk2dSprite)) as tk2dSprite).GetBounds().extents.x;
		float dy = bounds.extents.y/(select.GetComponent(typeof(tk2dSprite)) as tk2dSprite).GetBounds().extents.y;
		
		select.active = true;
		
		// selectOb is set before the loop so the loop condition holds. A later SelectAnim for
		// another building overwrites it, which stops this loop.
		selectOb = b;
		selectOb.Select();
		// The frame's local z is -10, or -40 for the exact ItemPosoh5 type.
		int z = -10;
		if (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(b) == typeof(ItemPosoh5)) z = -40;
		while (b && selectOb == b)
		{
			Vector3 selPos = select.position;
			selPos.x = b.SelectPos.center.x;
			selPos.y = b.SelectPos.center.y;
			select.position = selPos;
			Vector3 selLocalPos = select.localPosition;
			selLocalPos.z = z;
			select.localPosition = selLocalPos;
			
			// Uses real time rather than scaled time, so the pulse keeps moving while timeScale is
			// 0.
			float sin = Mathf.Sin(Time.realtimeSinceStartup*10)*0.05f;
			
			select.localScale = new Vector3(dx + 0.05f + sin, dy + 0.05f + sin, 1);
			
			yield return null;
		}
	}

	/// <summary>
	/// There are three balloon cases. If the pointer is already on b, its last balloon is
	/// refreshed. If b already owns the panel, b becomes cursorOver again, the panel is reactivated
	/// and refreshed. Otherwise b becomes cursorOver and gets a fresh info balloon. An rtype of -1
	/// stops after the balloon and does not change the frame.
	/// </summary>
	public virtual void Select(Building b, int rtype)
	{
		if (cursorOver == b)
			UpdateBaloon();
		else		
		if (_infoShowFor == b)
		{
			cursorOver = _infoShowFor;
			root.FindChild("buildingInfo_panel").active = true;
			
			UpdateBaloon();
		}
		else
		{
			cursorOver = b;
			ShowBaloon(MessageType.info, false);
		}
		
		if (rtype == -1)
			return;
			
		// Frame color letter: rtype 1 gives g, 2 gives b, and any other value gives r. A g becomes
		// y when b has an icon_pers child. For example, rtype 1 with icon_pers gives the sprite
		// Select_y.
		string br = "r";
		
		if (rtype == 1)
			br = "g";
		if (rtype == 2)
			br = "b";
		
		Transform ic = b.transform.FindChild("icons/icon_pers");
		
		if (ic && br == "g")
			br = "y";
		
		// select can still be unset if Select runs before Start has looked it up.
		if (!select)
		{
			select = root.FindChild("select");
			Debug.Log("select wasnt assigned");
		}
		
		(select.GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("Select_"+br);
		
		StartCoroutine(SelectAnim(b));
	}

	public virtual Building CurrentSelect
	{
		get { return selectOb; }
	}

	/// <summary>
	/// The setter only stores the value. It does not refresh or hide the balloon.
	/// </summary>
	public virtual Building CursorOver
	{
		get { return cursorOver; }
		set { cursorOver = value; }
	}

	/// <summary>
	/// For info, nothing is shown when the header is empty. For notenaughresources, the normal info
	/// is shown if the resources are enough. Otherwise the per-resource differences from Diff are
	/// listed, and a negative entry counts as a shortfall of that size.
	/// </summary>
	public virtual void ShowBaloon(MessageType type, bool highlight)
	{
		if (!cursorOver)
			return;
		
		_baloonType = type;
		if (type == MessageType.info)
		{
			if (cursorOver.GetHeader() != String.Empty)
			    ShowInfo(cursorOver.GetHeader(), cursorOver.GetInfoText(), cursorOver);
		}
		else
		if (type == MessageType.nopath)
		{
			return;
		}
		else
		if (type == MessageType.notenaughresources)
		{
			if (BuildingsController.instance.IsEnoughResourcesForUpgrade(cursorOver))
				ShowBaloon(MessageType.info, false);
			else
			{
				int[] d = BuildingsController.instance.Diff(BuildingsController.instance.GetBuildingCost(cursorOver));
				
				if (d == null)
					Debug.Log("Непонятно какова разница.");
				else
				{
					string hdr = String.Empty;
					string bdy = String.Empty;
					
					string[] keys =
						new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
					
					// Indexes 0 to 3 line up with keys and with the resource highlight indexes.
					// Example: d = {-5, 0, -2, 3} gives "5 <trees>, 2 <crystalls>" in the current
					// language. With highlight on, each missing resource starts its own highlight
					// coroutine.
					for (int i = 0; i < 4; i++)
					{
						if (d[i] < 0)
						{
							if (highlight)
								StartCoroutine(BuildingsController.instance.HighlightResource(i));
							bdy += (bdy != String.Empty ? ", " : String.Empty) + (-d[i]) + " " + LanguageManager_js.GetText(keys[i]);
						}
						// Rebuilt on every pass, so the value after the last pass holds the full
						// list.
						hdr = LanguageManager_js.GetText("NotEnough").Replace("%s", bdy);
					}
					
					// The shortage message replaces the building's info text, and the header stays
					// the building's own.
					ShowInfo(cursorOver.GetHeader(), hdr, cursorOver);
				}
			}
			
			
		}
	}

	/// <summary>
	/// Buildings that implement IItem keep whatever balloon they have.
	/// </summary>
	public virtual void UpdateBaloon ()
	{
		if (cursorOver is IItem)
			return;

		ShowBaloon(_baloonType, false);
	}

	/// <summary>
	/// Called by Update every frame while cursorOver is a Renewable or an IResourceGenerator. A
	/// subclass of Renewable that is not a generator matches neither branch here. The fill width is
	/// the bar width minus a margin (10 for renewables, 18 for generators) times the elapsed
	/// fraction, and it is never less than 10, so a fraction of 0 still draws a fill 10 wide.
	/// </summary>
	public virtual void UpdateBaloon_progress ()
	{
		tk2dSlicedSprite pr = (root.FindChild("buildingInfo_panel/back/progress/bar").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		tk2dSlicedSprite prFill = (root.FindChild("buildingInfo_panel/back/progress/bar/fill").GetComponent(typeof(tk2dSlicedSprite)) as tk2dSlicedSprite);
		
		float prMax;
		
		// обновление прогресса
		if (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(cursorOver) == typeof(Renewable))
		{
			Renewable ren = cursorOver as Renewable;
			if (!ren.ResourceAvailable())
			{
			
			prMax = (ren.genTime);
			
			float w = ((pr.dimensions.x-10)* (ren.ResourceTime()/ prMax));
			Vector2 fillDims = prFill.dimensions;
			fillDims.x = w;
			prFill.dimensions = fillDims;
			
			if (prFill.dimensions.x < 10)
			{
				fillDims = prFill.dimensions;
				fillDims.x = 10;
				prFill.dimensions = fillDims;
			}
			}
		}
		else
			
		if (cursorOver is IResourceGenerator)
		{
			IResourceGenerator res = cursorOver as IResourceGenerator;
			if (cursorOver.Level > 0)
			{
			float w = ((pr.dimensions.x - 18)* (res.ResourceTime()/ res.TotalTime()));
			Vector2 fillDims = prFill.dimensions;
			fillDims.x = w;
			prFill.dimensions = fillDims;
			
			if (prFill.dimensions.x < 10)
			{
				fillDims = prFill.dimensions;
				fillDims.x = 10;
				prFill.dimensions = fillDims;
			}
			}
		}
	}

	/// <summary>
	/// Immediate version with no animation. It hides the frame, clears both selectOb and
	/// cursorOver, and clears the waypoint path.
	/// </summary>
	public virtual void Deselect()
	{
		if (selectOb)
			selectOb.Deselect();
		select.active = false;
		selectOb = null;
		cursorOver = null;
		
		WayPointsController.instance.ClearPath();
	}

	/// <summary>
	/// Clears the selection state first, then over 0.2 units of scaled time grows the frame by 0.3
	/// and fades its alpha from 1 to 0 around the old building. If a new selection starts during
	/// the fade, the loop stops. At the end the frame stays active only if something is selected,
	/// and alpha goes back to 1 for the next use.
	/// </summary>
	public virtual IEnumerator DeselectAnim ()
	{
		if (!selectOb)
			yield break;
		
		selectOb.Deselect();
		Building ob = selectOb;
		
		selectOb = null;
		cursorOver = null;
		
		WayPointsController.instance.ClearPath();
		
		float dx = select.localScale.x;
		float dy = select.localScale.y;
		
		// Local z is 0 here, or -40 for the exact ItemPosoh5 type.
		int z = 0;
		if (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(ob) == typeof(ItemPosoh5))
			z = -40;
		
		float tmr = 0;
		tk2dSprite spr = (select.GetComponent(typeof(tk2dSprite)) as tk2dSprite);
		while (tmr < 1)
		{
			if (selectOb != null)
				break;
			
			// Scaled Time.deltaTime drives the fade, so it advances only while game time runs.
			tmr += Time.deltaTime*5;
			
			Vector3 selPos = select.position;
			selPos.x = ob.SelectPos.center.x;
			selPos.y = ob.SelectPos.center.y;
			select.position = selPos;
			Vector3 selLocalPos = select.localPosition;
			selLocalPos.z = z;
			select.localPosition = selLocalPos;
			
			select.localScale = Vector3.Lerp
				(new Vector3(dx, dy, 1), new Vector3(dx+0.3f, dy+0.3f, 1), tmr);
			
			Color sprColor = spr.color;
			sprColor.a = Mathf.Lerp(1, 0, tmr);
			spr.color = sprColor;
			
			yield return null;
		}
		
		select.active = selectOb != null;
		Color endColor = spr.color;
		endColor.a = 1;
		spr.color = endColor;
	}

	/// <summary>
	/// Compares against cursorOver, not selectOb.
	/// </summary>
	public virtual void DeselectIf(Building b)
	{
		if (cursorOver == b)
			Deselect();
	}

	/// <summary>
	/// Setting it to true stops time. Setting it to false restores EditorController's TimeScale,
	/// unless the game is paused, in which case time stays stopped.
	/// </summary>
	public virtual bool lockedwindow
	{
		get { return _lockedwindow; }
		set
		{
			_lockedwindow = value;

			if (_lockedwindow)
				Time.timeScale = 0;
			else
			if (!paused)
				Time.timeScale = 1*EditorController.instance.TimeScale;
		}
	}

	/// <summary>
	/// Time stops at once. PauseFade then switches pauseStatus to fadeIn and sets it back to opened
	/// when the overlay has faded in.
	/// </summary>
	public virtual void Pause()
	{
		Time.timeScale = 0;
		root.FindChild("pause").active = true;
		
		pauseStatus = PauseStatus.opened;
		
		paused = true;
		
		StartCoroutine(PauseFade(1));
	}

	/// <summary>
	/// No fade: the overlay's alpha is set to 0.5 at once, and its texts are left as they are.
	/// </summary>
	public virtual void PauseFast()
	{
		Time.timeScale = 0;
		root.FindChild("pause").active = true;
		
		pauseStatus = PauseStatus.opened;
		
		paused = true;
		
		tk2dBaseSprite pauseSprite = (root.FindChild("pause").GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite);
		Color pauseColor = pauseSprite.color;
		pauseColor.a = 0.5f;
		pauseSprite.color = pauseColor;
	}

	public virtual void UnPause()
	{
		StartCoroutine(_UnPause());
	}

	/// <summary>
	/// Time resumes before the overlay fades out. A level whose LevelTime is 0 waits until the
	/// cinema stops playing, then starts its tutorial or dialogue. It then advances LevelTime by
	/// Time2.deltaTime and plays the "&lt;LevelName&gt;_start" cutscene.
	/// </summary>
	public virtual IEnumerator _UnPause()
	{
		Time.timeScale = 1*EditorController.instance.TimeScale;
		paused = false;
		
		StartCoroutine(PauseFade(-1));
		
		// Levels whose names start with L39 activate the treant object 2 seconds later.
		if (LevelController.instance.LevelTime == 0 && LevelController.instance.LevelName.StartsWith("L39"))
			StartCoroutine(WakeUpTreeAnt());
			
		while (CinemaController.instance.IsPlaying)
			yield return null;

		if (LevelController.instance.LevelTime == 0)
		{
			// L01 always shows its first tutorial step. L02 to L04 show theirs only while
			// Tutorial.show is set.
			if (LevelController.instance.LevelName == "L01")
				Tutorial.instance.ShowL01_1();
			else
			if (LevelController.instance.LevelName == "L02")
			{
				if (Tutorial.instance.show)
					Tutorial.instance.ShowL02_1();
			}
			else
			if (LevelController.instance.LevelName == "L03")
			{
				if (Tutorial.instance.show)
					Tutorial.instance.ShowL03_1();
			}
			else
			if (LevelController.instance.LevelName == "L04")
			{
				if (Tutorial.instance.show)
					Tutorial.instance.ShowL04_1();
			}
			else
			if (LevelController.instance.LevelName == "999")
				Dialogue.instance.Show("L26_1");
			LevelController.instance.LevelTime += Time2.deltaTime;

			Cutscenes.instance.Play(LevelController.instance.LevelName + "_start");
		}
	}

	/// <summary>
	/// Resumes time without the level-start logic of _UnPause.
	/// </summary>
	public virtual void UnPause2()
	{
		Time.timeScale = 1*EditorController.instance.TimeScale;
		StartCoroutine(PauseFade(-1));
		paused = false;
	}

	public virtual bool IsPaused()
	{
		return paused;
	}

	/// <summary>
	/// An i of 1 fades in, and any other value fades out. Over half a second of Time2.deltaTime,
	/// the overlay sprite's alpha moves between 0 and 0.5 and its child texts between 0 and 1.
	/// </summary>
	public virtual IEnumerator PauseFade (int i) {
		pauseStatus = i == 1 ? PauseStatus.fadeIn : PauseStatus.fadeOut;
		tk2dBaseSprite spr = (root.FindChild("pause").GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite);
		Component[] txts = root.FindChild("pause").GetComponentsInChildren(typeof(tk2dTextMesh), true);
		
		float tmr = 0;
		
		while (tmr < 1)
		{
			tmr += Time2.deltaTime*2;
			Color sprColor = spr.color;
			sprColor.a = Mathf.Lerp((i != 1 ? 0.5f : 0), (i != 1 ? 0 : 0.5f), tmr);
			spr.color = sprColor;
			
			for (int k = 0; k < txts.Length; k++)
			{
				tk2dTextMesh txt = txts[k] as tk2dTextMesh;
				Color txtColor = txt.color;
				txtColor.a = Mathf.Lerp((i == 1 ? 0 : 1), (i == 1 ? 1 : 0), tmr);
				txt.color = txtColor;
			}
			
			yield return null;
		}
		
		// After a fade out the overlay object is deactivated, and after a fade in it stays active.
		spr.active = (i == 1);
		pauseStatus = i != 1 ? PauseStatus.closed : PauseStatus.opened;
	}

	/// <summary>
	/// True only when a level is loaded, the menu is not active and the map's first child is
	/// inactive.
	/// </summary>
	public virtual bool InGame()
	{
		return	LevelLoaded 
			&& !MenuController.instance.active 
			&& !MapController.instance.transform.GetChild(0).active;
	}

	/// <summary>
	/// val is the percentage of the time limit still left. Example: with a limit of 300 and 120
	/// used, val is 60. With Stars3 at 70 and Stars2 at 40, that gives 2 stars.
	/// </summary>
	public virtual int CalculateStars()
	{
		float val = ((LevelController.instance.LevelTimeLimit - LevelController.instance.LevelTime) / LevelController.instance.LevelTimeLimit) * 100;

		return (val < LevelController.instance.Stars3 ? (val < LevelController.instance.Stars2 ? 1 : 2) : 3);
	}

	/// <summary>
	/// Adds the bonuses through AddScore, so each one gets the mode multiplier, then saves the
	/// records and fills the winner window. After 4 seconds it counts each stat line up from zero,
	/// taking about a second each.
	/// </summary>
	public virtual IEnumerator Win()
	{
		LevelController.instance.StopAmbient();
		
		bgMusic.inst.play("winer");
		
		int stars = 0;
		int starsScore = 0;
		
		// Score before this method's bonuses. The total line counts up to this value, not to the
		// final score.
		int gamescore = score;
		
		if (LevelController.instance.Mode != 1)
		{
			stars = CalculateStars();
			// Star bonus: 1 star gives 150, 2 give 300 and 3 give 500. In mode 1, stars stay at 0
			// and there is no bonus.
			if (stars == 1)
				starsScore = 150;
			if (stars == 2)
				starsScore = 300;
			if (stars == 3)
				starsScore = 500;
			
			AddScore(starsScore);
		}
		
		if (LevelController.instance.LevelName == "L45")
			instance.AddScore(5000);
		
		// Remaining resource objects of the four types, plus Renewables at level 1, are worth 20
		// each. Example: 7 objects plus 3 renewables give 200 before the multiplier.
		int ResCount = FindObjectsOfType(typeof(RTree)).Length + FindObjectsOfType(typeof(RFood)).Length + FindObjectsOfType(typeof(RCrystall)).Length + FindObjectsOfType(typeof(RWater)).Length;
		UnityEngine.Object[] renewables = FindObjectsOfType(typeof(Renewable));
		for (int i = 0; i < renewables.Length; i++)
			if ((renewables[i] as Renewable).Level == 1)
				ResCount++;
		
		
		int ResCountScore = ResCount*20;
		AddScore(ResCountScore);
		
		// Seconds left, converted with parseInt, worth 5 points each. For example, 180 seconds
		// left gives 900.
		int time = UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelTimeLimit - LevelController.instance.LevelTime);
		int timeScore = time*5;
		AddScore(timeScore);

		tk2dTextMesh _score = (windowWinner.instance.transform.FindChild("window/header/score").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = LanguageManager_js.GetText("UI.totalScores")+score;
		_score.Commit();
		
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/r_tree/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = ""+LevelController.instance.CollectedResources[0];
		_score.Commit();
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/r_food/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = ""+LevelController.instance.CollectedResources[1];
		_score.Commit();
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/r_crystall/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = ""+LevelController.instance.CollectedResources[2];
		_score.Commit();
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/r_water/text").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = ""+LevelController.instance.CollectedResources[3];
		_score.Commit();
		
		windowTableOfRecords.instance.SaveScore();
			
		windowWinner.instance.transform.FindChild("window/content/Resources/stat1").active = false;
		windowWinner.instance.transform.FindChild("window/content/Resources/stat2").active = false;
		windowWinner.instance.transform.FindChild("window/content/Resources/stat3").active = false;
		windowWinner.instance.transform.FindChild("window/content/Resources/total").active = false;
		
		windowWinner.instance.stars = stars;
		windowWinner.instance.Show();
		
		paused = true;
		
		MapController.instance.UpdateInfo(LevelController.instance.LevelName, stars, score);
		
		// анимация очков в диалоге победы
		
		float tmr = 0;
		string s = LanguageManager_js.GetText("UI.scores");

		yield return new WaitForSeconds(4);

		windowWinner.instance.transform.FindChild("window/content/Resources/stat1").active = true;
		
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat1").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = LanguageManager_js.GetText("UI.totalRes") + ResCount;
		_score.Commit();
		
		// Applies the same 1.2 factor AddScore used outside mode 2, so the lines show the amounts
		// actually added. Example: 200 becomes 240.
		ResCountScore = (int)(ResCountScore * (LevelController.instance.Mode != 2 ? 1.2f : 1));
		starsScore = (int)(starsScore * (LevelController.instance.Mode != 2 ? 1.2f : 1));
		timeScore = (int)(timeScore * (LevelController.instance.Mode != 2 ? 1.2f : 1));
		
		windowWinner.instance.transform.FindChild("window/content/Resources/total").active = true;
		
		tmr = 0;
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/total/all").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		// Each counter runs for about one second of scaled time and is committed every frame.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			_score.text = ""+UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Lerp(0, gamescore, tmr));
			_score.Commit();

			yield return null;
		}
		
		tmr = 0;
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat1/all").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			_score.text = s + "" + UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Lerp(0, ResCountScore, tmr));
			_score.Commit();
			
			yield return null;
		}
		
		windowWinner.instance.transform.FindChild("window/content/Resources/stat2").active = true;
			
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat2").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = LanguageManager_js.GetText("UI.starBonus") + stars;
		_score.Commit();
		tmr = 0;
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat2/all").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			_score.text = s + "" + UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Lerp(0, starsScore, tmr));
			_score.Commit();
			
			yield return null;
		}
		
		windowWinner.instance.transform.FindChild("window/content/Resources/stat3").active = true;
		
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat3").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = LanguageManager_js.GetText("UI.totalTime") + time;
		_score.Commit();
		tmr = 0;
		_score = (windowWinner.instance.transform.FindChild("window/content/Resources/stat3/all").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			_score.text = s + "" + UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Lerp(0, timeScore, tmr));
			_score.Commit();
			
			yield return null;
		}
	}

	/// <summary>
	/// Stops the ambient sound, shows the losing window, saves the score and sets the pause flag.
	/// It does not change timeScale.
	/// </summary>
	public virtual void Lose()
	{
		LevelController.instance.StopAmbient();
		
		bgMusic.inst.play("loser");
		
		windowLooser.instance.Show();
		windowTableOfRecords.instance.SaveScore();
		
		paused = true;
	}

	/// <summary>
	/// Sets both the score and the panel text to 0 and clears _animScore, so a following
	/// UpdateScore is allowed to start.
	/// </summary>
	public virtual void ClearScore()
	{
		score = 0;
		
		tk2dTextMesh _score = (root.FindChild("resources_panel/score").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		_score.text = "0";
		_score.Commit();
		
		_animScore = false;

		// StartCoroutine needs an active object, hence the check.
		if (this.active)
			StartCoroutine(UpdateScore());
	}

	/// <summary>
	/// Sets the score directly, with no multiplier and no update to the records table.
	/// </summary>
	public virtual void SetScore(int s)
	{
		score = s;
		if (this.active)
			StartCoroutine(UpdateScore());
	}

	public virtual int GetScore()
	{
		return score;
	}

	/// <summary>
	/// Ignored in edit mode or before a level is loaded. Points are multiplied by 1.2 unless the
	/// mode is 2, then truncated, so 150 becomes 180 and 5 becomes 6. The scaled amount is also
	/// passed to the records table.
	/// </summary>
	public virtual void AddScore(int inc)
	{
		if (EditorController.EditMode)
			return;
		
		if (!LevelLoaded)
			return;
		
		inc = (int)(inc * (LevelController.instance.Mode != 2 ? 1.2f : 1));
		
		score += inc;
		
		windowTableOfRecords.instance.AddScore(inc);
		
		if (this.active)
			StartCoroutine(UpdateScore());
	}

	/// <summary>
	/// Each frame, reads the shown number back from the text and moves it toward score by 2 plus a
	/// tenth of the gap, clamped so it never passes score. Example: shown 0 with score 100 gives
	/// 12, then 22, and so on. The loop ends once a step leaves the number unchanged.
	/// </summary>
	public virtual IEnumerator UpdateScore ()
	{
		if (_animScore)
			yield break;
		_animScore = true;
		
		tk2dTextMesh _score = (root.FindChild("resources_panel/score").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
		
		while (true)
		{
			// Relies on the text always holding a plain number, which ClearScore and this loop
			// both maintain.
			int n = UnityScript.Lang.UnityBuiltins.parseInt(_score.text);
			if (n < score)
				n = Mathf.Clamp(n+2 + (score - n)/10, 0, score);
			else
			if (n > score)
				n = Mathf.Clamp(n-2 - (n - score)/10, score, 999999);
			
			if (UnityScript.Lang.UnityBuiltins.parseInt(_score.text) != n)
			{
				_score.text = n + "";
				_score.Commit();
			}
			else
				break;
			
			yield return null;
		}
		
		_animScore = false;
	}

	/// <summary>
	/// k is the screen height divided by 768, so a screen 1536 high doubles the window scale and
	/// one 384 high halves it.
	/// </summary>
	public virtual void Update ()
	{
		float k = 1/(768f/Screen.height);
		
		wndTutorial.localScale = new Vector3(k*1, k*1, 1);
		wndBrif.localScale = new Vector3(k*1, k*1, 1);
		wndWinner.localScale = new Vector3(k*1, k*1, 1);
		wndItem.localScale = new Vector3(k*1, k*1, 1);
		wndItem2.localScale = new Vector3(k*1, k*1, 1);
		wndLoose.localScale = new Vector3(k*1, k*1, 1);
		wndIGM.localScale = new Vector3(k*1, k*1, 1);
		wndMode.localScale = new Vector3(k, k, 1);
		wndAchievments.localScale = new Vector3(k, k, 1);
		
		Vector2 panelDims = res_panel.dimensions;
		panelDims.x = Screen.width+10;
		res_panel.dimensions = panelDims;
		
		float w;
		float h;
		
		w = 690*k;
		h = 475*k;
		// Scales a 690 by 475 region by k and re-centers it by half the size difference. Example:
		// at k = 0.5 that gives w 345, h 237.5, x 492.5 and y 283.75.
		camScroll.viewportRegion = new Vector4(320 + (690-w)/2, 165 + (475 - h)/2, w, h);
		
		w = 890*k;
		h = 105*k;
		// Also shifted by 320 - 320k. At k = 1 the region is (240, 11, 890, 105).
		camScroll2.viewportRegion = new Vector4(240 + (890-w)/2, 2 + 9 + (105 - h)/2 + (320-320*k), w, h);
		
		
		wndOptions.localScale = new Vector3(k, k, 1);
		wndTableOfRecords.localScale = new Vector3(k, k, 1);
		wndProfile.localScale = new Vector3(k, k, 1);
		
		
		// Keeps the balloon's progress bar current every frame while the pointer is on a renewable
		// or a generator.
		if (cursorOver)
			if (cursorOver is Renewable || cursorOver is IResourceGenerator)
				UpdateBaloon_progress();
		
		// Forces a garbage collection on every 30th frame.
		if (Time.frameCount%30 == 0)
			System.GC.Collect();
	}

	/// <summary>
	/// Waits 2 seconds of scaled time, then activates the treant object under the level's
	/// Map/Level39 path.
	/// </summary>
	public virtual IEnumerator WakeUpTreeAnt()
	{
		yield return new WaitForSeconds(2);
		
		LevelController.instance.transform.FindChild("Map/Level39/evil_treant_L39").active = true;
	}
}
