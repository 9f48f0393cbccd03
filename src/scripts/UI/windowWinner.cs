/*
 * Shows the level-complete window, but only when no dialogue, cutscene, film or photo is on
 * screen. Show starts the firework loop and ShowFromTopOfTheScreen. That coroutine fades in the
 * localized title, holds and then plays the window animations, and finally starts _OnWindowShowEnd
 * to reveal stars according to the stars field. FireWorks runs until windowState becomes closing,
 * then resets the title and window. Ok returns to the map and Restart reloads the current level.
 * Both go through Hide, which releases the click lock taken in Show.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class windowWinner : ui_window
{
    [System.NonSerialized]
    public static windowWinner instance;
    /// <summary>
    /// Stars earned on the level, read through instance in _OnWindowShowEnd.
    /// </summary>
    public int stars = 0;

    public override void Awake()
    {
        instance = this;
    }

    public override void Start()
    {
        var okbtn = (clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable));
        okbtn.OnClick = ob => Ok();

        var replaybtn = (clickable)transform.FindChild("window/footer/button_replay").GetComponent(typeof(clickable));
        replaybtn.OnClick = ob => Restart(); 
    }

    public override void Restart()
    {
        // Stores the current level as the selected one, so LoadLevel, run as the fade's callback,
        // opens Loading with this level selected.
        MapController.instance.selectedLevel = LevelController.instance.LevelName;
        StartCoroutine(fade.instance.In(LoadLevel));
        Hide();
    }

    public override void LoadLevel()
    {
        Loading.instance.Open();
    }

    public override void Show()
    {
        // If another presenter owns the screen, only a log message is printed and nothing is
        // shown.
        if(Dialogue.instance.IsShown())
            print("показан диалог. пусть сам и открывает WIN-окно");
        else if (Cutscenes.instance.IsPlaying)
            print("показана катсцена. пусть сама и закрывает WIN-окно"); 
        else if (CinemaController.instance.IsPlaying)
            print("показано кино. пусть само и закрывает WIN-окно");
        else if (windowPhoto.instance.IsShown())
            print("показано фото. пусть само и закрывает WIN-окно");
        else
        {
            // Clicks are locked to this window until Hide calls Unlock.
            clickManager.instance.Lock(transform);

            // WaitForSeconds and Time.deltaTime both follow timeScale, so the fades, delays and
            // firework timing below run at the editor scale; a scale of 0 would stall them.
            Time.timeScale = 1*EditorController.instance.TimeScale;
            StartCoroutine(FireWorks());
            StartCoroutine(AnimFallShow(true));
            StartCoroutine(ShowFromTopOfTheScreen()); 
        }
    }

    public override IEnumerator ShowFromTopOfTheScreen()
    {
        transform.FindChild("txt").active = true;
        transform.FindChild("txt/shadow").active = true;

        var txt = (TextMesh)transform.FindChild("txt").GetComponent(typeof(TextMesh));
        var txt_shadow = (TextMesh)transform.FindChild("txt/shadow").GetComponent(typeof(TextMesh));

        string briftext = LanguageManager_js.GetText("UI.levelcomplete");
        txt.text = briftext;
        txt_shadow.text = briftext;
        
        float tmr = 0;
        while (tmr < 1)
        {
            // Alpha reaches 1 after about half a second; the last step can pass 1, so alpha is set
            // to exactly 1 after the loop.
            tmr += Time.deltaTime * 2;
            {
                var c = txt.color;
                c.a = tmr;
                txt.color = c;
            }
            {
                var c = txt_shadow.color;
                c.a = tmr;
                txt_shadow.color = c;
            }          
            yield return null;
        }
        {
            var c = txt.color;
            c.a = 1;
            txt.color = c;
        }
        {
            var c = txt_shadow.color;
            c.a = 1;
            txt_shadow.color = c;
        }


        // Playing and then setting speed to 0 holds the header animation at its start until
        // _OnWindowShowEnd sets speed back to 1.
        transform.FindChild("window/header/anim").GetComponent<Animator>().Play("end_level_window", 0);
        transform.FindChild("window/header/anim").GetComponent<Animator>().speed = 0;

        yield return new WaitForSeconds(2);

        // The flying stars are hidden before the window animation, so only those earned are
        // enabled again later.
        Transform star = null;
        star = transform.FindChild("window/content/Stars/star_fly_1");
        star.active = false;

        star = transform.FindChild("window/content/Stars/star_fly_2");
        star.active = false;

        star = transform.FindChild("window/content/Stars/star_fly_3");
        star.active = false;

        transform.FindChild("window").GetComponent<Animation>().Play("windowWiner_anim");

        yield return new WaitForSeconds(1);

        StartCoroutine(_OnWindowShowEnd()); 
    } 
    
    public override void Hide()
    {
        clickManager.instance.Unlock();
        base.Hide();
    }

    public override void Ok()
    {
        iUI.instance.MapOpen();
        Hide();
    }

    public override void OnWindowShowBegin()
    {
    }

    public override IEnumerator _OnWindowShowEnd()
    {
        bool continueGame = true;
        transform.FindChild("window/header/anim").GetComponent<Animator>().speed = 1;
        transform.FindChild("window/header/anim").GetComponent<Animator>().Play("end_level_window");

        // continueGame is fixed at true, so stars are shown only when Mode is not 1 and
        // ContinueGame is false.
        if (LevelController.instance.Mode != 1 && LevelController.instance.ContinueGame != continueGame)
        {
            yield return new WaitForSeconds(0.3f);
            transform.FindChild("window/content/Stars/star_fly_1").active = true;
            transform.FindChild("window/content/Stars/star_fly_1").GetComponent<Animator>().Play("Green_star");
            yield return new WaitForSeconds(0.2f);
            // The first star appears whenever this branch runs, even with stars at 0. Example:
            // stars = 2 shows star 1 after 0.3 s and star 2 after another 0.2 s, and the third
            // check fails.
            if (instance.stars > 1)
            {
                transform.FindChild("window/content/Stars/star_fly_2").active = true;
                transform.FindChild("window/content/Stars/star_fly_2").GetComponent<Animator>().Play("Green_star");
            }
            yield return new WaitForSeconds(0.2f);
            if (instance.stars > 2)
            {
                transform.FindChild("window/content/Stars/star_fly_3").active = true;
                transform.FindChild("window/content/Stars/star_fly_3").GetComponent<Animator>().Play("Green_star");
            }
        }     
    }

    public override void OnWindowHideBegin()
    {
    }

    public override IEnumerator FireWorks()
    {
        var f1 = transform.FindChild("winner_fireworks1");
        var f2 = transform.FindChild("winner_fireworks2");
        var f3 = transform.FindChild("winner_fireworks3");
         
        f1.active = true;
        f2.active = true;
        f3.active = true;

        var p1 = (ParticleSystem)f1.GetComponent(typeof(ParticleSystem));
        var p2 = (ParticleSystem)f2.GetComponent(typeof(ParticleSystem));
        var p3 = (ParticleSystem)f3.GetComponent(typeof(ParticleSystem));

        p1.Emit(10);
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

        p2.Emit(10);
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

        p3.Emit(10);
        bgMusic.inst.playforce("firework");
        yield return new WaitForSeconds(1);

        // Counts bursts so far, starting at 3 for the opening ones.
        int fireworkCounter = 3;  

        while (windowState != WindowState.closing)
        {

            // New bursts start only while fewer than seven have fired. Each frame can relaunch up
            // to three systems, so the count ends between 7 and 9; after that the loop idles until
            // closing.
            if (fireworkCounter < 7)
            {
                if (p1.particleCount == 0)
                {
                    // A system with no live particles left is moved to a random point using the
                    // screen's pixel ranges for x and y at a fixed z of -105, then emits again.
                    f1.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height,
                        -105);
                    p1.Emit(10);
                    bgMusic.inst.playforce("firework");
                    fireworkCounter++;
                }
                if (p2.particleCount == 0)
                {
                    f2.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height,
                        -105);
                    p2.Emit(10);
                    bgMusic.inst.playforce("firework");
                    fireworkCounter++;
                }
                if (p3.particleCount == 0)
                {
                    f3.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height,
                        -105);
                    p3.Emit(10);
                    bgMusic.inst.playforce("firework");
                    fireworkCounter++;
                }
            }

            yield return null;
        }
        f1.active = false;
        f2.active = false;
        f3.active = false;

        var txt = (TextMesh)transform.FindChild("txt").GetComponent(typeof(TextMesh));
        var txt_shadow = (TextMesh)transform.FindChild("txt/shadow").GetComponent(typeof(TextMesh));

        {
            // Once closing, the title is made transparent and deactivated and the window is moved
            // to local y 800, undoing what Show changed.
            var c = txt.color;
            c.a = 0;
            txt.color = c;
        }
        {
            var c = txt_shadow.color;
            c.a = 0;
            txt_shadow.color = c;
        }          

        transform.FindChild("txt").active = false;
        transform.FindChild("txt/shadow").active = false;

        {
            var c = transform.FindChild("window").localPosition;
            c.y = 800;
            transform.FindChild("window").localPosition = c;
        }
    }
}
