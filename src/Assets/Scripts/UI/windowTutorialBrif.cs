/*
 * Tutorial briefing window that confines clicks to itself while shown; its OK button unlocks
 * clicks and hides the window, passing Tutorial.instance.Close to Hide.
 */
using UnityEngine;

[System.Serializable]
public class windowTutorialBrif : ui_window
{
    [System.NonSerialized]
    public static windowTutorialBrif instance;

    public override void Awake()
    {
        instance = this; 
    }

    public override void Start()
    {
        var okbtn = (clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable));
        okbtn.OnClick = ob => Ok();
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

    public override void Ok()
    {
        // Unlocks here because the next line calls the Hide overload that takes a callback, not
        // this class's parameterless Hide override.
        clickManager.instance.Unlock();
        Hide(Tutorial.instance.Close);
    }
}
