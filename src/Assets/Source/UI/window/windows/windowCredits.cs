/*
 * Credits window whose OK button only hides it. Show locks clickManager to the window's transform
 * and Hide unlocks it; the button is wired only in play mode.
 */
using UnityEngine;

public class windowCredits : ui_window
{
    public static windowCredits instance;

    public virtual void Awake() { instance = this; }

    public virtual void Start()
    {
        if(!Application.isPlaying)
            return;
        transform.FindChild("window/footer/button_ok").GetComponent<clickable>().OnClick = ob => Ok();
    }

    public override void Show()
    {
        clickManager.instance.Lock(transform);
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
}
