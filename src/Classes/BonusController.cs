/*
 * Runs a bonus bar: a charge timer fills a sliced sprite, and up to three bonus icons sit along it
 * at percentage positions. UpdateTimer advances BonusTime each call, and the BonusTime setter
 * resizes the fill and pushes the charge percentage to every Bonus, which greys or ungreys its
 * icon and draws a highlight as the charge nears it. Clicking a ready icon runs its Activate
 * method, which sets the shared bonusTime duration and starts AnimTimer, except renew, which acts
 * at once. AnimTimer records the bonus in activeBonuses, resets the charge to zero and counts the
 * duration down on the icon. Awake must run before any Bonus is built, because Bonus reads
 * BonusController.instance.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class BonusController : UnityEngine.MonoBehaviour
{
    #region Variables

    [NonSerialized]
    public static BonusController instance;
    #region BonusTimeLimit
    /// <summary>
    /// Never left at zero through the setter, so the charge percentage division always has a
    /// non-zero divisor.
    /// </summary>
    int _bonusTimeLimit;
    public virtual int BonusTimeLimit
    {
        get
        {
            return _bonusTimeLimit;
        }
        set
        {
            // A zero limit is replaced by 60 seconds.
            if (value != 0)
	        {
                _bonusTimeLimit = value;
	        }
            else
            {
                _bonusTimeLimit = 60;
            }
        }
    }
    #endregion
    #region BonusTime
    /// <summary>
    /// Starts at -1 so the first assignment of 0 in Awake is not skipped by the equality check in
    /// the setter.
    /// </summary>
    float _bonusTime = -1;
    public virtual float BonusTime
    {
        get
        {
            return _bonusTime;
        }
        set
        {
            // Assigning the current value does nothing, so no redraw or state update happens.
            if ( _bonusTime == value )
            {
                return;
            }
            _bonusTime = value;
            int mint = 1;
            int maxt = 380;
            // Fill width goes from 1 at zero charge to 380 at full charge, then is clamped to
            // 12..380; e.g. 30 of 60 seconds gives 1 + 379 * 0.5 = 190.5.
            int lengthttf = (maxt - mint);
            // Looks the fill sprite up again if it is not set yet, since the setter can run before
            // Awake has assigned it.
            if ( !timeBonusFill )
            {
                timeBonusFill = (tk2dSlicedSprite) root.FindChild("bonus_panel/back/fill").GetComponent(typeof(tk2dSlicedSprite));
                print(timeBonusFill);
            }
            if ( _bonusTimeLimit != 0 )
            {
                float bwidth = Mathf.Clamp(mint + (lengthttf * (_bonusTime / _bonusTimeLimit)), 12, 380);
                Vector2 dimensions = timeBonusFill.dimensions;
                dimensions.x = bwidth;
                timeBonusFill.dimensions = dimensions;
                // Passes the charge as a whole percentage, e.g. 45 of 60 seconds gives 75, which
                // UpdateBonusState compares with each Bonus.Pos.
                UpdateBonusState(UnityBuiltins.parseInt(_bonusTime / _bonusTimeLimit * 100));
            }
        }
    }
    #endregion

    private tk2dSlicedSprite timeBonusFill;
    private Transform root;
    // tutorialSpeedUp

    public bool tutorialSpeedUp = false;
    public GameObject BonusPrefab;
    public Bonus[] Bonuses;
    /// <summary>
    /// Duration in seconds of the next timed bonus; each Activate method sets it just before
    /// starting AnimTimer, which reads it once.
    /// </summary>
    public float bonusTime;
    [Serializable]
    public enum BonusType
    {
        undefined,
        speed,
        freeze,
        worker,
        incpickup,
        renew,
        incgenerate
    }

    /// <summary>
    /// Types whose AnimTimer is currently running; rebuilt as a new array on each add or remove.
    /// </summary>
    public BonusType[] activeBonuses = new BonusType[] {};
    /// <summary>
    /// Extra worker created by the worker bonus; it is only created when this field is empty.
    /// </summary>
    public Worker bonusWorker;

    #endregion

    #region Awake

    public virtual void Awake()
    {
        instance = this;
        // Child 0 holds the bonus panel that the fill sprite and the icons are found under.
        root = transform.GetChild(0);
        timeBonusFill = (tk2dSlicedSprite) root.FindChild("bonus_panel/back/fill").GetComponent(typeof(tk2dSlicedSprite));
        // The limit is set before BonusTime so the first fill and percentage are computed against
        // 60 seconds.
        BonusTimeLimit = 60;
        BonusTime = 0;
    }

    #endregion

    #region Clear

    public virtual void Clear()
    {
        // Del replaces Bonuses with a new array, while this loop keeps walking the array it
        // started with, so every icon is destroyed.
        foreach ( Bonus b in Bonuses )
        {
            Del(b);
        }
        activeBonuses = new BonusType[] {};
        tutorialSpeedUp = false;
    }

    #endregion
    #region Active
    /// <summary>
    /// Requires a Bonus of this type in Bonuses, since GetBonus returns null otherwise and setting
    /// Activated would then throw.
    /// </summary>
    public virtual void AddActiveBonus(BonusType b)
    {
        Array active = (Array) activeBonuses;
        active.Add(b);
        activeBonuses = (BonusType[]) active.ToBuiltin(typeof(BonusType));
        // Activated keeps the icon ungreyed while the effect runs, even after the charge reset
        // makes it not ready.
        GetBonus(b).Activated = true;
    }

    public virtual void DelActiveBonus(BonusType b)
    {
        Array active = (Array) activeBonuses;
        active.Remove(b);
        activeBonuses = (BonusType[]) active.ToBuiltin(typeof(BonusType));
        GetBonus(b).Activated = false;
    }

    public virtual bool IsActiveBonus(BonusType b)
    {
        return axiTools.Contains((Array) activeBonuses, b);
    }

    #endregion
    #region Timer

    public virtual void UpdateTimer()
    {
        // Adds frame time until the limit is reached or passed.
        if ( !(BonusTime >= BonusTimeLimit) )
        {
            BonusTime += Time.deltaTime;
        }
        // Plays the full-bar sound only when the step overshoots the limit, then clamps; e.g.
        // 59.99 plus 0.02 gives 60.01, so the sound plays and the value becomes 60.
        if ( !(BonusTime <= BonusTimeLimit) )
        {
           bgMusic.inst.play("fillbar");
            BonusTime = BonusTimeLimit;
        }
    }

    #endregion
    #region Add / Del
    public virtual Bonus Add(BonusType type, int pos)
    {
        // At most three icons fit on the bar; a fourth is refused with null.
        if ( Bonuses.Length == 3 )
        {
            Debug.Log("Предел бонусов - 3");
            return null;
        }
        // Each type may appear once, since GetBonus and activeBonuses look bonuses up by type.
        for ( int i = 0; i < Bonuses.Length; i++ )
        {
            if ( Bonuses[i].Type == type )
            {
                Debug.Log("Такой бонус уже есть: " + type);
                return null;
            }
        }
        // The prefab must carry a tk2dSprite with children "gray", "gray/hl", "text" and the
        // particle objects that Bonus and AnimTimer look up.
        tk2dSprite tr = (tk2dSprite) ((GameObject) Instantiate(BonusPrefab)).GetComponent(typeof(tk2dSprite));
        string s = string.Empty;
        switch( type )
        {
            case BonusType.speed:
            s = "bonus_haste";
            break;
            case BonusType.freeze:
            s = "bonus_freeze_time";
            break;
            case BonusType.worker:
            s = "bonus_more_workers";
            break;
            case BonusType.incpickup:
            s = "bonus_more_from_workers";
            break;
            case BonusType.renew:
            s = "bonus_resource_reveal";
            break;
            case BonusType.incgenerate:
            s = "bonus_buildings_x2";
            break;
        }
        // The inactive sprite and its highlight share the base name with a suffix, so all three
        // stay in step for each type.
        tr.SetSprite(s);
        ((tk2dSprite) tr.transform.FindChild("gray").GetComponent(typeof(tk2dSprite))).SetSprite(s + "_inactive");
        ((tk2dClippedSprite) tr.transform.FindChild("gray/hl").GetComponent(typeof(tk2dClippedSprite))).SetSprite(s + "_inactive_hl");
        // Parented to the fill so icon positions from the Pos setter are local to the bar.
        tr.transform.parent = root.FindChild("bonus_panel/back/fill");
        // The constructor already sets the position and grey state from the current charge.
        Bonus newb = new Bonus(type, pos, tr.transform);
        clickable cl = (clickable) newb.Image.GetComponent(typeof(clickable));
        // Clicks trigger the matching Activate method and hover shows its info text; every type
        // shares the same hover-out handler.
        switch( type )
        {
            case BonusType.speed:
            cl.OnClick = delegate { ActivateSpeed(); };
            cl.OnIn = ActivateSpeedIn;
            break;
            case BonusType.freeze:
            cl.OnClick = delegate { ActivateFreeze(); };
            cl.OnIn = ActivateFreezeIn;
            break;
            case BonusType.worker:
            cl.OnClick = delegate { ActivateWorker(); };
            cl.OnIn = ActivateWorkerIn;
            break;
            case BonusType.incpickup:
            cl.OnClick = delegate { ActivateIncPickup(); };
            cl.OnIn = ActivateIncPickupIn;
            break;
            case BonusType.renew:
            cl.OnClick = delegate { ActivateRenew(); };
            cl.OnIn = ActivateRenewIn;
            break;
            case BonusType.incgenerate:
            cl.OnClick = delegate { ActivateIncGenerate(); };
            cl.OnIn = ActivateIncGenerateIn;
            break;
        }
        cl.OnOut = delegate { BonusOut(); };
        // Appended last, so icon order in Bonuses follows the order of Add calls, not Pos.
        System.Array.Resize(ref Bonuses, Bonuses.Length + 1);
        Bonuses[Bonuses.Length - 1] = newb;
        return newb;
    }

    public virtual void Del(Bonus b)
    {
        Array temp = new Array();
        // Rebuilds the array without b; if b is not in the list, the array is unchanged but b's
        // image is still destroyed.
        for ( int i = 0; i < Bonuses.Length; i++ )
        {
            if ( Bonuses[i] != b )
            {
                temp.Add(Bonuses[i]);
            }
        }
        Destroy(b.Image);
        Bonuses = (Bonus[]) temp.ToBuiltin(typeof(Bonus));
    }
    #endregion
    #region UpdateBonusState

    /// <summary>
    /// t is the charge percentage; a bonus becomes ready once the charge reaches its position, e.g.
    /// Pos 50 is ready at t 50 or more.
    /// </summary>
    public virtual void UpdateBonusState(int t)
    {
        for ( int i = 0; i < Bonuses.Length; i++ )
        {
            Bonuses[i].Activate(Bonuses[i].Pos <= t);
            Bonuses[i].UpdeteNewProgress();
        }
    }

    #endregion
    #region Bonus States

    public virtual void ActivateSpeedIn(GameObject ob)
    {
        ShowPanel("bonus_info.speed");
    }

    public virtual void ActivateWorkerIn(GameObject ob)
    {
        ShowPanel("bonus_info.worker");
    }

    public virtual void ActivateRenewIn(GameObject ob)
    {
        ShowPanel("bonus_info.renew");
    }

    public virtual void ActivateFreezeIn(GameObject ob)
    {
        ShowPanel("bonus_info.freeze");
    }

    public virtual void ActivateIncGenerateIn(GameObject ob)
    {
        ShowPanel("bonus_info.incgenerate");
    }

    public virtual void ActivateIncPickupIn(GameObject ob)
    {
        ShowPanel("bonus_info.incpickup");
    }

    #endregion
    #region Panels

    public virtual void BonusOut()
    {
        ShowPanel(string.Empty);
    }

    /// <summary>
    /// An empty key hides the info panel; any other key is looked up as localized text and shown.
    /// </summary>
    public virtual void ShowPanel(string s)
    {
        Transform bp = transform.FindChild("root/bonus_panel/bonusInfo");
        tk2dTextMesh txt = (tk2dTextMesh) bp.GetChild(0).GetChild(0).GetComponent(typeof(tk2dTextMesh));
        bp.active = s != string.Empty;
        if ( bp.active )
        {
            txt.text = LanguageManager_js.GetText(s);
        }
    }

    #endregion
    #region Activate

    public virtual void ActivateSpeed()
    {
        // Ignores clicks until the charge has reached this icon's position.
        if ( !GetBonus(BonusType.speed).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        // Fifteen-second effect; AnimTimer copies this value before its first yield.
        bonusTime = 15;
        StartCoroutine_Auto(AnimTimer(GetBonus(BonusType.speed)));
        Achievements.instance.CheckWizard();
    }

    public virtual void ActivateWorker()
    {
        if ( !GetBonus(BonusType.worker).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        bonusTime = 15;
        // Reuses the existing bonus worker if one is still assigned.
        if ( !bonusWorker )
        {
            bonusWorker = UnitsController.instance.AddWorker();
        }
        StartCoroutine_Auto(AnimTimer(GetBonus(BonusType.worker)));
        Achievements.instance.CheckWizard();
    }

    public virtual void ActivateRenew()
    {
        if ( !GetBonus(BonusType.renew).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        // Renew has no countdown: it spends the charge at once and renews every building that is a
        // Renewable.
        BonusTime = 0;
        foreach ( Building i in BuildingsController.instance.Buildings )
        {
            Renewable renewable = i as Renewable;
            if ( renewable )
            {
                renewable.Renew();
            }
        }
        Achievements.instance.CheckWizard();
    }

    public virtual void ActivateFreeze()
    {
        if ( !GetBonus(BonusType.freeze).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        bonusTime = 15;
        StartCoroutine_Auto(AnimTimer(GetBonus(BonusType.freeze)));
        Achievements.instance.CheckWizard();
    }

    public virtual void ActivateIncGenerate()
    {
        if ( !GetBonus(BonusType.incgenerate).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        // The generation and pickup bonuses last 20 seconds instead of 15.
        bonusTime = 20;
        StartCoroutine_Auto(AnimTimer(GetBonus(BonusType.incgenerate)));
        Achievements.instance.CheckWizard();
    }

    public virtual void ActivateIncPickup()
    {
        if ( !GetBonus(BonusType.incpickup).Ready )
        {
            return;
        }
        bgMusic.inst.play("bonuson");
        bonusTime = 20;
        StartCoroutine_Auto(AnimTimer(GetBonus(BonusType.incpickup)));
        Achievements.instance.CheckWizard();
    }
    #endregion

    /// <summary>
    /// Returns the first bonus of the type, or null when that type was not added.
    /// </summary>
    public virtual Bonus GetBonus(BonusType t)
    {
        for ( int i = 0; i < Bonuses.Length; i++ )
        {
            if ( Bonuses[i].Type == t )
            {
                return Bonuses[i];
            }
        }
        return null;
    }

    public virtual IEnumerator AnimTimer(Bonus b)
    {
        // A second activation while the same type is still running does nothing, so the charge is
        // not spent.
        if ( IsActiveBonus(b.Type) )
        {
            Debug.Log("Еще не закончилось действие предыдущего бонуса");
            yield break;
        }
        else
        {
            AddActiveBonus(b.Type);
            // Captured before yielding, since another Activate call can change bonusTime during
            // the countdown.
            float duration = bonusTime;
            yield return null;
            ParticleSystem ps = (ParticleSystem) b.Image.transform.FindChild("bonus_active_particles").GetComponent(typeof(ParticleSystem));
            ps.Play();
            ((ParticleSystem) b.Image.transform.FindChild("bonus_on_particles").GetComponent(typeof(ParticleSystem))).Play();
            // Spends the charge, which drops every icon back below its position on the next
            // percentage update.
            BonusTime = 0;
            float timer = 0;
            tk2dTextMesh txt = (tk2dTextMesh) b.Image.transform.FindChild("text").GetComponent(typeof(tk2dTextMesh));
            tk2dTextMesh txts = (tk2dTextMesh) b.Image.transform.FindChild("text").GetChild(0).GetComponent(typeof(tk2dTextMesh));
            txt.active = true;
            while ( timer < duration )
            {
                timer += Time.deltaTime;
                // Stops when the icon's text has been destroyed, for example by Del or Clear; the
                // cleanup after the loop is then skipped.
                if ( !txt )
                {
                    yield break;
                }
                // Shows the remaining whole seconds on the text and its child.
                txt.text = "" + UnityBuiltins.parseInt(duration - timer);
                txt.Commit();
                txts.text = "" + UnityBuiltins.parseInt(duration - timer);
                txts.Commit();
                yield return null;
            }
            txt.active = false;
            ps.Stop();
            ((Animator) b.Image.transform.FindChild("bonus_off_particles").GetComponent(typeof(Animator))).Play("bonus_off_particles");
            bgMusic.inst.play("bonusoff");
            // The extra worker is removed only if it is waiting; a busy bonus worker stays.
            if ( b.Type == BonusType.worker )
            {
                foreach ( Worker w in UnitsController.instance.Workers )
                {
                    if ( w == bonusWorker && w.CurrentState == Worker.UnitState.Wait )
                    {
                        UnitsController.instance.DelWorker(w);
                    }
                }
            }
            // Clears the active flag so the icon can grey out and the type can be activated again.
            DelActiveBonus(b.Type);
        }
    }

    [Serializable]
    public class Bonus
    {   
        #region Variables

        #region Activated
        bool _activated;
        #endregion
        #region Type
        BonusType _type;
        #endregion
        #region Pos
        /// <summary>
        /// Starts at -1 so the Pos assignment in the constructor always runs its setter for any
        /// real position.
        /// </summary>
        int _pos = -1;
        #endregion
        #region Image
        Transform _image;
        #endregion
        #region Gray
        tk2dSprite _gray;
        #endregion
        #region Hl
        tk2dClippedSprite _hl;
        #endregion

        bool _ready;

        #endregion
        #region Constructor

        /// <summary>
        /// Needs BonusController.instance set, because the Pos setter reads the controller's
        /// charge.
        /// </summary>
        public Bonus( BonusType t, int p, Transform i )
        {
            _type = t;
            _image = i;
            _gray = (tk2dSprite) i.FindChild("gray").GetComponent(typeof(tk2dSprite));
            _hl = (tk2dClippedSprite) i.FindChild("gray/hl").GetComponent(typeof(tk2dClippedSprite));
            Pos = p;
        }

        #endregion
        #region Type
        public virtual BonusType Type
        {
            get
            {
                return _type;
            }
        }
        #endregion
        #region Pos
        public virtual int Pos
        {
            get
            {
                return _pos;
            }
            set
            {
                if ( _pos == value )
                {
                    return;
                }
                _pos = value;
                const int mint = 0;
                int maxt = 380;
                // Maps a 0..100 percentage onto the 380-unit bar, e.g. Pos 50 sits at x 190.
                _image.localPosition = new Vector3(mint + (maxt * (_pos / 100f)), 9, -1f);
                // Ready when the charge percentage is at least the position, matching the rule in
                // UpdateBonusState.
                Activate(!(_pos > ((BonusController.instance.BonusTime / BonusController.instance.BonusTimeLimit) * 100)));
                UpdeteNewProgress();
            }
        }
        #endregion
        #region Image
        public virtual GameObject Image
        {
            get
            {
                return _image.gameObject;
            }
        }
        #endregion
        #region Methods
        public virtual void Activate( bool act )
        {
            int grayAlpha;
            // The grey overlay is hidden when the bonus is ready or its effect is running.
            if ( act || Activated )
            {
                grayAlpha = 0;
            }
            else
            {
                grayAlpha = 1;
            }
            Color grayColor = _gray.color;
            grayColor.a = grayAlpha;
            _gray.color = grayColor;
            // The availability sound, and on level L02 the tutorial step, fire only on the change
            // from not ready to ready.
            if ( !_ready)
            {
                if (act)
                {
                    bgMusic.inst.play("bonusaccessable");
                    if ( Tutorial.instance.show && LevelController.instance.LevelName == "L02" )
                    {
                        Tutorial.instance.ShowL02_3();
                    }
                }
            }
            _ready = act;
        }
        #endregion
        #region Properties
        #region Activated
        public virtual bool Activated
        {
            get
            {
                return _activated;
            }
            set
            {
                _activated = value;
            }
        }
        #endregion
        #region Ready
        public virtual bool Ready
        {
            get
            {
                return _ready;
            }
        }
        #endregion
        #endregion
        #region UpdateNewProgress
        /// <summary>
        /// Called with every charge update; draws the highlight rising over the last 8 percent
        /// before the icon's position and fades it afterward.
        /// </summary>
        public virtual void UpdeteNewProgress()
        {
            float t = ((BonusController.instance.BonusTime / BonusController.instance.BonusTimeLimit) * 100);
            int r = 8;
            // Inside the window Pos-8 < t < Pos, e.g. Pos 50 and t 46 give clip 1 - 4/8 = 0.5,
            // half the highlight shown.
            if ( !(t >= Pos) && !(t <= (Pos - r)) )
            {
                Color hlColor = _hl.color;
                hlColor.a = 1;
                _hl.color = hlColor;
                Vector2 clip = _hl.clipTopRight;
                clip.y = 1 - (Pos - t) / r;
                _hl.clipTopRight = clip;
                return;
            }
            else
            {
                // With the highlight fully faded, its clip is reset to zero so it starts empty
                // when the charge next approaches.
                if ( _hl.color.a == 0 )
                {
                    Vector2 clip = _hl.clipTopRight;
                    clip.y = 0;
                    _hl.clipTopRight = clip;
                    return;
                }
                else
                {
                    if ( !(_hl.color.a <= 0.1f) )
                    {
                        // Outside the window the highlight fades a frame-sized step toward zero,
                        // and snaps to zero once alpha is 0.1 or lower.
                        float alpha = Mathf.Lerp(_hl.color.a, 0, Time.deltaTime);
                        Color hlColor = _hl.color;
                        hlColor.a = alpha;
                        _hl.color = hlColor;
                        return;
                    }
                    else
                    {
                        Color hlColor = _hl.color;
                        hlColor.a = 0;
                        _hl.color = hlColor;
                        return;
                    }

                }

            }

        }

        #endregion

    }

}
