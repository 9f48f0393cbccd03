/*
 * Runs one level session: a countdown bar with two star thresholds, four capped resource counters
 * mirrored into UI text, and background and water images loaded from streaming assets. Awake
 * publishes the singleton and caches the timer fill and star markers. Start sets the default limit
 * and hides the object until Open enables it. Each UpdateTimer call advances LevelTime, whose
 * setter redraws the fill. The same call can start star pulse and color fade coroutines, hurry-up
 * music, or GameController's loss at the limit. Setting BackgroundImage loads the textures and
 * picks the active Map child, and Reset tears that state down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class LevelController : MonoBehaviour
{

    /// <summary>
    /// Set true for the duration of LoadBackgroundImage and cleared on every exit, including a
    /// failed file read.
    /// </summary>
    public bool loadingBackgroundImages;
    public WayPoint WayOut;
    [NonSerialized]
    public static LevelController instance;
    public Transform Map;
    private string _levelName = String.Empty;
    /// <summary>
    /// LevelTimeLimit returns this value in modes below 3 and _levelTimeLimit_pro in mode 3 and
    /// above. The pro value stays 0 until LevelTimeLimitPro is set.
    /// </summary>
    private int _levelTimeLimit;
    private int _levelTimeLimit_pro;
    /// <summary>
    /// Start sets this to 0 through the LevelTime setter.
    /// </summary>
    private float _levelTime = -1;
    private tk2dSlicedSprite timeFill;
    private Transform timeFillCover;
    private int[] _initresources;
    /// <summary>
    /// Indexed through Economics.tree(), crystall(), food() and water(), whereas AddResources and
    /// DelResources read their input arrays in the fixed order tree, food, crystall, water.
    /// </summary>
    private int[] _resources;
    /// <summary>
    /// A cap of zero or less means the matching resource setter does not clamp.
    /// </summary>
    private int[] _maxresources;
    /// <summary>
    /// Percent of the limit that must remain to keep the star. With a 300 limit, Stars3 50 is lost
    /// once LevelTime passes 150, and Stars2 25 once it passes 225.
    /// </summary>
    private int _stars3 = 50;
    private int _stars2 = 25;
    private StarState _stars3state = StarState.active;
    private StarState _stars2state = StarState.active;
    /// <summary>
    /// DelResources stores the caller's array reference here, so shortfalls are written into that
    /// same array.
    /// </summary>
    private int[] _needmore;
    private string backgroundImage;
    /// <summary>
    /// Speeds are cycles per second, alphas are peak opacity, and dx/dy are the start offset each
    /// water layer slides from toward the origin.
    /// </summary>
    public float water_caustic_speed = 0.1f;
    public float water_waves_speed = 0.1f;
    public float water_caustic_alpha = 0.1f;
    public float water_waves_alpha = 0.07f;
    public float water_caustic_dx = 10;
    public float water_caustic_dy = 10;
    public float water_waves_dx = 20;
    public float water_waves_dy = 20;
    /// <summary>
    /// star1 marks the Stars3 threshold and star2 marks the Stars2 threshold.
    /// </summary>
    private Transform star1;
    private Transform star2;
    private Transform divider1;
    private Transform divider2;
    /// <summary>
    /// Makes the hurry-up music play once per level; Reset clears it.
    /// </summary>
    private bool hurryup;
    public string ambientSound;
    public string musicSound;
    public int[] CollectedResources;
    /// <summary>
    /// While true, UpdateTimer returns before touching the clock.
    /// </summary>
    private bool continuegame;

    public bool ContinueGame
    {
        get { return this.continuegame; }
        set { this.continuegame = value; }
    }
    public progressbar timer;
    /// <summary>
    /// Stars the elapsed time still allows (3, 2, then 1); each drop fades the fill to a new color.
    /// </summary>
    private int timeStars;
    /// <summary>
    /// Pixel size used for loaded textures and sprite rects; half of it is the sprite anchor, which
    /// centers the image.
    /// </summary>
    private Vector2 backgroundSize;
    private GameObject background;
    private GameObject backgroundSpriteCollection;
    private GameObject backgroundWater;
    private GameObject backgroundWaterSpriteCollection;

    public LevelController()
    {
        this.backgroundSize = new Vector2(1366, 768);
        this.timeStars = 3;
    }

    /// <summary>
    /// Must run before anything that uses timeFill, star1 or star2; the scene path lookups throw if
    /// the objects are missing.
    /// </summary>
    public void Awake()
    {
        LevelController.instance = this;
        // This local is a Transform and shadows the public progressbar field named timer.
        var timer = GameObject.Find("/UI/root/resources_panel").transform.FindChild("timer");
        this.timeFill = (tk2dSlicedSprite)timer.FindChild("fill").GetComponent(typeof(tk2dSlicedSprite));
        this.star1 = timer.FindChild("dividers/star_position_1");
        this.star2 = timer.FindChild("dividers/star_position_2");
        this._resources = new int[4];
        this._maxresources = new int[4];
        this._initresources = new int[4];
        this._needmore = new int[4];
    }

    /// <summary>
    /// Setting LevelTime to 0 draws a full fill. Deactivating the object also stops its coroutines,
    /// so nothing animates until Open.
    /// </summary>
    public void Start()
    {
        this.LevelTimeLimit = 300;
        this.LevelTime = 0;
        this.gameObject.active = false;
    }

    public void OnEnable()
    {
        // Unity stops coroutines when the object is deactivated, so restarting here on each enable
        // keeps one water loop running without stacking.
        StartCoroutine(WaterAnim());
    }

    public void Open()
    {
        // Restores the starting fill color, the same value Reset writes, because time-star fades
        // recolor it.
        this.gameObject.active = true;
        ((tk2dSlicedSprite)((iUI.instance.transform.FindChild("root/resources_panel/timer/fill")).GetComponent(typeof(tk2dSlicedSprite)))).color = (Color)new Color32(180, 234, 12, 255);
    }

    public void Close()
    {
        this.gameObject.active = false;
    }

    /// <summary>
    /// Undoes per-level visual state: it destroys the loaded images and their sprite collections,
    /// hides every Map child, restores stars and fill color, and resets fixed props on certain
    /// levels. LevelTime and the resource counts are left as they are.
    /// </summary>
    public void Reset()
    {
        if ((background != null))
            UnityEngine.Object.Destroy(background);
        if ((backgroundSpriteCollection != null))
            UnityEngine.Object.Destroy(backgroundSpriteCollection);
        foreach (Transform map in transform.FindChild("Map"))
        {
            map.gameObject.active = false;
        }
        if ((backgroundWater != null))
            UnityEngine.Object.Destroy(backgroundWater);
        if ((backgroundWaterSpriteCollection != null))
            UnityEngine.Object.Destroy(backgroundWaterSpriteCollection);
        // With the name cleared, assigning the same BackgroundImage again reloads it, since the
        // setter reloads only on a change.
        this.backgroundImage = "";
        this.background = null;
        this.backgroundSpriteCollection = null;
        this.backgroundWater = null;
        this.backgroundWaterSpriteCollection = null;
        this.hurryup = false;
        // AnimStarPulse leaves a lost star shrunk and hidden, so both markers are restored here.
        this.star1.gameObject.active = true;
        this.star1.localScale = new Vector3(1, 1, 1);
        this.star2.gameObject.active = true;
        this.star2.localScale = new Vector3(1, 1, 1);
        // The setters start a coroutine only for pulse, so assigning active just records the
        // state.
        this.Stars2state = StarState.active;
        this.Stars3state = StarState.active;
        this.CollectedResources = new int[4];
        this.timeStars = 3;
        ((tk2dSlicedSprite)((iUI.instance.transform.FindChild("root/resources_panel/timer/fill")).GetComponent(typeof(tk2dSlicedSprite)))).color = (Color)new Color32(180, 234, 12, 255);
        (transform.FindChild("Map/Level08/root")).gameObject.active = false;
        (transform.FindChild("Map/Level23/mask")).gameObject.active = false;
        (transform.FindChild("Map/Level33/mask")).gameObject.active = false;
        (transform.FindChild("Map/Level39/evil_treant_L39")).gameObject.active = false;
        Transform forest = (LevelController.instance.transform.FindChild("Map/level9/forest"));
        (forest.gameObject).active = true;
        // The forest sprite's alpha is set back to 1 in case it was faded.
        var color = ((tk2dSprite)((forest.gameObject).GetComponent(typeof(tk2dSprite)))).color;
        color.a = 1;
        ((tk2dSprite)((forest.gameObject).GetComponent(typeof(tk2dSprite))))
            .color = color;
        // For these three levels, every SpriteRenderer is made opaque, including renderers on
        // inactive children. Each level's Block objects are reactivated either directly under the
        // level or under its children 1 to 3.
        foreach (string lev in new string[] { "level6", "level11", "level23" })
        {
            Transform go = transform.FindChild("Map/" + lev);
            foreach (Component sr in go.GetComponentsInChildren(typeof(SpriteRenderer), true))
            {
                Color c = ((SpriteRenderer)sr).color;
                c.a = 1;
                ((SpriteRenderer)sr).color = c;
            }
            // A Transform converts to false when FindChild finds no direct Block child, and the
            // grouped layout is used instead.
            if (go.FindChild("Block"))
                go.FindChild("Block").gameObject.active = true;
            else
            {
                go.FindChild("1/Block").gameObject.active = true;
                go.FindChild("2/Block").gameObject.active = true;
                go.FindChild("3/Block").gameObject.active = true;
            }
        }
    }

    public void UpdateTimer()
    {
        // While LevelTime is exactly 0, a call only pauses the UI and never advances it, so the
        // clock runs only after LevelTime has been set to something nonzero.
        if (LevelTime == 0)
        {
            iUI.instance.Pause();
        }
        else
        {
            // Mode 1 runs no timer; the Mode setter also hides both star markers for it.
            if (Mode == 1 || continuegame)
            {
                return;
            }
            if (BonusController.instance.IsActiveBonus(BonusController.BonusType.freeze))
            {
                return;
            }
            float tim;
            // Maps elapsed fraction to a width from 192 down to 7; at 150 of 300 this gives 99.5.
            // When time is still under the limit, assigning LevelTime below runs the setter, which
            // redraws the width again.
            float v = 192 - 185 * (LevelTime / LevelTimeLimit);
            Vector2 c = this.timeFill.dimensions;
            c.x = v;
            this.timeFill.dimensions = c;
            if (LevelTime < LevelTimeLimit)
            {
                // Outside mode 2 the clock runs 1.15 times faster, so a 300 limit lasts about 261
                // real seconds.
                LevelTime += Time.deltaTime * ((Mode != 2) ? 1.15f : 1f);
                tim = 100 - ((LevelTime / LevelTimeLimit) * 100);
                // A star starts pulsing when LevelTime comes within 5 of its threshold. With a 300
                // limit and Stars3 50 that is after 145. Because of else-if, at most one star
                // starts per call.
                if (Stars3state == StarState.active && (Mathf.Abs(LevelTime - ((LevelTimeLimit / 100f) * (100 - Stars3))) < 5))
                {
                    Stars3state = StarState.pulse;
                }
                else if (Stars2state == StarState.active && (Mathf.Abs(LevelTime - ((LevelTimeLimit / 100f) * (100 - Stars2))) < 5))
                {
                    Stars2state = StarState.pulse;
                }
                // Stars2 is tested before Stars3, and else-if allows one drop per call, so 3 to 2
                // to 1 always takes separate calls. Each drop fades the fill toward a new color.
                if ((this.timeStars == 2) && ((this.LevelTime - ((this.LevelTimeLimit / 100f) * (100 - this.Stars2))) > 0))
                {
                    this.timeStars = 1;
                    StartCoroutine(AnimFadeColor(new Color32(251, 75, 0, 255)));
                }
                else if ((this.timeStars == 3) && ((this.LevelTime - ((this.LevelTimeLimit / 100f) * (100 - this.Stars3))) > 0))
                {
                    this.timeStars = 2;
                    StartCoroutine(AnimFadeColor(new Color32(242, 251, 0, 255)));
                }
                // Fires once when fewer than 10 units of LevelTime remain.
                if (((LevelTimeLimit - LevelTime) < 10) && !hurryup)
                {
                    bgMusic.inst.play("hurryup");
                    this.hurryup = true;
                }
            }
            else
            {
                // Clamps the time to the limit, so the bar shows empty before the loss is
                // reported.
                this.LevelTime = this.LevelTimeLimit;
                bgMusic.inst.play("fillbar");
                GameController.instance.Lose();
            }
        }
    }

    /// <summary>
    /// Stops every sound first so only the ambient loop plays. An empty name leaves silence.
    /// </summary>
    public void PlayAmbient()
    {
        bgMusic.inst.stopAll();
        if (ambientSound != String.Empty)
        {
            bgMusic.inst.play(ambientSound, true);
        }
    }

    public void StopAmbient()
    {
        bgMusic.inst.stopAll();
    }

    /// <summary>
    /// Stored on iUI. Mode 1 hides the stars and stops the clock, mode 2 runs the clock at normal
    /// speed, and modes 3 and up use the pro limit.
    /// </summary>
    public int Mode
    {
        get { return iUI.instance.GameMode; }
        set
        {
            iUI.instance.GameMode = value;
            star1.gameObject.active = (value != 1) ? true : false;
            star2.gameObject.active = (value != 1) ? true : false;
        }
    }

    /// <summary>
    /// Reapplies star visibility for the current mode without writing it back to iUI.
    /// </summary>
    public void ResetMode()
    {
        int mode = Mode;
        star1.gameObject.active = (mode != 1) ? true : false;
        star2.gameObject.active = (mode != 1) ? true : false;
    }

    /// <summary>
    /// Each assignment of pulse starts another AnimStarPulse. UpdateTimer assigns it only while the
    /// state is active, and the coroutine itself later writes inactive to the field directly.
    /// </summary>
    public StarState Stars3state
    {
        get { return _stars3state; }
        set
        {
            _stars3state = value;
            if (_stars3state == StarState.pulse)
                StartCoroutine(AnimStarPulse(star1));
        }
    }

    public StarState Stars2state
    {
        get { return _stars2state; }
        set
        {
            _stars2state = value;
            if (_stars2state == StarState.pulse)
                StartCoroutine(AnimStarPulse(star2));
        }
    }

    /// <summary>
    /// Places the marker along the bar at -25 + (1 - value/100) * 195. A value of 50 gives 72.5,
    /// and 25 gives 121.25.
    /// </summary>
    public int Stars3
    {
        get { return _stars3; }
        set
        {
            _stars3 = value;
            float x = -25 + (1 - (value / 100.0f)) * 195;
            Vector3 v = star1.localPosition;
            v.x = x;
            star1.localPosition = v;
        }
    }

    public int Stars2
    {
        get { return _stars2; }
        set
        {
            _stars2 = value;
            float x = -25 + (1 - (value / 100.0f)) * 195;
            Vector3 v = star2.localPosition;
            v.x = x;
            star2.localPosition = v;
        }
    }

    /// <summary>
    /// The blend factor climbs from 0 to 1 over about two seconds. Because each frame lerps from
    /// the sprite's current color, it closes in faster than linearly. If AnimHappy is set, it stops
    /// without the sound.
    /// </summary>
    public IEnumerator AnimFadeColor(Color c)
    {
        tk2dBaseSprite spr = (tk2dSlicedSprite)((iUI.instance.transform.FindChild("root/resources_panel/timer/fill")).GetComponent(typeof(tk2dSlicedSprite)));
        float tmr = 0;
        while (tmr < 1)
        {
            tmr += Time.deltaTime / 2f;
            spr.color = Color.Lerp(spr.color, c, tmr);
            if (UnitsController.instance.AnimHappy)
            {
                yield break;
            }
            yield return null;
        }
        bgMusic.inst.play("loststar");
    }

    /// <summary>
    /// Pulses the scale between 1 and 1.2 for 5 seconds, using a half-sine of period pi/5, about
    /// 0.63 s. It then plays the sound, shrinks to nothing over half a second, hides the star and
    /// marks it inactive.
    /// </summary>
    public IEnumerator AnimStarPulse(Transform star)
    {
        float tmr = 0;
        while (tmr < 5)
        {
            tmr += Time.deltaTime;
            float scale = 1 + Mathf.Sin((tmr * 5) % 3.1415927f) * 0.2f;
            star.localScale = new Vector3(scale, scale, 1);
            if (UnitsController.instance.AnimHappy)
            {
                break;
            }
            yield return null;
        }
        // When AnimHappy stopped the loop, the star is restored to full size, left visible, and
        // its state stays pulse.
        if (UnitsController.instance.AnimHappy)
        {
            star.localScale = new Vector3(1, 1, 1);
            yield break;
        }
        else
        {
            tmr = 0;
            bgMusic.inst.play("loststar");
            while (tmr < 1)
            {
                tmr += Time.deltaTime * 2;
                star.localScale = new Vector3(1 - tmr, 1 - tmr, 1);
                yield return null;
            }
        }
        star.gameObject.active = false;
        if (star == star1)
            _stars3state = StarState.inactive;
        if (star == star2)
            _stars2state = StarState.inactive;
    }

    public string LevelName
    {
        get { return _levelName; }
        set { _levelName = value; }
    }

    /// <summary>
    /// The getter picks the slot by mode, but the setter writes only the normal slot and turns 0
    /// into 300.
    /// </summary>
    public int LevelTimeLimit
    {
        get { return (Mode >= 3) ? _levelTimeLimit_pro : _levelTimeLimit; }
        set
        {
            if (value != 0)
            {
                _levelTimeLimit = value;
            }
            else
            {
                _levelTimeLimit = 300;
            }
        }
    }

    /// <summary>
    /// Unlike LevelTimeLimit, this accepts 0 as given.
    /// </summary>
    public int LevelTimeLimitNorm
    {
        get { return _levelTimeLimit; }
        set { _levelTimeLimit = value; }
    }

    public int LevelTimeLimitPro
    {
        get { return _levelTimeLimit_pro; }
        set
        {
            if (value != 0)
            {
                _levelTimeLimit_pro = value;
            }
            else
            {
                _levelTimeLimit_pro = 300;
            }
        }
    }

    /// <summary>
    /// Redraws the fill from width 195 at time 0 down to 10 at the limit. At 150 of 300 the width
    /// is 195 - 185 * 0.5 = 102.5. A zero limit skips the redraw to avoid dividing by it.
    /// </summary>
    public float LevelTime
    {
        get { return _levelTime; }
        set
        {
            _levelTime = value;
            if (LevelTimeLimit == 0)
            {
                return;
            }
            int min = 10;
            int max = 195;
            int diff = max - min;
            float x = max - (diff * (_levelTime / LevelTimeLimit));
            Vector2 d = this.timeFill.dimensions;
            d.x = x;
            this.timeFill.dimensions = d;
        }
    }

    /// <summary>
    /// Reloads only when the name changes; Reset clears it to force a reload.
    /// </summary>
    public string BackgroundImage
    {
        get { return backgroundImage; }
        set
        {
            if (value != backgroundImage)
            {
                backgroundImage = value;
                LoadBackgroundImage(backgroundImage);
            }
        }
    }

    /// <summary>
    /// Caps have no UI or event side effects; they only limit the resource setters.
    /// </summary>
    public int treeResourceMax
    {
        get { return _maxresources[Economics.tree()]; }
        set
        {
            _maxresources[Economics.tree()] = value;
        }
    }

    public int crystallResourceMax
    {
        get { return _maxresources[Economics.crystall()]; }
        set
        {
            _maxresources[Economics.crystall()] = value;
        }
    }

    public int foodResourceMax
    {
        get { return _maxresources[Economics.food()]; }
        set
        {
            _maxresources[Economics.food()] = value;
        }
    }
    public int waterResourceMax
    {
        get { return _maxresources[Economics.water()]; }
        set
        {
            _maxresources[Economics.water()] = value;
        }
    }

    /// <summary>
    /// Returns the live array, so writing into it bypasses the caps, UI text, icon refresh and task
    /// events.
    /// </summary>
    public int[] allResources
    {
        get { return _resources; }
    }

    /// <summary>
    /// Clamps to the cap when one is set; negative values pass through. For a 100 cap, 130 becomes
    /// 100. An unchanged value returns early, so no UI update or task event fires.
    /// </summary>
    public int treeResource
    {
        get { return _resources[Economics.tree()]; }
        set
        {
            if ((treeResourceMax > 0) && (value > treeResourceMax))
            {
                value = treeResourceMax;
            }
            if (_resources[Economics.tree()] == value)
            {
                return;
            }
            _resources[Economics.tree()] = value;
            var num = (tk2dTextMesh)iUI.instance.transform.FindChild("root/resources_panel/back/tree/num").GetComponent(typeof(tk2dTextMesh));
            num.text = value.ToString();
            num.Commit();
            BuildingsController.instance.UpdateIcons();
            // The event carries the new total, not the amount added.
            Tasks.instance.CheckEvent("RTree:COLLECT:" + _resources[Economics.tree()].ToString());
        }
    }
    public int crystallResource
    {
        get { return _resources[Economics.crystall()]; }
        set
        {
            if ((crystallResourceMax > 0) && (value > crystallResourceMax))
            {
                value = crystallResourceMax;
            }
            if (_resources[Economics.crystall()] == value)
            {
                return;
            }
            _resources[Economics.crystall()] = value;
            var num = (tk2dTextMesh)iUI.instance.transform.FindChild("root/resources_panel/back/crystall/num").GetComponent(typeof(tk2dTextMesh));
            num.text = value.ToString();
            num.Commit();
            BuildingsController.instance.UpdateIcons();
            Tasks.instance.CheckEvent("RCrystall:COLLECT:" + _resources[Economics.crystall()].ToString());
        }
    }
    public int foodResource
    {
        get { return _resources[Economics.food()]; }
        set
        {
            if ((foodResourceMax > 0) && (value > foodResourceMax))
            {
                value = foodResourceMax;
            }
            if (_resources[Economics.food()] == value)
            {
                return;
            }
            _resources[Economics.food()] = value;
            var num = (tk2dTextMesh)iUI.instance.transform.FindChild("root/resources_panel/back/food/num").GetComponent(typeof(tk2dTextMesh));
            num.text = value.ToString();
            num.Commit();
            BuildingsController.instance.UpdateIcons();
            Tasks.instance.CheckEvent("RFood:COLLECT:" + _resources[Economics.food()].ToString());
        }
    }
    public int waterResource
    {
        get { return _resources[Economics.water()]; }
        set
        {
            if ((waterResourceMax > 0) && (value > waterResourceMax))
            {
                value = waterResourceMax;
            }
            if (_resources[Economics.water()] == value)
            {
                return;
            }
            _resources[Economics.water()] = value;
            var num = (tk2dTextMesh)iUI.instance.transform.FindChild("root/resources_panel/back/water/num").GetComponent(typeof(tk2dTextMesh));
            num.text = value.ToString();
            num.Commit();
            BuildingsController.instance.UpdateIcons();
            Tasks.instance.CheckEvent("RWater:COLLECT:" + _resources[Economics.water()].ToString());
        }
    }
    /// <summary>
    /// Starting amounts only; SetInitResourceValues copies them into the live counters.
    /// </summary>
    public int initTreeResource
    {
        get { return (_initresources[Economics.tree()]); }
        set
        {
            _initresources[Economics.tree()] = value;
            BuildingsController.instance.UpdateIcons();
        }
    }
    public int initCrystallResource
    {
        get { return (_initresources[Economics.crystall()]); }
        set
        {
            _initresources[Economics.crystall()] = value;
            BuildingsController.instance.UpdateIcons();
        }
    }
    public int initFoodResource
    {
        get { return (_initresources[Economics.food()]); }
        set
        {
            _initresources[Economics.food()] = value;
            BuildingsController.instance.UpdateIcons();
        }
    }
    public int initWaterResource
    {
        get { return (_initresources[Economics.water()]); }
        set
        {
            _initresources[Economics.water()] = value;
            BuildingsController.instance.UpdateIcons();
        }
    }
    /// <summary>
    /// Goes through the resource setters, so caps, UI text and task events all apply.
    /// </summary>
    public void SetInitResourceValues()
    {
        treeResource = initTreeResource;
        crystallResource = initCrystallResource;
        foodResource = initFoodResource;
        waterResource = initWaterResource;
    }
    /// <summary>
    /// The input order is tree, food, crystall, water. A wrong length only logs and changes
    /// nothing.
    /// </summary>
    public void AddResources(int[] resources)
    {
        if (resources.Length != 4)
        {
            Debug.Log("Не правильное количество переданных ресурсов.");
        }
        else
        {
            treeResource = treeResource + resources[0];
            foodResource = foodResource + resources[1];
            crystallResource = crystallResource + resources[2];
            waterResource = waterResource + resources[3];
        }
    }
    /// <summary>
    /// All or nothing: resources are deducted only if every one suffices. For a need of {10,0,5,0}
    /// against tree 4, food 3, crystall 5 and water 0, it returns false and NeedMore becomes
    /// {6,-3,0,0}. A wrong length returns false and leaves NeedMore unchanged.
    /// </summary>
    public bool DelResources(int[] resources)
    {
        if (resources.Length != 4)
        {
            Debug.Log("Не правильное количество переданных ресурсов.");
            return false;
        }
        else
        {
            _needmore = resources;
            bool enough = ((((this.treeResource >= resources[0]) && (this.foodResource >= resources[1])) && (this.crystallResource >= resources[2])) && (this.waterResource >= resources[3]));
            if (enough)
            {
                this.treeResource = this.treeResource - resources[0];
                this.foodResource = this.foodResource - resources[1];
                this.crystallResource = this.crystallResource - resources[2];
                this.waterResource = this.waterResource - resources[3];
            }
            else
            {
                _needmore[0] = resources[0] - treeResource;
                _needmore[1] = resources[1] - foodResource;
                _needmore[2] = resources[2] - crystallResource;
                _needmore[3] = resources[3] - waterResource;
            }
            return enough;
        }
    }
    public int[] NeedMore
    {
        get { return this._needmore; }
    }
    /// <summary>
    /// Destroys the previous images, activates only the Map child named like the file, then loads
    /// the file's .png from StreamingAssets/Backgrounds as a centered sprite under Map. It then
    /// tries the _water.png companion. If the first file fails there is no background; if the
    /// second fails there is no water layer, and IsWater stays false.
    /// </summary>
    private void LoadBackgroundImage(string filename)
    {
        loadingBackgroundImages = true;
        if ((background != null))
            UnityEngine.Object.Destroy(background);
        if ((backgroundSpriteCollection != null))
            UnityEngine.Object.Destroy(backgroundSpriteCollection);
        Transform map = transform.FindChild("Map");
        foreach (Transform m in map)
        {
            // This also hides the Map water child unless its name matches. It is shown again only
            // after a water image loads.
            m.gameObject.active = (m.name == filename);
        }
        if ((backgroundWater != null))
            UnityEngine.Object.Destroy(backgroundWater);
        if ((backgroundWaterSpriteCollection != null))
            UnityEngine.Object.Destroy(backgroundWaterSpriteCollection);
        Texture2D tex = null;
        // background loader
        System.IO.FileStream stream = null;
        System.IO.BinaryReader reader = null;
        byte[] buffer = null;
        try
        {
            stream = new System.IO.FileStream(Application.streamingAssetsPath + "/Backgrounds/" + filename + ".png", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            reader = new System.IO.BinaryReader(stream);
            // Reads at most 10,000,000 bytes; a longer file is cut off at that size.
            buffer = reader.ReadBytes(10000000);
            reader.Close();
            tex = new Texture2D((int)backgroundSize.x, (int)backgroundSize.y);
            // Texture2D.LoadImage resizes the texture to the decoded image. The sprite rect below
            // still assumes backgroundSize.
            tex.LoadImage(buffer);
        }
        catch (Exception e)
        {
            loadingBackgroundImages = false;
            return;
        }
        GameObject obj = tk2dSprite.CreateFromTexture(tex, tk2dSpriteCollectionSize.ForTk2dCamera(),
            new Rect(0, 0, backgroundSize.x, backgroundSize.y), backgroundSize / 2);
        obj.transform.parent = map;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.name = "Background";
        // The collider lets the clickable component receive clicks, which are wired only when an
        // EditorController exists.
        obj.AddComponent(typeof(BoxCollider));
        if (EditorController.instance)
            ((clickable)obj.AddComponent(typeof(clickable))).OnClick = delegate { EditorController.instance.backgroundClick(); };
        background = obj;
        backgroundSpriteCollection = ((tk2dSprite)obj.GetComponent(typeof(tk2dSprite))).Collection.gameObject;
        // water loader
        try
        {
            stream = new System.IO.FileStream(Application.streamingAssetsPath + "/Backgrounds/" + filename + "_water.png", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            reader = new System.IO.BinaryReader(stream);
            buffer = reader.ReadBytes(10000000);
            reader.Close();
            tex = new Texture2D((int)backgroundSize.x, (int)backgroundSize.y);
            tex.LoadImage(buffer);
        }
        catch (Exception e)
        {
            loadingBackgroundImages = false;
            return;
        }
        transform.FindChild("Map/water").gameObject.active = true;
        obj = tk2dSprite.CreateFromTexture(tex, tk2dSpriteCollectionSize.ForTk2dCamera(),
            new Rect(0, 0, backgroundSize.x, backgroundSize.y), backgroundSize / 2);
        obj.transform.parent = map;
        // The water layer sits 30 units along z from the main background.
        obj.transform.localPosition = new Vector3(0, 0, 30);
        obj.name = "Background_water";
        backgroundWater = obj;
        backgroundWaterSpriteCollection = ((tk2dSprite)obj.GetComponent(typeof(tk2dSprite))).Collection.gameObject;
        loadingBackgroundImages = false;
    }

    public bool IsWater
    {
        get { return this.backgroundWater != null; }
    }

    /// <summary>
    /// Never ends on its own. It uses realtimeSinceStartup, so the water keeps moving while
    /// timeScale is 0. Each layer pair is half a cycle apart, and opacity follows a triangle wave
    /// that is zero at the wrap, which hides the jump back. At speed 0.1 a cycle takes 10 s, and at
    /// phase 0.25 a caustic alpha of 0.1 gives 0.05.
    /// </summary>
    public IEnumerator WaterAnim()
    {
        tk2dTiledSprite c11 = (tk2dTiledSprite)(this.transform.FindChild("Map/water/caustic11").GetComponent(
            typeof(tk2dTiledSprite)));
        tk2dTiledSprite c12 = (tk2dTiledSprite)(this.transform.FindChild("Map/water/caustic12").GetComponent(
            typeof(tk2dTiledSprite)));
        tk2dTiledSprite c21 = (tk2dTiledSprite)(this.transform.FindChild("Map/water/caustic21").GetComponent(
            typeof(tk2dTiledSprite)));
        tk2dTiledSprite c22 = (tk2dTiledSprite)(this.transform.FindChild("Map/water/caustic22").GetComponent(
            typeof(tk2dTiledSprite)));
        while (true)
        {
            float p11 = Time.realtimeSinceStartup * this.water_caustic_speed % 1;
            float p12 = (p11 + 0.5f) % 1;
            float p21 = Time.realtimeSinceStartup * this.water_waves_speed % 1;
            float p22 = (p21 + 0.5f) % 1;
            // Assigning a Vector2 zeroes z, which is why each layer's z is written back below.
            c11.transform.localPosition = Vector2.Lerp(new Vector2(this.water_caustic_dx, this.water_caustic_dy), new Vector2(0, 0), p11);
            c12.transform.localPosition = Vector2.Lerp(new Vector2(this.water_caustic_dx, this.water_caustic_dy), new Vector2(0, 0), p12);
            c21.transform.localPosition = Vector2.Lerp(new Vector2(this.water_waves_dx, this.water_waves_dy), new Vector2(0, 0), p21);
            c22.transform.localPosition = Vector2.Lerp(new Vector2(this.water_waves_dx, this.water_waves_dy), new Vector2(0, 0), p22);

            Color color1 = c11.color;
            color1.a = p11 >= 0.5f ? (1 - p11) * this.water_caustic_alpha * 2 : p11 * this.water_caustic_alpha * 2;
            c11.color = color1;
            Color color2 = c12.color;
            color2.a = p12 >= 0.5f ? (1 - p12) * this.water_caustic_alpha * 2 : p12 * this.water_caustic_alpha * 2;
            c12.color = color2;
            Color color3 = c21.color;
            color3.a = p21 >= 0.5f ? (1 - p21) * this.water_waves_alpha * 2 : p21 * this.water_waves_alpha * 2;
            c21.color = color3;
            Color color4 = c22.color;
            color4.a = p22 >= 0.5f ? (1 - p22) * this.water_waves_alpha * 2 : p22 * this.water_waves_alpha * 2;
            c22.color = color4;

            Vector3 position1 = c11.transform.localPosition;
            position1.z = 0.4f;
            c11.transform.localPosition = position1;
            Vector3 position2 = c12.transform.localPosition;
            position2.z = 0.3f;
            c12.transform.localPosition = position2;
            Vector3 position3 = c21.transform.localPosition;
            position3.z = 0.6f;
            c21.transform.localPosition = position3;
            Vector3 position4 = c22.transform.localPosition;
            position4.z = 0.5f;
            c22.transform.localPosition = position4;
            yield return null;
        }
    }

    /// <summary>
    /// pulse is the only value whose setters start an animation. inactive is written when
    /// AnimStarPulse finishes.
    /// </summary>
    [Serializable]
    public enum StarState
    {
        active = 0,
        pulse = 1,
        fly = 2,
        inactive = 3,
    }
}
