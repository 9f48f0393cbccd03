/*
 * A captured worker that Jim frees and that then runs to the main building. Initialize hides the
 * five tool transforms and plays the leashed animation. JimReached puts Jim into Use and starts
 * ReturnAfterWork, which reports progress over TimeToUpgrade seconds and then calls JimFinished.
 * JimFinished raises Level, plays unleashed and starts Run, which moves the object along the
 * shortest waypoint path, may add a worker, and deletes this building. state is 1 only while Run
 * is moving it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCapturedWorker : Building, INeutral{

    public int state;
    public bool win;
    public WayPoint[] path;
    int _timeToUpgrade;

    public Transform axe;
    public Transform paxe;
    public Transform hummer;
    public Transform saw;
    public Transform photo;


    public override void Start (){
        base.Start ();
        // TimeToUpgrade returns this value, so the work lasts 4 seconds.
        _timeToUpgrade = 4;
    }

    public override void Initialize (){
        Model3d = true;
        Level = 0;
        AccessLevels = new int[]{0,1};

        axe.active = false;
        paxe.active = false;
        hummer.active = false;
        saw.active = false;
        photo.active = false;

        var anim = (Animator)GetComponentInChildren(typeof(Animator));
        anim.Play("leashed");

    }

    public override void JimReached (){
        base.JimReached ();

        Jim jim = UnitsController.instance.MyJim;
        jim.CurrentState = Jim.UnitState.Use;

        StartCoroutine(ReturnAfterWork());
    }


    public override IEnumerator ReturnAfterWork (){
        float tmr = 0;
        // Progress is elapsed time over duration: after 2 seconds it is 2 / 4 = 0.5.
        while (tmr < TimeToUpgrade()) {
            tmr += Time.deltaTime;
            UpdateProgress (tmr / TimeToUpgrade ());
            yield return null;
        }
        JimFinished();

    }

    public override void JimFinished (){
        base.JimFinished ();

        Level = Level + 1;

        var anim = (Animator)GetComponentInChildren(typeof(Animator));
        anim.Play("unleashed");
        StartCoroutine (Run());

    }


    public IEnumerator Run (){

        // If there is no MainBuilding, no connected point or a path with fewer than two points,
        // Run stops early, and the worker stays with state 0 and is not deleted.
        MainBuilding b = (MainBuilding)FindObjectOfType(typeof(MainBuilding));
        if (!b) {
            print("** работнику некуда идти");
            yield break;
        }

        print("place.ConnectedPoint "+b.ConnectedPoint);
        WayPoint p = b.ConnectedPoint;
        if (!p) {
            print("** не правильная иерархия");
            yield break;
        }

        path = WayPointsController.instance.GetShortestPath(ConnectedPoint, p);

        if (path.Length < 2) {
            print("** работник не проедет");
            yield break;
        }
        state = 1;

        float distance = 0;
        // Total path length: points (0,0), (300,0) and (300,400) give 300 + 400 = 700.
        for (int i = 1;i<path.Length;i++) distance += Vector3.Distance(path[i].transform.position,path[i-1].transform.position);

        Transform model = transform.FindChild("ModelHolder");

        float tmr = 0;
        WayPoint lastWP = null;
        WayPoint newWP = null;

        var anim2 = (Animator)GetComponentInChildren(typeof(Animator));
        anim2.Play("Run");

        while (true) {
            // tmr is distance travelled at 160 units per second, so 700 units take about 4.4
            // seconds. Clamping makes the loop end exactly on arrival.
            tmr += (Time.deltaTime*160);
            tmr = Mathf.Clamp(tmr,0,distance);
            if (tmr == distance) break;

            Vector2 from = Vector2.zero;	
            Vector2 to = Vector2.zero;	
            float curd = 0;
            // Finds the segment that contains tmr by adding up segment lengths. The comparisons
            // are strict, so on a segment boundary no segment matches, from equals to, and the
            // loop exits.
            for (int i = 1;i<path.Length;i++) {
                if (tmr > curd && tmr < curd + Vector2.Distance(path[i].transform.position,path[i-1].transform.position)) {
                    lastWP = path[i-1];
                    newWP = path[i];
                    from = path[i-1].transform.position;
                    to = path[i].transform.position;
                    break;
                }
                curd += Vector2.Distance(path[i].transform.position,path[i-1].transform.position);
            }
            if (from == to) break;
            // Offset into the segment: with tmr 400 on the 400-long second segment (curd 300), the
            // lerp factor is 100 / 400 = 0.25.
            float val = tmr - curd;
            transform.position = Vector2.Lerp(from,to,val/Vector2.Distance(from,to));


            var pos = transform.localPosition;
            pos.z = 0;
            transform.localPosition = pos;

            //Рассчитываю угол Y до поворота
            float oldrot = model.localEulerAngles.y;
            //Рассчитываю угол Y после поворота
            float newrot = axiTools.Angle(from,to);
            //Рассчитываю разницу между 
            if (Mathf.Abs(oldrot-newrot) > 180) if (oldrot == Mathf.Max(oldrot,newrot)) oldrot -= 360; else newrot -= 360;

            // Eases the model's Y angle toward the heading each frame. Going from 350 to 10, old
            // becomes -10, so it turns through 0 and not through 180.
            float z = Mathf.Lerp(oldrot,newrot,Time.deltaTime*10);
            model.localEulerAngles = new Vector3(0,z,0);

            yield return null;
        }

        anim2.Play("Idle");

        // Arrival: a worker is added only while fewer than three exist, then this building is
        // deleted.
        ConnectedPoint = p;
        state = 0;
        Level = 1;

        if (UnitsController.instance.Workers.Length < 3) UnitsController.instance.AddWorker();


        BuildingsController.instance.Delete(this, true);
    }

    public override int[] NeedToUpgrade (){ return new int[]{ 0, 5, 0, 5 }; }
    public override int TimeToUpgrade() { return _timeToUpgrade; }

}
