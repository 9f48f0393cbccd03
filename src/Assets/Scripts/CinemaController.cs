/*
 * Stores a level's cutscenes, lets the in-game editor build them, and plays them back as timed
 * events. Each cutscene holds a list of events whose start times are in seconds. Play advances a
 * clock each frame and hands each event whose start has passed to PlayEvent once. PlayEvent then
 * tweens the Level transform as the camera, drives actor objects prepared in Start, or opens a
 * dialogue. HideUI and ShowUI slide the HUD out and back around playback, and they share the
 * fading flag that Play waits on. The editor window edits draft events and copies them into the
 * active cutscene's list, while Update feeds mouse picks into the camera draft and ticks whichever
 * actors are active.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// One scene object, published as instance in Awake. Playback state lives in the cinemaPlaying,
/// cinemaPause and cinemaStop flags. The actor fields must be filled by Start before Update runs,
/// since Update reads every one of them without a null check.
/// </summary>
[Serializable]
public class CinemaController : MonoBehaviour
{
    // defines

    [NonSerialized]
    public static CinemaController instance;

    /// <summary>
    /// Labels for the add-event grid. The index picks the editor panel in windowEditor: 0 fade, 1
    /// camera, 2 unit, 3 dialogue. Timeline clicks set cinemaStrType back to the same numbers, so
    /// this order must stay in step with both switches.
    /// </summary>
    string[] cinemaStrTypes = { "Fade", "Камера", "Юнит", "Диалог" };
    /// <summary>
    /// -1 means no event type is picked: no parameter panel and no add row are drawn. OnDrawGizmos
    /// draws the camera path only when this is 1.
    /// </summary>
    int cinemaStrType = -1;

    /// <summary>
    /// uniEditor casts the grid index straight to unitTypes, so these labels must stay in the same
    /// order as that enum's values.
    /// </summary>
    string[] unitStrTypes = { "Анна", "Работник", "Лекарь", "Джим", "Абрахам", "Корабль",
                         "Троль", "Орк", "Энт", "Жители", "Ети", "Монах", "Автомобиль" };

    /// <summary>
    /// Indexed like unitAnimTypes through a Toolbar cast. uniEditor shows one waypoint field for
    /// stay, two for go, an animation list for anim and two rotate fields for rotate.
    /// </summary>
    string[] unitStrAnimTypes = { "стоять", "идти", "анимация", "поворот" };

    /// <summary>
    /// Per-actor animation lists. The chosen position is stored in unitAnimation, and PlayEvent
    /// maps that same number to a unit state; for example, index 3 here becomes Aerin's Photo
    /// state.
    /// </summary>
    string[] unitStrAnimAerinTypes = { "idle", "speak", "happy", "photo", "pickup" };
    string[] unitStrAnimWorkerTypes = { "idle", "talk", "happy" };
    string[] unitStrAnimHealerTypes = { "idle", "talk", "heal" };
    string[] unitStrAnimJimTypes = { "idle", "attack", "fear", "happy" };
    string[] unitStrAnimMortessTypes = { "idle", "hand", "laugh", "atack", "talk" };
    /// <summary>
    /// An empty list offers no choices, and uniEditor resets unitAnimation to 0 before drawing the
    /// empty grid.
    /// </summary>
    string[] unitStrAnimShipTypes = { };
    string[] unitStrAnimTrollTypes = { "idle", "run" };
    string[] unitStrAnimOrkTypes = { };
    string[] unitStrAnimAntTypes = { };
    string[] unitStrAnimCitizenTypes = { };
    string[] unitStrAnimYetiTypes = { "stay", "stone" };
    string[] unitStrAnimMonkTypes = { "Idle", "Hello", "Talk" };
    string[] unitStrAnimCarTypes = { "idle", "ride" };

    /// <summary>
    /// Position and size of the cutscene editor window. GUI.Window returns the moved rectangle each
    /// OnGUI pass, and the result is stored here so dragging persists.
    /// </summary>
    Rect windowRect = new Rect(300, 338, 1024, 450);
    /// <summary>
    /// Seconds played in the current run. Play adds Time.deltaTime only while the clock is not
    /// held, and resets this to 0 at start and end; the editor slider displays it against
    /// timeLength.
    /// </summary>
    float timePos;
    /// <summary>
    /// cinemaPlaying stays true for the whole Play run and blocks a second run. cinemaStop ends the
    /// Play loop and camera tweens at their next check. cinemaPause holds both of them unless
    /// skipping.
    /// </summary>
    bool cinemaPlaying = false;
    bool cinemaStop = false;
    bool cinemaPause = false;

    /// <summary>
    /// All cutscenes of the current level. Every add or delete replaces the array as a whole
    /// through AppendCinema.
    /// </summary>
    public Cinemation[] cinemations = new Cinemation[0];

    /// <summary>
    /// Index into cinemations that the editor shows and that Play reads from start to finish. -1
    /// means none, and windowEditor resets it to -1 when it points past the end.
    /// </summary>
    public int cinemationActive; // текущая катсцена

    /// <summary>
    /// Draft events, one per type, edited by the parameter panels. actEv points at the draft of the
    /// selected type, and that is what the add and replace buttons put into the timeline.
    /// </summary>
    CinemaEvent actEv, camEv, uniEv, diaEv, fadEv;
    /// <summary>
    /// -1 means no row is selected; the selection is dropped whenever it falls outside the list.
    /// </summary>
    int cinemaSelected = -1; // выбранный переход для редактирования

    /// <summary>
    /// LevelController's transform. Play and PlayEvent move and scale it to act as the camera, and
    /// Play restores scale 1 and position (683, 384) afterwards.
    /// </summary>
    private Transform Level;

    /// <summary>
    /// Actor components used in cutscenes, found under CinemaUnits in Start. Their active flag both
    /// shows them and tells Update whether to tick them.
    /// </summary>
    private Worker worker;
    private Healer healer;
    private Aerin aerin;
    private Jim jim;
    private Mortessa mortess;
    private Troll troll;
    private Ship ship;
    private EvilAnt evilant;
    private Monk monk;
    private Car car;

    /// <summary>
    /// Sets the static instance in Awake so that other objects can find it during their Start. If
    /// two controllers exist, the last one to wake wins.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Needs LevelController.instance and iUI.instance to be set, and every CinemaUnits actor child
    /// and the skip button to exist, because each lookup result is used without a null check. Each
    /// actor is set to z 0 and scale 1, initialised by calling its Start directly, given no
    /// waypoint and deactivated. As a result, no actor shows or updates until PlayEvent turns it
    /// on.
    /// </summary>
    public void Start()
    {
        Level = LevelController.instance.transform; 
        // No cutscene is selected until the editor or Show picks one.
        cinemationActive = -1;

        // инициализируем дефолтные эвенты
        camEv = new CinemaEvent(cinemaTypes.cameraMove);
        uniEv = new CinemaEvent(cinemaTypes.unitMove);
        diaEv = new CinemaEvent(cinemaTypes.dialogue);
        fadEv = new CinemaEvent(cinemaTypes.fade);

        // Starts stopped and idle; cinemaStop stays true until Play clears it.
        cinemaPlaying = false;
        cinemaPause = false;
        cinemaStop = true;

        Transform uni = null;

        // работник
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_worker");
        // Keeps x and y from the scene but forces local z to 0 and scale to 1, whatever the object
        // held before.
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        worker = (Worker)uni.GetComponent(typeof(Worker));
        // Start is called by hand so the component is set up before its object is deactivated
        // below. currentPosition is cleared afterwards so no waypoint carries over into the first
        // event.
        worker.Start();
        worker.currentPosition = null;
        // Inactive actors are hidden and skipped by Update until PlayEvent sets active again.
        uni.active = false;

        // лекарь
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_healer");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        healer = (Healer)uni.GetComponent(typeof(Healer));
        healer.Start();
        healer.currentPosition = null;
        uni.active = false;

        // аерин
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_aerin");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        aerin = (Aerin)uni.GetComponent(typeof(Aerin));
        aerin.Start();
        aerin.currentPosition = null;
        uni.active = false;

        // джим
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_jim");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        jim = (Jim)uni.GetComponent(typeof(Jim));
        jim.Start();
        jim.currentPosition = null;
        uni.active = false;

        // mortess
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_mortess");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        mortess = (Mortessa)uni.GetComponent(typeof(Mortessa));
        mortess.Start();
        mortess.currentPosition = null;
        uni.active = false;

        // troll
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_troll");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        troll = (Troll)uni.GetComponent(typeof(Troll));
        troll.Start();
        troll.currentPosition = null;
        uni.active = false;

        // ship
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_ship");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        ship = (Ship)uni.GetComponent(typeof(Ship));
        ship.Start();
        ship.currentPosition = null;
        uni.active = false;

        // evilant
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_evilant");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        evilant = (EvilAnt)uni.GetComponent(typeof(EvilAnt));
        evilant.Start();
        evilant.currentPosition = null;
        uni.active = false;

        // monk
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_monk");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        monk = (Monk)uni.GetComponent(typeof(Monk));
        monk.Start();
        monk.currentPosition = null;
        uni.active = false;

        // car
        uni = LevelController.instance.transform.FindChild("CinemaUnits/actor_car");
        uni.transform.localPosition = new Vector3(uni.transform.localPosition.x, uni.transform.localPosition.y, 0);
        uni.transform.localScale = new Vector3(1, 1, 1);
        car = (Car)uni.GetComponent(typeof(Car));
        car.Start();
        car.currentPosition = null;
        uni.active = false;

        // назначаем клик
        clickable click = (clickable)iUI.instance.transform.FindChild("root/cinema_skip/btn").GetComponent(typeof(clickable));
        // The skip button only raises the skip flag; the running Play coroutine reads it.
        click.OnClick = delegate { Skip(); };
    }

    public void Load()
    {
    }

    /// <summary>
    /// True while a cutscene runs and is not paused; a dialogue hold does not count as paused.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return cinemaPlaying && (!cinemaPause);
        }
    }

    /// <summary>
    /// Copies into a new array one entry longer and puts item last. For example, 2 entries in gives
    /// 3 out, with item at index 2. The source array itself is not written to.
    /// </summary>
    static Cinemation[] AppendCinema(Cinemation[] source, Cinemation item)
    {
        Cinemation[] result = new Cinemation[source.Length + 1];
        source.CopyTo(result, 0);
        result[source.Length] = item;
        return result;
    }

    /// <summary>
    /// Appends an unnamed, empty cutscene and selects it in the editor by pointing cinemationActive
    /// at the new last index.
    /// </summary>
    public void NewCinema()
    {
        Cinemation newCinema = new Cinemation();
        newCinema.cinema = new UnityScript.Lang.Array();
        newCinema.name = string.Empty;
        cinemations = AppendCinema(cinemations, newCinema);
        cinemationActive = cinemations.Length - 1;
    }

    /// <summary>
    /// Appends a named cutscene of timeLength seconds without changing the selection. It returns
    /// the new entry so the caller can fill its event list.
    /// </summary>
    public Cinemation AddCinema(string name, int timeLength)
    {
        Cinemation newCinema = new Cinemation();
        newCinema.cinema = new UnityScript.Lang.Array();
        newCinema.name = name;
        newCinema.timeLength = timeLength;
        cinemations = AppendCinema(cinemations, newCinema);
        return newCinema;
    }

    /// <summary>
    /// Empties the cutscene list and resets the playback flags. A running Play loop sees cinemaStop
    /// and leaves at its next check.
    /// </summary>
    public void Clear()
    {
        cinemaPlaying = false;
        cinemaPause = false;
        cinemaStop = true;
        cinemationActive = -1;
        cinemations = new Cinemation[0];
    }

    /// <summary>
    /// Linear name match over every cutscene, viewed or not, unlike Show, which passes over viewed
    /// ones.
    /// </summary>
    public bool IsThere(string cmd)
    {
        for (int i = 0; i < cinemations.Length; i++)
            if (cinemations[i].name == cmd)
                return true;
        return false;
    }

    /// <summary>
    /// Plays the first cutscene named cmd whose view flag is not set. Play sets that flag, so Show
    /// will not start the same cutscene again while the flag stays set. With no match, only the log
    /// line happens.
    /// </summary>
    public void Show(string cmd)
    {
        print(cmd);
        for (int i = 0; i < cinemations.Length; i++)
            if ((cinemations[i].name == cmd) && (!cinemations[i].view))
            {
                cinemationActive = i;
                StartCoroutine(Play());
                break;
            }
    }

    /// <summary>
    /// Started by Play for the cutscene named stop on levels whose name starts with L36. After 2
    /// seconds it plays the broken animator state and the child particle system; it does nothing if
    /// the stairs object is absent.
    /// </summary>
    public IEnumerator BrokeLadder()
    {
        yield return new WaitForSeconds(2);

        Transform stairs = LevelController.instance.transform.FindChild("Map/Level36/stairs_parent");
        if (stairs)
        {
            // Assumes the stairs object carries an Animator and has a child ParticleSystem;
            // neither is null-checked.
            Animator anim = (Animator)stairs.GetComponent(typeof(Animator));
            anim.Play("broken");

            ParticleSystem ps = (ParticleSystem)stairs.GetComponentInChildren(typeof(ParticleSystem));
            ps.Play();
        }
    }

    /// <summary>
    /// Draws the editor only in edit mode with the cinema window toggled on. The window id is 10,
    /// and the lambda ignores its id argument.
    /// </summary>
    public virtual void OnGUI()
    {
        if (EditorController.EditMode)
        {
            if (EditorController.instance.windowCinema)
                windowRect = GUI.Window(10, windowRect, id => windowEditor(), "Редактор катсцен");
        }
    }
    /// <summary>
    /// Editor aid: while the camera panel is chosen, draws the draft camera path with the level's
    /// position and scale applied. A green cube marks the start point and a blue one the end,
    /// matching the colours of the camEditor fields.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (cinemaStrType == 1)
        {
            Gizmos.color = new Color(1, 0, 0, 0.5f);
            Vector3 pos = LevelController.instance.transform.localPosition;
            float scale = LevelController.instance.transform.localScale.x;

            // Example: a level at (100, 50) with scale 2 and camStartPos (10, 20) puts the start
            // point at (120, 90).
            Gizmos.DrawLine(pos + (Vector3)(camEv.camStartPos * scale), pos + (Vector3)(camEv.camEndPos * scale));

            Gizmos.color = Color.green;
            Gizmos.DrawCube(pos + (Vector3)(camEv.camStartPos * scale), new Vector2(10, 10));

            Gizmos.color = Color.blue;
            Gizmos.DrawCube(pos + (Vector3)(camEv.camEndPos * scale), new Vector2(10, 10));
        }
    }

    /// <summary>
    /// Rebuilds the whole editor on each GUI pass, in this order: a header with name, delete, play
    /// controls and length; the event type picker; the parameter panel with add and replace; and
    /// the timeline, with one row per event. Early returns cover an empty list and a missing
    /// selection.
    /// </summary>
    public virtual void windowEditor()
    {
        if (cinemations.Length == 0)
        {
            GUILayout.Box("в текущем уровне нет созданных анимаций");
            GUI.DragWindow();
            return;
        }
        // Guards against a stale index after a delete. For example, with 3 cutscenes, deleting
        // index 2 leaves length 2, so the index drops to -1.
        if (cinemations.Length <= cinemationActive)
            cinemationActive = -1;
        if (cinemationActive == -1)
        {
            GUILayout.Box("выберите анимацию");
            GUI.DragWindow();
            return;
        }

        GUILayout.BeginHorizontal();
        cinemations[cinemationActive].name = GUILayout.TextField(cinemations[cinemationActive].name, GUILayout.Width(350));
        GUILayout.Space(20);
        // Rebuilds the list without the active entry and returns at once, so the rest of this pass
        // never indexes the shorter array. cinemationActive is left as is; the bounds check above
        // handles it on the next pass.
        if (GUILayout.Button("Удалить", GUILayout.Width(70)))
        {
            Cinemation[] cins = new Cinemation[0];
            for (int j = 0; j < cinemations.Length; j++)
                if (j != cinemationActive)
                    cins = AppendCinema(cins, cinemations[j]);
            cinemations = cins;
            return;
        }
        else
        {
            GUILayout.FlexibleSpace();
            // Play is offered only while stopped. While playing, the same slot toggles pause,
            // which holds the clock and camera tweens.
            if (!cinemaPlaying)
            {
                if (GUILayout.Button("Play", GUILayout.Width(70)))
                    StartCoroutine(Play());
            }
            else
            {
                if (GUILayout.Button(cinemaPause ? "Continue" : "Pause", GUILayout.Width(70)))
                    cinemaPause = !cinemaPause;
            }
            // Stop only raises the flag. Play notices it at its next loop test, then restores the
            // UI and camera.
            if (GUILayout.Button("Stop", GUILayout.Width(70)))
                cinemaStop = true;

            GUILayout.Space(10);
            // Length of the cutscene in seconds. Text that parseInt rejects sets it to 0, and the
            // timeline then scales against 1 instead.
            try { cinemations[cinemationActive].timeLength = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextArea(
                cinemations[cinemationActive].timeLength.ToString(), GUILayout.Width(50))); } catch (System.Exception) { cinemations[cinemationActive].timeLength = 0; }
        }
        GUILayout.EndHorizontal();

        // выбор анимации
        GUILayout.BeginHorizontal();
        GUILayout.Label("Добавить анимацию: ", GUILayout.Width(150));
        // Index into cinemaStrTypes; stays -1 until a button is pressed.
        cinemaStrType = GUILayout.SelectionGrid(cinemaStrType, cinemaStrTypes, cinemaStrTypes.Length, GUILayout.Width(400));        
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical(GUILayout.Width(300));
        GUILayout.Box("параметры");
        // Draws the panel for the chosen type and makes actEv that type's draft; -1 leaves actEv
        // unchanged.
        switch (cinemaStrType)
        {
            case 0:
                fadeEditor();
                actEv = fadEv;
                break;
            case 1:
                camEditor();
                actEv = camEv;
                break;
            case 2:
                uniEditor();
                actEv = uniEv;
                break;
            case 3:
                dialogueEditor();
                actEv = diaEv;
                break;
        }
        if ((cinemaStrType != -1))
        {
            GUILayout.BeginHorizontal();
            // добавить переход в катсцену
            if (GUILayout.Button("добавить"))
            {
                // Appends the current draft and selects the new last row so it can be replaced or
                // moved straight away.
                cinemations[cinemationActive].cinema.Add(actEv);
                cinemaSelected = cinemations[cinemationActive].cinema.length - 1;
            }
            // Drops the selection when a removal has left it past the end of the list.
            if (cinemations[cinemationActive].cinema.length <= cinemaSelected)
                cinemaSelected = -1;
            // Replace is offered only when the selected row has the same type as the draft, so a
            // row never changes type.
            if ((cinemaSelected > -1) && (((CinemaEvent)cinemations[cinemationActive].cinema[cinemaSelected]).type == actEv.type))
            {
                if (GUILayout.Button("заменить"))
                {
                    cinemations[cinemationActive].cinema[cinemaSelected] = actEv;
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUILayout.Width(700));
        GUILayout.BeginHorizontal();
        GUILayout.Box("таймлайн");
        // сдвиг событий
        if (cinemaSelected > -1)
        {

            // Swaps the selected row with the one above and moves the selection with it; for
            // example, selection 2 becomes 1. The button is hidden for the first row.
            if (cinemaSelected > 0)
                if (GUILayout.Button("up", GUILayout.Width(50)))
                {
                    object oldEvent = cinemations[cinemationActive].cinema[cinemaSelected];
                    cinemations[cinemationActive].cinema[cinemaSelected] = cinemations[cinemationActive].cinema[cinemaSelected - 1];
                    cinemations[cinemationActive].cinema[cinemaSelected - 1] = oldEvent;
                    cinemaSelected -= 1;
                }
            // Mirror of up: swaps with the row below and moves the selection down. The button is
            // hidden for the last row.
            if (cinemaSelected < (cinemations[cinemationActive].cinema.length - 1))
                if (GUILayout.Button("down", GUILayout.Width(50)))
                {
                    object oldEvent1 = cinemations[cinemationActive].cinema[cinemaSelected];
                    cinemations[cinemationActive].cinema[cinemaSelected] = cinemations[cinemationActive].cinema[cinemaSelected + 1];
                    cinemations[cinemationActive].cinema[cinemaSelected + 1] = oldEvent1;
                    cinemaSelected += 1;
                }
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(23);
        // Display only: the returned value is not assigned back, so the slider just shows timePos
        // within 0 to timeLength.
        GUILayout.HorizontalSlider(timePos, 0, cinemations[cinemationActive].timeLength, GUILayout.Width(650));
        GUILayout.EndHorizontal();

        int i = 0;
        // One row per event, in list order. i counts rows so it matches the list index used by the
        // select and remove buttons.
        foreach (CinemaEvent ev in cinemations[cinemationActive].cinema.ToBuiltin(typeof(CinemaEvent)))
        {
            GUILayout.BeginHorizontal();
            // запоминаем текущий цвет
            var backupColor = GUI.backgroundColor;
            var temp = new GUIStyle(GUI.skin.button);
            if (cinemaSelected == i)
                GUI.backgroundColor = Color.blue;
            // Selecting a row loads that event into the draft of its type and switches the panel,
            // so edits and replace act on this event.
            if (GUILayout.Button(".", temp))
            {
                cinemaSelected = i;
                if (ev.type == cinemaTypes.cameraMove)
                {
                    camEv = ev;
                    cinemaStrType = 1;
                }
                else if (ev.type == cinemaTypes.unitMove)
                {
                    uniEv = ev;
                    cinemaStrType = 2;
                }
                else if (ev.type == cinemaTypes.dialogue)
                {
                    diaEv = ev;
                    cinemaStrType = 3;
                }
                else if (ev.type == cinemaTypes.fade)
                {
                    fadEv = ev;
                    cinemaStrType = 0;
                }
            }
            GUI.backgroundColor = backupColor;
            // Gap and width map seconds onto 650 pixels across the cutscene length, with the
            // length floored at 1 second. For example, timeLength 20, start 5 and length 4 give a
            // 162.5 pixel gap and a 130 pixel box.
            GUILayout.Space(650f / (float)Mathf.Max(1, cinemations[cinemationActive].timeLength) * ev.start);
            GUILayout.Box(ev.text(), GUILayout.Height(20), GUILayout.Width(650f / (float)Mathf.Max(1, cinemations[cinemationActive].timeLength) * ev.length));
            GUILayout.FlexibleSpace();
            // Removes this row and clears the selection, because every later index shifts down by
            // one.
            if (GUILayout.Button("x"))
            {
                cinemations[cinemationActive].cinema.RemoveAt(i);
                cinemaSelected = -1;
            }
            GUILayout.EndHorizontal();
            i += 1;
        }
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();
        GUI.DragWindow();

    }

    /// <summary>
    /// Edits the camera draft: start and length in seconds, start and end scale, and start and end
    /// offsets. Each offset has a button that hands it to the mouse in Update.
    /// </summary>
    public void camEditor()
    {
        GUILayout.Box("камера");
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();
        GUILayout.Label("старт:");
        // Each field is shown from the value and parsed back every pass; any text parseInt rejects
        // resets the value to 0.
        try { camEv.start = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(camEv.start.ToString())); } catch (System.Exception) { camEv.start = 0; }
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        GUILayout.Label("длительность:");
        try { camEv.length = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(camEv.length.ToString())); } catch (System.Exception) { camEv.length = 0; }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Label("Масштаб (старт):");
        // Scales are floats that PlayEvent blends into Level.localScale; 1 leaves the level at its
        // normal size.
        try { camEv.camStartScale = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camStartScale.ToString())); } catch (System.Exception) { camEv.camStartScale = 0; }
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        GUILayout.Label("Масштаб (стоп):");
        try { camEv.camEndScale = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camEndScale.ToString())); } catch (System.Exception) { camEv.camEndScale = 0; }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        Color backupColor = GUI.backgroundColor;
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Label("Позиция (старт):");
        GUILayout.BeginHorizontal();
        // Green matches the start cube in OnDrawGizmos; the blue below matches the end cube.
        GUI.backgroundColor = Color.green;
        try { camEv.camStartPos.x = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camStartPos.x.ToString())); } catch (System.Exception) { camEv.camStartPos.x = 0; }
        try { camEv.camStartPos.y = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camStartPos.y.ToString())); } catch (System.Exception) { camEv.camStartPos.y = 0; }
        // The pick button turns red while its point is being picked.
        if (pickupPos == 1)
            GUI.backgroundColor = Color.red;
        else 
            GUI.backgroundColor = backupColor;
        // Sets pickupPos to 1, so Update writes the mouse position into camStartPos each frame
        // until the left button is held.
        if (GUILayout.Button("*", GUILayout.Width(20)))
            pickupPos = 1;
        GUI.backgroundColor = backupColor;
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        GUILayout.Label("Позиция (стоп):");
        GUILayout.BeginHorizontal();
        GUI.backgroundColor = Color.blue;
        try { camEv.camEndPos.x = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camEndPos.x.ToString())); } catch (System.Exception) { camEv.camEndPos.x = 0; }
        try { camEv.camEndPos.y = UnityScript.Lang.UnityBuiltins.parseFloat(GUILayout.TextField(camEv.camEndPos.y.ToString())); } catch (System.Exception) { camEv.camEndPos.y = 0; }
        if (pickupPos == 2)
            GUI.backgroundColor = Color.red;
        else 
            GUI.backgroundColor = backupColor;
        if (GUILayout.Button("*", GUILayout.Width(20)))
            pickupPos = 2;
        GUI.backgroundColor = backupColor;
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// 0 means idle, 1 means picking camStartPos and 2 means picking camEndPos. The camEditor
    /// buttons set it, and Update clears it when the left mouse button is held.
    /// </summary>
    int pickupPos = 0;
    /// <summary>
    /// Ticks the cutscene actors and handles mouse picking each frame. The actor references come
    /// from Start, which Unity runs before the first Update.
    /// </summary>
    public void Update()
    {
        // Actors are ticked only while PlayEvent has them active; ShowUI sets them all inactive
        // again.
        if (worker.active)
            worker.UpdateState();

        if (healer.active)
            healer.UpdateState();

        if (aerin.active)
            aerin.UpdateState();

        if (jim.active)
            jim.UpdateState();

        if (mortess.active)
            mortess.UpdateState();

        if (troll.active)
            troll.UpdateState();

        if (ship.active)
            ship.UpdateState();

        if (evilant.active)
            evilant.UpdateState();

        if (monk.active)
            monk.UpdateState();

        if (car.active)
            car.UpdateState();

        // The level's current position and scale, which a playing cutscene may be changing.
        Vector3 pos = LevelController.instance.transform.localPosition;
        float scale = LevelController.instance.transform.localScale.x;

        // позиционирование пользователем
        switch (pickupPos)
        {
            case 0:
                break;
            case 1:
                // Mouse world point relative to the level, times the level's scale. For example,
                // the mouse at (500, 300), the level at (100, 100) and scale 1 give (400, 200).
                camEv.camStartPos.x = (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - pos.x) * scale;
                camEv.camStartPos.y = (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - pos.y) * scale;
                // Holding the left button keeps the last written point and ends picking.
                if (Input.GetMouseButton(0))
                    pickupPos = 0;
                break;
            case 2:
                camEv.camEndPos.x = (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - pos.x) * scale;
                camEv.camEndPos.y = (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - pos.y) * scale;
                if (Input.GetMouseButton(0))
                    pickupPos = 0;
                break;
        }
    }

    /// <summary>
    /// Edits the unit draft: start time, which actor, which action and that action's parameters.
    /// </summary>
    public void uniEditor()
    {
        // Actors are placed only by waypoint index, so without waypoints nothing is offered.
        if (WayPointsController.instance.WayPoints.Length == 0)
        {
            GUILayout.Label("Нет путевых точек.\nСоздайте или загрузите уровень.");
            return;
        }

        GUILayout.Box("юнит");
        GUILayout.Label("старт:");
        try { uniEv.start = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.start.ToString())); } catch (System.Exception) { uniEv.start = 0; }

        GUILayout.Label("юнит:");
        // Three columns; the grid index becomes a unitTypes value directly.
        uniEv.unitType = (unitTypes)GUILayout.SelectionGrid((int)uniEv.unitType, unitStrTypes, 3);

        GUILayout.Label("тип аниации:");
        // Switching action keeps the other actions' fields in the draft; PlayEvent reads only the
        // fields for the chosen action.
        uniEv.unitAnimType = (unitAnimTypes)GUILayout.Toolbar((int)uniEv.unitAnimType, unitStrAnimTypes);

        switch (uniEv.unitAnimType)
        {
            case unitAnimTypes.stay:
                // выбор позиции                
                GUILayout.Label("позиция:");
                // Waypoint index passed to WayPointsController.GetByIndex during playback; nothing
                // here checks it against the number of waypoints.
                try { uniEv.unitStartWP = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.unitStartWP.ToString())); } catch (System.Exception) { uniEv.unitStartWP = 0; }
                break;
            case unitAnimTypes.go:
                // выбор путевых точек
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label("от:");
                try { uniEv.unitStartWP = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.unitStartWP.ToString())); } catch (System.Exception) { uniEv.unitStartWP = 0; }
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                GUILayout.Label("до:");
                try { uniEv.unitEndWP = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.unitEndWP.ToString())); } catch (System.Exception) { uniEv.unitEndWP = 0; }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                break;
            case unitAnimTypes.anim:
                // разные аниации для всех юнитов                
                string[] animTypeUnits = new string[0];
                // Picks the animation list for the chosen actor. The index chosen from it is what
                // PlayEvent maps to a unit state.
                switch (uniEv.unitType)
                {
                    case unitTypes.aerin:
                        animTypeUnits = unitStrAnimAerinTypes;
                        break;
                    case unitTypes.worker:
                        animTypeUnits = unitStrAnimWorkerTypes;
                        break;
                    case unitTypes.healer:
                        animTypeUnits = unitStrAnimHealerTypes;
                        break;
                    case unitTypes.jim:
                        animTypeUnits = unitStrAnimJimTypes;
                        break;
                    case unitTypes.mortess:
                        animTypeUnits = unitStrAnimMortessTypes;
                        break;
                    case unitTypes.ship:
                        animTypeUnits = unitStrAnimShipTypes;
                        break;
                    case unitTypes.troll:
                        animTypeUnits = unitStrAnimTrollTypes;
                        break;
                    case unitTypes.ork:
                        animTypeUnits = unitStrAnimOrkTypes;
                        break;
                    case unitTypes.ant:
                        animTypeUnits = unitStrAnimAntTypes;
                        break;
                    case unitTypes.citizen:
                        animTypeUnits = unitStrAnimCitizenTypes;
                        break;
                    case unitTypes.yeti:
                        animTypeUnits = unitStrAnimYetiTypes;
                        break;
                    case unitTypes.monk:
                        animTypeUnits = unitStrAnimMonkTypes;
                        break;
                    case unitTypes.car:
                        animTypeUnits = unitStrAnimCarTypes;
                        break;
                }
                // Resets a choice the new actor's list is too short for. For example, Aerin's
                // index 4 becomes 0 after switching to the worker's three-entry list.
                if (uniEv.unitAnimation >= animTypeUnits.Length)
                    uniEv.unitAnimation = 0;
                uniEv.unitAnimation = GUILayout.SelectionGrid(uniEv.unitAnimation, animTypeUnits, 2);
                break;
            case unitAnimTypes.rotate:
                // поворот юнита
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label("от:");
                try { uniEv.unitRotateFrom = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.unitRotateFrom.ToString())); } catch (System.Exception) { uniEv.unitRotateFrom = 0; }
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                GUILayout.Label("до:");
                try { uniEv.unitRotateTo = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(uniEv.unitRotateTo.ToString())); } catch (System.Exception) { uniEv.unitRotateTo = 0; }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                break;
        }
    }

    /// <summary>
    /// Edits the start and length of the fade draft; rejected text gives 0.
    /// </summary>
    public void fadeEditor()
    {
        GUILayout.Box("фэйд");
        GUILayout.Label("старт:");
        try { fadEv.start = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(fadEv.start.ToString())); } catch (System.Exception) { fadEv.start = 0; }
        GUILayout.Label("длительность:");
        try { fadEv.length = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(fadEv.length.ToString())); } catch (System.Exception) { fadEv.length = 0; }
    }

    /// <summary>
    /// Edits the dialogue draft. Its text goes to Dialogue.CinemaShow in PlayEvent, and the
    /// auto-switch flag is stored on the event.
    /// </summary>
    public void dialogueEditor()
    {
        GUILayout.Box("диалог");
        GUILayout.Label("старт:");
        try { diaEv.start = UnityScript.Lang.UnityBuiltins.parseInt(GUILayout.TextField(diaEv.start.ToString())); } catch (System.Exception) { diaEv.start = 0; }
        GUILayout.Label("текст:");
        diaEv.dialogueText = GUILayout.TextField(diaEv.dialogueText);
        diaEv.dialogueAutoSwitch = GUILayout.Toggle(diaEv.dialogueAutoSwitch, "авто.переключение");
    }

    /// <summary>
    /// Set by the skip button and reset at the start of each Play. While it is set, Play and the
    /// camera tweens stop yielding, and dialogue events are not shown.
    /// </summary>
    bool skip = false;

    /// <summary>
    /// Plays the cutscene at cinemationActive. It hides the HUD, puts units into cinema mode, runs
    /// the clock and fires events, then restores the HUD, units and camera and reports the end to
    /// Tutorial.
    /// </summary>
    public IEnumerator Play()
    {
        // A second start while one is running returns at once.
        if (cinemaPlaying)
            yield break;
        cinemaPlaying = true;

        skip = false;

        // HideUI runs synchronously up to its first yield, so fading is already true when the loop
        // below tests it. Play therefore waits out the half-second slide.
        StartCoroutine(HideUI());
        while (fading)
            yield return null;

        UnitsController.instance.InCinema();

        // Every ResDropped in the scene is told to leave quickly before the cutscene starts.
        ResDropped[] resdropped = (ResDropped[])FindObjectsOfType(typeof(ResDropped));
        foreach (ResDropped rd in resdropped)
            rd.FastAway();

        
        // Level-specific extra: the cutscene named stop on an L36 level also plays the stairs
        // breaking after 2 seconds.
        if ((cinemations[cinemationActive].name == "stop") && LevelController.instance.LevelName.StartsWith("L36"))
            StartCoroutine(BrokeLadder());
        

        // Clears any earlier Stop and rewinds the clock for this run.
        cinemaStop = false;
        timePos = 0;
        // устанавливаем view = false для всех переходов
        {
            CinemaEvent ev = new CinemaEvent();
            int i = 0;
            // Marks the cutscene viewed so Show will not pick it again. It also clears each
            // event's view flag so every event fires afresh in this run.
            cinemations[cinemationActive].view = true;
            for (i = 0; i < cinemations[cinemationActive].cinema.length; i++)
            {
                ev = (CinemaEvent)cinemations[cinemationActive].cinema[i];
                ev.view = false;
                // The updated event is assigned back to its list slot, so the flag is stored in
                // the list.
                cinemations[cinemationActive].cinema[i] = ev;
            }
        }

        // дизейблим анимацию камеры
        ((tk2dCameraAnchor)Level.GetComponent(typeof(tk2dCameraAnchor))).enabled = false;

        // Runs until timePos reaches timeLength or Stop is raised. The camera anchor on Level
        // stays disabled for the whole loop and is re-enabled after Level is reset.
        while (!(timePos >= cinemations[cinemationActive].timeLength) && !cinemaStop)
        {
            // The clock holds while a dialogue is shown or the cutscene is paused, unless
            // skipping. For example, a dialogue event at 3 seconds stops time until the dialogue
            // closes.
            if (!(Dialogue.instance.IsShown() || cinemaPause) || skip)
            {
                timePos += Time.deltaTime;
                for (int i = 0; i < cinemations[cinemationActive].cinema.length; i++)
                {
                    CinemaEvent ev = (CinemaEvent)cinemations[cinemationActive].cinema[i];
                    // Fires each event once, on the first frame timePos is past its start. For
                    // example, with start 2 and 0.5 second frames, the event fires at timePos 2.5,
                    // because 2.0 is not past 2.
                    if (!(ev.view || timePos <= ev.start))
                    {
                        // Each event runs in its own coroutine, so a long camera move overlaps
                        // with later events.
                        StartCoroutine(PlayEvent(ev));
                        ev.view = true;
                        cinemations[cinemationActive].cinema[i] = ev;
                    }
                }
            }
            // While skipping, the loop does not yield, so the remaining clock runs out within this
            // frame, one deltaTime per pass. For example, 10 seconds left at deltaTime 0.02 takes
            // 500 passes.
            if (!skip)
                yield return null;
        }
        // Waits one frame after the loop before restoring the HUD.
        yield return null;

        // Waits out the half-second slide back before units leave cinema mode.
        StartCoroutine(ShowUI());
        while (fading)
            yield return null;

        UnitsController.instance.OutCinema();

        timePos = 0;
        ((tk2dCameraAnchor)Level.GetComponent(typeof(tk2dCameraAnchor))).enabled = true;
        // Resets Level to scale 1 and the fixed position (683, 384), the same point PlayEvent
        // offsets from.
        Level.localScale = Vector3.one;
        Level.localPosition = new Vector2(683, 384);
        cinemaPlaying = false;
        cinemaStop = true;
        cinemaPause = false;

        // Reports the end as the level name, then :cutscene_end:, then the cutscene name. For
        // example, level L36 and cutscene stop give L36:cutscene_end:stop.
        Tutorial.instance.CinemaEvent(LevelController.instance.LevelName + ":cutscene_end:" + cinemations[cinemationActive].name);
    }

    /// <summary>
    /// Carries out one event. A camera move tweens Level over the event length, a unit event places
    /// and animates the actors prepared in Start, and a dialogue event opens the cutscene dialogue.
    /// </summary>
    public IEnumerator PlayEvent(CinemaEvent @event)
    {
        float tmr = 0;
        // Fixed point that camera offsets are subtracted from; it is the same position Play
        // restores at the end.
        Vector2 anchor = new Vector2(683, 384);
        if (@event.type == cinemaTypes.cameraMove)
        {
            // Waits one frame, then, unless skipping, waits until any open dialogue closes before
            // moving.
            yield return null;
            if (!skip)
                while (Dialogue.instance.IsShown())
                    yield return null;
            while (!(tmr >= 1) && !cinemaStop)
            {
                if (!cinemaPause || skip)
                {
                    // Progress from 0 to 1 over length seconds; pause freezes it. For example,
                    // length 2 at 60 frames per second takes about 120 frames.
                    tmr += Time.deltaTime / @event.length;
                    // Eased blend 0.5 + 0.5·sin(−π/2 + tmr·π). It is 0 at tmr 0, 0.5 at 0.5 and 1
                    // at 1, and moves slowest at both ends.
                    Level.localScale = Vector3.Lerp(new Vector3(@event.camStartScale, @event.camStartScale, 1), new Vector3(@event.camEndScale, @event.camEndScale, 1),
                                                    0.5f + Mathf.Sin(-Mathf.PI / 2 + tmr * Mathf.PI) * 0.5f);

                    // The offset is multiplied by the scale just set. For example, anchor (683,
                    // 384), offset (100, 50) and scale 2 give (483, 284).
                    Level.localPosition = Vector2.Lerp(anchor - @event.camStartPos * Level.localScale.x, anchor - @event.camEndPos * Level.localScale.x,
                                                        0.5f + Mathf.Sin(-Mathf.PI / 2 + tmr * Mathf.PI) * 0.5f);
                }
                // When skipping, the whole tween runs without yielding and reaches its final scale
                // and position within one frame.
                if (!skip)
                    yield return null;
            }
        }
        else
            if (@event.type == cinemaTypes.unitMove)
            {
                Aerin uA = aerin;
                Worker uW = worker;
                Jim uJ = jim;
                Healer uH = healer;
                Mortessa uM = mortess;
                Ship uS = ship;
                Troll uT = troll;
                EvilAnt uEA = evilant;
                Monk uMK = monk;
                Car uCR = car;
                switch (@event.unitType)
                {
                    case unitTypes.aerin:
                        // проигрываем анимацию
                        // скрываем непись
                        uA.active = true;                        

                        // The player's Aerin is hidden while the cutscene actor plays; ShowUI
                        // shows it again.
                        UnitsController.instance.MyAerin.Hide();
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                // stay: puts the actor at the waypoint, sets it idle and applies
                                // that at once.
                                uA.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uA.CurrentState = Aerin.UnitState.Idle;
                                uA.UpdateStay(); 
                                break;
                            case unitAnimTypes.go:                                
                                // go: starts the actor at one waypoint and hands the target
                                // waypoint to GoTo.
                                uA.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uA.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                // The animation index from the editor list picks the state; for
                                // example, 3 sets Photo. Other numbers leave the state as it was.
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uA.CurrentState = Aerin.UnitState.Idle; 
                                        break;
                                    case 1:
                                        uA.CurrentState = Aerin.UnitState.Speak;  
                                        break;
                                    case 2:
                                        uA.CurrentState = Aerin.UnitState.Happy;  
                                        break;
                                    case 3:
                                        uA.CurrentState = Aerin.UnitState.Photo; 
                                        break;
                                    case 4:
                                        uA.CurrentState = Aerin.UnitState.Pickup;
                                        break;
                                }
                                break;
                            case unitAnimTypes.rotate:
                                // поворот юнита 
                                StartCoroutine(uA.Rotate(@event.unitRotateFrom, @event.unitRotateTo));
                                break;
                        }                        
                        break;
                    case unitTypes.worker:
                        // проигрываем анимацию
                        uW.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uW.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uW.CurrentState = Worker.UnitState.Idle;
                                uW.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uW.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uW.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uW.CurrentState = Worker.UnitState.Idle;
                                        break;
                                    case 1:
                                        uW.CurrentState = Worker.UnitState.Idle;
                                        break;
                                    case 2:
                                        uW.CurrentState = Worker.UnitState.Happy;
                                        break;
                                }
                                break;
                            case unitAnimTypes.rotate:
                                // поворот юнита
                                StartCoroutine(uW.Rotate(@event.unitRotateFrom, @event.unitRotateTo));
                                break;
                        }                        
                        break;
                    case unitTypes.healer:
                        // проигрываем анимацию
                        uH.active = true;
                        // Healer and Jim are hidden only when the player has one; Aerin above is
                        // hidden without that check.
                        if (UnitsController.instance.MyHealer) UnitsController.instance.MyHealer.Hide();
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uH.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uH.CurrentState = Healer.UnitState.Idle;
                                uH.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uH.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uH.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uH.CurrentState = Healer.UnitState.Idle;
                                        break;
                                    case 1:
                                        uH.CurrentState = Healer.UnitState.Happy;
                                        break;
                                    case 2:
                                        uH.CurrentState = Healer.UnitState.Heal;
                                        break;
                                }
                                break;
                        }
                        break;
                    case unitTypes.jim:
                        // проигрываем анимацию
                        uJ.active = true;
                        if (UnitsController.instance.MyJim) UnitsController.instance.MyJim.Hide();
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uJ.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uJ.CurrentState = Jim.UnitState.Idle;
                                uJ.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uJ.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uJ.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uJ.CurrentState = Jim.UnitState.Idle;
                                        break;
                                    case 1:
                                        uJ.CurrentState = Jim.UnitState.Attack;
                                        break;
                                    case 2:
                                        uJ.CurrentState = Jim.UnitState.Fear;
                                        break;
                                    case 3:
                                        uJ.CurrentState = Jim.UnitState.Happy;
                                        break;
                                }
                                break;
                            case unitAnimTypes.rotate:
                                // поворот юнита 
                                StartCoroutine(uJ.Rotate(@event.unitRotateFrom, @event.unitRotateTo));
                                break;
                        }
                        break;
                    case unitTypes.mortess:
                        // проигрываем анимацию
                        uM.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uM.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uM.CurrentState = Mortessa.UnitState.Idle;
                                uM.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uM.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uM.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uM.CurrentState = Mortessa.UnitState.Idle;
                                        break;
                                    case 1:
                                        uM.CurrentState = Mortessa.UnitState.Hand;
                                        break;
                                    case 2:
                                        uM.CurrentState = Mortessa.UnitState.Laugh;
                                        break;
                                    case 3:
                                        uM.CurrentState = Mortessa.UnitState.Spell;
                                        break;
                                    case 4:
                                        uM.CurrentState = Mortessa.UnitState.Talk;
                                        break;
                                }
                                break;
                        }
                        break;
                    case unitTypes.ship:
                        // проигрываем анимацию
                        uS.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uS.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uS.CurrentState = Ship.UnitState.Idle;
                                uS.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uS.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uS.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                }
                                break;
                        }
                        break;
                    case unitTypes.troll:
                        // проигрываем анимацию
                        uT.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uT.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uT.CurrentState = Troll.UnitState.Idle;
                                uT.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uT.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uT.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                }
                                break;
                        }
                        break;
                    case unitTypes.ork:
                        break;
                    case unitTypes.ant:
                        // проигрываем анимацию
                        uEA.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uEA.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uEA.CurrentState = EvilAnt.UnitState.Idle;
                                uEA.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uEA.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uEA.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                }
                                break;
                        }
                        break;
                    case unitTypes.citizen:
                        break;
                    case unitTypes.yeti:
                        // The yeti is not one of the actors prepared in Start. It is looked up
                        // among LevelController's children each time, and only its two animations
                        // are handled.
                        NeutralYeti2 yeti = (NeutralYeti2)LevelController.instance.GetComponentInChildren(typeof(NeutralYeti2));
                        if (!yeti)
                        {
                            Debug.LogWarning("в сцене нет объекта Ети!");
                            // Without a yeti, the event ends after a warning.
                            yield break;
                        }
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        yeti.Anim1();
                                        break;
                                    case 1:
                                        yeti.Anim2();
                                        break;
                                }
                                break;
                        }
                        break;
                    case unitTypes.monk:
                        // проигрываем анимацию
                        uMK.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uMK.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uMK.CurrentState = Monk.UnitState.Idle;
                                uMK.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uMK.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uMK.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                    case 0:
                                        uMK.CurrentState = Monk.UnitState.Idle;
                                        break;
                                    case 1:
                                        uMK.CurrentState = Monk.UnitState.Hello;
                                        break;
                                    case 2:
                                        uMK.CurrentState = Monk.UnitState.Talk;
                                        break;
                                }
                                break;
                        }
                        break;
                    case unitTypes.car:
                        // проигрываем анимацию
                        uCR.active = true;
                        switch (@event.unitAnimType)
                        {
                            case unitAnimTypes.stay:                                
                                uCR.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uCR.CurrentState = Car.UnitState.Idle;
                                uCR.UpdateStay();
                                break;
                            case unitAnimTypes.go:                                
                                uCR.currentPosition = WayPointsController.instance.GetByIndex(@event.unitStartWP);
                                uCR.GoTo(WayPointsController.instance.GetByIndex(@event.unitEndWP));
                                break;
                            case unitAnimTypes.anim:
                                switch (@event.unitAnimation)
                                {
                                }
                                break;
                        }
                        break;
                }
            }
            else
                if (@event.type == cinemaTypes.dialogue)
                {
                    // Dialogue events are not opened while skipping, so the skipping loop never
                    // waits on a dialogue.
                    if (!skip)
                        Dialogue.instance.CinemaShow(@event.dialogueText);
                }
                else
                    if (@event.type == cinemaTypes.fade)
                    {
                    }
    }

    /// <summary>
    /// True while HideUI or ShowUI is sliding panels; Play waits on it after starting either one.
    /// </summary>
    bool fading = false;
    /// <summary>
    /// Ends the cutscene look. It swaps the music back, closes the dialogue, hides the cutscene
    /// actors and shows the player's own, then slides the panels back over half a second.
    /// </summary>
    public IEnumerator ShowUI()
    {
        fading = true;
        // Stops the dialogue theme and resumes the level's music when the level has one.
        bgMusic.inst.stop("el2_dialogs_theme");
        if (LevelController.instance.musicSound != string.Empty)
            bgMusic.inst.play(LevelController.instance.musicSound, true);

        // Closes any cutscene dialogue at once, including one left open by Stop.
        Dialogue.instance.FastClose();

        // удаляем юнитов катсцены
        Aerin uA = aerin;
        Worker uW = worker;
        Jim uJ = jim;
        Healer uH = healer;
        Mortessa uM = mortess;
        Ship uS = ship;
        Troll uT = troll;
        EvilAnt uEA = evilant;
        Monk uMK = monk;
        Car uCR = car;
        // All cutscene actors go inactive, so Update stops ticking them; the player's units return
        // only if they exist.
        uA.active = false;
        Aerin myA = UnitsController.instance.MyAerin;
        if (myA) myA.Show();
        uW.active = false;
        uJ.active = false;
        if (UnitsController.instance.MyJim) UnitsController.instance.MyJim.Show();
        uH.active = false;
        if (UnitsController.instance.MyHealer) UnitsController.instance.MyHealer.Show();
        uM.active = false;
        uS.active = false;
        uT.active = false;
        uEA.active = false;
        uMK.active = false;
        uCR.active = false;

        // сдвигаем панели назад

        tk2dCameraAnchor panel_res = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/resources_panel")).GetComponent(typeof(tk2dCameraAnchor)));
        tk2dCameraAnchor panel_bonus = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/bonus_panel")).GetComponent(typeof(tk2dCameraAnchor)));
        // This local named skip is the skip panel's anchor, and it hides the skip field inside
        // this method.
        tk2dCameraAnchor skip = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/cinema_skip")).GetComponent(typeof(tk2dCameraAnchor)));
        tk2dCameraAnchor bottom = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/cinema_bottom")).GetComponent(typeof(tk2dCameraAnchor)));

        float tmr = 0;
        // tmr grows by twice deltaTime, so the slide lasts about half a second.
        while (tmr < 1)
        {
            // Screen height relative to 768. For example, a height of 1536 gives 2, which makes
            // the bottom panel's start value -600.
            float scale = 1f / (768f / Screen.height);
            tmr += Time.deltaTime * 2;
            // SmoothStep clamps tmr, so the last frame lands exactly on the target even when tmr
            // passes 1. Halfway through, the resources panel sits at 67.
            float val = Mathf.SmoothStep(130, 4, tmr);
            panel_res.AnchorOffsetPixels = new Vector2(panel_res.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(-100, 0, tmr);
            panel_bonus.AnchorOffsetPixels = new Vector2(panel_bonus.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(0, 80, tmr);
            skip.AnchorOffsetPixels = new Vector2(skip.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(0, -300f * scale, tmr);
            bottom.AnchorOffsetPixels = new Vector2(bottom.AnchorOffsetPixels.x, val);
            yield return null;
        }

        // Releases Play's wait on the slide.
        fading = false;
    }

    /// <summary>
    /// Starts the cutscene look. It swaps to the dialogue theme, hides the building info panel, and
    /// slides the panels over half a second with ShowUI's values reversed.
    /// </summary>
    public IEnumerator HideUI()
    {
        fading = true;

        // The level's music is stopped only if one is set; the dialogue theme starts either way.
        if (LevelController.instance.musicSound != string.Empty)
            bgMusic.inst.stop(LevelController.instance.musicSound);
        bgMusic.inst.play("el2_dialogs_theme", true);

        Transform infoPanel = iUI.instance.transform.FindChild("root/buildingInfo_panel");
        // Expects the building info panel to exist; the lookup is not null-checked.
        infoPanel.active = false;

        // сдвигаем панели назад

        tk2dCameraAnchor panel_res = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/resources_panel")).GetComponent(typeof(tk2dCameraAnchor)));
        tk2dCameraAnchor panel_bonus = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/bonus_panel")).GetComponent(typeof(tk2dCameraAnchor)));
        // Here too the local skip shadows the field and refers to the skip panel's anchor.
        tk2dCameraAnchor skip = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/cinema_skip")).GetComponent(typeof(tk2dCameraAnchor)));
        tk2dCameraAnchor bottom = (tk2dCameraAnchor)((iUI.instance.transform.FindChild("root/cinema_bottom")).GetComponent(typeof(tk2dCameraAnchor)));

        float tmr = 0;
        while (tmr < 1)
        {
            float scale = 1f / (768f / Screen.height);
            tmr += Time.deltaTime * 2;

            // Each value runs opposite to ShowUI, for example resources 4 to 130 and the skip
            // panel 80 to 0, so the two slides undo each other.
            float val = Mathf.SmoothStep(4, 130, tmr);
            panel_res.AnchorOffsetPixels = new Vector2(panel_res.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(0, -100, tmr);
            panel_bonus.AnchorOffsetPixels = new Vector2(panel_bonus.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(80, 0, tmr);
            skip.AnchorOffsetPixels = new Vector2(skip.AnchorOffsetPixels.x, val);

            val = Mathf.SmoothStep(-300f * scale, 0, tmr);
            bottom.AnchorOffsetPixels = new Vector2(bottom.AnchorOffsetPixels.x, val);
            yield return null;
        }
        // Lets Play continue past its wait.
        fading = false;
    }

    /// <summary>
    /// Only raises the flag; Play and PlayEvent read it on their next pass.
    /// </summary>
    public void Skip()
    {
        skip = true;
    }
}
