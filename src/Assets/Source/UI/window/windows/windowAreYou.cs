/*
 * Confirmation window for quitting: OK hides it and then calls Application.Quit, while Cancel only
 * hides it.
 */
using UnityEngine;

public class windowAreYou : ui_window
{
    public static windowAreYou instance;

    public virtual void Awake() { instance = this; }

    public virtual void Start()
    {
        if(!Application.isPlaying)
            return;

        transform.FindChild("window/footer/button_ok").GetComponent<clickable>().OnClick = ob => Ok();
        transform.FindChild("window/footer/button_cancel").GetComponent<clickable>().OnClick = ob => Cancel();
    }

    public override void Show()
    {
        // Locks clickManager to this window's transform; Hide releases the lock before the base
        // hide runs.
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
        Application.Quit();
    }

    public virtual void Cancel()
    {
        Hide();
    }
}
