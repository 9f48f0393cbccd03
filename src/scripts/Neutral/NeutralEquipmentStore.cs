/*
 * A neutral store that Aerin works at. AerinReached puts her into Speak and starts
 * ReturnAfterWork, which reports progress over 8 seconds and then calls AerinFinished.
 * AerinFinished raises Level and adds "equipment" to the inventory. Initialize starts the store at
 * Level 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralEquipmentStore : Building, INeutral{

    public override void Start (){
        base.Start ();
    }

    //Initialize
    public override void Initialize (){
        AccessLevels = new int[]{0,1};
        Level = 0;
    }

    public override void AerinReached (){
        base.AerinReached ();

        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak;


        StartCoroutine(ReturnAfterWork());

    }


    public override IEnumerator ReturnAfterWork (){
        float tmr = 0;
        // Progress is time over duration: after 4 seconds it is 4 / 8 = 0.5.
        while (tmr < TimeToUpgrade()) {
            tmr += Time.deltaTime;
            UpdateProgress (tmr / TimeToUpgrade ());
            yield return null;
        }
        AerinFinished();

    }

    public override void AerinFinished (){
        base.AerinFinished ();

        Level = Level + 1;

        Inventory.instance.Add("equipment");

    }

    public override int TimeToUpgrade() { return 8; }
    public override int[] NeedToUpgrade (){ return new int[]{ 10, 20, 20, 10 }; }
}
