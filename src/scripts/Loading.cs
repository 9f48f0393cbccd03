/// <summary>
/// Drives the loading screen. Open resets the bar, closes the map and cinematic, shows a random
/// hint and starts WaitAndLoad, which unloads the current level, waits for the fade state to reach
/// 0, then loads the level selected on the map. _waitForLoading waits until the UI reports the
/// level loaded, fills the bar over one second of Time2 time and starts the sound past 0.2 of it.
/// It then fades in with Close as the callback and either plays the "start" cutscene or goes
/// straight to the briefing window.
/// </summary>
[System.Serializable]
public class Loading : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static Loading instance;
    private UnityEngine.Transform back;
    private tk2dSlicedSprite progressSpr;
    private bool PreparedSound;
    public virtual void Awake()
    {
        instance = this;
        // Both child lookups are cached here, so Update and the Progress setter depend on Awake
        // having run first.
        back = transform.FindChild("back");
        progressSpr = (tk2dSlicedSprite)transform.FindChild("back/loading/progress").GetComponent(typeof(tk2dSlicedSprite));
    }
    public virtual void Start()
    {
        int i = 0;
        UnityEngine.Component[] texts = GetComponentsInChildren(typeof(tk2dTextMesh), true);
        // Only texts that begin with "UI." are treated as localization keys and replaced by their
        // translation; other texts are left as set in the scene.
        for (int n = texts.Length; i < n; i++) if (((tk2dTextMesh)texts[i]).text.IndexOf("UI.") == 0)
            {
                ((tk2dTextMesh)texts[i]).text = LanguageManager_js.GetText(((tk2dTextMesh)texts[i]).text);
                ((tk2dTextMesh)texts[i]).Commit();
            }
    }
    public virtual object Progress
    {
        set
        {
            float progress = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(value);
            // Width grows linearly from 42 at progress 0 to 356 at progress 1, e.g. 0.5 gives 42 +
            // 157 = 199.
            float width = 42 + progress * 314;
            UnityEngine.Vector2 dimensions = progressSpr.dimensions;
            dimensions.x = width;
            progressSpr.dimensions = dimensions;
        }
    }
    public virtual void Update()
    {
        // This equals Screen.height / 768, so a 1536-pixel-high screen doubles the background and
        // a 768-pixel one leaves it at 1.
        float scale = 1 / (768f / UnityEngine.Screen.height);
        back.localScale = new UnityEngine.Vector3(scale, scale, 1);
    }
    public virtual void OnEnable()
    {
    }
    public virtual void OnDisable()
    {
    }
    public virtual void Open()
    {
        Progress = 0;
        transform.GetChild(0).active = true;
        MapController.instance.Close();
        Cinematic.instance.Close();
        StartCoroutine_Auto(WaitAndLoad());
        // The integer Range excludes its upper bound, so hint is 1 to 10, giving keys UI.hint01 to
        // UI.hint09 and UI.hint10.
        int hint = UnityEngine.Random.Range(1, 11);
        string text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("UI.hint", hint >= 10 ? string.Empty : "0"), hint.ToString()));
        tk2dTextMesh textMesh = (tk2dTextMesh)transform.FindChild("back/text/text").GetComponent(typeof(tk2dTextMesh));
        textMesh.text = text;
        textMesh.Commit();
        // Cleared so that each load prepares the sound again.
        PreparedSound = false;
    }
    public virtual System.Collections.IEnumerator WaitAndLoad()
    {
        // The current level is unloaded before waiting on the fade, and the new one loads only
        // once the fade state is 0.
        Loader.instance.Unload();
        while (fade.instance.state != 0) yield return null;
        Load(MapController.instance.selectedLevel);
    }
    public virtual void Load(string name)
    {
        LevelController.instance.Open();
        LevelController.instance.LevelName = name;
        StartCoroutine_Auto(Loader.instance.Load(name));
        LevelController.instance.UpdateTimer();
        StartCoroutine_Auto(_waitForLoading());
    }
    public virtual System.Collections.IEnumerator _waitForLoading()
    {
        while (!iUI.instance.LevelLoaded) yield return null;
        float elapsed = 0;
        while (elapsed < 1)
        {
            elapsed += Time2.deltaTime;
            Progress = UnityEngine.Mathf.Clamp(elapsed, 0, 1);
            // The sound is prepared once, on the first frame where elapsed passes 0.2.
            if (!(elapsed <= 0.2f) && !PreparedSound) PrepareSound();
            yield return null;
        }
        ((UnityEngine.Collider)iUI.instance.transform.FindChild("root/pause/collider").GetComponent(typeof(UnityEngine.Collider))).enabled = false;
        StartCoroutine_Auto(fade.instance.In(Close));
        // The cutscene is checked before the fade finishes so that the quick pause happens only
        // when there is none; RunCutscene unpauses, plays it and then pauses again.
        bool hasCutscene = CinemaController.instance.IsThere("start");
        if (!hasCutscene) iUI.instance.PauseFast();
        while (fade.instance.state != 0) yield return null;
        if (hasCutscene) StartCoroutine_Auto(RunCutscene());
        else RunGame();
    }
    public virtual void PrepareSound()
    {
        PreparedSound = true;
        LevelController.instance.ambientSound = string.Empty;
        LevelController.instance.musicSound = string.Empty;
        // The two characters after the first one of the level name are read as a number, e.g. 07
        // gives forest, 42 gives cave_ambient and 46 or more gives winter_ambient.
        if (UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(1, 2)) < 16)
            LevelController.instance.ambientSound = "forest";
        else if (UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(1, 2)) < 31)
            LevelController.instance.ambientSound = "forest";
        else if (UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(1, 2)) < 41)
            LevelController.instance.ambientSound = "forest";
        else if (UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(1, 2)) < 46)
            LevelController.instance.ambientSound = "cave_ambient";
        else
            LevelController.instance.ambientSound = "winter_ambient";
        // Random.value lies in 0 to 1, so 1 + value * 3 truncates to track 1, 2 or 3, and to 4
        // only when value is exactly 1.
        LevelController.instance.musicSound = Boo.Lang.Runtime.RuntimeServices.op_Addition("el2_music_track", UnityScript.Lang.UnityBuiltins.parseInt(1 + UnityEngine.Random.value * 3).ToString());
        LevelController.instance.PlayAmbient();
    }
    public virtual System.Collections.IEnumerator RunCutscene()
    {
        // Time is scaled by the editor controller's value so that the cutscene runs.
        UnityEngine.Time.timeScale = 1 * EditorController.instance.TimeScale;
        iUI.instance.UnPause2();
        CinemaController.instance.Show("start");
        while (CinemaController.instance.IsPlaying) yield return null;
        iUI.instance.Pause();
        RunGame();
    }
    public virtual void RunGame()
    {
        windowBriffing.instance.Show();
    }
    public virtual void LoadingCompleete()
    {
    }
    public virtual void Close()
    {
        // Close runs as the fade-in callback, and hiding child 0 hides the whole screen.
        transform.GetChild(0).active = false;
        iUI.instance.Enable();
    }
}
