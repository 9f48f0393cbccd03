/*
 * Celebration window for a completed item. Show(item) records the item name and then calls Show,
 * which picks a content screen for two known names, locks clicks and resets Time.timeScale to 1.
 * When the show transition ends, a jingle plays and three coroutines run in a chain: the item
 * sprite slides and fades in, the window shakes, then three fireworks fire. When the hide
 * transition ends, the item is added to Inventory and the stored name is cleared, so a later plain
 * Show has no item.
 */
using UnityEngine;
using System.Collections;

public class windowCompleteItem : ui_window
{
    public static windowCompleteItem instance;

    private int p;
    private int count;
    private Transform animItem;

    private string _item;

    public virtual void Awake() { instance = this; }

	public virtual void Start ()
	{
        if(!Application.isPlaying)
            return;
		
        _item = string.Empty;

        var but = transform.FindChild("window/footer/button_ok").GetComponent<clickable>();
        but.OnClick = ob => Ok();
	}

    public virtual void Show( string item )
    {
        _item = item;

        Show();
    }

    public override void Show()
    {
        clickManager.instance.Lock(transform);


        // Any other name skips SetScreen, leaving animItem and the content screens as they were
        // after the previous call.
        if(_item == "HerbsFull")
             SetScreen("0");
        else if(_item == "CrystallOfLightFull")
             SetScreen("1");

        Time.timeScale = 1;

        base.Show();
    }

    public override void Hide()
    {
        clickManager.instance.Unlock();
        base.Hide();
    }

    public virtual void Ok()
    {
        Hide();
    }

    public virtual void OpenExposition()
    {
        Hide();
        Exposition.instance.OpenFromLevel();
    }

    public virtual void SetScreen(string i)
    {
        Debug.Log("UI." + _item);

        // Every header text mesh, including inactive ones, gets the same localized item title.
        var lst = transform.FindChild("window/header/itemname").GetComponentsInChildren(typeof(tk2dTextMesh), true);
        for(var j = 0; j<lst.Length; j++)
        {
            (lst[j] as tk2dTextMesh).text = LanguageManager_js.GetText("Item_" + _item + "_header");
            (lst[j] as tk2dTextMesh).Commit();
        }

        // Every content child except "box" is disabled first, and then only the screen named by
        // the index string is enabled.
        foreach(var child in transform.FindChild("window/content"))
        {
            var a = child as Transform;
            if(a.name != "box")
            {
                a.active = false;
            }
        }

        var locale_box = transform.FindChild("window/content/" + i);
        locale_box.active = true;

        var count = 0;
        if(_item != string.Empty)
        {
            try{
                // The last character of the item name says how many Front pieces to show. A name
                // ending in 3 gives 3; a non-digit ending leaves 0.
                count = int.Parse(_item.Substring( _item.Length - 1));
            }catch(System.Exception)
            {
            }

        }

        var lst_front = locale_box.FindChild("Front").GetComponentsInChildren(typeof(tk2dSprite), true);
        for(var j = 0; j<lst_front.Length; j++)
        {
            // With a count of 3, sprites whose names end in 0, 1 or 2 are shown and higher ones
            // are hidden. A sprite name that does not end in a digit stays visible, and a count of
            // 0 hides every sprite.
            if(count == 0)
                (lst_front[j] as tk2dSprite).transform.active = false;
            else
            {
                try{
                    var name = int.Parse((lst_front[j] as tk2dSprite).name.Substring( (lst_front[j] as tk2dSprite).name.Length - 1));
                    (lst_front[j] as tk2dSprite).transform.active = name < count;
                }catch(System.Exception)
                {
                    (lst_front[j] as tk2dSprite).transform.active = true;
                }
            }
        }

        print(_item);
        // animItem is the Front child named exactly like the item; _OnShow reads it when the show
        // transition ends.
        animItem = locale_box.FindChild("Front/"+_item);
    }
    public override void OnWindowShowEnd()
    {
        bgMusic.inst.play( "achivment" );

        StartCoroutine(_OnShow());
    }

    public override void OnWindowHideEnd()
    {
        // Adding happens only here, after the window has fully hidden, and only for a non-empty
        // name.
        if(_item != string.Empty)
            Inventory.instance.Add(_item);

        _item = string.Empty;
    }

    public virtual IEnumerator _OnShow()
    {
        Keyframe[] ks = new Keyframe[3];
        ks[0] = new Keyframe(0, animItem.localPosition.y);
        ks[1] = new Keyframe(0.5f, animItem.localPosition.y + 500);
        ks[2] = new Keyframe(1, animItem.localPosition.y);

        var anim = new AnimationCurve(ks);

        animItem.active = true;

        var pos = animItem.localPosition.x;
        var spr = animItem.GetComponent<tk2dSprite>();
        float tmr = 0;

        // Over one second the sprite's alpha follows SmoothStep from 0 to 1 while it slides in
        // from 3000 units to the left. Lerp and SmoothStep both clamp, so overshooting 1 on the
        // last frame lands on the final pose.
        while(tmr < 1)
        {
            tmr += Time.deltaTime;
            var alpha = Mathf.SmoothStep(0, 1, tmr);
            var color = spr.color;
                color.a = alpha;
            spr.color = color;

            var x = Mathf.Lerp(pos-3000,pos, tmr);
            var p = animItem.localPosition;
                p.x = x;
            animItem.localPosition = p;

            yield return null;
        }

        StartCoroutine(Shake());
        animItem.active = true;
    }

    public virtual IEnumerator Shake()
    {
        var w = transform.FindChild("window");
        float tmr = 0;

        while(tmr < 1)
        {
            // Time advances at double rate, so the shake lasts half a second. Its amplitude falls
            // linearly from 4 to 0, and afterwards the window is reset to the origin.
            tmr += Time.deltaTime * 2;

            var shake = Mathf.Sin(tmr*30)*(4-4*tmr);

            var p = w.localPosition;
                p.y = shake;
            w.localPosition = p;
            yield return null;
        }
        w.localPosition = new Vector3(0,0,0);
    
        StartCoroutine( FireWorks() );
    }

    public virtual IEnumerator FireWorks()
    {
        var f1 = transform.FindChild("window/fw1");
        var f2 = transform.FindChild("window/fw2");
        var f3 = transform.FindChild("window/fw3");

        var p1 = f1.GetComponent<ParticleEmitter>();
        var p2 = f2.GetComponent<ParticleEmitter>();
        var p3 = f3.GetComponent<ParticleEmitter>();

        // Each emitter bursts once with a firework sound, one second apart.
        p1.Emit();
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

        p2.Emit();
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

        p3.Emit();
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

    }
}
