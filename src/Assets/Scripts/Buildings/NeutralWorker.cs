/*
 * A neutral worker that Aerin recruits. After a half-second pickup it walks the shortest waypoint
 * path to the main building, turning its model toward each segment, and is then deleted. state is
 * 1 while walking and 0 again on arrival. At that point Level becomes 1, a cinema command names
 * the reached waypoint, and a task event fires once no object of this type is left.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralWorker : Building, INeutral {
  public int state=0;
  public bool win=false;
  
  public WayPoint[] path;
    
  public Transform axe;
  public Transform paxe;
  public Transform hummer;
  
  public Transform saw;
  public Transform photo;
  
    
  //---------------------------------------------------------------------------
  public override void Start () {
    base.Start();
  }
    
  //---------------------------------------------------------------------------
  public override void  Initialize () {
    Model3d=true;
    Level = 0;
    AccessLevels=new int[]{0,1};
    
    axe.active=false;
    paxe.active=false;
    hummer.active=false;
    
    saw.active=false;
    photo.active=false;  
  }
  
  //---------------------------------------------------------------------------
  public override void AerinReached (){
    base.AerinReached();
    
    var aerin=UnitsController.instance.MyAerin;
    aerin.CurrentState = Aerin.UnitState.Pickup;

    StartCoroutine(ReturnAfterWork());    
  }
  
  public override IEnumerator ReturnAfterWork (){
    yield return new WaitForSeconds(0.5f);
    AerinFinished();
  }
  
  public override void AerinFinished (){
    
    base.AerinFinished();

    StartCoroutine(Run());

  }
   
  public IEnumerator Run () {
    var place=(MainBuilding)FindObjectOfType(typeof(MainBuilding));
    if (!place) {
      print("** работнику некуда идти");
      yield break;
    }
    
    var wp=place.ConnectedPoint;
    
    if (!wp) {
      print("** не правильная иерархия");
      yield break;
    }
    
    path = WayPointsController.instance.GetShortestPath(ConnectedPoint,wp);
    
    // A path needs at least two waypoints to form a segment; otherwise the worker stays where it
    // is.
    if (path.Length<2) {
      print("** работник не проедет");
      yield break;
    }
    
    state=1;

    var length=0f;    
    for (int i=1;i<path.Length;i++) length+=Vector3.Distance(path[i].transform.position,path[i-1].transform.position);
    
    Transform model=transform.FindChild("ModelHolder");
    
    var pos=0f;
    WayPoint segmentFrom=null;
    WayPoint segmentTo=null;

    ((Animator)GetComponentInChildren(typeof(Animator))).Play("Run");

    while (true) {
      // Advances 160 units per second along the path, so a 320-unit path takes two seconds.
      pos+=Time.deltaTime*80*2;
      pos=Mathf.Clamp(pos,0,length);
      
      if (pos==length) break;
      
      //-------------------------------------------------------------------
      
      Vector2 p1=new Vector2();
      Vector2 p2=new Vector2();
      
      var l=0f;
      for (int i=1;i<path.Length;i++) {        
        // Finds the segment that contains pos: with segments 100 and 200 long, pos 150 picks the
        // second and leaves l at 100.
        if (pos>l && pos<(l+Vector2.Distance(path[i].transform.position,path[i-1].transform.position))) {          
          
          var prevFrom=segmentFrom;
          var prevTo=segmentTo;
          
          segmentFrom=path[i-1];
          segmentTo=path[i];                    
          
          p1=path[i-1].transform.position;
          p2=path[i].transform.position;                   

          break;
        }        
        l+=Vector2.Distance(path[i].transform.position,path[i-1].transform.position);
      }
      
      // If no segment strictly contains pos, p1 and p2 keep their zero defaults, so they are equal
      // and the walk ends here.
      if (p1==p2) break;
      
      // Distance into the segment: 150 minus 100 gives 50, a 0.25 fraction of the 200-long
      // segment.
      float dt=pos-l;           
      transform.position=Vector2.Lerp(p1,p2,dt/Vector2.Distance(p1,p2));
      
      var localPos=transform.localPosition;
      // Keeps the worker on the local z=0 plane after the 2D interpolation.
      localPos.z=0;
      transform.localPosition=localPos;
      
      var a1=model.localEulerAngles.y;
      var a2=axiTools.Angle(p1,p2);
      
      // Unwraps across 0/360 so the turn takes the short way: 350 to 10 becomes -10 to 10.
      if (Mathf.Abs(a1-a2)>180) if (a1==Mathf.Max(a1,a2)) a1-=360; else a2-=360;
      // Eases only part of the way each frame, so the heading lags behind at sharp corners.
      var ang=Mathf.Lerp(a1,a2,Time.deltaTime*10);      
      
      model.localEulerAngles=new Vector3(0,ang,0);
      
      yield return null;
    };

    ((Animator)GetComponentInChildren(typeof(Animator))).Play("Idle");
    
    ConnectedPoint=wp;
    
    var cmd="worker_reached:"+ConnectedPoint.index;
    CinemaController.instance.Show(cmd);     
    
    state=0;
    Level=1;
        
    BuildingsController.instance.Delete(this,true);

    // The all-gone event fires only when no object of this type is found.
    if (FindObjectsOfType(GetType()).Length==0) {
      Tasks.instance.CheckEvent(GetType()+":DELETE:ALL");
    }
    
  }

  public override int[] NeedToUpgrade()
  {
    return new int[]{0,0,0,0};
  }

}
