/*
 * Runs an in-game level editor on Unity's immediate-mode GUI. OnGUI draws a main tool window, an
 * optional task list, and one parameter window for whatever OpenParamWindow last selected. Update
 * links waypoints and attaches buildings to them by how long the cursor or dragged point stays
 * near. Other controllers read the editor's state through the static flags and the static
 * instance, while OnEnable and OnDisable switch those controllers between editing and play. Every
 * GUI pass writes edited values straight into the level, bonus, task and selected objects, so
 * there is no separate apply step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The current selection is not stored as one reference. It is spread over many typed fields, and
/// OnGUI picks a parameter window by testing those fields in a fixed order.
/// </summary>
[System.Serializable]
public class EditorController : MonoBehaviour {
	
	/// <summary>
	/// Backing field for FastGameplay. Only the property setter also updates Time.timeScale, so
	/// writing this field directly would leave the game speed unchanged.
	/// </summary>
	private bool _FastGameplay = false;
	/// <summary>
	/// The setter stores the flag first and only then reads TimeScale. TimeScale is derived from
	/// this flag, so Time.timeScale picks up the new value. windowBaseEditor assigns this property
	/// on every pass of the time tab, so the time scale is reapplied each frame while that tab is
	/// open.
	/// </summary>
	public virtual bool FastGameplay {
		get { return _FastGameplay; }
		set { _FastGameplay = value; Time.timeScale = TimeScale; }
	}
	/// <summary>
	/// Returns 3 when fast gameplay is on and 1 otherwise. Because Time.timeScale multiplies
	/// Time.deltaTime, this also shortens the one-second hover countdown in Update to about a third
	/// of a real second.
	/// </summary>
	public virtual float TimeScale {
		get { return (FastGameplay == false ? 1 : 3); }
	}
    /// <summary>
    /// Plain stored flag toggled from the time tab. Unlike FastGameplay, setting it changes nothing
    /// else here.
    /// </summary>
    private bool _FreeUpgrades = false;
    public virtual bool FreeUpgrades
    {
        get { return _FreeUpgrades; }
        set { _FreeUpgrades = value;}
    }
	
	/// <summary>
	/// Default height of the main editor window. It matches the initial windowRect height and the
	/// initial paramWindowRect y. windowBaseEditor resets the main window to this height each pass
	/// before a tool branch may override it.
	/// </summary>
	private int termline = 655;
	/// <summary>
	/// True while the mouse is over any visible editor window. OnGUI recomputes it every pass, so
	/// it only reflects the latest GUI frame.
	/// </summary>
	[System.NonSerialized]
	public static bool 	MouseOnGUI  = false;
	/// <summary>
	/// Set true in OnEnable and false in OnDisable. Its value is also passed to the waypoint and
	/// building controllers so they switch modes together.
	/// </summary>
	[System.NonSerialized]
	public static bool 	EditMode 	= false;
	/// <summary>
	/// The three editing flags below are driven by checkboxes in the waypoint, building and decor
	/// tabs. They stay at their last value when the user switches to another tab. The F-key
	/// shortcut in Update checks EditWayPoints.
	/// </summary>
	[System.NonSerialized]
	public static bool 	EditWayPoints 	= false;
	[System.NonSerialized]
	public static bool 	EditBuildings 	= false;
	[System.NonSerialized]
	public static bool 	EditDecors 		= false;
	/// <summary>
	/// Set in Awake to the component that woke most recently, giving other code a global handle to
	/// the editor.
	/// </summary>
	[System.NonSerialized]
	public static EditorController instance = null;

	/// <summary>
	/// Public because the waypoint window and OnGUI read it. backgroundClick leaves it untouched,
	/// so a selected waypoint's window survives a background click.
	/// </summary>
	public WayPoint selectedWayPoint;
	/// <summary>
	/// Only OpenParamWindow fills these fields, each through an "as" cast of the same object, so
	/// any field whose type does not match becomes null. If one object matches several fields, the
	/// earlier branch in OnGUI's chain decides which window appears.
	/// </summary>
	private MainBuilding selectedMainBuilding;
	private Workshop selectedWorkshop;
	private Canteen selectedCanteen;
	private Pumphouse selectedPumphouse;
	private Sawmill selectedSawmill;
	private Farm selectedFarm;
	private Mine selectedMine;
	private Well selectedWell;
	private JimPlace selectedJimPlace;
	private HealerPlace selectedHP;
	private TreeOfLife selectedTreeOfLife;
	private TreeOfLife_place selectedTreeOfLife_p;
	private Decor selectedDecor;
	/// <summary>
	/// These fields are typed as Building but are set by casting through interfaces: IResource or
	/// IBlocker, IResourceStorage, IResourcePostament, INeutral and IItem. A field stays null when
	/// the object implements the interface but is not a Building.
	/// </summary>
	private Building selectedResOrBlock;
	private Building selectedResStore;
	private Building selectedRenewable;
	private Building selectedNeutral;
	private Building selectedItem;
	private Building selectedDruidsAltar;
	private Building selectedLighthouse;
	private Building selectedStoneGiant;
	private Building selectedMarket;
	private Building selectedNeutralAnimal;
	private Building selectedNeutralFoam;
	private Building selectedNeutralTrees;
	private Building selectedNeutralHuman;
	/// <summary>
	/// The raw object last passed to OpenParamWindow. The task window uses its runtime type name
	/// for a task button, and the waypoint tab casts it to Building for the layer slider.
	/// </summary>
	public System.Object selectedObject;

	/// <summary>
	/// Twelve decor collection names. Their index doubles as envpack, and each name is used as both
	/// a Resources folder and an icon folder.
	/// </summary>
	private string[] DecorCollectionName;
	/// <summary>
	/// Index into DecorCollectionName and DecorSprites for the decor tab. It starts at 0, the first
	/// collection, until a pack button changes it.
	/// </summary>
	private int envpack;
	/// <summary>
	/// One dictionary per collection, each holding a single key (the collection name) that maps to
	/// the asset names found under that collection's Resources folder.
	/// </summary>
	private Dictionary<string, string[]>[] DecorSprites;
	/// <summary>
	/// One scroll position per dictionary key of the current pack. It is rebuilt whenever a pack
	/// button is pressed, which also resets the scroll to the start.
	/// </summary>
	private Vector2[] sliderDecor;
	/// <summary>
	/// Background names listed from StreamingAssets, filled once in Awake.
	/// </summary>
	private string[] backgrounds;

	/// <summary>
	/// The tk2dCamera on the main camera. The scale slider writes its nativeResolutionHeight
	/// directly.
	/// </summary>
	private tk2dCamera cam;
	/// <summary>
	/// Main window at the screen's top-left, 300 wide. windowBaseEditor changes its height per
	/// tool, and OnGUI reads that height to stack the parameter window under it.
	/// </summary>
	private Rect windowRect = new Rect(0, 0, 300, 655);
	/// <summary>
	/// Parameter window, placed just below the default-height main window. OnGUI overwrites its
	/// height for each selection type after drawing it.
	/// </summary>
	private Rect paramWindowRect = new Rect(0, 655, 300, 350);
	/// <summary>
	/// Task window, placed to the right of the main window. It is drawn and hit-tested only while
	/// windowTasks is on.
	/// </summary>
	private Rect taskWindowRect = new Rect(300, 0, 300, 300);
	private bool windowTasks;
	public bool windowCinema;
	public bool windowAchievements;
	private string _backgroundImage = "";
	/// <summary>
	/// Selected tab of the six-icon grid. The values 0 to 5 select background, resources,
	/// waypoints, buildings, decor and time, in the order of the icon names loaded in Awake.
	/// </summary>
	private int editorTools;
	/// <summary>
	/// Tab icons, loaded in Awake in the same order as the editorTools branches.
	/// </summary>
	private Texture2D[] editorToolsPanelImages = new Texture2D[6];
	/// <summary>
	/// Bonus icons. Index i holds the icon for bonus type i+1, so lookups subtract one from a bonus
	/// type.
	/// </summary>
	private Texture2D[] editorToolsBonusImages = new Texture2D[6];
	public Vector2 buildingsMainScrollPos;
	public Vector2 buildingsCFAScrollPos;
	public Vector2 buildingsBlockerScrollPos;
	public Vector2 buildingsNeutralScrollPos;
	public Vector2 backgroundScrollPos;
	/// <summary>
	/// Channel chosen in the butterfly color editor: 0 for r, 1 for g, 2 for b. It is public and
	/// keeps its value across selections.
	/// </summary>
	public int curcolor;

	public void Awake(){

		// Publishes this component as the global editor before anything else in Awake, so later
		// calls can already use the static handle.
		instance = this;
		// Will be null if the main camera has no tk2dCamera, and the scale slider dereferences it
		// on the first GUI pass.
		cam = Camera.main.GetComponent(typeof(tk2dCamera)) as tk2dCamera;
		// Files are listed from disk under the StreamingAssets path, not through Resources, so
		// backgrounds can change without rebuilding asset bundles.
		string bgdir = System.IO.Path.Combine(Application.streamingAssetsPath, "Backgrounds");
		// Keeps only .png names without the extension and drops names ending in "_water". For
		// example, files a.png and a_water.png yield just "a". A missing folder yields an empty
		// list rather than an exception.
		backgrounds = System.IO.Directory.Exists(bgdir) ? System.IO.Directory.GetFiles(bgdir, "*.png").Select(System.IO.Path.GetFileNameWithoutExtension).Where(n => !n.EndsWith("_water")).ToArray() : new string[0];
		// Order matters: the decor tab's buttons hard-code indices into this array, with 0 to 4, 5
		// to 8 and 9 to 11 for the three button rows.
		DecorCollectionName = new string[]{"EL1_1","EL1_2","EL1_3","EL1_4","EL1_5","EL2_1","EL2_2","EL2_3","EL2_4","CFA_1","CFA_2","CFA_3"};
		// Fixed at 12 to match the number of collection names. Adding a name requires growing this
		// array too, or the loop below indexes past it.
		DecorSprites = new Dictionary<string, string[]>[12];
		for(int i=0;i<DecorSprites.Length;i++){
			DecorSprites[i] = new Dictionary<string, string[]>();
			// Loads every asset under Prefabs/Decors/<name> only to read their names. Those names
			// later build both the icon path and the argument to DecorsController.Add.
			DecorSprites[i][DecorCollectionName[i]] = Resources.LoadAll("Prefabs/Decors/"+DecorCollectionName[i]).Select(o => o.name).ToArray();
		}
		// A length of 1 matches the single key each DecorSprites dictionary holds, so the decor
		// tab can draw pack 0 before any pack button is pressed.
		sliderDecor = new Vector2[1];
		// These names are both icon file names and, by position, the meaning of editorTools 0 to
		// 5.
		string[] tools = {"background","resources","waypoints","buildings","decor","time"};
		for(int i=0;i<6;i++){
			editorToolsPanelImages[i] = (Texture2D)Resources.Load("Editor_Icons/Tools/"+tools[i], typeof(Texture2D));
			// The bonus enum is cast from i+1, so the loop covers enum values 1 to 6. Its ToString
			// name becomes the icon file name.
			editorToolsBonusImages[i] = (Texture2D)Resources.Load("Editor_Icons/Bonuses/"+(BonusController.BonusType)(i+1), typeof(Texture2D));
		}
	}
	
	public void OnEnable(){
	
		// Edit mode is raised before the controllers are told, so EnableEditor receives true.
		EditMode 	= true;
		// The decor controller is used without a check, unlike the others below, so it must exist
		// before this component is enabled.
		DecorsController.instance.EnableColliders(true);
		if(WayPointsController.instance)WayPointsController.instance.EnableEditor(EditMode);
		if(BuildingsController.instance)BuildingsController.instance.EnableEditor(EditMode);
        // Entering the editor shows the level view and closes the map and menu, if those
        // controllers exist.
        if (LevelController.instance) LevelController.instance.Open();
        if (MapController.instance) MapController.instance.Close();
        if (MenuController.instance) MenuController.instance.Close();
		// Shows the first child of the UI root. OnDisable does not hide it again.
		iUI.instance.transform.GetChild(0).active = true;
	}
	
	public void OnDisable(){
		
		// Leaves edit mode and hands the false value to the controllers in the same order as
		// OnEnable.
		EditMode = false;
		DecorsController.instance.EnableColliders(false);
		if(WayPointsController.instance)WayPointsController.instance.EnableEditor(EditMode);
		if(BuildingsController.instance)BuildingsController.instance.EnableEditor(EditMode);
        // Cleared here because OnGUI, which normally recomputes it, stops running once the
        // component is disabled. A stale true would otherwise remain.
        MouseOnGUI = false;
		// Marks the level as loaded on the UI once editing ends.
		iUI.instance.LevelLoaded = true;
	}
	
	/// <summary>
	/// Reads and writes the level name on LevelController directly, so the name field and the Load
	/// and Save buttons always use the controller's current value.
	/// </summary>
	public virtual string levelName {
		get { return LevelController.instance.LevelName; }
		set { LevelController.instance.LevelName = value; }
	}
	
    /// <summary>
    /// Clears every typed selection and selectedObject, so no object-specific parameter window is
    /// drawn afterward. selectedWayPoint is left as it is, so its window keeps showing if a
    /// waypoint was selected.
    /// </summary>
    public virtual void backgroundClick() {
	
		selectedObject = null;
		selectedMainBuilding = null;
		selectedWorkshop = null;
		selectedCanteen = null;
		selectedPumphouse = null;
		selectedSawmill = null;
		selectedFarm = null;
		selectedMine = null;
		selectedWell = null;
		selectedJimPlace = null;
		selectedHP = null;	
		selectedTreeOfLife = null;	
		selectedTreeOfLife_p = null;
		selectedDecor = null;
		selectedResOrBlock = null;
        selectedResStore = null;
        selectedRenewable = null;
		selectedNeutral = null;
		selectedItem = null;
		selectedDruidsAltar = null;
		selectedLighthouse = null;
		selectedStoneGiant = null;
        selectedMarket = null;
		selectedNeutralAnimal = null;
		selectedNeutralTrees = null;
		selectedNeutralHuman = null;
		selectedNeutralFoam = null;
    }

	/// <summary>
	/// Runs for each IMGUI event, several times per frame, so everything here is recomputed each
	/// time rather than cached.
	/// </summary>
	public virtual void OnGUI(){
		
		// Window ids 0, 1 and 2 stay fixed for the main, parameter and task windows. Because the
		// parameter window always uses id 1, its position carries over when the selection changes
		// type.
		windowRect = GUI.Window(0, windowRect, id => windowBaseEditor(), "Редактор");
		if(windowTasks) taskWindowRect = GUI.Window(2, taskWindowRect, id => windowTaskEditor(), "Цели");
        // While neither window has been dragged away from the left edge, the parameter window
        // follows the main window's height. For example, with the waypoint tab open (height 220)
        // it sits at y = 220.
        if ((windowRect.x == 0) && (windowRect.y == 0) && (paramWindowRect.x == 0)) paramWindowRect.y = windowRect.height;

		// Tracks whether a parameter window was drawn this pass, so the mouse test below ignores
		// its rect when it is hidden.
		bool show_param_window = false;
		// The first non-null field in this chain wins, and the tests use Unity's object truth
		// check, so a destroyed building counts as no selection. The height is set after drawing
		// and takes effect on the next pass.
		if(selectedMarket){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamMarketEditor(), "Параметры (рынок)");
			paramWindowRect.height = 200;
			show_param_window = true;
		}else if(selectedNeutralAnimal){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamNeutralAnimalEditor(), "Параметры (растения)");
			paramWindowRect.height = 200;
			show_param_window = true;
        }else if(selectedNeutralHuman){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamNeutralHumanEditor(), "Параметры (жители)");
			paramWindowRect.height = 300;
			show_param_window = true;
        }else if (selectedWayPoint) {
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamWayPointEditor(), "Параметры (Узловая точка)");
			paramWindowRect.height = 100;
			show_param_window = true;
		} else if(selectedMainBuilding){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamMainEditor(), "Параметры (Главное)");
			show_param_window = true;
			paramWindowRect.height = 200;
		} else if(selectedWorkshop){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamWorkshopEditor(), "Параметры (Столовая)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedCanteen){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamCanteenEditor(), "Параметры (Столовая)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedPumphouse){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamPumphouseEditor(), "Параметры (Столовая)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedSawmill){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamSawmillEditor(), "Параметры (Лесопилка)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedFarm){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamFarmEditor(), "Параметры (Ферма)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedMine){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamMineEditor(), "Параметры (Шахта)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedWell){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamWellEditor(), "Параметры (Колодец)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedJimPlace){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamJimPlaceEditor(), "Параметры (Дом джима)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedHP){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamHealerPlace(), "Параметры (Дом знахаря)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedTreeOfLife){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamTreeOfLifeEditor(), "Параметры (Дерево жизни)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedTreeOfLife_p){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamTreeOfLifePEditor(), "Параметры (будущее Дерево жизни)");
			paramWindowRect.height = 200;
			show_param_window = true;
		} else if(selectedDecor){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamDecorEditor(), "Параметры (Декор)");
			paramWindowRect.height = 300;
			show_param_window = true;
		} else if(selectedResOrBlock){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamResOrBlockEditor(), "Параметры (ресурсы или блокеры)");
			paramWindowRect.height = 180;
			show_param_window = true;		
        } else if (selectedResStore) {
            paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamResStoreEditor(), "Параметры (генератор ресурсов)");
            paramWindowRect.height = 200;
            show_param_window = true;
        } else if (selectedRenewable) {
            paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamRenewableEditor(), "Параметры (генератор ресурсов)");
            paramWindowRect.height = 200;
            show_param_window = true;
		}else if(selectedNeutral){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamNeutralEditor(), "Параметры (нейтральные)");
			paramWindowRect.height = 300;
			show_param_window = true;		
		}else if(selectedItem){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamItemEditor(), "Параметры");
			paramWindowRect.height = 200;
			show_param_window = true;		
		}else if(selectedDruidsAltar){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamDruidsAltarEditor(), "Параметры (Алтарь Друидов)");
			paramWindowRect.height = 200;
			show_param_window = true;		
		}else if(selectedLighthouse){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamLighthouseEditor(), "Параметры (Маяк)");
			paramWindowRect.height = 200;
			show_param_window = true;		
		}else if(selectedStoneGiant){
			paramWindowRect = GUI.Window(1, paramWindowRect, id => windowParamStoneGiantEditor(), "Параметры (Алтарь Друидов)");
			paramWindowRect.height = 200;
			show_param_window = true;		
		}

		// Input.mousePosition has its origin at the bottom-left, while GUI rects use the top-left.
		// Flipping y makes them comparable. For example, on a 768-pixel screen a mouse y of 700
		// becomes 68.
		Vector3 mousePos = Input.mousePosition;
		mousePos.y = Screen.height - mousePos.y;
		// The parameter window counts only when drawn this pass, and the task window only when
		// toggled on. The main window always counts.
		MouseOnGUI = ((show_param_window && paramWindowRect.Contains( mousePos )) || windowRect.Contains( mousePos ) || (windowTasks && taskWindowRect.Contains( mousePos )));
	}


	/// <summary>
	/// Setting active on the component deactivates its object, which runs OnDisable and leaves edit
	/// mode.
	/// </summary>
	public virtual void CloseEditor(){ this.active = false; }

	/// <summary>
	/// Lists tasks with editable condition and text. Above the list are buttons to add a task for
	/// the selected object's type or a generic pickup task.
	/// </summary>
	public virtual void windowTaskEditor (){

		string bname = "";
		if(selectedObject != null){
			// Waypoints get no type button. For other objects the button is labeled with the full
			// runtime type name, and that name is also what Tasks.Add receives.
			if(selectedObject.GetType()!=typeof(WayPoint)) bname = selectedObject.GetType().ToString();
			if(bname != "") if(GUILayout.Button("+ " + bname)) Tasks.instance.Add(bname,"","");
		}
		// Adds a task keyed "PICKUP" regardless of the selection.
		if(GUILayout.Button("+ ITEM")) Tasks.instance.Add("PICKUP","","");
		Task task = null;
		for(int i=0;i<Tasks.instance.GetTasksCount();i++){
			GUILayout.BeginHorizontal();
			task = Tasks.instance.GetTask(i);
			// Tasks are fetched by index on every pass, so edits go straight into the Task objects
			// that Tasks holds.
			if(task==null) continue;
			// The building column's return value is discarded, so typing there is undone on the
			// next pass and the field acts as a label.
			GUILayout.TextField(task.building, GUILayout.Width(80));
			task.condition = GUILayout.TextField(task.condition, GUILayout.Width(80));
			task.text = GUILayout.TextField(task.text, GUILayout.Width(80));
			// Tasks.Del is called in the middle of the index loop, and the list count is re-read
			// on each iteration.
			if(GUILayout.Button("-")) Tasks.instance.Del(task);
			GUILayout.EndHorizontal();
		}
		// Called last so the controls above get mouse events before the whole window becomes a
		// drag handle.
		GUI.DragWindow();
	}
	/// <summary>
	/// Draws the shared header: scale, name, Load, Save, Reset, Continue, cinema tabs and window
	/// toggles. It then draws one tool tab chosen by editorTools, and that tab also sets the main
	/// window's height.
	/// </summary>
	public virtual void windowBaseEditor (){
        
		GUILayout.BeginHorizontal();
		GUILayout.Label("Масштаб:", GUILayout.Width(70));
		// The slider returns a float that is truncated to int, so the camera height stays between
		// 768 and 1536.
		cam.nativeResolutionHeight = (int)GUILayout.HorizontalSlider((float)cam.nativeResolutionHeight, 768, 1536);
		GUILayout.EndHorizontal();
		levelName = GUILayout.TextField(levelName);

		GUILayout.BeginHorizontal();
		// Resets the UI, unloads the current level, then starts Loader.Load as a coroutine, so the
		// level finishes loading over later frames. The level view is reopened immediately.
		if(GUILayout.Button("Load")){
			iUI.instance.Reset();
			Loader.instance.Unload();
			StartCoroutine(Loader.instance.Load(levelName));
            MapController.instance.Close();
            MenuController.instance.Close();
            LevelController.instance.Open();
		}
		// Saves under whatever name is in the text field when clicked.
		if(GUILayout.Button("Save")) Loader.instance.Save(levelName);
		GUILayout.Space(15);
		// Runs the same steps as Load with the current name, reloading the last saved state and
		// dropping unsaved edits.
		if(GUILayout.Button("Reset")){
			iUI.instance.Reset();
			Loader.instance.Unload();
			StartCoroutine(Loader.instance.Load(levelName));
            MapController.instance.Close();
            MenuController.instance.Close();
            LevelController.instance.Open();
        }
		if(GUILayout.Button("Continue")) CloseEditor();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		var cts = new string[0];
		int ci=0;
		// Builds the toolbar labels from the cinemation names one append at a time. ci ends equal
		// to the number of cinemations.
		for(;ci<CinemaController.instance.cinemations.Length;ci++) cts = cts.Concat(new string[]{CinemaController.instance.cinemations[ci].name}).ToArray();
		if(ci>0){
			// The toolbar is 32 pixels wide per cinemation and appears only when at least one
			// exists. Its selection is written straight to cinemationActive.
			CinemaController.instance.cinemationActive = GUILayout.Toolbar(CinemaController.instance.cinemationActive,cts,GUILayout.Width(32*ci));
			GUILayout.Space(10);
		}
		if(GUILayout.Button("+",GUILayout.Width((20)))) CinemaController.instance.NewCinema();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// windowTasks also decides in OnGUI whether the task window is drawn and whether it counts
		// for MouseOnGUI.
		windowTasks = GUILayout.Toggle(windowTasks, "Tasks");
		windowCinema = GUILayout.Toggle(windowCinema, "Cinema");
		GUILayout.EndHorizontal();

		// Six icons in one row. The returned index picks the tab branch below.
		editorTools = GUILayout.SelectionGrid(editorTools , editorToolsPanelImages, 6, GUILayout.Height(50));
		// Default height first. Tabs 1, 2, 4 and 5, and tab 3 when building editing is off,
		// override it.
		windowRect.height = termline;
		if (editorTools == 0){
			// Water controls appear only for water levels. Caustic and wave speed and alpha range
			// 0 to 1, and the offsets range from -100 to 100.
			if(LevelController.instance.IsWater){
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				GUILayout.Label("каустика:");
				GUILayout.BeginHorizontal();
				GUILayout.Label("speed:");
				LevelController.instance.water_caustic_speed = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_speed, 0, 1, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("alpha:");
				LevelController.instance.water_caustic_alpha = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_alpha, 0, 1, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dx:");
				LevelController.instance.water_caustic_dx = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_dx, -100, 100, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dy:");
				LevelController.instance.water_caustic_dy = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_dy, -100, 100, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.BeginVertical();
				GUILayout.Label("волны:");
				GUILayout.BeginHorizontal();
				GUILayout.Label("speed:");
				LevelController.instance.water_waves_speed = GUILayout.HorizontalSlider(LevelController.instance.water_waves_speed, 0, 1, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("alpha:");
				LevelController.instance.water_waves_alpha = GUILayout.HorizontalSlider(LevelController.instance.water_waves_alpha, 0, 1, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dx:");
				LevelController.instance.water_waves_dx = GUILayout.HorizontalSlider(LevelController.instance.water_waves_dx, -100, 100, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dy:");
				LevelController.instance.water_waves_dy = GUILayout.HorizontalSlider(LevelController.instance.water_waves_dy, -100, 100, GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();

				GUILayout.EndHorizontal();
			}
			GUILayout.BeginHorizontal();
			// Text field for typing a background name by hand. It is applied only when the button
			// is pressed, and UpdateData refreshes it from the level.
			_backgroundImage = GUILayout.TextField(_backgroundImage);
			if(GUILayout.Button("set",GUILayout.Width(30))) LevelController.instance.BackgroundImage = _backgroundImage;
			GUILayout.EndHorizontal();
			backgroundScrollPos = GUILayout.BeginScrollView(backgroundScrollPos);
			// Clicking a listed background applies it immediately and copies its name into the
			// text field.
			foreach(string sp in backgrounds){
				if(GUILayout.Button(sp)){
					_backgroundImage = sp;
					LevelController.instance.BackgroundImage = sp;
				}
			}
			GUILayout.EndScrollView();
		}else if(editorTools == 1){
			// Resource tab: each of the four resources has a start value and a maximum, edited
			// through text fields that are parsed on every pass.
			windowRect.height = 490;
			GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            GUILayout.Label("дерево:");
			int r;
			// The text is parsed on every pass. Empty or non-numeric input, such as an erased
			// field, stores 0 at once. For example, deleting the only digit of "5" shows "0".
			try{	r = int.Parse(GUILayout.TextField(LevelController.instance.initTreeResource.ToString()));	LevelController.instance.initTreeResource = r;
			}catch (System.Exception){ r = 0;	LevelController.instance.initTreeResource = 0; }
            GUILayout.Label("макс.:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.treeResourceMax.ToString())); LevelController.instance.treeResourceMax = r;
			}catch (System.Exception){ r = 0;	LevelController.instance.treeResourceMax = 0; }
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            GUILayout.Label("еда:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.initFoodResource.ToString())); LevelController.instance.initFoodResource = r;
			}catch (System.Exception){ r = 0;	LevelController.instance.initFoodResource = 0; }
            GUILayout.Label("макс.:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.foodResourceMax.ToString())); LevelController.instance.foodResourceMax = r;
            }
            catch (System.Exception) { r = 0; LevelController.instance.foodResourceMax = 0; }
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            GUILayout.Label("кристаллы:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.initCrystallResource.ToString())); LevelController.instance.initCrystallResource = r;
			}catch (System.Exception){ r = 0;	LevelController.instance.initCrystallResource = 0; }
            GUILayout.Label("макс.:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.crystallResourceMax.ToString())); LevelController.instance.crystallResourceMax = r;
            }
            catch (System.Exception) { r = 0; LevelController.instance.crystallResourceMax = 0; }
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            GUILayout.Label("вода:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.initWaterResource.ToString())); LevelController.instance.initWaterResource = r;
			}catch (System.Exception){ r = 0;	LevelController.instance.initWaterResource = 0; }
            GUILayout.Label("макс.:");
            try { r = int.Parse(GUILayout.TextField(LevelController.instance.waterResourceMax.ToString())); LevelController.instance.waterResourceMax = r;
            }
            catch (System.Exception) { r = 0; LevelController.instance.waterResourceMax = 0; }
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
			// Copies the edited start values into the current resources through LevelController.
			if(GUILayout.Button("Установить как текущие")) LevelController.instance.SetInitResourceValues();
		}else if(editorTools == 2){
			windowRect.height = 220;
			// Controls EditWayPoints, which also gates the F-key shortcut in Update.
			EditWayPoints = GUILayout.Toggle(EditWayPoints, "редактировать точки");
			if(EditWayPoints){
				windowRect.height = 260;
				GUILayout.BeginHorizontal();
				// Adds a waypoint through the controller without choosing a position. The F key
				// places one at the cursor instead.
				if(GUILayout.Button("добавить")) WayPointsController.instance.Add ();
				GUILayout.EndHorizontal();
				// Shows the layer slider only when the selected object is a live Building.
				// drawOrder returns at once for anything else.
				drawOrder(selectedObject as Building);
			}
		}else if(editorTools == 3){
			// Building palette: each button creates one building type through
			// BuildingsController.Add. The full-height window is used only while editing is on.
			EditBuildings = GUILayout.Toggle(EditBuildings, "редактировать постройки");
			windowRect.height = 220;
			if(EditBuildings){
				windowRect.height = termline;
				GUILayout.Label("Основные");
				buildingsMainScrollPos = GUILayout.BeginScrollView(buildingsMainScrollPos, GUILayout.Height(85));
				GUILayout.BeginHorizontal();
				// Icons for the main row are loaded from Resources on every GUI pass, not cached
				// like the tab icons.
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/main", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.main);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/sawmill", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.workshop);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/farm", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.canteen);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/mine", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.mine);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/well", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.well);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/griffin", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.jimplace);
				if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/renewable", typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.renewable);
				if(GUILayout.Button("ITEM",GUILayout.Width(60),GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.item);
				GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				
				GUILayout.Label("Ресурсы");
				GUILayout.BeginHorizontal();
				// Resource nodes are laid out in one row without a scroll view.
				if(GUILayout.Button("tree",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.tree);
				if(GUILayout.Button("food",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.food);
				if(GUILayout.Button("crystall",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.crystall);
                if (GUILayout.Button("water", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.water);
				GUILayout.EndHorizontal();
				
				GUILayout.Label("Блокеры");
                // Blockers sit in a horizontal scroll view of fixed height, so the list can grow
                // sideways without resizing the window.
                buildingsBlockerScrollPos = GUILayout.BeginScrollView(buildingsBlockerScrollPos, GUILayout.Height(55));
				GUILayout.BeginHorizontal();
                if (GUILayout.Button("яма", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerpit);
                if (GUILayout.Button("камень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerstone);
                if (GUILayout.Button("большой\nкамень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone);
				if (GUILayout.Button("большой\nкамень 2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone2);
				if (GUILayout.Button("огонь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire);
				if (GUILayout.Button("огонь2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire2);
				if (GUILayout.Button("куча\nкамней", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulkstone);
				if (GUILayout.Button("куча\nветок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulksticks);
				if(GUILayout.Button("Дерево",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockertree);
                if (GUILayout.Button("большой\nкристалл", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigcrystall);
                if (GUILayout.Button("животное", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockeranimal);
				if(GUILayout.Button("энт",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerant);
				if(GUILayout.Button("король призраков",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerghostking);
				if(GUILayout.Button("монстр",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermonster);
				if(GUILayout.Button("болото",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermarsh);
                GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				
				GUILayout.Label("Нейтральные");
				// Neutral objects and items share one long horizontal scroll row. Each button maps
				// to a different buildingType member, even where two labels read the same.
				buildingsNeutralScrollPos = GUILayout.BeginScrollView(buildingsNeutralScrollPos, GUILayout.Height(55));
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("люди",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhuman);
				if(GUILayout.Button("живность",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralanimal);
				if(GUILayout.Button("яма грфона",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpit);
				if (GUILayout.Button("маяк", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallighthouse);
				if(GUILayout.Button("хр.посоха",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstickkeeper);
                if (GUILayout.Button("алтарь1", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar1);
                if (GUILayout.Button("алтарь2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar2);
                if (GUILayout.Button("алтарь3", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar3);
				if(GUILayout.Button("гигант",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonegiant);
				if (GUILayout.Button("ледяной", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralicecube);
				if(GUILayout.Button("волк",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangrywolf);
				if(GUILayout.Button("гнездо",GUILayout.Width(60),GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralnest);
                if (GUILayout.Button("мельница", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmill);
                if (GUILayout.Button("шар", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralairballoon);
                if (GUILayout.Button("дамба2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam2);
                if (GUILayout.Button("гейзер", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgeyser);
                if (GUILayout.Button("водопад", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralicewaterfall);
                if (GUILayout.Button("бассейн", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpond);
                if (GUILayout.Button("корни", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralroots);
                if (GUILayout.Button("корабль", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralship);
                if (GUILayout.Button("огр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralogr);
                if (GUILayout.Button("ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti);
                if (GUILayout.Button("темный", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldarkcrystall);
                if (GUILayout.Button("лава", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwelllava);
                if (GUILayout.Button("цепи", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralchains);
                if (GUILayout.Button("дракон", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralreddragon);
                if (GUILayout.Button("клетка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralparents);
                if (GUILayout.Button("мортесса", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmortess);
                if (GUILayout.Button("жители", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcitizen);
                if (GUILayout.Button("корни", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerroots);
				if (GUILayout.Button("пугало", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralscarecrow);
				if (GUILayout.Button("тыква", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowpumpkin);
				if (GUILayout.Button("тряпье", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrag);
				if (GUILayout.Button("грабли", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrake);
				if (GUILayout.Button("клетка знахаря", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralznahar);
				if (GUILayout.Button("травка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgrass);
				if (GUILayout.Button("листик", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgoldleaf);
				if (GUILayout.Button("знахарь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.healerplace);
				if (GUILayout.Button("рынок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.market);
				if (GUILayout.Button("злойэнт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockereviltreant);
				if (GUILayout.Button("сталагмит", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstalagmit);
				if (GUILayout.Button("коисталл", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemcrystall);
				if (GUILayout.Button("гном", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockergnom);
				if (GUILayout.Button("гном кинг", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockergnomking);
				if (GUILayout.Button("лютень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemluten);
				if (GUILayout.Button("б.троль", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockertroll);
				if (GUILayout.Button("горн", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemhorn);
				if (GUILayout.Button("крот", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermole);
				if (GUILayout.Button("очки1", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g1);
				if (GUILayout.Button("очки2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g2);
				if (GUILayout.Button("очки3", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_op);
				if (GUILayout.Button("завал", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam);
				if (GUILayout.Button("лампа", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallamp);
				if (GUILayout.Button("пус.обоз", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonempty);
				if (GUILayout.Button("обоз", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagon);
				if (GUILayout.Button("м.обоза", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonplace);
				if (GUILayout.Button("катапульта", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcatapult);
				if (GUILayout.Button("пут.кам.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstone);
				if (GUILayout.Button("снежок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnowball);
				if (GUILayout.Button("жаровня", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraljarovnya);
				if (GUILayout.Button("сноп", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnop);
				if (GUILayout.Button("статуя", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstatue);
				if (GUILayout.Button("л.гигант", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.icegiant);
				if (GUILayout.Button("таверна", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltavern);
				if (GUILayout.Button("дом ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyetihouse);
				if (GUILayout.Button("гол.огр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangryogr);
				if (GUILayout.Button("кр.монстр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigmonster);
				if (GUILayout.Button("льдина", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraliceplato);
				if (GUILayout.Button("добр.ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti2);
				if (GUILayout.Button("врата", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate);
				if (GUILayout.Button("ключ", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgatekey);
				if (GUILayout.Button("льдина", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraliceplato);
				if (GUILayout.Button("б.сорняк", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigweed);
				if (GUILayout.Button("х.лоза", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralloza);
				if (GUILayout.Button("х.лиана", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralliana);
				if (GUILayout.Button("тотем", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltotem);
				if (GUILayout.Button("дверь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldoor);
				if (GUILayout.Button("алтарь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraljunglealtar);
				if (GUILayout.Button("алт.чист.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcleanaltar);
				if (GUILayout.Button("ч.промен.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpromenad);
				if (GUILayout.Button("улитка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnail);
				if (GUILayout.Button("место улитки", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnailplace);
				if (GUILayout.Button("листик", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemleaf);
				if (GUILayout.Button("врата2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate2);
				if (GUILayout.Button("м.энт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsmalltreeant);
				if (GUILayout.Button("цветок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralflower);
				if (GUILayout.Button("грибы", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmushrooms);
				if (GUILayout.Button("кл.из лиан", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallianacage);
				if (GUILayout.Button("б.лист", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralleaf);
				if (GUILayout.Button("рук.энт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltreeanthand);
				if (GUILayout.Button("пилон", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpylon);
                GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				GUILayout.Label("CFA");
				// Second scroll row with its own scroll position. Its buttons behave exactly like
				// those above.
				buildingsCFAScrollPos = GUILayout.BeginScrollView(buildingsCFAScrollPos, GUILayout.Height(55));
                GUILayout.BeginHorizontal();
				if (GUILayout.Button("Сломанный\nмост", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercfabrokenbridge);
				if(GUILayout.Button("Большой\nмост",GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercfabigbridge);
				if(GUILayout.Button("Часть\nмоста",GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercfapartbigbridge);
                if (GUILayout.Button("Мост\nПутей", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercfapathbigbridge);
                if (GUILayout.Button("злой\nтотем", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockereviltotem);
                if (GUILayout.Button("ящики", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemboxes);
                if (GUILayout.Button("фото", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralphotocamera);
                if (GUILayout.Button("стоянка\nлагеря", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcamp);
                if (GUILayout.Button("стр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemsmallpage);
                if (GUILayout.Button("Целая\nстраница", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemfullpage);
                if (GUILayout.Button("Смола", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemtar);
                if (GUILayout.Button("Мох", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemmoss);
                if (GUILayout.Button("Лоза", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemvine);
                if (GUILayout.Button("Факел", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltorch);
                if (GUILayout.Button("Пчелы", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbees);
                if (GUILayout.Button("Котелок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpot);
                if (GUILayout.Button("Хижина", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhut);
                if (GUILayout.Button("Куст", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbush);
                if (GUILayout.Button("Вулкан", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralvolcano);
                if (GUILayout.Button("Линза\nПутей", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldenlens);
                if (GUILayout.Button("Дверь\nПутей", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldendoor);
                if (GUILayout.Button("Колонна\nПутей", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcolumn);
                if (GUILayout.Button("Руна", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemrune);
                if (GUILayout.Button("Алтарь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmapaltar);
                if (GUILayout.Button("Арка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralarc);
                if (GUILayout.Button("Оз.Лавы", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerlavapond);
                if (GUILayout.Button("Работник", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralworker);
                if (GUILayout.Button("ворота\nозерного\nхрама", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerpondtempledoor);
                if (GUILayout.Button("озерный\nхрам", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpondtemple);
                if (GUILayout.Button("высохший\nколодец", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwell);
                if (GUILayout.Button("храм\nс надписью", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsandtemple);
                if (GUILayout.Button("куча\nпеска", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockersand);
                if (GUILayout.Button("тотем\nветра", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwindtotem);
                if (GUILayout.Button("променад", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercollapsedpromenade);
                if (GUILayout.Button("променад 35", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockercollapsedpromenade2);
                if (GUILayout.Button("Верблюд", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcamel);
                if (GUILayout.Button("Верблюд\nс водой", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwatercamel);
                if (GUILayout.Button("Свежий\nверблюд", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldcamel);
                if (GUILayout.Button("Связанный\nработник", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcapturedworker);
                if (GUILayout.Button("Яма с\nАнной", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralannapit);
                if (GUILayout.Button("алтарь с\nартефактом", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsotlenaltar);
                if (GUILayout.Button("цветочный\nкуст", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralfloverbush);
                if (GUILayout.Button("Маг.\nснаряжений", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralequipmentstore);
                if (GUILayout.Button("Маг.\nодежды", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralclothingstore);
                if (GUILayout.Button("аптека", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpharmacy);
                if (GUILayout.Button("завал\nкамней", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonecrush);
                if (GUILayout.Button("храм\nпути", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhiddentample);
                if (GUILayout.Button("ледяная\nглыба", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockericeberg);
                if (GUILayout.Button("костер", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralfireplace);
                if (GUILayout.Button("котелок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itempot);
                if (GUILayout.Button("снег", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemsnow);
                if (GUILayout.Button("камень\nстихий", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerelemetalstone);
                if (GUILayout.Button("кмнь\nстихий2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerelemetalstone1);
                if (GUILayout.Button("большой\nкотел", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigpot);
                if (GUILayout.Button("лавина EL2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnow);
                if (GUILayout.Button("огниво", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemognivo);
                if (GUILayout.Button("лопата", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemshovel);
                if (GUILayout.Button("лед. яма", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcfapit);
                if (GUILayout.Button("чать\nкристалла", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemcrystalloflight);
                if (GUILayout.Button("тайная\nдверь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsecretdoor);
                if (GUILayout.Button("Каменный\nмост", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonebridge);
                if (GUILayout.Button("Табличка\nс надписью", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsignedtable);
                if (GUILayout.Button("ТNT", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltnt);
                if (GUILayout.Button("Алтарь\nсвета", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallightcrystalaltar);
                if (GUILayout.Button("38 котелок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralkotelok);
                if (GUILayout.Button("38 травка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgrass);
//EX
                if (GUILayout.Button("EX_КИ", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexstonedummy);
                // These buttons are grouped after a marker comment but add buildings like the rest
                // of the row.
                if (GUILayout.Button("EX_СД", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexsolarDisk);
                if (GUILayout.Button("EX_КС", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexcrystalOfLight);
                if (GUILayout.Button("EX_ДК", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexdragoClaw);
                if (GUILayout.Button("EX_АС", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexamuletOfTears);
                if (GUILayout.Button("EX_ПА", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexbirdAutomata);
                if (GUILayout.Button("EX_СЖ", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexvialOfLife);
                if (GUILayout.Button("EX_ЗМ", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexcapturedLightning);
                if (GUILayout.Button("EX_ПП", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexflyingEarth);
                if (GUILayout.Button("EX_ВК", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexevergrowingBush);
                if (GUILayout.Button("EX_ОвК", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexstoneFocil);
                if (GUILayout.Button("EX_КЗсН", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemexpieceOfBuilding);
                GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
			}
		}else if(editorTools == 4){
			// Decor editing: pack buttons choose a collection, and each sprite button adds that
			// decor through DecorsController.
			EditDecors = GUILayout.Toggle(EditDecors, "редактировать декор");
			windowRect.height = 220;
			if(EditDecors){
				GUILayout.BeginHorizontal();
				GUILayout.Label("EL1");
				if(GUILayout.Button("1",GUILayout.Width(40))){
					// Each pack button picks a fixed collection index and resizes the scroll
					// positions to that pack's key count. This also resets scrolling. The three
					// rows map to indices 0 to 4, 5 to 8 and 9 to 11.
					envpack=0; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("2",GUILayout.Width(40))){
					envpack=1; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("3",GUILayout.Width(40))){
					envpack=2; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("4",GUILayout.Width(40))){
					envpack=3; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("5",GUILayout.Width(40))){
					envpack=4; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("EL2");
				if(GUILayout.Button("1",GUILayout.Width(40))){
					envpack=5; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("2",GUILayout.Width(40))){
					envpack=6; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("3",GUILayout.Width(40))){
					envpack=7; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("4",GUILayout.Width(40))){
					envpack=8; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				GUILayout.EndHorizontal();
		
				GUILayout.BeginHorizontal();
				GUILayout.Label("CFA");
				if(GUILayout.Button("1",GUILayout.Width(40))){
					envpack=9; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("2",GUILayout.Width(40))){
					envpack=10; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				if(GUILayout.Button("3",GUILayout.Width(40))){
					envpack=11; sliderDecor = new Vector2[DecorSprites[envpack].Count];
				}
				GUILayout.EndHorizontal();
				// Set after the pack rows so it overrides the 220 used when decor editing is off.
				windowRect.height = 565;
				int j = 0;
				// Each pack dictionary has one key, so this draws one scroll row of sprite
				// buttons.
				foreach(string csp in DecorSprites[envpack].Keys){
					// Post-increment reads scroll slot j and then advances, so the k-th key uses
					// slot k. This depends on sliderDecor having one entry per key.
					sliderDecor[j] = GUILayout.BeginScrollView(sliderDecor[j++], GUILayout.Height(85));
					GUILayout.BeginHorizontal();
					int i=0;
					var arr = DecorSprites[envpack][csp];
					// Each icon is loaded from Editor_Icons/<collection>/<sprite> on every pass. A
					// click passes the sprite and collection names to DecorsController.Add.
					for(int e=arr.Length; i<e; i++)
						if(GUILayout.Button ((Texture2D)Resources.Load ("Editor_Icons/"+DecorCollectionName[envpack]+"/"+arr[i], typeof(Texture2D)),GUILayout.Width(60),GUILayout.Height(60)))DecorsController.instance.Add(arr[i], DecorCollectionName[envpack]);
					GUILayout.EndHorizontal();
					GUILayout.EndScrollView();
				}
			}
        }else if(editorTools == 5){
            // Time tab: level limits, current time, bonus limit, star thresholds, bonus placement
            // and the two gameplay toggles.
            windowRect.height = 620;
			GUILayout.BeginHorizontal();
				GUILayout.Label("Лимит (сек):",GUILayout.Width(85));
                int lim;
				// Parse failures fall back to fixed defaults: 300 for both level limits, 0 for the
				// current level time, 60 for the bonus limit, 0 for the bonus time, 50 and 25 for
				// the star thresholds.
				try{	lim = int.Parse(GUILayout.TextField(LevelController.instance.LevelTimeLimitNorm.ToString(), GUILayout.Width(40)));LevelController.instance.LevelTimeLimitNorm = lim;
				}catch (System.Exception){ lim = 300; LevelController.instance.LevelTimeLimitNorm = lim; }
				try{	lim = int.Parse(GUILayout.TextField(LevelController.instance.LevelTimeLimitPro.ToString(), GUILayout.Width(40)));LevelController.instance.LevelTimeLimitPro = lim;
				}catch (System.Exception){ lim = 300; LevelController.instance.LevelTimeLimitPro = lim; }
				GUILayout.Space(10);
				GUILayout.Label("Сейчаc:",GUILayout.Width(50));
				float lims;		
					// LevelTime is shown and parsed every pass, so a value typed here replaces the
					// running time at once.
					try{	lims = float.Parse(GUILayout.TextField(LevelController.instance.LevelTime.ToString(),GUILayout.Width(40)));LevelController.instance.LevelTime = lims;
					}catch (System.Exception){ lims = 0; LevelController.instance.LevelTime = lims; }		
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Лимит бонуса (сек):",GUILayout.Width(130));
			// Bonus limit and current bonus time, edited the same way as the level limits.
			try{	lim = int.Parse(GUILayout.TextField(BonusController.instance.BonusTimeLimit.ToString(),GUILayout.Width(40)));  BonusController.instance.BonusTimeLimit = lim;
			}catch (System.Exception){ lim = 60; BonusController.instance.BonusTimeLimit = lim; }
			GUILayout.Space(10);
			GUILayout.Label("Сейчаc:",GUILayout.Width(50));
			try{	lims = float.Parse(GUILayout.TextField(BonusController.instance.BonusTime.ToString(),GUILayout.Width(40)));BonusController.instance.BonusTime = lims;
			}catch (System.Exception){ lims = 0; BonusController.instance.BonusTime = lims; }		
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("3(*):",GUILayout.Width(50));
			// Star thresholds. The first field feeds Stars3 and the second feeds Stars2.
			try{	lim = int.Parse(GUILayout.TextField(LevelController.instance.Stars3.ToString(),GUILayout.Width(40)));	LevelController.instance.Stars3 = lim;
			}catch (System.Exception){ lim = 50;	LevelController.instance.Stars3 = lim; }
			GUILayout.Space(10);
			GUILayout.Label("2(*):",GUILayout.Width(50));
			try{	lim = int.Parse(GUILayout.TextField(LevelController.instance.Stars2.ToString(),GUILayout.Width(40)));	LevelController.instance.Stars2 = lim;
			}catch (System.Exception){ lim = 25;	LevelController.instance.Stars2 = lim; }
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			// Each button adds a bonus of that type at position 50, the middle of the 0 to 100
			// slider below.
			if(GUILayout.Button(editorToolsBonusImages[0])) BonusController.instance.Add(BonusController.BonusType.speed, 50);
			if(GUILayout.Button(editorToolsBonusImages[1])) BonusController.instance.Add(BonusController.BonusType.freeze, 50);
			if(GUILayout.Button(editorToolsBonusImages[2])) BonusController.instance.Add(BonusController.BonusType.worker, 50);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if(GUILayout.Button(editorToolsBonusImages[3])) BonusController.instance.Add(BonusController.BonusType.incpickup, 50);
			if(GUILayout.Button(editorToolsBonusImages[4])) BonusController.instance.Add(BonusController.BonusType.renew, 50);
			if(GUILayout.Button(editorToolsBonusImages[5])) BonusController.instance.Add(BonusController.BonusType.incgenerate, 50);
			GUILayout.EndHorizontal();
			for(int i=0;i<BonusController.instance.Bonuses.Length;i++){
				GUILayout.BeginHorizontal();
				// Icons are indexed by bonus type minus one, matching how Awake loaded them.
				GUILayout.Label(editorToolsBonusImages[(int)BonusController.instance.Bonuses[i].Type-1],GUILayout.Width(40), GUILayout.Height(40));
				GUILayout.TextField(BonusController.instance.Bonuses[i].Pos.ToString(),GUILayout.Width(30));
				// The position is truncated to int, so it steps from 0 to 100. The text field next
				// to it is only a display.
				BonusController.instance.Bonuses[i].Pos = (int)GUILayout.HorizontalSlider((float)BonusController.instance.Bonuses[i].Pos, 0, 100);
                if (GUILayout.Button("x",GUILayout.Width(30))) BonusController.instance.Del(BonusController.instance.Bonuses[i]);
				GUILayout.EndHorizontal();
			}
				// Assigning the property, not the field, so the time scale is applied each pass.
				FastGameplay = GUILayout.Toggle(FastGameplay,"Ускорить геймплей");
				GUILayout.BeginHorizontal();
                FreeUpgrades = GUILayout.Toggle(FreeUpgrades, "Бесплатное строительство");
                GUILayout.EndHorizontal();
        }
         
		// The whole main window is draggable, and controls drawn above keep priority for their own
		// clicks.
		GUI.DragWindow();
	}

	/// <summary>
	/// Parameters for the main building: current and maximum level within its allowed range, a
	/// worker count display, mirroring and deletion.
	/// </summary>
	public virtual void windowParamMainEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		// Display only. The value comes back from the property each pass, and only the slider
		// below changes it.
		GUILayout.TextField(selectedMainBuilding.Level.ToString(),GUILayout.Width(50));
		// The slider spans MinAccessLevels to MaxAccessLevels and is truncated, so for example 2.9
		// becomes level 2.
		selectedMainBuilding.Level = (int)GUILayout.HorizontalSlider((float)selectedMainBuilding.Level, (float)selectedMainBuilding.MinAccessLevels, (float)selectedMainBuilding.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedMainBuilding.LevelMax.ToString(),GUILayout.Width(50));
		selectedMainBuilding.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedMainBuilding.LevelMax, (float)selectedMainBuilding.MinAccessLevels, (float)selectedMainBuilding.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Рабочих:");
		// Worker count is shown but cannot be edited here.
		GUILayout.TextField(selectedMainBuilding.WorkerAmount.ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedMainBuilding.Inverted = GUILayout.Toggle(selectedMainBuilding.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        // Deletes through BuildingsController with true as the second argument, the same call
        // every building window uses.
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedMainBuilding, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Workshop window: the same level sliders as the main building, plus the tree output for the
	/// current level.
	/// </summary>
	public virtual void windowParamWorkshopEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedWorkshop.Level.ToString(),GUILayout.Width(50));
		selectedWorkshop.Level = (int)GUILayout.HorizontalSlider((float)selectedWorkshop.Level, (float)selectedWorkshop.MinAccessLevels, (float)selectedWorkshop.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedWorkshop.LevelMax.ToString(),GUILayout.Width(50));
		selectedWorkshop.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedWorkshop.LevelMax, (float)selectedWorkshop.MinAccessLevels, (float)selectedWorkshop.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (дерево):");
		// Reads the Economics table row for the current level, so the table needs a row for every
		// level the slider allows.
		GUILayout.TextField(Economics.workshop_generate[selectedWorkshop.Level][Economics.tree()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedWorkshop.Inverted = GUILayout.Toggle(selectedWorkshop.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedWorkshop, true);
		GUI.DragWindow();
	}
	public virtual void windowParamCanteenEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedCanteen.Level.ToString(),GUILayout.Width(50));
		selectedCanteen.Level = (int)GUILayout.HorizontalSlider((float)selectedCanteen.Level, (float)selectedCanteen.MinAccessLevels, (float)selectedCanteen.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedCanteen.LevelMax.ToString(),GUILayout.Width(50));
		selectedCanteen.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedCanteen.LevelMax, (float)selectedCanteen.MinAccessLevels, (float)selectedCanteen.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (еда):");
		// Food output from the canteen table at the current level, with the same row requirement
		// as above.
		GUILayout.TextField(Economics.canteen_generate[selectedCanteen.Level][Economics.food()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedCanteen.Inverted = GUILayout.Toggle(selectedCanteen.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedCanteen, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Pumphouse window, laid out like the workshop, but showing water output.
	/// </summary>
	public virtual void windowParamPumphouseEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedPumphouse.Level.ToString(), GUILayout.Width(50));
		selectedPumphouse.Level = (int)GUILayout.HorizontalSlider((float)selectedPumphouse.Level, (float)selectedPumphouse.MinAccessLevels, (float)selectedPumphouse.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedPumphouse.LevelMax.ToString(),GUILayout.Width(50));
		selectedPumphouse.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedPumphouse.LevelMax, (float)selectedPumphouse.MinAccessLevels, (float)selectedPumphouse.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (вода):");
		// The water output comes from the pumphouse table, indexed first by level, then by the
		// water resource index.
		GUILayout.TextField(Economics.pumphouse_generate[selectedPumphouse.Level][Economics.water()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedPumphouse.Inverted = GUILayout.Toggle(selectedPumphouse.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedPumphouse, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Sawmill window, laid out like the workshop, reading the sawmill table for tree output.
	/// </summary>
	public virtual void windowParamSawmillEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedSawmill.Level.ToString(),GUILayout.Width(50));
		selectedSawmill.Level = (int)GUILayout.HorizontalSlider((float)selectedSawmill.Level, (float)selectedSawmill.MinAccessLevels, (float)selectedSawmill.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedSawmill.LevelMax.ToString(),GUILayout.Width(50));
		selectedSawmill.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedSawmill.LevelMax, (float)selectedSawmill.MinAccessLevels, (float)selectedSawmill.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (дерево):");
		GUILayout.TextField(Economics.sawmill_generate[selectedSawmill.Level][Economics.tree()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedSawmill.Inverted = GUILayout.Toggle(selectedSawmill.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedSawmill, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Farm window, laid out like the canteen, reading the farm table for food output.
	/// </summary>
	public virtual void windowParamFarmEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedFarm.Level.ToString(),GUILayout.Width(50));
		selectedFarm.Level = (int)GUILayout.HorizontalSlider((float)selectedFarm.Level, (float)selectedFarm.MinAccessLevels, (float)selectedFarm.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedFarm.LevelMax.ToString(),GUILayout.Width(50));
		selectedFarm.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedFarm.LevelMax, (float)selectedFarm.MinAccessLevels, (float)selectedFarm.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (еда):");
		GUILayout.TextField(Economics.farm_generate[selectedFarm.Level][Economics.food()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedFarm.Inverted = GUILayout.Toggle(selectedFarm.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedFarm, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Mine window, reading the mine table for crystal output at the current level.
	/// </summary>
	public virtual void windowParamMineEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedMine.Level.ToString(),GUILayout.Width(50));
		selectedMine.Level = (int)GUILayout.HorizontalSlider((float)selectedMine.Level, (float)selectedMine.MinAccessLevels, (float)selectedMine.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedMine.LevelMax.ToString(), GUILayout.Width(50));
		selectedMine.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedMine.LevelMax, (float)selectedMine.MinAccessLevels, (float)selectedMine.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (кристалл):");
		GUILayout.TextField(Economics.mine_generate[selectedMine.Level][Economics.crystall()].ToString(),GUILayout.Width(50));
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedMine.Inverted = GUILayout.Toggle(selectedMine.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedMine, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Well window, reading the well table for water output at the current level.
	/// </summary>
	public virtual void windowParamWellEditor(){
		GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedWell.Level.ToString(),GUILayout.Width(50));
		selectedWell.Level = (int)GUILayout.HorizontalSlider((float)selectedWell.Level, (float)selectedWell.MinAccessLevels, (float)selectedWell.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedWell.LevelMax.ToString(),GUILayout.Width(50));
		selectedWell.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedWell.LevelMax, (float)selectedWell.MinAccessLevels, (float)selectedWell.MaxAccessLevels);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Приносит ресурсов (вода):");
		GUILayout.TextField(Economics.well_generate[selectedWell.Level][Economics.water()].ToString(),GUILayout.Width(50));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedWell.Inverted = GUILayout.Toggle(selectedWell.Inverted, "Отразить");
        GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedWell, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Only the current level can be set here, without a maximum, followed by the mirror toggle and
	/// deletion.
	/// </summary>
	public virtual void windowParamJimPlaceEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedJimPlace.Level.ToString(),GUILayout.Width(50));
		selectedJimPlace.Level = (int)GUILayout.HorizontalSlider((float)selectedJimPlace.Level, (float)selectedJimPlace.MinAccessLevels, (float)selectedJimPlace.MaxAccessLevels);
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedJimPlace.Inverted = GUILayout.Toggle(selectedJimPlace.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedJimPlace, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Same layout as the previous window for the healer place.
	/// </summary>
	public virtual void windowParamHealerPlace(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedHP.Level.ToString(),GUILayout.Width(50));
		selectedHP.Level = (int)GUILayout.HorizontalSlider((float)selectedHP.Level, (float)selectedHP.MinAccessLevels, (float)selectedHP.MaxAccessLevels);
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedHP.Inverted = GUILayout.Toggle(selectedHP.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedHP, true);
		GUI.DragWindow();
	}

	/// <summary>
	/// Same layout, plus a second toggle on the same row for the Lenta flag.
	/// </summary>
	public virtual void windowParamTreeOfLifeEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedTreeOfLife.Level.ToString(),GUILayout.Width(50));
		selectedTreeOfLife.Level = (int)GUILayout.HorizontalSlider((float)selectedTreeOfLife.Level, (float)selectedTreeOfLife.MinAccessLevels, (float)selectedTreeOfLife.MaxAccessLevels);
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedTreeOfLife.Inverted = GUILayout.Toggle(selectedTreeOfLife.Inverted, "Отразить");
		selectedTreeOfLife.Lenta = GUILayout.Toggle(selectedTreeOfLife.Lenta, "Лента");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedTreeOfLife, true);
		GUI.DragWindow();
	}

	/// <summary>
	/// Same layout as the previous one, for TreeOfLife_place objects.
	/// </summary>
	public virtual void windowParamTreeOfLifePEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedTreeOfLife_p.Level.ToString(),GUILayout.Width(50));
		selectedTreeOfLife_p.Level = (int)GUILayout.HorizontalSlider((float)selectedTreeOfLife_p.Level, (float)selectedTreeOfLife_p.MinAccessLevels, (float)selectedTreeOfLife_p.MaxAccessLevels);
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedTreeOfLife_p.Inverted = GUILayout.Toggle(selectedTreeOfLife_p.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedTreeOfLife_p, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Shows the waypoint's index, a delete button, and whether it is the level's exit point.
	/// </summary>
	public virtual void windowParamWayPointEditor(){
		GUILayout.Label(selectedWayPoint.index.ToString());
		if(GUILayout.Button("Удалить")) WayPointsController.instance.Delete(selectedWayPoint);
		// The checkbox starts from whether this waypoint is the current exit, so it shows off for
		// every other waypoint.
		bool exitbtn = LevelController.instance.WayOut==selectedWayPoint;
		exitbtn = GUILayout.Toggle(exitbtn, "Точка выхода");
		// Checking it moves the exit to this waypoint, replacing any earlier one, so only one exit
		// exists. Unchecking clears the exit only if it is still this waypoint.
		if( exitbtn && LevelController.instance.WayOut!=selectedWayPoint ) LevelController.instance.WayOut = selectedWayPoint;
		else if( !exitbtn && LevelController.instance.WayOut==selectedWayPoint ) LevelController.instance.WayOut = null;
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Shared window for resources and blockers. The message toggle always appears, and each type
	/// test below adds its own controls.
	/// </summary>
	public virtual void windowParamResOrBlockEditor(){
		selectedResOrBlock.Message = GUILayout.Toggle(selectedResOrBlock.Message, "Облачко");
		// These are separate ifs, not an else-if chain, so an object matching more than one type
		// draws every matching section.
		if(selectedResOrBlock as BlockerMonster){
			string[] monsterImages = new string[]{"Ghost","Troll","Yeti","Ogr","CaveTroll","Venus","Foss","Monkey","Wolf"};
			BlockerMonster bm = selectedResOrBlock as BlockerMonster;
			// The monster enum starts at 1 while grid indices start at 0, so the value is shifted
			// down for the grid and back up after. For example, type 3 shows as cell 2.
			bm.CurrentMonsterType = (BlockerMonster.MonsterType)GUILayout.SelectionGrid((int)bm.CurrentMonsterType-1, monsterImages, 4)+1;
		}
		if(selectedResOrBlock as BlockerBigMonster){
			string[] monsterImages = new string[]{"Yeti","WinterBeast"};
			BlockerBigMonster bm = selectedResOrBlock as BlockerBigMonster;
			// Same one-based shift, with two choices in rows of three.
			bm.CurrentMonsterType = (BlockerBigMonster.MonsterType)GUILayout.SelectionGrid((int)bm.CurrentMonsterType-1, monsterImages, 3)+1;
		}
		if(selectedResOrBlock as BlockerBulkSticks){
			string[] monsterImages = new string[]{"Sticks","FTree"};
			BlockerBulkSticks bm = selectedResOrBlock as BlockerBulkSticks;
			// The stick type is stored zero-based, so the grid index is used as is.
			bm.TreeType = GUILayout.SelectionGrid(bm.TreeType, monsterImages, 2);
		}
		// Bridges get a type grid and a level slider in their allowed range.
		if(selectedResOrBlock as BlockerBridge){
			string[] monsterImages = new string[]{"wood","stone","stone2","stone3","stone4","L29"};
			BlockerBridge bm = selectedResOrBlock as BlockerBridge;
			bm.BridgeType = GUILayout.SelectionGrid(bm.BridgeType, monsterImages, 3);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Пломан/Целый:");
			GUILayout.TextField(selectedResOrBlock.Level.ToString(),GUILayout.Width(50));
			selectedResOrBlock.Level = (int)GUILayout.HorizontalSlider((float)selectedResOrBlock.Level, (float)selectedResOrBlock.MinAccessLevels, (float)selectedResOrBlock.MaxAccessLevels);
			GUILayout.EndHorizontal();
		}
		if(selectedResOrBlock as BlockerCfaPartBigBridge){
			string[] monsterImages = new string[]{"часть 1"," часть 2"," часть 3"};
			BlockerCfaPartBigBridge bm = selectedResOrBlock as BlockerCfaPartBigBridge;
			bm.BridgeType = GUILayout.SelectionGrid(bm.BridgeType, monsterImages, 3);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Пломан/Целый:");
			GUILayout.TextField(selectedResOrBlock.Level.ToString(),GUILayout.Width(50));
			selectedResOrBlock.Level = (int)GUILayout.HorizontalSlider((float)selectedResOrBlock.Level, (float)selectedResOrBlock.MinAccessLevels, (float)selectedResOrBlock.MaxAccessLevels);
			GUILayout.EndHorizontal();
		}
		if(selectedResOrBlock as BlockerCfaBrokenBridge){
			string[] monsterImages = new string[]{"простой","Для L17"};
			BlockerCfaBrokenBridge bm = selectedResOrBlock as BlockerCfaBrokenBridge;
			bm.BridgeType = GUILayout.SelectionGrid(bm.BridgeType, monsterImages, 2);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Пломан/Целый:");
			GUILayout.TextField(selectedResOrBlock.Level.ToString(),GUILayout.Width(50));
			selectedResOrBlock.Level = (int)GUILayout.HorizontalSlider((float)selectedResOrBlock.Level, (float)selectedResOrBlock.MinAccessLevels, (float)selectedResOrBlock.MaxAccessLevels);
			GUILayout.EndHorizontal();
		}
		// 3D models get direction (0 to 360) and distance (0 to 300) sliders with no mirror
		// toggle. Flat sprites get the same sliders only when attached to a waypoint, plus the
		// mirror toggle.
		if(selectedResOrBlock.Model3d){
			GUILayout.Label("Направление 3D модели");
			selectedResOrBlock.Angle3d = GUILayout.HorizontalSlider(selectedResOrBlock.Angle3d, 0, 360);
			GUILayout.Label("отдаленность 3D модели");
			selectedResOrBlock.Distance3d = (int)GUILayout.HorizontalSlider((float)selectedResOrBlock.Distance3d, 0, 300);
		}else{
			// ConnectedPoint is set by Update while the building is being placed near a waypoint.
			if(selectedResOrBlock.ConnectedPoint){
				GUILayout.Label("Направление");
				selectedResOrBlock.Angle3d = GUILayout.HorizontalSlider(selectedResOrBlock.Angle3d, 0, 360);
				GUILayout.Label("отдаленность");
				selectedResOrBlock.Distance3d = (int)GUILayout.HorizontalSlider((float)selectedResOrBlock.Distance3d, 0, 300);
			}
			selectedResOrBlock.Inverted = GUILayout.Toggle(selectedResOrBlock.Inverted, "Отразить");
		}

        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedResOrBlock, true);
		GUI.DragWindow();
	}
    /// <summary>
    /// Resource store window: a level slider only for NeutralWell, then the stored amount through
    /// IResourceStorage.
    /// </summary>
    public virtual void windowParamResStoreEditor() {
        if (selectedResStore as NeutralWell) {
			GUILayout.BeginHorizontal();
            GUILayout.Label("Уровень:");
            GUILayout.TextField((selectedResStore as NeutralWell).Level.ToString(), GUILayout.Width(50));
            (selectedResStore as NeutralWell).Level = (int)GUILayout.HorizontalSlider((float)(selectedResStore as NeutralWell).Level, (float)(selectedResStore as NeutralWell).MinAccessLevels, (float)(selectedResStore as NeutralWell).MaxAccessLevels);
			GUILayout.EndHorizontal();
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("Количество ресурса:");
        // The amount is re-parsed every pass, and any invalid text sets it to 0.
        try { (selectedResStore as IResourceStorage).SetAmount(int.Parse(GUILayout.TextField((selectedResStore as IResourceStorage).GetAmount().ToString(), GUILayout.Width(50))));
        } catch (System.Exception) { (selectedResStore as IResourceStorage).SetAmount(0); }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedResStore.Inverted = GUILayout.Toggle(selectedResStore.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedResStore, true);
		GUI.DragWindow();
	}
    /// <summary>
    /// Resource type picker: index 0 to 3 for wood, food, crystall and water, read and written
    /// through IResourcePostament.
    /// </summary>
    public virtual void windowParamRenewableEditor() {
        GUILayout.Label("Тип ресурса:");
        (selectedRenewable as IResourcePostament).SetResourceType(GUILayout.SelectionGrid((selectedRenewable as IResourcePostament).GetResourceType(), new string[]{"wood","food","crystall","water"}, 4));
        GUILayout.BeginHorizontal();
        selectedRenewable.Inverted = GUILayout.Toggle(selectedRenewable.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedRenewable, true);
        GUI.DragWindow();
    }
	/// <summary>
	/// The first grid sets the resource paid and the second sets the resource received. Both use
	/// the same four labels and indices.
	/// </summary>
	public virtual void windowParamMarketEditor(){
		GUILayout.Label("Тип ресурса:");
		(selectedMarket as Market).SetCostType(GUILayout.SelectionGrid((selectedMarket as Market).GetCostType(), new string[]{"wood","food","crystall","water"}, 4));
		(selectedMarket as Market).SetResourceType(GUILayout.SelectionGrid((selectedMarket as Market).GetResourceType(), new string[]{"wood","food","crystall","water"}, 4));
		GUILayout.BeginHorizontal();
		selectedMarket.Inverted = GUILayout.Toggle(selectedMarket.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedMarket, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Animal type picker, plus a color editor shown only for butterflies.
	/// </summary>
	public virtual void windowParamNeutralAnimalEditor(){
		GUILayout.Label("Тип живности:");
		NeutralAnimal na = (selectedNeutralAnimal as NeutralAnimal);
		// The animal enum is one-based, so the grid index is shifted by one both ways.
		na.CurrentAnimalType = (NeutralAnimal.AnimalType)GUILayout.SelectionGrid((int)na.CurrentAnimalType-1,
			new string[]{"rabbitwhite","rabbitgray","duck","lizzard","buttefly"},
		             3)+1;
		if(na.CurrentAnimalType == NeutralAnimal.AnimalType.Butterfly){
			GUILayout.BeginHorizontal();
			string[] colors = new string[]{"r","g","b"};
			curcolor = GUILayout.SelectionGrid(curcolor,colors ,3);
			// Color is a struct, so a copy is edited and written back. Only the channel chosen by
			// curcolor gets a slider.
			Color c = na.color;
			if(curcolor == 0) c.r = GUILayout.HorizontalSlider(c.r, 0,1,GUILayout.Width(80));
			else if(curcolor == 1) c.g = GUILayout.HorizontalSlider(c.g, 0,1,GUILayout.Width(80));
			else if(curcolor == 2) c.b = GUILayout.HorizontalSlider(c.b, 0,1,GUILayout.Width(80));
			na.color = c;
			GUILayout.EndHorizontal();
		}
		GUILayout.BeginHorizontal();
		selectedNeutralAnimal.Inverted = GUILayout.Toggle(selectedNeutralAnimal.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedNeutralAnimal, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Tree type picker with a one-based shift over four choices, in rows of three.
	/// </summary>
	public virtual void windowParamNeutralTreesEditor(){
		GUILayout.Label("Тип растительности:");
		NeutralTrees na = (selectedNeutralTrees as NeutralTrees);
		na.CurrentTreeType = (NeutralTrees.TreeType)GUILayout.SelectionGrid((int)na.CurrentTreeType-1,
        	new string[]{"баобаб","пальма","трава_1","трава_2"},
            3)+1;
		GUILayout.BeginHorizontal();
		selectedNeutralTrees.Inverted = GUILayout.Toggle(selectedNeutralTrees.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedNeutralTrees, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Human type picker with nine one-based choices in two columns. It is followed by the 3D
	/// direction and distance sliders. This window has no mirror toggle.
	/// </summary>
	public virtual void windowParamNeutralHumanEditor(){
		GUILayout.Label("Тип жителя:");
		NeutralHuman nh = (selectedNeutralHuman as NeutralHuman);
		nh.CurrentHumanType = (NeutralHuman.HumanType)GUILayout.SelectionGrid((int)nh.CurrentHumanType-1,
        	new string[]{"мужчина","женщина","гном","холод","жара","шаман","монах","торговец","ученый"},
            2)+1;
		GUILayout.Label("Направление 3D модели");
		selectedNeutralHuman.Angle3d = GUILayout.HorizontalSlider(selectedNeutralHuman.Angle3d, 0, 360);
		GUILayout.Label("отдаленность 3D модели");
		selectedNeutralHuman.Distance3d = (int)GUILayout.HorizontalSlider((float)selectedNeutralHuman.Distance3d, 0, 300);
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedNeutralHuman, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Decor window: layer, uniform scale, per-axis scale, light, RGBA color, a foam direction for
	/// foam decor, and deletion.
	/// </summary>
	public virtual void windowParamDecorEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Слой:");
		// The reset button runs before the slider, so the slider draws the reset value in the same
		// pass.
		if(GUILayout.Button("стандарт", GUILayout.Width(70))) selectedDecor.Order = 0;
		GUILayout.TextField(selectedDecor.Order.ToString(),GUILayout.Width(30));
		selectedDecor.Order = (int)GUILayout.HorizontalSlider((float)selectedDecor.Order, -100, 100, GUILayout.Width(80));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб:");
		if(GUILayout.Button("стандарт", GUILayout.Width(70))) selectedDecor.Scale = 1;
		GUILayout.TextField(selectedDecor.Scale.ToString(),GUILayout.Width(30));
		// Uniform scale is kept between 0.2 and 2. The reset button returns it to 1.
		selectedDecor.Scale = GUILayout.HorizontalSlider(selectedDecor.Scale, 0.2f, 2, GUILayout.Width(80));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб (x):");
		if(GUILayout.Button("стандарт", GUILayout.Width(70))) selectedDecor.ScaleX = 1;
		GUILayout.TextField(selectedDecor.ScaleX.ToString(),GUILayout.Width(30));
		// The per-axis scales run from -1 to 1 and reset to 1.
		selectedDecor.ScaleX = GUILayout.HorizontalSlider(selectedDecor.ScaleX, -1, 1, GUILayout.Width(80));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб (y):");
		if(GUILayout.Button("стандарт", GUILayout.Width(70))) selectedDecor.ScaleY = 1;
		GUILayout.TextField(selectedDecor.ScaleY.ToString(),GUILayout.Width(30));
		selectedDecor.ScaleY = GUILayout.HorizontalSlider(selectedDecor.ScaleY, -1, 1, GUILayout.Width(80));
		GUILayout.EndHorizontal();

		// Channels are copied into ints for the 0 to 255 sliders, then rebuilt below, because
		// Color32 fields are bytes.
		int r = selectedDecor.DecorColor.r;
		int g = selectedDecor.DecorColor.g;
		int b = selectedDecor.DecorColor.b;
		int a = selectedDecor.DecorColor.a;
		GUILayout.BeginHorizontal();
		GUILayout.Label("Light:");
		// The light slider, 0 to 255, writes straight to DecorLight and is separate from the RGBA
		// sliders.
		selectedDecor.DecorLight = (int)GUILayout.HorizontalSlider((float)selectedDecor.DecorLight, 0, 255, GUILayout.Width(80));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("R:");
		r = (int)GUILayout.HorizontalSlider((float)r, 0, 255, GUILayout.Width(80));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("G:");
		g = (int)GUILayout.HorizontalSlider((float)g, 0, 255, GUILayout.Width(80));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("B:");
		b = (int)GUILayout.HorizontalSlider((float)b, 0, 255, GUILayout.Width(80));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("A:");
		a = (int)GUILayout.HorizontalSlider((float)a, 0, 255, GUILayout.Width(80));
		GUILayout.EndHorizontal();

		// The slider range keeps every channel within 0 to 255, so the byte casts do not wrap. The
		// color is reassigned on every pass.
		selectedDecor.DecorColor = new Color32((byte)r,(byte)g,(byte)b,(byte)a);

		// Only foam decor gets the direction slider, with LAngle ranging from 0 to 360.
		if(selectedDecor as DecorFoam){
			var df = selectedDecor as DecorFoam;
			GUILayout.BeginHorizontal();
			GUILayout.Label("Направление");
			df.LAngle = GUILayout.HorizontalSlider(df.LAngle, 0, 360);
			GUILayout.EndHorizontal();
		}

        // Decor is deleted through DecorsController, not BuildingsController, and no second
        // argument is passed.
        if (GUILayout.Button("Удалить")) DecorsController.instance.Delete(selectedDecor);
		GUI.DragWindow();
	}
	/// <summary>
	/// Neutral window: the message toggle, then one type-specific section chosen by an else-if
	/// chain, then the 3D or connected sliders, and finally extras for lamps, snow and bushes.
	/// </summary>
	public virtual void windowParamNeutralEditor(){
		selectedNeutral.Message = GUILayout.Toggle(selectedNeutral.Message, "Облачко");
		// All type sections share one horizontal row. Only the first matching type draws, and the
		// last else draws a plain level slider.
		GUILayout.BeginHorizontal();
		if(selectedNeutral as NeutralTreeAntHand){
			GUILayout.BeginVertical();
			var na = (selectedNeutral as NeutralTreeAntHand);
			GUILayout.Label("Рука:");
			na.hand = GUILayout.SelectionGrid(na.hand,
			                                          new string[]{"?","L","R"},
			                                          3);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralLoza){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as NeutralLoza);
			na.lozaType = (NeutralLoza.LozaType)GUILayout.SelectionGrid((int)na.lozaType,
			                                  new string[]{"t1","t2"},
			                                  2);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralTotem){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as NeutralTotem);
			na.totemType = (NeutralTotem.TotemType)GUILayout.SelectionGrid((int)na.totemType,
			        new string[]{"Aerin","Jim","Healer","Worker"},
			        4);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralStone){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as NeutralStone);
			na.stoneType = (NeutralStone.StoneType)GUILayout.SelectionGrid((int)na.stoneType,
			            new string[]{"L17","L28","L32"},
			            2);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralJungleAltar){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип живности:");
			var na = (selectedNeutral as NeutralJungleAltar);
			na.altarType = (NeutralJungleAltar.AltarType)GUILayout.SelectionGrid((int)na.altarType,
			                                                         new string[]{"a1","a2","a3","a4"},
			                                                         4);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralColumn){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип колонны:");
			var na = (selectedNeutral as NeutralColumn);
			na.NeutralColumnType = GUILayout.SelectionGrid(na.NeutralColumnType,
			                                      new string[]{"0","1","2","3"},
			                                      4);
			GUILayout.EndVertical();
		}else if(selectedNeutral as Item_Rune){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип руны:");
			var na = (selectedNeutral as Item_Rune);
			na.Item_RuneType = GUILayout.SelectionGrid(na.Item_RuneType,
			                                      new string[]{"0","1","2","3"},
			                                      4);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralTorch){
			GUILayout.BeginVertical();
			GUILayout.Label("Факел:");
			var na = (selectedNeutral as NeutralTorch);
			// For torches, Level holds the choice among three kinds of torch instead of a ranged
			// level.
			na.Level = GUILayout.SelectionGrid(na.Level,
			                                      new string[]{"Джима","Анны","Горящий"},
			                                      3);
			GUILayout.EndVertical();
		}else if(selectedNeutral as BlockerCollapsedPromenade){
			GUILayout.BeginVertical();
			GUILayout.Label("Уровень:");
			GUILayout.TextField(selectedNeutral.Level.ToString(),GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Level, (float)selectedNeutral.MinAccessLevels, (float)selectedNeutral.MaxAccessLevels);
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as BlockerCollapsedPromenade);
			// Ten promenade variants in rows of five, stored as a zero-based index.
			na.PromenadeType = GUILayout.SelectionGrid(na.PromenadeType,
			                                      new string[]{"1","2","3","4","5","6","L30_1","L30_2","L30_3","L30_4"},
			                                      5);
			GUILayout.EndVertical();
		}else if(selectedNeutral as BlockerCollapsedPromenade2){
			GUILayout.BeginVertical();
			GUILayout.Label("Уровень:");
			GUILayout.TextField(selectedNeutral.Level.ToString(),GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Level, (float)selectedNeutral.MinAccessLevels, (float)selectedNeutral.MaxAccessLevels);
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as BlockerCollapsedPromenade2);
			na.PromenadeType = GUILayout.SelectionGrid(na.PromenadeType,
			                                           new string[]{"1","2","3","4","5","6","7","8","9"},
			                                           5);
			GUILayout.EndVertical();
		}else if(selectedNeutral as BlockerElemetalStone1){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			var na = (selectedNeutral as BlockerElemetalStone1);
			// Here Level is also used as a four-way type index.
			na.Level = GUILayout.SelectionGrid(na.Level,
			                                   new string[]{"L32","L34","L37","L39"},
			                                   4);
			GUILayout.EndVertical();
		}else if(selectedNeutral as NeutralPit){
			GUILayout.BeginVertical();
			GUILayout.Label("Текущ.:");
			GUILayout.TextField(selectedNeutral.Level.ToString(),GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Level, (float)selectedNeutral.MinAccessLevels, (float)selectedNeutral.MaxAccessLevels);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label("Макс.:");
			GUILayout.TextField(selectedNeutral.LevelMax.ToString(),GUILayout.Width(50));
			selectedNeutral.LevelMax = (int)GUILayout.HorizontalSlider((float)selectedNeutral.LevelMax, (float)selectedNeutral.MinAccessLevels, (float)selectedNeutral.MaxAccessLevels);
			GUILayout.EndVertical();
		}else{
			// Fallback for neutral types with no section of their own: a level display and a
			// truncated slider.
			GUILayout.TextField(selectedNeutral.Level.ToString(),GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Level, (float)selectedNeutral.MinAccessLevels, (float)selectedNeutral.MaxAccessLevels);
		}
		GUILayout.EndHorizontal();
		// Same rule as in the resource and blocker window: 3D models never get the mirror toggle.
		if(selectedNeutral.Model3d){
			GUILayout.Label("Направление 3D модели");
			selectedNeutral.Angle3d = GUILayout.HorizontalSlider(selectedNeutral.Angle3d, 0, 360);
			GUILayout.Label("отдаленность 3D модели");
			selectedNeutral.Distance3d = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Distance3d, 0, 300);
		}else{
			if(selectedNeutral.ConnectedPoint){
				GUILayout.Label("Направление");
				selectedNeutral.Angle3d = GUILayout.HorizontalSlider(selectedNeutral.Angle3d, 0, 360);
				GUILayout.Label("отдаленность");
				selectedNeutral.Distance3d = (int)GUILayout.HorizontalSlider((float)selectedNeutral.Distance3d, 0, 300);
			}
			selectedNeutral.Inverted = GUILayout.Toggle(selectedNeutral.Inverted, "Отразить");
		}

		// Each extra below uses an "as" cast and Unity's truth test, so it appears only for that
		// exact type.
		var nlamp = (selectedNeutral as NeutralLamp);
		if(nlamp){
			GUILayout.Label("Туман №:");
			// The lamp number is re-parsed every pass, and invalid text stores 0.
			try{	nlamp.LampNum = int.Parse(GUILayout.TextField(nlamp.LampNum.ToString(),GUILayout.Width(50)));
			}catch (System.Exception){ nlamp.LampNum = 0; }
		}
		var nsnow = (selectedNeutral as NeutralSnow);
		if(nsnow){
			// Snow objects have two independent flags, one for a stone under the snow and one for
			// the avalanche.
			nsnow.stoneblocker = GUILayout.Toggle(nsnow.stoneblocker, "Камень под снегом");
			nsnow.lavina = GUILayout.Toggle(nsnow.lavina, "Лавина");
		}
		var bbush = (selectedNeutral as BlockerBush);
		// Bushes get a single stone flag.
		if(bbush) bbush.stoneblocker = GUILayout.Toggle(bbush.stoneblocker, "Камень");

        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedNeutral, true);
		GUI.DragWindow();
	}
    /// <summary>
    /// Generic item window: a level slider, the mirror toggle and deletion.
    /// </summary>
    public virtual void windowParamItemEditor() {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
        GUILayout.TextField(selectedItem.Level.ToString(), GUILayout.Width(50));
        selectedItem.Level = (int)GUILayout.HorizontalSlider((float)selectedItem.Level, (float)selectedItem.MinAccessLevels, (float)selectedItem.MaxAccessLevels);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedItem.Inverted = GUILayout.Toggle(selectedItem.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedItem, true);
        GUI.DragWindow();
    }
    /// <summary>
    /// Druids altar window with the same three controls.
    /// </summary>
    public virtual void windowParamDruidsAltarEditor() {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Уровень здания:");
        GUILayout.TextField(selectedDruidsAltar.Level.ToString(), GUILayout.Width(50));
        selectedDruidsAltar.Level = (int)GUILayout.HorizontalSlider((float)selectedDruidsAltar.Level, (float)selectedDruidsAltar.MinAccessLevels, (float)selectedDruidsAltar.MaxAccessLevels);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        selectedDruidsAltar.Inverted = GUILayout.Toggle(selectedDruidsAltar.Inverted, "Отразить");
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedDruidsAltar, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Lighthouse window with the same three controls.
	/// </summary>
	public virtual void windowParamLighthouseEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedLighthouse.Level.ToString(), GUILayout.Width(50));
		selectedLighthouse.Level = (int)GUILayout.HorizontalSlider((float)selectedLighthouse.Level, (float)selectedLighthouse.MinAccessLevels, (float)selectedLighthouse.MaxAccessLevels);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		selectedLighthouse.Inverted = GUILayout.Toggle(selectedLighthouse.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedLighthouse, true);
		GUI.DragWindow();
	}
	/// <summary>
	/// Stone giant window with the same three controls.
	/// </summary>
	public virtual void windowParamStoneGiantEditor(){
		GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedStoneGiant.Level.ToString(),GUILayout.Width(50));
		selectedStoneGiant.Level = (int)GUILayout.HorizontalSlider((float)selectedStoneGiant.Level, (float)selectedStoneGiant.MinAccessLevels, (float)selectedStoneGiant.MaxAccessLevels);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		selectedStoneGiant.Inverted = GUILayout.Toggle(selectedStoneGiant.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Удалить")) BuildingsController.instance.Delete(selectedStoneGiant, true);
		GUI.DragWindow();
	}

	/// <summary>
	/// Layer slider for any building, from -40 to 100. It draws nothing when the building is null
	/// or destroyed.
	/// </summary>
	public virtual void drawOrder(Building b){
		if(!b) return;
		GUILayout.BeginHorizontal();
		GUILayout.Label("Слой:");
		b.Order = (int)GUILayout.HorizontalSlider((float)b.Order, -40, 100, GUILayout.Width(80));
		GUILayout.EndHorizontal();		
	}

	/// <summary>
	/// Called with whatever was clicked. Each "as" cast leaves the fields of other types null, so
	/// only matching windows stay eligible, and OnGUI then picks among them by order.
	/// </summary>
	public virtual void OpenParamWindow(System.Object b){

		selectedObject = b;
		selectedWayPoint 	= b as WayPoint;
		selectedMainBuilding = b as MainBuilding;
		selectedWorkshop = b as Workshop;
		selectedCanteen = b as Canteen;
		selectedPumphouse = b as Pumphouse;
		selectedSawmill = b as Sawmill;
		selectedFarm = b as Farm;
		selectedMine = b as Mine;
		selectedWell = b as Well;
		selectedJimPlace = b as JimPlace;
		selectedHP = b as HealerPlace;
		selectedTreeOfLife = b as TreeOfLife;	
		selectedTreeOfLife_p = b as TreeOfLife_place;
		selectedDecor = b as Decor;
        // An object counts as a resource first. Only when it does not implement IResource is it
        // tested as a blocker, and either result must still be a Building.
        System.Object resOrBlock = b as IResource;
        if (!(b is IResource)) resOrBlock = b as IBlocker;
        selectedResOrBlock = resOrBlock as Building;
        selectedResStore = (b as IResourceStorage) as Building;
        selectedRenewable = (b as IResourcePostament) as Building;
		selectedMarket = b as Market;
		selectedNeutralAnimal = b as NeutralAnimal;
		selectedNeutralHuman = b as NeutralHuman;
		// An object that is both neutral and an item fills both fields. selectedNeutral comes
		// first in OnGUI, so the neutral window is shown.
		selectedNeutral = (b as INeutral) as Building;
        selectedItem = (b as IItem) as Building;
		selectedDruidsAltar = b as NeutralDruidsAltar;
		selectedLighthouse = b as NeutralLighthouse;
		selectedStoneGiant = b as NeutralStoneGiant;
	}
	/// <summary>
	/// Copies the level's background name into the text field, for example after a level load, so
	/// the field matches the level.
	/// </summary>
	public virtual void UpdateData(){
		_backgroundImage = LevelController.instance.BackgroundImage;
	}
	
	/// <summary>
	/// Each frame, a dragged waypoint can link or unlink with a nearby one after hovering for a
	/// second, and a dragged building snaps to the nearest waypoint under the cursor. It also
	/// handles the Delete and F keys.
	/// </summary>
	public virtual void Update(){

		WayPoint attachTo = null;
		if(ActiveWayPoint){
			// Looks for a waypoint within 50 units of the active one. That becomes the candidate
			// for linking or unlinking.
			attachTo = WayPointsController.instance.GetNearestInRange(ActiveWayPoint, 50);
			// When the nearest waypoint changes, the old candidate's highlight and timer are
			// dropped. activeWayPointState is left as it was, so the else branches below finish
			// the reset on this same pass.
			if(tryConnectToWayPoint && tryConnectToWayPoint != attachTo){
				CircleDeactivate(tryConnectToWayPoint);
				tryConnectToWayPoint = null;
				tryConnectToTmr = 0;
			}
			if(attachTo){
				if(!WayPointsController.instance.Connected(ActiveWayPoint, attachTo)){
					// Unlinked pair: the first frame marks the candidate blue and starts the
					// timer, later frames with the same candidate add time, and any mismatch falls
					// through to the reset.
					if(activeWayPointState != AttachingState.TryToAttach && tryConnectToWayPoint!=attachTo){
						tryConnectToWayPoint = attachTo;
						CircleSetColor(tryConnectToWayPoint, Color.blue);
						activeWayPointState = AttachingState.TryToAttach;
						tryConnectToTmr = 0;
					}else if(activeWayPointState == AttachingState.TryToAttach && tryConnectToWayPoint==attachTo){
						// Uses Time.deltaTime, so the one-second hold is game time. At a time
						// scale of 3 it takes about 0.33 seconds of real time.
						tryConnectToTmr+=Time.deltaTime;
						if(tryConnectToTmr>=1){
							activeWayPointState = AttachingState.undefined;
							// After linking, the candidate is cleared. If the points stay in range
							// and Connected reports them linked, the next frame begins the yellow
							// unlink countdown, and holding one more second would undo the link.
							WayPointsController.instance.Connect(ActiveWayPoint, tryConnectToWayPoint);
							CircleDeactivate(tryConnectToWayPoint);
							tryConnectToWayPoint = null;
							tryConnectToTmr = 0;
						}
					}else{
						// Resets a state left over from a different candidate or mode. A fresh
						// countdown can start on the next frame.
						CircleDeactivate(tryConnectToWayPoint);
						tryConnectToWayPoint = null;
						activeWayPointState = AttachingState.undefined;
						tryConnectToTmr = 0;
					}
				}else{
					// Linked pair: the same three-step timer as above, shown in yellow, ending in
					// Disconnect.
					if(activeWayPointState != AttachingState.TryToDeattach && tryConnectToWayPoint!=attachTo){
						tryConnectToWayPoint = attachTo;
						CircleSetColor(tryConnectToWayPoint, Color.yellow);
						activeWayPointState = AttachingState.TryToDeattach;
						tryConnectToTmr = 0;
					}else if(activeWayPointState == AttachingState.TryToDeattach && tryConnectToWayPoint==attachTo){
						tryConnectToTmr+=Time.deltaTime;
						if(tryConnectToTmr>=1){
							activeWayPointState = AttachingState.undefined;
							WayPointsController.instance.Disconnect(ActiveWayPoint, tryConnectToWayPoint);
							CircleDeactivate(tryConnectToWayPoint);
							tryConnectToWayPoint = null;
							tryConnectToTmr = 0;
						}									
					}else{
						CircleDeactivate(tryConnectToWayPoint);
						tryConnectToWayPoint = null;
						activeWayPointState = AttachingState.undefined;
						tryConnectToTmr = 0;
					}
				}
			}
		}else if(ActiveBuilding){
			// For a dragged building, the nearest waypoint within 50 units is measured from the
			// mouse in world space, not from the building.
			attachTo = WayPointsController.instance.GetNearestInRange(Camera.main.ScreenToWorldPoint(Input.mousePosition), 50);
			if(attachTo){
				// ConnectedPoint is set before CircleConnected, because that helper reads the
				// point's circle.
				ActiveBuilding.ConnectedPoint = attachTo;
				CircleConnected(ActiveBuilding);
			}else{
				// The disconnect highlight runs while ConnectedPoint still refers to the old
				// point. Clearing the field first would make the helper return early.
				CircleDisconnected(ActiveBuilding);
				ActiveBuilding.ConnectedPoint = null;
			}
		}

		// Delete removes both the active building and the active waypoint, if set, through their
		// controllers. It uses the backing fields, so the highlights are not switched off here.
		if(Input.GetKeyDown(KeyCode.Delete)){
			if(activeBuilding) BuildingsController.instance.Delete(activeBuilding, true);
			if(activeWayPoint) WayPointsController.instance.Delete(activeWayPoint);
		}else if(Input.GetKeyDown(KeyCode.F) && EditWayPoints){
			// F adds a waypoint at cursor.pos_main(), but only while waypoint editing is on. It
			// then forces the local z to 0 so the point sits in the same plane as the others.
			var newwp = WayPointsController.instance.Add();
			newwp.transform.position = (Vector3)cursor.pos_main();
			int _deep = 0;
			newwp.transform.localPosition = new Vector3(newwp.transform.localPosition.x, newwp.transform.localPosition.y, _deep);
		}
	}
					
	/// <summary>
	/// Waypoint currently being dragged or handled, whose highlight follows the property setter.
	/// </summary>
	private WayPoint activeWayPoint;
	public virtual WayPoint ActiveWayPoint {
		get { return activeWayPoint; }
		// The old highlight is switched off before the new one is switched on. Setting null just
		// switches off the old one, since the helpers ignore null.
		set {
			CircleDeactivate(activeWayPoint);
			activeWayPoint = value;
			CircleActivate(activeWayPoint);
		}
	}
	/// <summary>
	/// Building under placement. Update snaps its ConnectedPoint to nearby waypoints.
	/// </summary>
	private Building activeBuilding;
	public virtual Building ActiveBuilding {
		get { return activeBuilding; }
		// Same switch-off-then-on order as ActiveWayPoint.
		set {
			CircleDeactivate(activeBuilding);
			activeBuilding = value;
			CircleActivate(activeBuilding);
		}
	}
	/// <summary>
	/// The waypoint currently counting toward a link or unlink with the active one. Null when no
	/// countdown is running.
	/// </summary>
	private WayPoint tryConnectToWayPoint;
	/// <summary>
	/// Seconds, in game time, that the current candidate has stayed in range. The action fires when
	/// it reaches 1.
	/// </summary>
	private float tryConnectToTmr = 0;
	/// <summary>
	/// Whether the current countdown will link (TryToAttach) or unlink (TryToDeattach). Reset to
	/// undefined after each action or mismatch.
	/// </summary>
	private AttachingState activeWayPointState = AttachingState.undefined;

	/// <summary>
	/// Each helper finds the child named "circle", takes its circle component, and forwards the
	/// call. Null or destroyed targets return early.
	/// </summary>
	public virtual void CircleSetColor(WayPoint wp, Color color){
		if(!wp) return;
		((wp.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).SetColor(color);
	}
	/// <summary>
	/// Highlights a waypoint's circle. The ActiveWayPoint setter calls it for the new value.
	/// </summary>
	public virtual void CircleActivate(WayPoint wp){
		if(!wp) return;
		((wp.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Activate();
	}
	/// <summary>
	/// Clears a waypoint's circle highlight, for example when the countdown candidate changes or
	/// after a link action.
	/// </summary>
	public virtual void CircleDeactivate(WayPoint wp){
		if(!wp) return;
		((wp.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Deactivate();
	}
	/// <summary>
	/// Building overloads, with the same child lookup as the waypoint versions.
	/// </summary>
	public virtual void CircleSetColor(Building building, Color color){
		if(!building) return;
		((building.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).SetColor(color);
	}
	public virtual void CircleActivate(Building building){
		if(!building) return;
		((building.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Activate();
	}
	public virtual void CircleDeactivate(Building building){
		if(!building) return;
		((building.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Deactivate();
	}
	/// <summary>
	/// Only the building is checked, not its ConnectedPoint, so callers must set ConnectedPoint
	/// first, as Update does.
	/// </summary>
	public virtual void CircleConnected(Building building){
		if(!building) return;
		((building.ConnectedPoint.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Connected();
	}
	/// <summary>
	/// Returns early when the building has no connected point, so Update can call it every frame
	/// even when nothing was attached.
	/// </summary>
	public virtual void CircleDisconnected(Building building){
		if(!building) return;
		if(!building.ConnectedPoint) return;
		((building.ConnectedPoint.transform.FindChild("circle").GetComponent(typeof(circle))) as circle).Disconnected();
	}
}
