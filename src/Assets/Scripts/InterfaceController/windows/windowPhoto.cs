/*
 * Shows a photo popup with a localized caption and an animated reveal. Show(string) stores the
 * sprite name and fills the caption, and Show() locks clicks to this window and resets the time
 * scale. When the base show transition ends, _OnShow tilts the frame, fades it in, then reveals
 * the photo while Shake bobs the window. Hide unlocks clicks and lets Tasks check for a win.
 * OnWindowHideEnd then restores the half-transparent, hidden state that _OnShow expects at its
 * next start.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class windowPhoto : ui_window
{
    /// <summary>
    /// Assigned in Awake, so other code reaches whichever instance awoke last through this static
    /// field.
    /// </summary>
    [System.NonSerialized]
    static public windowPhoto instance;
    /// <summary>
    /// The "window" child: IsShown reports its active flag, and Show(string) finds the caption text
    /// under it.
    /// </summary>
    UnityEngine.Transform _bg;
    private int p;
    private int count;
    UnityEngine.Transform animItem;
    /// <summary>
    /// The sprite name from Show(string); Start clears it, and _OnShow passes it to SetSprite.
    /// </summary>
    private string _photo;
    public windowPhoto()
    {
    }
    public override void Awake()
    {
        instance = this;
        _bg = transform.FindChild("window");
    }
    public override void Start()
    {
        // Outside play mode the button is not wired.
        if (!UnityEngine.Application.isPlaying)
            return;
        _photo = string.Empty;
        (transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback (this.Ok));
    }
    public override void Show(string photo)
    {
        _photo = photo;
        tk2dTextMesh descr = _bg.FindChild("content/decription/txt").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
        // The caption key is "UI." plus the photo name, so Show("cat") looks up "UI.cat".
        descr.text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition("UI.", photo));
        descr.Commit();
        Show();
    }
    public override void Show()
    {
        clickManager.instance.Lock(transform);
        // The fade and shake loops advance by Time.deltaTime, which scales with timeScale; at 0
        // they would never finish.
        UnityEngine.Time.timeScale = 1f;
        base.Show();
    }
    public override void Hide()
    {
        clickManager.instance.Unlock();
        base.Hide();
        // Runs after the window is hidden, so the win check happens once the popup is gone.
        Tasks.instance.PreCheckWin(null);
    }
    public override void Ok()
    {
        Hide();
    }
    public override bool IsShown()
    {
        return _bg.active;
    }
	public override void OnWindowShowEnd()
	{
	    // The reveal starts only after the base show transition has finished.
	    StartCoroutine_Auto(_OnShow());
	}
    public override void OnWindowHideEnd()
    {
        UnityEngine.Transform frame = transform.FindChild("window/content/photoframe");
        tk2dBaseSprite frame_image = frame.GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite;
        tk2dBaseSprite box_image = frame.transform.FindChild("black").GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite;

        // Alpha goes back to 0.5, the value the first fade in _OnShow starts from, and the photo
        // is turned off until that fade completes again.
        UnityEngine.Color _color = frame_image.color;    
        _color.a = 0.5f;
        frame_image.color = _color;

        _color = box_image.color;
        _color.a = 0.5f;
        box_image.color = _color;

        UnityEngine.Transform newPhoto;
        newPhoto = frame.transform.FindChild("photo");
        newPhoto.active = false;
        frame.active = false;
    }
    public override IEnumerator _OnShow()
    {
        UnityEngine.Transform frame = transform.FindChild("window/content/photoframe");
        UnityEngine.Quaternion _quaternion = frame.localRotation;
        UnityEngine.Vector3 _vector3 = _quaternion.eulerAngles;
        // Each showing gets a new random tilt between -10 and 10 degrees around z.
        _vector3.z = UnityEngine.Random.Range(-10f, 10f);
        _quaternion.eulerAngles = _vector3;
        frame.localRotation = _quaternion;

        tk2dSprite frame_image = frame.GetComponent(typeof(tk2dSprite)) as tk2dSprite;
        tk2dBaseSprite box_image = frame.transform.FindChild("black").GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite;
        (frame.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation).Play("windowPhoto");
        frame.active = true;

        tk2dSprite newPhoto = frame.transform.FindChild("photo").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
        newPhoto.SetSprite(_photo);

        StartCoroutine_Auto(Shake());

        // tmr grows by three times deltaTime, so this fade takes about a third of a second (about
        // 20 frames at 60 fps); SmoothStep eases the frame alpha from 0.5 to 1, and the black
        // cover copies it.
        float tmr = 0;
        while(tmr < 1) {
          	tmr = tmr + (UnityEngine.Time.deltaTime * 3);
            UnityEngine.Color _color = frame_image.color;
            _color.a = UnityEngine.Mathf.SmoothStep(0.5f, 1, tmr);
            frame_image.color = _color;
            UnityEngine.Color _color_0 = box_image.color;
            _color_0.a = frame_image.color.a;
            box_image.color = _color_0;
            yield return null;
        }
        // The photo turns on only once the frame is opaque, then the black cover fades from 1 to 0
        // over about one second to uncover it.
        newPhoto.active = true;
        tmr = 0;
        while(tmr < 1) {
          	tmr = tmr + UnityEngine.Time.deltaTime;
            UnityEngine.Color _color = box_image.color;
            _color.a = UnityEngine.Mathf.SmoothStep(1, 0, tmr);
            box_image.color = _color;
            yield return null;
        }
    }
       
    public override IEnumerator Shake()
    {
        UnityEngine.Transform shaked = transform.FindChild("window");
        // The shake starts 0.2 seconds after the reveal begins.
        yield return new UnityEngine.WaitForSeconds(0.2f);
        float tmr = 0;
        while(tmr < 1) {
            // Runs about half a second; y = sin(30·tmr)·(4 − 4·tmr), so the swing shrinks linearly
            // from 4 units to 0 (at tmr 0.5 the amplitude is 2).
            tmr = tmr + (UnityEngine.Time.deltaTime * 2);
            UnityEngine.Vector3 _vector3 = shaked.localPosition;
            _vector3.y = UnityEngine.Mathf.Sin(tmr * 30) * (4 - 4 * tmr);
            shaked.localPosition = _vector3;
            yield return null;
        }
        // The last step can push tmr past 1, so the window is put back exactly at the origin,
        // which also zeroes x and z.
        shaked.localPosition = new UnityEngine.Vector3(0, 0, 0);
    }
    public override IEnumerator FireWorks()
    { 
        UnityEngine.Transform f1 = transform.FindChild("window/fw1");
        UnityEngine.Transform f2 = transform.FindChild("window/fw2");
        UnityEngine.Transform f3 = transform.FindChild("window/fw3");
        UnityEngine.ParticleEmitter p1 = f1.GetComponent(typeof(UnityEngine.ParticleEmitter))as UnityEngine.ParticleEmitter;
        UnityEngine.ParticleEmitter p2 = f2.GetComponent(typeof(UnityEngine.ParticleEmitter))as UnityEngine.ParticleEmitter;
        UnityEngine.ParticleEmitter p3 = f3.GetComponent(typeof(UnityEngine.ParticleEmitter))as UnityEngine.ParticleEmitter;
        // The three emitters fire one second apart, each with the firework sound, and the
        // coroutine ends one second after the third.
        p1.Emit();
        bgMusic.inst.playforce("firework");
        yield return new UnityEngine.WaitForSeconds(1f);
        
        p2.Emit();
        bgMusic.inst.playforce("firework");
        yield return new UnityEngine.WaitForSeconds(1f);
        p3.Emit(); 
        bgMusic.inst.playforce("firework");
        yield return new UnityEngine.WaitForSeconds(1f);
     }
}
