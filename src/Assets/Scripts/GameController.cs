/*
 * Holds the scene-wide game loop and the debug key shortcuts, reachable through the static
 * instance. Awake finds the menu, level and editor controllers and switches their objects on, then
 * the menu and editor back off. Each frame Update handles cheat and editor toggles, then checks
 * the tutorial, dialogue, windows, pause, cutscene, fade and cinema states in order. Only when
 * none of them blocks does it advance the bonus and level timers, buildings and units. Restart,
 * Win, Lose and Pause pass their work to the level, bonus and UI singletons.
 */
using UnityEngine;
 
public class GameController : MonoBehaviour {
	static public GameController instance;
	
	public bool Survey = false;
	public bool CheatMode = false;
	
    public void Awake() {
		instance = this;
 		// FindObjectsOfTypeAll also returns inactive objects, and index 0 throws if none exists.
 		// Switching the menu and editor on and then off lets their activation callbacks run while
 		// leaving them hidden. The level stays active.
 		MenuController _menu = Object.FindObjectsOfTypeAll(typeof(MenuController))[0] as MenuController;
		_menu.gameObject.active = true;_menu.gameObject.active = false;

		LevelController _level = Object.FindObjectsOfTypeAll(typeof(LevelController))[0] as LevelController;
		_level.gameObject.active = true;
		
		EditorController _editor = Object.FindObjectsOfTypeAll(typeof(EditorController))[0] as EditorController;
		_editor.gameObject.active = true;_editor.gameObject.active = false;		
	}
	
	bool _isPlaying;
	/// <summary>
	/// Set true only in frames where Update passed every gate and units were not in their happy
	/// animation.
	/// </summary>
	public bool isPlaying {
		get {return _isPlaying;}
	}

	public void Start() {
	}
	
    public void Update() {
		if (Input.GetKeyDown(KeyCode.F4)) {
			CheatMode = !CheatMode;
			iUI.instance.transform.FindChild("root/buttons/cheatmode").gameObject.active = CheatMode;
		}

		if (CheatMode) {
			if (Input.GetKeyDown(KeyCode.F1)) {
				// F1 leaves five seconds on the clock before winning.
				LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit - 5;
				StartCoroutine(iUI.instance.Win());
			} else if (Input.GetKeyDown(KeyCode.F2)) {
				// Stars2 is used as a percentage of the limit: with a limit of 200 and Stars2 of
				// 25, LevelTime becomes 200 - 50 - 10 = 140.
				LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit - LevelController.instance.LevelTimeLimit/100f*LevelController.instance.Stars2 - 10;
				StartCoroutine(iUI.instance.Win());
			} else if (Input.GetKeyDown(KeyCode.F3)) {
				LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit - LevelController.instance.LevelTimeLimit/100f*LevelController.instance.Stars3 - 10;
				StartCoroutine(iUI.instance.Win());
			} else if (Input.GetKeyDown(KeyCode.F6)) {
				if (Input.GetKey(KeyCode.LeftShift)) {
					// Left Shift lowers the resource by one, but never below zero. Without Shift
					// the resource goes up by one. The same applies to F5 through F8.
					LevelController.instance.treeResource -= (LevelController.instance.treeResource>0?1:0);
				} else {
					LevelController.instance.treeResource += 1;
				}
			} else if (Input.GetKeyDown(KeyCode.F5)) {
				if (Input.GetKey(KeyCode.LeftShift)) {
					LevelController.instance.foodResource -= (LevelController.instance.foodResource>0?1:0);
				} else {
					LevelController.instance.foodResource += 1;
				}
			} else if (Input.GetKeyDown(KeyCode.F8)) {
				if (Input.GetKey(KeyCode.LeftShift)) {
					LevelController.instance.crystallResource -= (LevelController.instance.crystallResource>0?1:0);
				} else {
					LevelController.instance.crystallResource += 1;
				}
			} else if (Input.GetKeyDown(KeyCode.F7)) {
				if (Input.GetKey(KeyCode.LeftShift)) {
					LevelController.instance.waterResource -= (LevelController.instance.waterResource>0?1:0);
				} else {
					LevelController.instance.waterResource += 1;
				}
			}
		}
		
		// This toggle works whether or not cheat mode is on.
		if (Input.GetKeyDown(KeyCode.F12)&&Input.GetKey(KeyCode.RightShift)) {
			EditorController.instance.FastGameplay = !EditorController.instance.FastGameplay;
		}
		
		// Returns before _isPlaying is cleared, so isPlaying keeps its previous value while the
		// tutorial shows.
		if (Tutorial.instance.IsShown()) return;
		_isPlaying = false;
		if (Dialogue.instance.IsShown()) return;
		if (windowItem.instance.windowState!=WindowState.closed) return;
		if (windowItem2.instance.windowState!=WindowState.closed) return;
		if (windowItemMulty.instance.windowState!=WindowState.closed) return;
		if (windowFullItem.instance.windowState!=WindowState.closed) return;
		if (windowPhoto.instance.windowState!=WindowState.closed) return;
		if (iUI.instance.IsPaused()) return;
		if (!iUI.instance.InGame()) return;
		if (Cutscenes.instance.IsPlaying) return;
		if (fade.instance.fading) return;
		if (CinemaController.instance.IsPlaying) return;
		if (windowCrystall.instance.windowState!=WindowState.closed) return;
		// The happy animation stops the timers and buildings, but units are still updated below.
		if (!UnitsController.instance.AnimHappy) {
			_isPlaying = true;
			BonusController.instance.UpdateTimer();
			LevelController.instance.UpdateTimer();
			BuildingsController.instance.UpdateBuildings();
		}
		UnitsController.instance.UpdateUnits();
    }

    public void Restart() {
		// Checked for null because the cutscene object may not exist.
		if (Cutscenes.instance) Cutscenes.instance.Reset();
		LevelController.instance.LevelTime = 0;
		BonusController.instance.BonusTime = 0;
		LevelController.instance.SetInitResourceValues();
    }

    public void Win() {
		StartCoroutine(iUI.instance.Win());
    }

    public void Lose() {
		MonoBehaviour.print("Time out");
		iUI.instance.Lose();
    }

	public void Pause() {
		iUI.instance.Pause();
	}
	
}
