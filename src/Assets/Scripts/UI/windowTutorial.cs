/*
 * Runs the tutorial popup. Awake registers the singleton and wires the close button and the "don't
 * show again" checkbox to hover and click handlers. Hovering moves a single highlight through the
 * btn field. Clicking the checkbox flips Tutorial.instance.dontshowagain and redraws it. Show
 * fades every sprite and text mesh in, and Close hands Tutorial.instance.Close to Hide.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class windowTutorial : ui_window
{
    [System.NonSerialized]
    public static windowTutorial instance;

    Transform checkbox;
    Transform btn;

    public override void Awake()
    {
        instance = this;

        var btnX = (clickable) transform.FindChild("window/header/button_x").GetComponent(typeof(clickable));
        btnX.OnClick = ob => Close();
        btnX.OnIn = btnIn;
        btnX.OnOut = ob => btnOut();

        checkbox = transform.FindChild("window/content/dontshow/cb");
        var cb = (clickable) checkbox.GetComponent(typeof(clickable));
        cb.OnIn = btnIn;
        cb.OnOut = ob => btnOut();
        cb.OnClick = ob => Switch();
    }

    public override void btnIn(GameObject ob)
    {
        // Clears the previous highlight first, so at most one element shows its hl child at a
        // time.
        if(btn) btnOut();
        btn = ob.transform; 
        btn.FindChild("hl").active = true;
    }
     
    public override void btnOut()
    {
        btn.FindChild("hl").active = false;
        btn = null; 
    }

    public override void Switch()
    {
        Tutorial.instance.dontshowagain = !Tutorial.instance.dontshowagain;
        Check();
    }

    public override void Check()
    {
        // Exactly one of the on and off children is active, mirroring the flag.
        checkbox.FindChild("on").active = Tutorial.instance.dontshowagain;
        checkbox.FindChild("off").active = !Tutorial.instance.dontshowagain; 
    }

    public override void Show()
    {
        ShowWithoutFade();
        StartCoroutine(ShowThroughAlpha()); 
    }

    public override IEnumerator ShowThroughAlpha()
    {
        // Components are collected including inactive children, so parts that are currently hidden
        // get their alpha raised too.
        var images = transform.GetComponentsInChildren(typeof(tk2dBaseSprite), true);
        var texts = transform.GetComponentsInChildren(typeof(tk2dTextMesh), true);

        float tmr = 0;
        while (tmr < 1)
        {
            // Alpha grows by twice the frame time, so the fade reaches 1 after about half a
            // second.
            tmr += Time.deltaTime * 2f;
            for (var i = 0; i < images.Length; i++)
            {
                var c = ((tk2dBaseSprite)images[i]).color;
                c.a = tmr;
                ((tk2dBaseSprite)images[i]).color = c;
            }

            for (var i = 0; i < texts.Length; i++)
            {
                var c = ((tk2dTextMesh)texts[i]).color;
                c.a = tmr;
                ((tk2dTextMesh)texts[i]).color = c;
            }

            yield return null;
        }
    }

    public override void OnWindowShowBegin()
    {
        // axiTools stays locked while the window is showing and is unlocked again in
        // OnWindowShowEnd.
        axiTools.Lock(true);
    }

    public override void OnWindowShowEnd()
    {
        axiTools.Lock(false);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Close()
    {
        // Turns off the close button's hover highlight directly, so it is not left lit after the
        // window hides.
        transform.FindChild("window/header/button_x/hl").active = false;
        Hide(Tutorial.instance.Close);
    }
}
