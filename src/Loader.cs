/*
 * Holds the Loader singleton and the teardown that empties everything a level load fills.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public partial class Loader : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; the last Loader to wake is the one used.
    /// </summary>
    [NonSerialized]
    public static Loader instance;
                    
        public virtual void Awake()  {
            instance = this;
        }
        
        /// <summary>
        /// Closes dialogue, clears controllers and inventory, stops ambient sound and rain, resets
        /// LevelLoaded and destroys dropped resources.
        /// </summary>
        public virtual void Unload()  {
            Dialogue.instance.FastClose();
            iUI.instance.Reset();
            Dialogue.instance.Clear();
            Inventory.instance.Clear();
            WayPointsController.instance.Clear();
            BuildingsController.instance.Clear();
            DecorsController.instance.Clear();
            BonusController.instance.Clear();
            Tasks.instance.Clear();
            LevelController.instance.StopAmbient();
            UnitsController.instance.Reset();
            iUI.instance.LevelLoaded = false;
            Rainfall.instance.End();
            var drops = Object.FindObjectsOfType(typeof(ResDropped));
			foreach (ResDropped c in drops)
				Object.Destroy(c.gameObject);
        }
}
