/*
 * Shows a list window that scrolls when a pin is dragged along a vertical slider. Start does
 * nothing outside play mode. In play mode it wires the OK button to Close, the slider's drag
 * callback to Drag, and its in and out callbacks to coroutines that fade the pin's highlight
 * sprite. Drag first moves the pin, then sets the list panel's offset from the pin's clamped local
 * height.
 */
using UnityEngine;
using System.Collections.Generic;

public class windowAchivments : ui_window
{
    public static windowAchivments instance;
    private dragable slider;
    private Transform pin;
    private Transform scroll;

    private int pinPos = 0;

    public virtual void Awake() { instance = this; }

    public virtual void Start()
    {
        if(!Application.isPlaying)
            return;

        transform.FindChild("window/footer/button_ok").GetComponent<clickable>().OnClick = CompilerGenerated.CallbackAdapter.Adapt(Close);

        slider = transform.FindChild("window/content/slider").GetComponent<dragable>();
        slider.OnDrag = Drag;

        slider.OnIn  = ob => StartCoroutine(higlight_on());
        slider.OnOut = ob => StartCoroutine(higlight_off());

        pin = slider.transform.FindChild("pin");

        scroll = transform.FindChild("window/content/List/ScrollPanel");
    }

    public virtual void Close() { Hide(); }

    public virtual void Drag(Vector2 v)
    {
        var y = v.y;
        var pinPosition = pin.position;
        // Only the pin's height follows the drag point; its x and z stay as they were.
        pinPosition.y = y;
        pin.position = pinPosition;

        var pinLocal = pin.localPosition;
        pinLocal.y = Mathf.Clamp(pin.localPosition.y, -420, -20);
        pin.localPosition = pinLocal;

        // A pin local y of -20 to -420 maps linearly to a list offset of 0 to 780. For example, a
        // pin at -230 gives -(-210)/420*780 = 390.
        var ypos = -(pin.localPosition.y+20)/420*780;
        var scrollLocal = scroll.localPosition;
        scrollLocal.y = ypos;
        scroll.localPosition = scrollLocal;
    }

    public virtual System.Collections.IEnumerator higlight_on()
    {
        var spr = transform.FindChild("window/content/slider/pin/hl").GetComponent<tk2dSprite>();
        float alpha = 0;
        Color color;

        // Each step is the running sum of scaled frame times, so every frame adds more than the
        // last and the fade speeds up. After the loop the alpha is set to exactly 1.
        while(spr.color.a < 1f) { alpha += Time2.deltaTime * 5; color = spr.color; color.a = spr.color.a + alpha; spr.color = color; yield return null; }
        color = spr.color;
        color.a = 1;
        spr.color = color;
    }

    public virtual System.Collections.IEnumerator higlight_off()
    {
        var spr = transform.FindChild("window/content/slider/pin/hl").GetComponent<tk2dSprite>();
        float alpha = 0;
        Color color;

        while(spr.color.a > 0f) { alpha += Time2.deltaTime * 5; color = spr.color; color.a = spr.color.a - alpha; spr.color = color; yield return null; }
        color = spr.color;
        color.a = 0;
        spr.color = color;
    }
}
