/*
 * Drives the level-select map: on startup it finds the level buttons L01–L45 spread over three
 * button layers and enables only those whose XML file exists in streaming assets. For each enabled
 * button it fills one slot of Locations and wires clicks to selection, loading and the hover info
 * panel. The map has three pages (0–2), each with a paper sprite and a button layer; ResetMap
 * snaps to the selected level's page and AnimFade animates page changes. After a level, UpdateInfo
 * records the result and sets survey or outro flags, which Open consumes when the map is shown
 * again, before it redraws locks and stars and saves progress.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MapController : MonoBehaviour {

	[System.NonSerialized]
	public static MapController instance;
	/// <summary>
	/// Fixed 45 slots filled in discovery order by _Start; only the first LocationCount entries are
	/// meaningful, so an index here is a compacted position, not a level number minus one when some
	/// level files are absent.
	/// </summary>
	public Location[] Locations = new Location[45];

	[DoNotSerialize]
	public int LocationCount;

	private Transform back;
	private Transform infoPanel;
	private Transform selected;
	private tk2dSprite selectedSpr;

	/// <summary>
	/// Button name of the selected level, such as "L07"; page logic parses its two digits, so it
	/// must keep that form once set.
	/// </summary>
	public string selectedLevel;
	public int CurrentLevel;
	public int smokespeed = 2;
	public int currentIsland = 1;
	public string ambientMap = "";

	private bool mapanim;
	private bool SurveyOpen;
	private bool OutroOpen;
	private bool loading;
	/// <summary>
	/// Page currently shown, kept in 0..2 by the guards in pageNext and pagePrev.
	/// </summary>
	private int page;
	/// <summary>
	/// Page holding the selected level, computed before a page fade so AnimFade knows whether to
	/// fade the selection marker back in.
	/// </summary>
	private int selectedpage;

	/// <summary>
	/// Indexed by level number minus one (L01 reads element 0), not by Locations slot.
	/// </summary>
	private int[] developerscores = new int[] {3640, 3125, 2935, 4395, 6885, 8010, 5175, 6160, 7345, 7755, 8340, 7605, 9855,
	                                  8400, 9345, 9405, 6680, 8825, 9190, 8055, 6695, 9820, 13405, 9610, 9400, 11635,
	                                  11165, 10160, 11110, 13855, 9940, 12560, 9710, 12650, 11590, 7470, 12640, 12210,
	                                  10055, 12200, 13565, 14020, 14355, 14335, 19240};

	#region Unity methods
	public void Awake() {
		selected = transform.FindChild("Screen/back/selected");
		selected.active = false;
		selectedSpr = selected.GetChild(0).GetComponent<tk2dSprite>();
		instance = this;
		back = transform.FindChild("Screen/back");
		_Start();
	}

	public void Update() {
		// Equals Screen.height / 768, so the map keeps the size it has on a 768 px tall screen; at
		// 1536 px high, k = 2.
		float k = 1.0f/(768.0f/Screen.height);
		back.localScale = new Vector3(k,k,1);
	}
	#endregion

	public void _Start() {

		LocationCount = 0;
		// Runs i = 1..45, building names "L01".."L45".
		for(int i = 1;i<40 + 6;i++) {

			string name = "L" + ((i<10) ? "0" : "") + i;
			Transform currLocation = transform.FindChild("Screen/back/Buttons0/"+name);
			if(!currLocation) currLocation = transform.FindChild("Screen/back/Buttons1/"+name);
			if(!currLocation) currLocation = transform.FindChild("Screen/back/Buttons2/"+name);
			// Levels with no button on any of the three layers are skipped entirely and get no
			// Locations slot.
			if(!currLocation) continue;

			string levelPath = System.IO.Path.Combine(Application.streamingAssetsPath, "Levels/" + name + ".xml");
			bool levelExists = System.IO.File.Exists(levelPath);
			// A button is shown only when its level file exists, so the map hides levels that are
			// not shipped.
			currLocation.active = levelExists;
			if (levelExists) {
				clickable clicker = currLocation.GetComponent<clickable>();
				clicker.OnClick = LoadLevel;
				clicker.OnIn = this.LocIn;
				clicker.OnOut = this.LocOut;
				Locations[LocationCount].name = name;
				// Only L01 starts unlocked; later ones open through UpdateInfo, OnDeserialized or
				// TestUnlock.
				Locations[LocationCount].locked = (i == 1) ? false : true;
				Locations[LocationCount].stars = 0;
				Locations[LocationCount].developerscore = developerscores[i-1];
				LocationCount ++;
			}
		}

		transform.FindChild("Screen/buttons/btnMenu").GetComponent<clickable>().OnClick = go => MenuOpen();
		transform.FindChild("Screen/buttons/btnPlay").GetComponent<clickable>().OnClick = go => Play();


		infoPanel = transform.FindChild("Screen/back/locationInfo_panel");
		infoPanel.active = false;

		selectedLevel = "";
		selected.active = false;
		// Nothing is selected yet, so UpdateSelect falls back to L01 and places the marker there.
		UpdateSelect();


		clickable up = transform.FindChild("Screen/buttons/up").GetComponent<clickable>();
		up.OnDown = go => pageNext();

		clickable down = transform.FindChild("Screen/buttons/down").GetComponent<clickable>();
		down.OnDown = go => pagePrev();
	}

	#region Map
	public void pageNext() {
		if(page<2) {
			// Ignored while a page fade runs, so page cannot change twice mid-animation.
			if(mapanim) return;

			// Maps the selected level to its page, 15 levels per page: n / 15 is integer division,
			// so Ceil has no effect, and the exact multiples are special-cased. For example, 17 /
			// 15 = 1 gives page 1, 15 gives page 0 and 31 gives page 2.
			int n = int.Parse(selectedLevel.Substring(1, 2));
			if(n==0 ) selectedpage = 0;
			else if(n==15) selectedpage = 0;
			else if(n==30) selectedpage = 1;
			else if(n==45) selectedpage = 2;
			else selectedpage = (int)Mathf.Ceil(n/15);

			StartCoroutine(AnimFade(1));
		}
	}

	public void pagePrev() {
		if(page>0) {
			if(mapanim) return;

			int n = int.Parse(selectedLevel.Substring(1, 2));
			if(n==0 ) selectedpage = 0;
			else if(n==15) selectedpage = 0;
			else if(n==30) selectedpage = 1;
			else if(n==45) selectedpage = 2;
			else selectedpage = (int)Mathf.Ceil(n/15);

			StartCoroutine(AnimFade(-1));
		}
	}

	public void ResetMap() {

		// Same level-to-page mapping as pageNext, but it sets the visible page directly, with no
		// animation.
		int n = int.Parse(selectedLevel.Substring(1, 2));
		if(n==0 ) page = 0;
		else if(n==15) page = 0;
		else if(n==30) page = 1;
		else if(n==45) page = 2;
		else page = (int)Mathf.Ceil(n/15);

		transform.FindChild("Screen/buttons/up").active = (page<2);
		transform.FindChild("Screen/buttons/down").active = (page>0);

		// Paper layers stack, because AnimFade fades the next paper over the current one without
		// hiding it. So lower papers stay visible: page 1 leaves paper0 untouched and page 2
		// explicitly shows paper1, while higher papers are hidden and zeroed.
		if(page==0) {
			ResetMapLayers(0);
			ResetMapLayers(1);
			ResetMapLayers(2);
		} else if(page==1) {
			ResetMapLayers(1);
			ResetMapLayers(2);
		}else if(page==2) {
			ShowMapLayers(1);
			ResetMapLayers(2);
		}

		// All button layers are hidden and made transparent first; only the current page's layer
		// is re-enabled at full alpha below.
		ResetButtonLayers(0);
		ResetButtonLayers(1);
		ResetButtonLayers(2);

		Component[] buttons = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] buttons_txt = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dTextMesh), true);
		Transform map = transform.FindChild("Screen/back/paper"+page);

		transform.FindChild("Screen/back/Buttons"+page).active = true;

		tk2dSprite spr;
		tk2dTextMesh spr_txt;
		Color col;

		if(map) {

			map.active = true;
			spr = map.GetComponent<tk2dSprite>();
			col = spr.color;
			col.a = 1;
			spr.color = col;
		}

		if(buttons!=null) {
			foreach(Component item in buttons) {
				spr = item as tk2dSprite;
				col = spr.color;
				col.a = 1;
				spr.color = col;
			}
			foreach(Component item in buttons_txt) {
				spr_txt = item as tk2dTextMesh;
				col = spr_txt.color;
				col.a = 1;
				spr_txt.color = col;
			}
		}

		// Also restarts the selection marker animation at the selected button.
		UpdateSelect();
	}

	public void ResetMapLayers(int layer) {
		Transform map = transform.FindChild("Screen/back/paper"+layer);
		if(map) {
			map.active = false;
			tk2dSprite spr = map.GetComponent<tk2dSprite>();
			Color col = spr.color;
			col.a = 0;
			spr.color = col;
		}
	}

	public void ShowMapLayers(int layer) {
		Transform map = transform.FindChild("Screen/back/paper"+layer);
		if(map) {
			map.active = true;
			tk2dSprite spr = map.GetComponent<tk2dSprite>();
			Color col = spr.color;
			col.a = 1;
			spr.color = col;
		}
	}

	public void ResetButtonLayers(int layer) {
		Component[] buttons = transform.FindChild("Screen/back/Buttons"+layer).GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] buttons_txt = transform.FindChild("Screen/back/Buttons"+layer).GetComponentsInChildren(typeof(tk2dTextMesh), true);

		transform.FindChild("Screen/back/Buttons"+layer).active = false;

		tk2dSprite spr;
		tk2dTextMesh spr_txt;
		Color col;

		foreach(Component item in buttons) {
			spr = item as tk2dSprite;
			col = spr.color;
			col.a = 0;
			spr.color = col;
		}
		foreach(Component item in buttons_txt) {
			spr_txt = item as tk2dTextMesh;
			col = spr_txt.color;
			col.a = 0;
			spr_txt.color = col;
		}
	}

	/// <summary>
	/// Page change, with dir of +1 or -1. It fades the current buttons out in about 0.1 s, then
	/// either fades the current paper out in about 0.5 s when going back, or fades the next paper
	/// in when going forward. It then fades the new page's buttons in, and mapanim blocks other
	/// page requests throughout.
	/// </summary>
	public IEnumerator AnimFade(int dir) {

		mapanim = true;

		Component[] buttons = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] buttons_txt = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dTextMesh), true);


		tk2dSprite spr;
		tk2dTextMesh spr_txt;
		Color col;

		float tmr = 0;
		while(tmr<1) {
			// Alpha can overshoot below 0 on the final frame, since tmr is not clamped.
			tmr+=Time.deltaTime*10;

			foreach(Component item in buttons) {
				spr = item as tk2dSprite;
				col = spr.color;
				col.a = 1-tmr;
				spr.color = col;
			}
			foreach(Component item in buttons_txt) {
				spr_txt = item as tk2dTextMesh;
				col = spr_txt.color;
				col.a = 1-tmr;
				spr_txt.color = col;
			}
			// The marker fades out only if it is currently visible.
			if(selectedSpr.color.a>0) {
				col = selectedSpr.color;
				col.a = 1-tmr;
				selectedSpr.color = col;
			}
			yield return null;
		}

		transform.FindChild("Screen/back/Buttons"+page).active = false;

		Transform map = transform.FindChild("Screen/back/paper"+page);



		if(map && dir<0) {
			spr = map.GetComponent<tk2dSprite>();
			tmr = 0;
			while(tmr<1) {
				tmr+=Time.deltaTime*2;
				col = spr.color;
				col.a = 1-tmr;
				spr.color = col;
				yield return null;
			}

			map.active = false;
		}





		// The page index changes only after the old layer is gone, so the arrows and the new layer
		// lookups below use the new page.
		page+=dir;
		transform.FindChild("Screen/buttons/up").active = (page<2);
		transform.FindChild("Screen/buttons/down").active = (page>0);

		map = transform.FindChild("Screen/back/paper"+page);

		if(map && dir>0 ) {
			map.active = true;
			spr = map.GetComponent<tk2dSprite>();
			tmr = 0;
			while(tmr<1) {
				tmr+=Time.deltaTime*2;
				col = spr.color;
				col.a = tmr;
				spr.color = col;
				yield return null;
			}
		}

		buttons = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dSprite), true);
		buttons_txt = transform.FindChild("Screen/back/Buttons"+page).GetComponentsInChildren(typeof(tk2dTextMesh), true);

		tmr = 0;
		transform.FindChild("Screen/back/Buttons"+page).active = true;
		while(tmr<1) {
			tmr+=Time.deltaTime*10;

			foreach(Component item in buttons) {
				spr = item as tk2dSprite;
				col = spr.color;
				col.a = tmr;
				spr.color = col;
			}
			foreach(Component item in buttons_txt) {
				spr_txt = item as tk2dTextMesh;
				col = spr_txt.color;
				col.a = tmr;
				spr_txt.color = col;
			}
			// The marker reappears only when the new page is the one holding the selected level.
			if(page==selectedpage) {
				col = selectedSpr.color;
				col.a = tmr;
				selectedSpr.color = col;
			}

			yield return null;
		}
		mapanim = false;
	}

	public void fadePinsUp() {
	}
	#endregion

	#region Unity methods
	/// <summary>
	/// After saved progress loads, it rebuilds the map. When the survey is off, it also unlocks
	/// slot 8 once slot 7 has stars, because UpdateInfo skips unlocking the next slot after slot 7
	/// only when the survey is on.
	/// </summary>
	public void OnDeserialized() {
		ResetMap();
		if(!GameController.instance.Survey && Locations[7].stars > 0 && Locations[8].locked) Locations[8].locked = false;
	}
	#endregion

	public void Play() {
		// selectedLevel already equals the button name, so LoadLevel takes its load branch instead
		// of re-selecting.
		if(selectedLevel!="") LoadLevel(LevelButton(selectedLevel).gameObject);
	}

	// кнопка уровня, на какой бы странице она ни была
	Transform LevelButton(string name) {
		Transform button = transform.FindChild("Screen/back/Buttons0/"+name);
		if(!button) button = transform.FindChild("Screen/back/Buttons1/"+name);
		if(!button) button = transform.FindChild("Screen/back/Buttons2/"+name);
		return button;
	}

	public void UpdateSelect() {
		if(selectedLevel=="") selectedLevel = "L01";
		// Moves the marker 4 units toward the camera so it draws above the button.
		selected.transform.position = LevelButton(selectedLevel).position + new Vector3(0,0,-4);
		StartCoroutine(StartSelectedAnim());
	}

	public IEnumerator StartSelectedAnim() {

		float alpha = 0;
		Color c = selectedSpr.color;
		c.a = alpha;
		selectedSpr.color = c;
		selected.active = true;
		float tmr = 0;


		// The chip-fall sound plays only while the map screen (child 0) is active, so selection
		// changes made while hidden stay silent.
		selected.GetComponent<Animation>().Play();
		if(transform.GetChild(0).active)bgMusic.inst.play("map_chip_fall_sound");
		while(tmr<1) {
			tmr+=Time.deltaTime;

			c = selectedSpr.color;
			// Adds tmr to the current alpha each frame, so alpha rises faster than linearly; the
			// final assignment below pins it to 1.
			c.a = selectedSpr.color.a + tmr;
			selectedSpr.color = c;
			yield return null;
		}
		alpha = 1;
		c = selectedSpr.color;
		c.a = alpha;
		selectedSpr.color = c;
	}

	public void LoadLevel(GameObject ob) {
		// Level buttons do nothing in editor mode.
		if (EditorController.EditMode) return;

		// The loading flag blocks a second load until Open clears it on return to the map.
		if(loading) Debug.LogWarning("double click");
		else {
			Location targetLocation = new Location();
			targetLocation.name = "";
			for(int i=0;i<LocationCount;i++)
				if(Locations[i].name == ob.name)
						 targetLocation = Locations[i];

			// Locked levels ignore clicks unless cheat mode is on.
			if(targetLocation.locked && !GameController.instance.CheatMode) return;

			// First click on a level only selects it; a second click on the already selected level
			// starts loading, through a cinematic if one is playable for it, otherwise through the
			// loading screen, each after a fade.
			if(selectedLevel!=ob.name) {
				selectedLevel = ob.name;
				UpdateSelect();
			} else {
				loading = true;
				if(Cinematic.instance.isPlayable(selectedLevel))
					StartCoroutine(fade.instance.In(Cinematic.instance.Open));
				else
					StartCoroutine(fade.instance.In(Loading.instance.Open));
			}
		}
	}

	public void LocIn(GameObject go) {

		tk2dSlicedSprite backSpr = infoPanel.FindChild("back").GetComponent<tk2dSlicedSprite>();
		tk2dTextMesh tm;
		Vector2 dimensions = backSpr.dimensions;
		// The panel is 60 units tall for the single-line locked message and grows to 80 for the
		// three-line level info.
		dimensions.y = 60;
		backSpr.dimensions = dimensions;
		tm = infoPanel.FindChild("back/text").GetComponent<tk2dTextMesh>();
		tm.text = "";
		for(int i=0;i<LocationCount;i++)
			if(Locations[i].name == go.name)
				if(Locations[i].locked) tm.text = LanguageManager_js.GetText("UI.levelnotopened");
				else {
					dimensions = backSpr.dimensions;
					dimensions.y = 80;
					backSpr.dimensions = dimensions;
					// The level number comes from the name after "L", so "L07" shows 7.
					tm.text = LanguageManager_js.GetText("UI.playlevel") + int.Parse(go.name.Substring(1))  + "\n" + LanguageManager_js.GetText("UI.topscore") + Locations[i].score + "\n" + LanguageManager_js.GetText("UI.developerscore") + Locations[i].developerscore;
				}


		tm.Commit();
		// Placed 100 units above the hovered button and 50 units toward the camera.
		infoPanel.position = go.transform.position + new Vector3(0,100,-50);
		infoPanel.active = true;
	}

	public void LocOut(GameObject go) {
		infoPanel.active = false;
	}

	public void Open() {

		// Open runs up to three times after a level: the survey first if flagged, then the outro
		// if flagged, and only then the normal map return. Each flag is cleared as it is used.
		if(GameController.instance.Survey && SurveyOpen){ //сперва Опрос, потом общая концовка.
			StartCoroutine(fade.instance.In(Survey.instance.Open));
			SurveyOpen = false;
		}else{

			if(OutroOpen){
				StartCoroutine(fade.instance.In(Outro));
				OutroOpen = false;
				return;
			}

			// Normal return path, which unloads the level, closes its controller and UI, and
			// re-arms LoadLevel.
			loading = false;
			Loader.instance.Unload();
			LevelController.instance.Close();
			iUI.instance.Disable();
			iUI.instance.UnPause2();
			if(Achievements.instance.FullUnllock()) Debug.LogWarning("раньше тут перекидывало на Достижения.");
		}
		GameObject.Find("/Intro").transform.FindChild("btn").active = false;
		transform.GetChild(0).active = true;
		bgMusic.inst.play("map_ambient", true);
		ResetMap();
		// Picks the ambient track from currentIsland; values outside 1..5 keep the previous
		// ambientMap.
		if(currentIsland==1) ambientMap = "forest";
		else if(currentIsland==2) ambientMap = "swamp";
		else if(currentIsland==3) ambientMap = "rocks";
		else if(currentIsland==4) ambientMap = "desert";
		else if(currentIsland==5) ambientMap = "deadland";

		if(ambientMap!="") bgMusic.inst.play(ambientMap, true);


		for(int i=0;i<LocationCount;i++) {
			Transform currLocation = transform.FindChild("Screen/back/Buttons0/"+Locations[i].name);
			if(!currLocation) currLocation = transform.FindChild("Screen/back/Buttons1/"+Locations[i].name);
			if(!currLocation) currLocation = transform.FindChild("Screen/back/Buttons2/"+Locations[i].name);
			if(!currLocation) continue;

			currLocation.FindChild("lock").active = Locations[i].locked;
			Transform stars = currLocation.FindChild("stars");
			stars.active = !Locations[i].locked;
			// Stars are enabled in child order: with 2 stars, the first two star children show
			// their inner sprite and the rest hide it.
			int n = 1;
			if(stars.active)
				foreach(Transform star in stars) {
					Transform s = star.GetChild(0);
					s.active = n<=Locations[i].stars;
					n+=1;
				}

		}

		UserSettings.instance.Save();

		windowTableOfRecords.instance.SaveScore();

	}

	/// <summary>
	/// Records a level result: unlocks its slot and keeps the best stars and score. A result counts
	/// as passed when it has at least one star or LevelController.Mode is 1. A passed result either
	/// flags the survey (slot 7 with survey on), flags the outro (slot 44, the last), or unlocks
	/// and selects the next slot.
	/// </summary>
	public void UpdateInfo(string level, int stars, int score) {

		for(int i=0;i<LocationCount;i++) {
			if(Locations[i].name==level) {
				Locations[i].locked = false;
				// Best values only rise: a 1-star replay after a 3-star run keeps 3.
				if(Locations[i].stars<stars) Locations[i].stars = stars;
				if(Locations[i].score<score) Locations[i].score = score;
				if(Locations[i].stars>0 || LevelController.instance.Mode == 1) {
					// Both flags are cleared first, so at most one of them is set by this result.
					SurveyOpen = false;
					OutroOpen = false;
					if(i==7 && GameController.instance.Survey) SurveyOpen = true;
					else if(i == 44) {
						print("Win!!!");
						OutroOpen = true;
					}
					else if(Locations[i+1].locked){
						Locations[i+1].locked = false;
						selectedLevel = Locations[i+1].name;
					}
					UpdateSelect();
					break;
				}
			}
		}
		// The achievement checks run for every result, passed or not.
		Achievements.instance.CheckWinner();
		Achievements.instance.CheckExcellence();
	}

	/// <summary>
	/// Stops the map and island ambient tracks and hides the map screen; MenuOpen calls it before
	/// handing over to the menu.
	/// </summary>
	public void Close() {
		bgMusic.inst.stop("map_ambient");

		if(ambientMap!="") bgMusic.inst.stop(ambientMap);


		transform.GetChild(0).active = false;
	}

	public void MenuOpen() {
		StartCoroutine(fade.instance.In(_MenuOpen));
	}

	public void _MenuOpen() {
		Close();
		MenuController.instance.Open();
	}

	public void Outro() {
		// Without a playable outro cinematic, this does nothing.
		if(Cinematic.instance.isPlayable("Outro")){
			Loader.instance.Unload();
			LevelController.instance.Close();
			iUI.instance.Disable();
			Cinematic.instance.Open();
		}

	}

	public IEnumerator _Outro() {
		print("outro");
		yield break;
	}

	public void SkipOutro() {
		MenuController.instance.outro.Stop();
	}


	/// <summary>
	/// Unlocks every filled slot with 3 stars, then lowers slot 39 to 0 stars and slot 12 to 1
	/// star.
	/// </summary>
	public void TestUnlock() {

		print("test map unlock");
		print(LocationCount);
		for(int i = 0; i < LocationCount; i++) {
			Locations[i].locked = false;
			Locations[i].stars = 3;
		}
		Locations[39].stars = 0;
		Locations[12].stars = 1;
	}
}
