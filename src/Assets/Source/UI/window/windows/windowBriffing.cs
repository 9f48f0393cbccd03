/*
 * Level briefing window. Show starts the level music, locks clicks to the window and fills it with
 * localized text for the current level: the brief, one row per task goal, and a numbered title.
 * Hide disables the goal rows, unpauses through iUI and releases the click lock. The OK button
 * only calls Hide. BonusIn and BonusOut show and hide an info panel placed over a hovered bonus
 * icon.
 */
using UnityEngine;
using System.Collections;

public class windowBriffing : ui_window
{
    public static windowBriffing instance;
    private Transform info;

    public virtual void Awake() { instance = this; }

    public virtual void Start()
    {
        transform.FindChild("window/footer/button").GetComponent<clickable>().OnClick = ob => Ok();
    }

    public override void Show()
    {
        StartCoroutine( PlayMusic() );
        clickManager.instance.Lock(transform);

        var text = LanguageManager_js.GetText("Brif." + LevelController.instance.LevelName );

        var tmesh = transform.FindChild("window/content/brif_text").GetComponent<tk2dTextMesh>();
        tmesh.text = text;
        tmesh.Commit();

        var taskCount = Tasks.instance.GetTasksCount();
        var prefix = LanguageManager_js.GetText("UI.Briffing.goalprefix");

        var tbase = transform.FindChild("window/content/goals_text/goals"); 

        // One row is enabled per task, in task order, so the goals container needs at least as
        // many children as Tasks reports.
        for(var i=0;i<taskCount;i++)
        {
            var child = tbase.GetChild( i );
            child.active = true;

            var tm = child.GetChild(0).GetComponent<tk2dTextMesh>();
            tm.text = LanguageManager_js.GetText( Tasks.instance.GetTask(i).text );
            tm.Commit();
        }

            var level_num = 0 ;
            try{
                // Characters 1 and 2 of the level name are read as the number, so a name whose
                // second and third characters are "07" gives 7. On failure the error is printed
                // and 0 is kept.
                level_num = int.Parse(LevelController.instance.LevelName.Substring(1,2)); 
            }catch(System.Exception e)
            {
                print(e);
            }

            // The title is written only for three-character level names; any other length just
            // logs a warning and leaves the title as it was.
            if(LevelController.instance.LevelName.Length == 3)
            {
                var text_name = transform.FindChild("window/frame/u/stone/text").GetComponent<tk2dTextMesh>();
                var level_name = LanguageManager_js.GetText("LevelName." + LevelController.instance.LevelName); 

                text_name.text = LanguageManager_js.GetText("UI.level") + level_num.ToString() + " - " + level_name;
                text_name.Commit();
            }else{
                 Debug.LogWarning("не форматный левел");
            }

        base.Show();
    }

    public virtual IEnumerator PlayMusic()
    {
        bgMusic.inst.play( "level_start" );
        if( LevelController.instance.musicSound != string.Empty )
        {
            float tmr = 0;
            // Counts three seconds of Time2 time, so the level's own track starts three seconds
            // after the start jingle, and only when a track name is set.
            while(tmr < 3){ tmr += Time2.deltaTime; yield return null; }
            bgMusic.inst.play( LevelController.instance.musicSound, true );
        }
    }

    public override void Hide()
    {
        var tbase = transform.FindChild("window/content/goals_text/goals");
        // Exactly four rows are disabled whatever the task count, so the container must hold at
        // least four children.
        for(var i=0;i<4;i++)
        {
            var child = tbase.GetChild(i);
                child.active = false;
        }

        iUI.instance.UnPause();

        clickManager.instance.Unlock();
        base.Hide();
    }

    public virtual void Ok()
    {
        Hide();
    }

    public virtual void BonusIn( GameObject ob )
    {
        var text = info.FindChild("text").GetComponent<tk2dTextMesh>();
        // The icon's name from its fourth character on is read as a 1-based index into Bonuses, so
        // a suffix of 2 selects Bonuses[1].
        var tname = "bonus_info." + BonusController.instance.Bonuses[int.Parse(ob.name.Substring(3))-1].Type.ToString();
        text.text = LanguageManager_js.GetText( tname );
        text.Commit();

        var pos = info.position;
        pos.x = ob.transform.position.x;
        info.position = pos;

        info.active = true;
    }

    public virtual void BonusOut( GameObject ob )
    {
        info.active = false;
    }
}
