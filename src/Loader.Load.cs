/*
 * Reads a level description from an XML file under the streaming assets folder and rebuilds the
 * scene from it as a Unity coroutine, yielding between items so the work is spread over many
 * frames. Sections are handled in a fixed order: resources, waypoints, buildings, decorations,
 * settings with timers and bonuses, tasks, then cinematics. Each owning controller singleton is
 * cleared before its section is read. Waypoints must come before buildings because a building's
 * connectedTo attribute is resolved through WayPointsController. After parsing, the coroutine
 * refreshes editor state and the level number label, waits for background images to finish
 * loading, then marks the level as loaded and starts the rain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

public partial class Loader : MonoBehaviour {
	/// <summary>
	/// Runs as a coroutine, so it has to be driven by StartCoroutine; callers get no return value
	/// and can only see completion through iUI.instance.LevelLoaded turning true at the very end.
	/// Only the XML parse and the resource amounts are guarded. A missing required attribute or a
	/// malformed number elsewhere throws out of the coroutine, which stops it with the level built
	/// only up to that element.
	/// </summary>
	public virtual System.Collections.IEnumerator Load (string levelName) {
		// An empty name ends the coroutine before anything is reset, so whatever level is
		// currently shown stays untouched.
		if (levelName == string.Empty)
			yield break;
		XmlDocument xml = new XmlDocument ();
		// With no resolver set, the parser fetches no external DTDs or entities that a level file
		// might reference.
		xml.XmlResolver = null;
		// The level name becomes a file name under a Levels folder, e.g. "L07" gives the streaming
		// assets path followed by Levels/L07.xml.
		string filePath = Path.Combine (Application.streamingAssetsPath, "Levels/" + levelName + ".xml");
		string result = string.Empty;
		if (filePath.Contains ("://")) {
			WWW www = new WWW (filePath);
			yield return www;
			try
			{
				// Only XmlException is caught: malformed XML is logged and the coroutine stops
				// before any controller has been reset.
				xml.LoadXml(www.text);
			} catch(XmlException e)
			{
				Debug.LogError(e);
				yield break;
			}
		} else
		{
			try{
				// Same rule as the URL branch: a parse error is logged and loading stops with the
				// previous level still in place.
				xml.Load(filePath);
			}catch(XmlException e)
			{
				Debug.LogError(e);
				yield break;
			}
		}
		// Scene changes start only here, after the file has parsed, so a file that fails to parse
		// never leaves a half-cleared level.
		iUI.instance.Reset ();
		// сбрасываем признак продолжения игры
		LevelController.instance.ContinueGame = false;
		// имя уровня
		LevelController.instance.LevelName = levelName;
		// Everything below assumes a top-level config element; without one, root is null and the
		// next lookup throws.
		XmlNode root = xml.SelectSingleNode ("config");

		// The backgroundimage element and its filename attribute are both required for every
		// level; the value is handed to LevelController as a file name.
		LevelController.instance.BackgroundImage = root.SelectSingleNode ("backgroundimage").Attributes.GetNamedItem ("filename").Value;
		// Buildings are cleared early, so the building section further down always starts from an
		// empty set even if the file has no buildings.
		BuildingsController.instance.Clear();
		// Current amounts and the per-resource maxima are zeroed on every load, so a level that
		// omits a max entry ends with a max of 0 for that resource. The init amounts are not reset
		// here.
		LevelController.instance.treeResource = 0;
		LevelController.instance.foodResource = 0;
		LevelController.instance.crystallResource = 0;
		LevelController.instance.waterResource = 0;
		LevelController.instance.treeResourceMax = 0;
		LevelController.instance.foodResourceMax = 0;
		LevelController.instance.crystallResourceMax = 0;
		LevelController.instance.waterResourceMax = 0;
		// The resources section is optional. When it is absent, the init amounts keep whatever an
		// earlier level assigned and SetInitResourceValues is not called at all.
		if (root.SelectSingleNode ("resources") != null) {
			// Scratch value shared by every branch; each branch writes its field only after
			// int.Parse has succeeded.
			int r = 0;

			// Each resource element carries a name and an amount. Names that match none of the
			// eight branches are skipped, and a repeated name overwrites the earlier value, so the
			// last element in file order wins.
			foreach (XmlNode resNode in root.SelectSingleNode ("resources").SelectNodes ("resource")) {
				// The name lookup sits outside any try, so a resource element without a name
				// throws out of the loop. A bad or missing amount is caught instead and the init
				// value falls back to 0, e.g. amount="abc" leaves initTreeResource at 0.
				if (resNode.Attributes.GetNamedItem ("name").Value == "tree") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.initTreeResource = r;
					} catch (Exception e1) {
						LevelController.instance.initTreeResource = 0;
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "food") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.initFoodResource = r;
					} catch (Exception e1) {
						LevelController.instance.initFoodResource = 0;
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "crystall") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.initCrystallResource = r;
					} catch (Exception e1) {
						LevelController.instance.initCrystallResource = 0;
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "water") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.initWaterResource = r;
					} catch (Exception e1) {
						LevelController.instance.initWaterResource = 0;
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "treemax") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.treeResourceMax = r;
					} catch (Exception e1) {

					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "foodmax") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.foodResourceMax = r;
					} catch (Exception e1) {
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "crystallmax") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.crystallResourceMax = r;
					} catch (Exception e1) {
					}
				} else if (resNode.Attributes.GetNamedItem ("name").Value == "watermax") {
					try {
						r = int.Parse (resNode.Attributes.GetNamedItem ("amount").Value);
						LevelController.instance.waterResourceMax = r;
					} catch (Exception e1) {
					}
				}
			}
			// One frame passes after all resources are read, then SetInitResourceValues runs once,
			// after every init value has been assigned.
			yield return null;
			LevelController.instance.SetInitResourceValues ();
		}
		// флаг наличия выхода с уровня
		bool withexit = false;

		// Waypoints are cleared whether or not the new file defines any, so a level without a
		// waypoints section ends up with none.
		WayPointsController.instance.Clear ();
		if (root.SelectSingleNode ("waypoints") != null) {
			// Connections are resolved in two passes because a waypoint may list neighbours that
			// appear later in the file. This map keeps each waypoint's raw neighbour indices,
			// keyed by its own index, until all waypoints exist.
			Dictionary<int, int[]> dict = new Dictionary<int, int[]> ();
			WayPoint wp = null;
			// Sized from the element count so the second pass can walk every waypoint created in
			// the first.
			WayPoint[] wps = new WayPoint[root.SelectSingleNode ("waypoints").SelectNodes ("waypoint").Count];
			int pos = 0;
			int[] connected = null;
			// First pass: create, position and register each waypoint, and store the indices of
			// its connected elements for later.
			foreach (XmlNode wpNode in root.SelectSingleNode ("waypoints").SelectNodes ("waypoint")) {
				wp = WayPointsController.instance.Add ();
				// The index attribute is required; it is the key for both neighbour lists and
				// building connectedTo lookups.
				wp.Index = int.Parse (wpNode.Attributes.GetNamedItem ("index").Value);
				Vector3 wpPos = wp.transform.localPosition;
				// File coordinates are halved and rounded to whole units. Mathf.Round sends exact
				// halves to the even neighbour, so x="101" gives 50.5 and then 50, while x="103"
				// gives 51.5 and then 52. The z value of the existing local position is kept.
				wpPos.x = Mathf.Round(float.Parse (wpNode.Attributes.GetNamedItem ("x").Value, CultureInfo.InvariantCulture) / 2);
				wpPos.y = Mathf.Round(float.Parse (wpNode.Attributes.GetNamedItem ("y").Value, CultureInfo.InvariantCulture) / 2);
				wp.transform.localPosition = wpPos;
				// One slot per connected child element, whatever indices those elements hold.
				connected = new int[wpNode.SelectNodes ("connected").Count];
				// Only the presence of the exit attribute matters, not its value. If several
				// waypoints carry it, WayOut ends up as the last of them in file order.
				if (wpNode.Attributes.GetNamedItem ("exit") != null) {
					// задаем waypoint как выход
					LevelController.instance.WayOut = wp;
					// отмечаем, что выход с уровня на карте присутствует
					withexit = true;
				}
				int cpos = 0;
				// The neighbour array gets its final length now but is filled only in the second
				// pass.
				wp.ConnectedWayPoints = new WayPoint[connected.Length];
				wps [pos++] = wp;
				foreach (XmlNode connectedNode in wpNode.SelectNodes ("connected")) {
					// Each connected element must have an index attribute holding an integer, or
					// parsing stops here.
					connected [cpos++] = int.Parse (connectedNode.Attributes.GetNamedItem ("index").Value);
				}
				// Dictionary.Add throws on a repeated key, so two waypoints with the same index
				// stop loading at this point.
				dict.Add (wp.Index, connected);
				// One frame per waypoint keeps a large map from stalling a single frame.
				yield return null;
			}
			// Second pass: for each waypoint, scan all waypoints and put every one whose Index is
			// in its stored list into ConnectedWayPoints. Slots follow the file order of the
			// waypoints, not the order of the connected elements; a list of 7 then 3 fills
			// waypoint 3 first if waypoint 3 appears earlier in the file.
			foreach (WayPoint w in wps) {
				pos = 0;
				connected = dict [w.index];
				foreach (WayPoint other in wps) {
					if (axiTools.Contains (connected, other.Index)) {
						// Waypoint indices are unique, so each match takes one slot and pos never
						// passes the array length. A listed index with no matching waypoint, or
						// the same index listed twice, leaves a trailing slot null.
						w.ConnectedWayPoints [pos++] = other;
					}
				}
				// One frame per resolved waypoint, as in the first pass.
				yield return null;
			}
		}

		// Buildings are optional; their controller was already cleared near the top of the method.
		if (root.SelectSingleNode ("buildings") != null) {
			// Holds the building made for the current element. It is set back to null at the end
			// of every iteration, so an element with an unknown type cannot reuse the previous
			// element's object.
			Building building = null;
			foreach (XmlNode buildingNode in root.SelectSingleNode ("buildings").SelectNodes ("building")) {

				// The type value is compared with each name in turn, exactly and with case. Every
				// test runs even after a match, but the names are distinct, so at most one
				// building is added per element. A type that matches no name creates nothing; a
				// missing type attribute throws.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "main")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.main);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "workshop")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.workshop);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "canteen")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.canteen);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "pumphouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.pumphouse);
				// sawmill and farm create the workshop and canteen types, so those names give the
				// same building classes as workshop and canteen.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "sawmill")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.workshop);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "farm")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.canteen);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "well")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.well);
				// The lenta flag is set only when that attribute exists, and relies on the
				// lifetree type producing a TreeOfLife.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "lifetree") {
					building = BuildingsController.instance.Add (BuildingsController.buildingType.lifetree);
					if (buildingNode.Attributes.GetNamedItem ("lenta") != null)
						(building as TreeOfLife).Lenta = true;
				}
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "lifetree_place")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.lifetree_place);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "mine")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.mine);
				// griffin and jimplace both create the jimplace type.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "griffin")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.jimplace);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "jimplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.jimplace);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "fishingplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.fishingplace);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "warehouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.warehouse);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "minelarge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.minelarge);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "watertower")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.watertower);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "renewable")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.renewable);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "item")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.item);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "tree")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.tree);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "food")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.food);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "crystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.crystall);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "water")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.water);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerpit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerpit);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbrokenbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbrokenbridge);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerstone);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbigstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigstone);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbigstone2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigstone2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerfire")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerfire);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerfire2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerfire2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbulkstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbulkstone);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbulksticks")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbulksticks);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbigcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigcrystall);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockeranimal")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockeranimal);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerant);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerghostking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerghostking);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockermonster")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermonster);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockermarsh")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermarsh);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpit);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralznahar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralznahar);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutrallighthouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallighthouse);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstickkeeper")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstickkeeper);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldruidsaltar1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar1);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldruidsaltar2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldruidsaltar3")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar3);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstonegiant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstonegiant);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralicecube")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralicecube);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralhangrywolf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhangrywolf);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralnest")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralnest);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsnowball")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnowball);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralmill")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmill);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralairballoon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralairballoon);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldam")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldam);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldam2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldam2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgeyser")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgeyser);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralicewaterfall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralicewaterfall);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpond")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpond);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralroots);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralship")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralship);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcitizen")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcitizen);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralogr")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralogr);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralyeti")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyeti);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldarkcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldarkcrystall);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralparents")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralparents);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwelllava")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwelllava);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralchains")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralchains);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralreddragon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralreddragon);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralmortess")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmortess);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemegg")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemegg);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemhandle")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemhandle);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemkey")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemkey);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itempotion")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itempotion);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemcrystall);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemposoh2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemposoh3")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh3);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemposoh4")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh4);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemposoh5")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh5);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemseed")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemseed);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemlava")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemlava);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerroots);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemscarecrowpumpkin")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowpumpkin);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemscarecrowrag")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowrag);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemscarecrowrake")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowrake);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralscarecrow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralscarecrow);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "healerplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.healerplace);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemgrass")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgrass);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemgoldleaf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgoldleaf);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "market")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.market);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralanimal")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralanimal);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltrees")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltrees);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralhuman")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhuman);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockereviltreant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockereviltreant);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstalagmit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstalagmit);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockergnom")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockergnom);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockergnomking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockergnomking);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemluten")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemluten);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockertroll")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockertroll);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemhorn")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemhorn);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockermole")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermole);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemglasses_g1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_g1);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemglasses_g2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_g2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemglasses_op")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_op);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutrallamp")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallamp);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwagon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagon);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwagonplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagonplace);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwagonempty")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagonempty);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcatapult")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcatapult);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstone);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsnow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnow);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraljarovnya")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraljarovnya);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralkotelok")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralkotelok);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsnop")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnop);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralyetihouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyetihouse);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltavern")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltavern);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralhangryogr")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhangryogr);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstatue")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstatue);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbigmonster")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigmonster);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralyeti2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyeti2);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgate")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgate);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemgatekey")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgatekey);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraliceplato")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraliceplato);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "icegiant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.icegiant);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralbigweed")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigweed);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralloza")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralloza);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralliana")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralliana);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraljunglealtar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraljunglealtar);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcleanaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcleanaltar);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpromenad")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpromenad);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsnail")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnail);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsnailplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnailplace);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemleaf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemleaf);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltotem")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltotem);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraldoor")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldoor);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralmushrooms")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmushrooms);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralflower")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralflower);
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgate2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgate2);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsmalltreeant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsmalltreeant);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutrallianacage")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallianacage);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralleaf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralleaf);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltreeanthand")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltreeanthand);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpylon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpylon);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockereviltotem")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockereviltotem);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcamp")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcamp);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralphotocamera")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralphotocamera);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemboxes")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemboxes);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemsmallpage")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemsmallpage);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemfullpage")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemfullpage);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemtar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemtar);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemmoss")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemmoss);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemvine")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemvine);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbees")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbees);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltorch")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltorch);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpot")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpot);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralhut")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhut);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercfabrokenbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercfabrokenbridge);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercfabigbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercfabigbridge);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercfapartbigbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercfapartbigbridge);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexstonedummy")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexstonedummy);

				// Matching is exact, so names with capitals such as this one must be written in
				// the file with the same capitals.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexsolarDisk")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexsolarDisk);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexcrystalOfLight")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexcrystalOfLight);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexdragoClaw")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexdragoClaw);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexamuletOfTears")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexamuletOfTears);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexvialOfLife")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexvialOfLife);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexcapturedLightning")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexcapturedLightning);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexflyingEarth")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexflyingEarth);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexevergrowingBush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexevergrowingBush);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexstoneFocil")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexstoneFocil);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexpieceOfBuilding")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexpieceOfBuilding);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemexbirdAutomata")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemexbirdAutomata);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockertree")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockertree);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerbush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbush);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerstonebush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerstonebush);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgoldenlens")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgoldenlens);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgoldendoor")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgoldendoor);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcolumn")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcolumn);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemrune")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemrune);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralmapaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmapaltar);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralarc")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralarc);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercfapathbigbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercfapathbigbridge);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerlavapond")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerlavapond);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralworker")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralworker);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralforest")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralforest);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralvolcano")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralvolcano);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerpondtempledoor")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerpondtempledoor);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockersand")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockersand);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpondtemple")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpondtemple);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwell")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwell);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsandtemple")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsandtemple);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercollapsedpromenade")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercollapsedpromenade);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockercollapsedpromenade2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockercollapsedpromenade2);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwindtotem")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwindtotem);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcamel")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcamel);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralwatercamel")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwatercamel);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralgoldcamel")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgoldcamel);

			
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcapturedworker")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcapturedworker);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralannapit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralannapit);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsotlenaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsotlenaltar);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralfloverbush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralfloverbush);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralequipmentstore")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralequipmentstore);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralclothingstore")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralclothingstore);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralpharmacy")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpharmacy);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstonecrush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstonecrush);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralhiddentample")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhiddentample);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockericeberg")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockericeberg);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralfireplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralfireplace);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itempot")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itempot);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerelemetalstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerelemetalstone);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralbigpot")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigpot);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemsnow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemsnow);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemognivo")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemognivo);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemherbspart")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemherbspart);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemshovel")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemshovel);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockericecorck")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockericecorck);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralcfapit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcfapit);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsignedtable")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsignedtable);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralstonebridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstonebridge);


				// A separate type from itemcrystall and from itemexcrystalOfLight; each needs its
				// exact name.
				if (buildingNode.Attributes.GetNamedItem ("type").Value == "itemcrystalloflight")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemcrystalloflight);


				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutralsecretdoor")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsecretdoor);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutraltnt")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltnt);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "neutrallightcrystalaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallightcrystalaltar);

				if (buildingNode.Attributes.GetNamedItem ("type").Value == "blockerelemetalstone1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerelemetalstone1);

				// Unity's object test is false when no type matched and nothing was created; such
				// an element is skipped entirely, position included.
				if (building) {
					Vector3 buildingPos = building.transform.localPosition;
					// x and y are required for every created building and use the same
					// halve-and-round as waypoints, e.g. y="40" gives 20.
					buildingPos.x = Mathf.Round(float.Parse (buildingNode.Attributes.GetNamedItem ("x").Value, CultureInfo.InvariantCulture) / 2);
					buildingPos.y = Mathf.Round(float.Parse (buildingNode.Attributes.GetNamedItem ("y").Value, CultureInfo.InvariantCulture) / 2);
					building.transform.localPosition = buildingPos;
					// Attribute lookups are case-sensitive: buildings read "Order" with a capital,
					// while decorations below read "order".
					if (buildingNode.Attributes.GetNamedItem ("Order") != null) {
						building.Order = int.Parse (buildingNode.Attributes.GetNamedItem ("Order").Value);
					}
					// Turns a waypoint index into a waypoint created earlier in this method, which
					// is why the waypoint section has to be loaded first.
					if (buildingNode.Attributes.GetNamedItem ("connectedTo") != null) {
						building.ConnectedPoint = 
							WayPointsController.instance.GetByIndex (
								int.Parse (buildingNode.Attributes.GetNamedItem ("connectedTo").Value));
					}
					// UpdateLevelState runs right after Level is assigned, before levelmax is
					// read, so it sees whatever LevelMax the building had before this element.
					if (buildingNode.Attributes.GetNamedItem ("level") != null) {
						building.Level = 
							int.Parse (buildingNode.Attributes.GetNamedItem ("level").Value);
						building.UpdateLevelState ();
					}
					// Optional upper level limit, assigned after the level state update.
					if (buildingNode.Attributes.GetNamedItem ("levelmax") != null) {
						building.LevelMax = 
							int.Parse (buildingNode.Attributes.GetNamedItem ("levelmax").Value);
					}
					// Assumes the created building implements IResourceStorage; the value is
					// parsed as an integer.
					if (buildingNode.Attributes.GetNamedItem ("resourceamount") != null) {
						// установка ресурсов для animal=eggs type1=1 type2=2 type3=3
						(building as IResourceStorage).SetAmount (
							int.Parse (buildingNode.Attributes.GetNamedItem ("resourceamount").Value));
					}
					// Assumes the created building implements IResourcePostament.
					if (buildingNode.Attributes.GetNamedItem ("resourcetype") != null) {
						// установка типов objtyp=item type=handle,key,po1,po2,po3
						(building as IResourcePostament).SetResourceType (
							int.Parse (buildingNode.Attributes.GetNamedItem ("resourcetype").Value));
					}
					// markettype and marketcost both assume the created building is a Market; each
					// is an optional integer.
					if (buildingNode.Attributes.GetNamedItem ("markettype") != null) {
						(building as Market).SetResourceType (
							int.Parse (buildingNode.Attributes.GetNamedItem ("markettype").Value));
					}
					if (buildingNode.Attributes.GetNamedItem ("marketcost") != null) {
						(building as Market).SetCostType (
							int.Parse (buildingNode.Attributes.GetNamedItem ("marketcost").Value));
					}

					// Only the presence of inverted counts; any value, even "0" or "false", turns
					// it on.
					if (buildingNode.Attributes.GetNamedItem ("inverted") != null) {
						building.Inverted = true;
					}
					// Parsed with the invariant culture so a value such as "12.5" reads the same
					// on any system locale.
					if (buildingNode.Attributes.GetNamedItem ("angle3d") != null) {
						building.Angle3d = float.Parse (buildingNode.Attributes ["angle3d"].Value, CultureInfo.InvariantCulture);						
					}
					if (buildingNode.Attributes.GetNamedItem ("distance3d") != null) {
						// Parsed as a float and then truncated toward zero, e.g. "12.7" gives 12
						// and "-3.9" gives -3.
						building.Distance3d = (int) float.Parse (buildingNode.Attributes ["distance3d"].Value, CultureInfo.InvariantCulture);						
					}
					// Assumes the created building is a NeutralLamp.
					if (buildingNode.Attributes.GetNamedItem ("lampnum") != null) {
						(building as NeutralLamp).LampNum = int.Parse (buildingNode.Attributes ["lampnum"].Value);						
					}
					// The flag goes to NeutralSnow when the building is one; every other type is
					// treated as a BlockerBush.
					if (buildingNode.Attributes.GetNamedItem ("stoneblocker") != null) {
						if (building as NeutralSnow) (building as NeutralSnow).stoneblocker = true;
						else (building as BlockerBush).stoneblocker = true;
					}
					// Assumes the created building is a NeutralSnow; presence alone sets the flag.
					if (buildingNode.Attributes.GetNamedItem ("lavina") != null) {
						(building as NeutralSnow).lavina = true;
					}
					// Presence of message sets the flag, whatever its value.
					if (buildingNode.Attributes.GetNamedItem ("message") != null) {
						building.Message = true;
					}


					// Assumes a BlockerMonster. The value must match one of the listed names
					// exactly; any other text leaves the monster type unchanged.
					if (buildingNode.Attributes.GetNamedItem ("monstertype") != null) {
						BlockerMonster m = building as BlockerMonster;
						string monster = buildingNode.Attributes.GetNamedItem ("monstertype").Value;
						if (monster == "Ghost")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Ghost;
						else if (monster == "Troll")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Troll;
						else if (monster == "Yeti")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Yeti;
						else if (monster == "Ogr")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Ogr;
						else if (monster == "CaveTroll")
							m.CurrentMonsterType = BlockerMonster.MonsterType.CaveTroll;
						else if (monster == "Venus")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Venus;
						else if (monster == "Foss")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Foss;
						else if (monster == "Monkey")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Monkey;
						else if (monster == "Wolf")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Wolf;
					}

					// Assumes a BlockerBigMonster; only Yeti and WinterBeast are recognised,
					// anything else leaves the type as it was.
					if (buildingNode.Attributes.GetNamedItem ("bigmonstertype") != null) {
						BlockerBigMonster bm = building as BlockerBigMonster;
						string monster = buildingNode.Attributes.GetNamedItem ("bigmonstertype").Value;
						if (monster == "Yeti")
							bm.CurrentMonsterType = BlockerBigMonster.MonsterType.Yeti;
						else if (monster == "WinterBeast")
							bm.CurrentMonsterType = BlockerBigMonster.MonsterType.WinterBeast;
					}


					// treetype, bridgetype, cfa_bridgetype, cfa_brokenbridgetype and promenadetype
					// form one else-if chain, so only the first of them present on an element is
					// applied. Each accepts only the listed digit strings; e.g. treetype="3"
					// leaves TreeType unchanged.
					if (buildingNode.Attributes.GetNamedItem ("treetype") != null) {
						BlockerBulkSticks tt = building as BlockerBulkSticks;
						string treetype = buildingNode.Attributes.GetNamedItem ("treetype").Value;
						if(treetype=="0")
							tt.TreeType = 0;
						else if(treetype=="1")
							tt.TreeType = 1;
						else if(treetype=="2")
							tt.TreeType = 2;

					}
					else 
						if (buildingNode.Attributes.GetNamedItem ("bridgetype") != null) {
						// Assumes a BlockerBridge; strings "0" to "5" are accepted.
						BlockerBridge bt = building as BlockerBridge;
						string bridgetype = buildingNode.Attributes.GetNamedItem ("bridgetype").Value;
						if(bridgetype=="0")
							bt.BridgeType = 0;
						else if(bridgetype=="1")
							bt.BridgeType = 1;
						else if(bridgetype=="2")
							bt.BridgeType = 2;
						else if(bridgetype=="3")
							bt.BridgeType = 3;
						else if(bridgetype=="4")
							bt.BridgeType = 4;
						else if(bridgetype=="5")
							bt.BridgeType = 5;
					}else 
						if (buildingNode.Attributes.GetNamedItem ("cfa_bridgetype") != null) {
						// Assumes a BlockerCfaPartBigBridge; only "0" to "2" are accepted.
						BlockerCfaPartBigBridge cfa_bt = building as BlockerCfaPartBigBridge;
						string bridgetype = buildingNode.Attributes.GetNamedItem ("cfa_bridgetype").Value;
						if(bridgetype=="0")
							cfa_bt.BridgeType = 0;
						else if(bridgetype=="1")
							cfa_bt.BridgeType = 1;
						else if(bridgetype=="2")
							cfa_bt.BridgeType = 2;

					}else 
						if (buildingNode.Attributes.GetNamedItem ("cfa_brokenbridgetype") != null) {
						// Assumes a BlockerCfaBrokenBridge; only "0" and "1" are accepted.
						BlockerCfaBrokenBridge cfa_bbt = building as BlockerCfaBrokenBridge;
						string bridgetype = buildingNode.Attributes.GetNamedItem ("cfa_brokenbridgetype").Value;
						if(bridgetype=="0")
							cfa_bbt.BridgeType = 0;
						else if(bridgetype=="1")
							cfa_bbt.BridgeType = 1;

					}else 
						if (buildingNode.Attributes.GetNamedItem ("promenadetype") != null) {
						// The same attribute serves two classes: both casts are tried and
						// whichever succeeds receives the value. If the building is neither,
						// nothing is set.
						BlockerCollapsedPromenade cfa_prmd = building as BlockerCollapsedPromenade;
						BlockerCollapsedPromenade2 cfa_prmd2 = building as BlockerCollapsedPromenade2;
						// Values "0" to "9" map to the same numbers; any other text leaves
						// PromenadeType unchanged.
						if(cfa_prmd){
							string prmdtype = buildingNode.Attributes.GetNamedItem ("promenadetype").Value;
							if(prmdtype=="0")
								cfa_prmd.PromenadeType = 0;
							else if(prmdtype=="1")
								cfa_prmd.PromenadeType = 1;
							else if(prmdtype=="2")
								cfa_prmd.PromenadeType = 2;
							else if(prmdtype=="3")
								cfa_prmd.PromenadeType = 3;
							else if(prmdtype=="4")
								cfa_prmd.PromenadeType = 4;
							else if(prmdtype=="5")
								cfa_prmd.PromenadeType = 5;
							else if(prmdtype=="6")
								cfa_prmd.PromenadeType = 6;
							else if(prmdtype=="7")
								cfa_prmd.PromenadeType = 7;
							else if(prmdtype=="8")
								cfa_prmd.PromenadeType = 8;
							else if(prmdtype=="9")
								cfa_prmd.PromenadeType = 9;
						}else 
							if(cfa_prmd2){
							// Same mapping for the second promenade class.
							string prmdtype = buildingNode.Attributes.GetNamedItem ("promenadetype").Value;
							if(prmdtype=="0")
								cfa_prmd2.PromenadeType = 0;
							else if(prmdtype=="1")
								cfa_prmd2.PromenadeType = 1;
							else if(prmdtype=="2")
								cfa_prmd2.PromenadeType = 2;
							else if(prmdtype=="3")
								cfa_prmd2.PromenadeType = 3;
							else if(prmdtype=="4")
								cfa_prmd2.PromenadeType = 4;
							else if(prmdtype=="5")
								cfa_prmd2.PromenadeType = 5;
							else if(prmdtype=="6")
								cfa_prmd2.PromenadeType = 6;
							else if(prmdtype=="7")
								cfa_prmd2.PromenadeType = 7;
							else if(prmdtype=="8")
								cfa_prmd2.PromenadeType = 8;
							else if(prmdtype=="9")
								cfa_prmd2.PromenadeType = 9;
						}

					}
					// Independent of the chain above, so columntype is applied even when a bridge
					// or tree attribute is present. Assumes a NeutralColumn; "0" to "3" accepted.
					if (buildingNode.Attributes.GetNamedItem ("columntype") != null) {
							NeutralColumn ct = building as NeutralColumn;
							string columntype = buildingNode.Attributes.GetNamedItem ("columntype").Value;
							if(columntype=="0")
								ct.NeutralColumnType = 0;
							else if(columntype=="1")
								ct.NeutralColumnType = 1;
							else if(columntype=="2")
								ct.NeutralColumnType = 2;
							else if(columntype=="3")
								ct.NeutralColumnType = 3;
					}
					// Assumes an Item_Rune; "0" to "3" accepted, other text leaves the rune type
					// unchanged.
					if (buildingNode.Attributes.GetNamedItem ("runetype") != null) {
							Item_Rune rt = building as Item_Rune;
							string runetype = buildingNode.Attributes.GetNamedItem ("runetype").Value;
							if(runetype=="0")
								rt.Item_RuneType = 0;
							else if(runetype=="1")
								rt.Item_RuneType = 1;
							else if(runetype=="2")
								rt.Item_RuneType = 2;
							else if(runetype=="3")
								rt.Item_RuneType = 3;
					}
					// Assumes a NeutralAnimal; the name must match one of the listed enum names
					// exactly.
					if (buildingNode.Attributes.GetNamedItem ("animaltype") != null) {
						NeutralAnimal an = building as NeutralAnimal;
							string animaltype = buildingNode.Attributes.GetNamedItem ("animaltype").Value;
						if (animaltype == "RabbitWhite")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitWhite;
						else if (animaltype == "RabbitGray")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitGray;
						else if (animaltype == "Duck")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.Duck;
						else if (animaltype == "Lizzard")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.Lizzard;
						else if (animaltype == "Butterfly")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.Butterfly;
					}
					// Read from ntreetype, not treetype, so it does not collide with the blocker
					// tree attribute. Assumes a NeutralTrees.
					if (buildingNode.Attributes.GetNamedItem ("ntreetype") != null) {
							NeutralTrees tr = building as NeutralTrees;
							string treetype = buildingNode.Attributes.GetNamedItem ("ntreetype").Value;
							if (treetype == "Palm")
								tr.CurrentTreeType = NeutralTrees.TreeType.Palm;
							else if (treetype == "Baobab")
								tr.CurrentTreeType = NeutralTrees.TreeType.Baobab;
							else if (treetype == "Grass1")
								tr.CurrentTreeType = NeutralTrees.TreeType.Grass1;
							else if (treetype == "Grass2")
								tr.CurrentTreeType = NeutralTrees.TreeType.Grass2;
					}
					// Assumes a NeutralHuman; unlisted names leave the human type unchanged.
					if (buildingNode.Attributes.GetNamedItem ("humantype") != null) {
							NeutralHuman hu = building as NeutralHuman;
							string humantype = buildingNode.Attributes.GetNamedItem ("humantype").Value;
							if (humantype == "Man")
								hu.CurrentHumanType = NeutralHuman.HumanType.Man;
							else if (humantype == "Woman")
								hu.CurrentHumanType = NeutralHuman.HumanType.Woman;
							else if (humantype == "Gnom")
								hu.CurrentHumanType = NeutralHuman.HumanType.Gnom;
							else if (humantype == "Winter")
								hu.CurrentHumanType = NeutralHuman.HumanType.Winter;
							else if (humantype == "Jungle")
								hu.CurrentHumanType = NeutralHuman.HumanType.Jungle;
							else if (humantype == "Shaman")
								hu.CurrentHumanType = NeutralHuman.HumanType.Shaman;
							else if (humantype == "Dealer")
								hu.CurrentHumanType = NeutralHuman.HumanType.Dealer;
							else if (humantype == "Monk")
								hu.CurrentHumanType = NeutralHuman.HumanType.Monk;
							else if (humantype == "Scientist")
								hu.CurrentHumanType = NeutralHuman.HumanType.Scientist;
					}
					// Assumes a NeutralJungleAltar; values t1 to t4 are accepted.
					if (buildingNode.Attributes.GetNamedItem ("altartype") != null) {
							NeutralJungleAltar at = building as NeutralJungleAltar;
							string altartype = buildingNode.Attributes.GetNamedItem ("altartype").Value;
							if (altartype == "t1")
								at.altarType = NeutralJungleAltar.AltarType.t1;
							else if (altartype == "t2")
								at.altarType = NeutralJungleAltar.AltarType.t2;
							else if (altartype == "t3")
								at.altarType = NeutralJungleAltar.AltarType.t3;
							else if (altartype == "t4")
								at.altarType = NeutralJungleAltar.AltarType.t4;
					}
					// Assumes a NeutralTotem; the four listed names are accepted.
					if (buildingNode.Attributes.GetNamedItem ("totemtype") != null) {
							NeutralTotem to = building as NeutralTotem;
							string totemtype = buildingNode.Attributes.GetNamedItem ("totemtype").Value;
							if (totemtype == "Aerin")
								to.totemType = NeutralTotem.TotemType.Aerin;
							else if (totemtype == "Jim")
								to.totemType = NeutralTotem.TotemType.Jim;
							else if (totemtype == "Healer")
								to.totemType = NeutralTotem.TotemType.Healer;
							else if (totemtype == "Worker")
								to.totemType = NeutralTotem.TotemType.Worker;
					}
					// Assumes a NeutralLoza; only t1 and t2 are accepted.
					if (buildingNode.Attributes.GetNamedItem ("lozatype") != null) {
							NeutralLoza lo = building as NeutralLoza;
							string lozatype = buildingNode.Attributes.GetNamedItem ("lozatype").Value;
							if (lozatype == "t1")
								lo.lozaType = NeutralLoza.LozaType.t1;
							else if (lozatype == "t2")
								lo.lozaType = NeutralLoza.LozaType.t2;
					}
					// Assumes a NeutralStone; only the three listed names are accepted.
					if (buildingNode.Attributes.GetNamedItem ("stonetype") != null) {
							NeutralStone st = building as NeutralStone;
							string stonetype = buildingNode.Attributes.GetNamedItem ("stonetype").Value;
							if (stonetype == "L17")
								st.stoneType = NeutralStone.StoneType.L17;
							else if (stonetype == "L28")
								st.stoneType = NeutralStone.StoneType.L28;
							else if (stonetype == "L32")
								st.stoneType = NeutralStone.StoneType.L32;
					}
					// The else that follows belongs to this handtype test. Buildings with a
					// handtype get their hand set and UpdateIcon is not called for them; every
					// other created building gets UpdateIcon here.
					if (buildingNode.Attributes.GetNamedItem ("handtype") != null) {
							NeutralTreeAntHand ht = building as NeutralTreeAntHand;
							string handtype = buildingNode.Attributes.GetNamedItem ("handtype").Value;
							if (handtype == "0")
								ht.hand = 0;
							else if (handtype == "1")
								ht.hand = 1;
							else if (handtype == "2")
								ht.hand = 2;
						} else {
							building.UpdateIcon ();
						}
					// Runs after all attributes above have been applied, so LateInitialize sees
					// the building's final configuration.
					building.LateInitialize ();
				}
				// Cleared so the next element starts with no building, which is what lets an
				// unknown type be skipped.
				building = null;
				// One frame per building element, whether or not a building was created.
				yield return null;
			}
		}
		// Decorations are cleared before the optional section, so a file without one leaves the
		// level bare.
		DecorsController.instance.Clear();
		if (root.SelectSingleNode ("decorations") != null) {
			Decor decor = null;
			foreach (XmlNode decorNode in root.SelectSingleNode ("decorations").SelectNodes ("decoration")) {
				// name and collection are both required; the controller is asked for a decoration
				// matching that pair.
				decor = DecorsController.instance.Add (decorNode.Attributes.GetNamedItem ("name").Value, 
					decorNode.Attributes.GetNamedItem ("collection").Value);
				// When nothing was created for the pair, the element is skipped entirely.
				if (decor) {
					// Name and collection are copied onto the decoration so it carries the same
					// identifiers the file used.
					decor.Name = decorNode.Attributes.GetNamedItem ("name").Value;
					decor.CollectionName = decorNode.Attributes.GetNamedItem ("collection").Value;
					Vector3 decorPos = decor.transform.localPosition;
					// Same halve-and-round positioning as waypoints and buildings; x and y are
					// required.
					decorPos.x = Mathf.Round(float.Parse (decorNode.Attributes.GetNamedItem ("x").Value, CultureInfo.InvariantCulture) / 2);
					decorPos.y = Mathf.Round(float.Parse (decorNode.Attributes.GetNamedItem ("y").Value, CultureInfo.InvariantCulture) / 2);
					decor.transform.localPosition = decorPos;
					// Lowercase "order" here, unlike "Order" on buildings.
					if (decorNode.Attributes.GetNamedItem ("order") != null) {
						decor.Order = int.Parse (decorNode.Attributes.GetNamedItem ("order").Value);
					}
					// scale, scalex and scaley are each optional and independent, all parsed with
					// the invariant culture.
					if (decorNode.Attributes.GetNamedItem ("scale") != null) {
						decor.Scale = float.Parse (decorNode.Attributes.GetNamedItem ("scale").Value, CultureInfo.InvariantCulture);
					}
					if (decorNode.Attributes.GetNamedItem ("scalex") != null) {
						decor.ScaleX = float.Parse (decorNode.Attributes.GetNamedItem ("scalex").Value, CultureInfo.InvariantCulture);
					}
					if (decorNode.Attributes.GetNamedItem ("scaley") != null) {
						decor.ScaleY = float.Parse (decorNode.Attributes.GetNamedItem ("scaley").Value, CultureInfo.InvariantCulture);
					}
					// Optional integer light setting.
					if (decorNode.Attributes.GetNamedItem ("light") != null) {
						decor.DecorLight = int.Parse (decorNode.Attributes.GetNamedItem ("light").Value);
					}
					// Starts as opaque white, so any channel the file leaves out stays at 255.
					Color32 color = new Color32 (255, 255, 255, 255);
					if (decorNode.Attributes.GetNamedItem ("color_r") != null) {
						// The integer is cast to a byte without a range check, so in the default
						// unchecked context "300" becomes 44 and "-1" becomes 255.
						color.r = (byte)int.Parse (decorNode.Attributes.GetNamedItem ("color_r").Value);
					}
					if (decorNode.Attributes.GetNamedItem ("color_g") != null) {
						color.g = (byte)int.Parse (decorNode.Attributes.GetNamedItem ("color_g").Value);
					}
					if (decorNode.Attributes.GetNamedItem ("color_b") != null) {
						color.b = (byte)int.Parse (decorNode.Attributes.GetNamedItem ("color_b").Value);
					}
					if (decorNode.Attributes.GetNamedItem ("color_a") != null) {
						color.a = (byte)int.Parse (decorNode.Attributes.GetNamedItem ("color_a").Value);
					}

					// Assigned even when no colour attributes exist, so such a decoration gets
					// opaque white.
					decor.DecorColor = color;


					if (decorNode.Attributes.GetNamedItem ("foam_angle") != null)
					{
						// Assumes the decoration is a DecorFoam whenever foam_angle is present.
						DecorFoam foam = decor as DecorFoam;
						foam.LAngle = float.Parse (decorNode.Attributes.GetNamedItem ("foam_angle").Value, CultureInfo.InvariantCulture);
					}
				}
				// Cleared so a failed Add on the next element cannot act on this decoration.
				decor = null;
				yield return null;
			}
		}
		// восстанавливаем бонусы
		BonusController.instance.Clear();
		// Settings are optional; without them the timers, star thresholds and bonuses keep their
		// earlier values, apart from the bonuses just cleared.
		if (root.SelectSingleNode ("settings") != null) {
			// The timers element is optional even inside settings.
			XmlNode timers = root.SelectSingleNode ("settings").SelectSingleNode ("timers");
			if (timers != null) {
				// LevelTime is held at -1 while the limits are assigned and set to 0 afterwards;
				// the bonus timer below follows the same order.
				LevelController.instance.LevelTime = -1;
				// limit is required whenever a timers element exists.
				LevelController.instance.LevelTimeLimit = int.Parse (timers.Attributes.GetNamedItem ("limit").Value);
				// When limitpro is absent the pro limit equals the normal limit, e.g. limit="300"
				// gives 300 for both.
				if (timers.Attributes.GetNamedItem ("limitpro") != null)
					LevelController.instance.LevelTimeLimitPro = int.Parse (timers.Attributes.GetNamedItem ("limitpro").Value);
				else
					LevelController.instance.LevelTimeLimitPro = int.Parse (timers.Attributes.GetNamedItem ("limit").Value);
				LevelController.instance.LevelTime = 0;

				BonusController.instance.BonusTime = -1;
				// bonuslimit is also required whenever timers exists.
				BonusController.instance.BonusTimeLimit = int.Parse (timers.Attributes.GetNamedItem ("bonuslimit").Value);
				BonusController.instance.BonusTime = 0;

				// Missing star thresholds default to 50 for three stars and 25 for two.
				if (timers.Attributes.GetNamedItem ("stars3") != null)
					LevelController.instance.Stars3 = int.Parse (timers.Attributes.GetNamedItem ("stars3").Value);
				else
					LevelController.instance.Stars3 = 50;
				if (timers.Attributes.GetNamedItem ("stars2") != null)
					LevelController.instance.Stars2 = int.Parse (timers.Attributes.GetNamedItem ("stars2").Value);
				else
					LevelController.instance.Stars2 = 25;
			}
			// The path is relative to settings, so only bonus elements inside a bonuses element
			// are read.
			foreach (XmlNode bonusNode in root.SelectSingleNode ("settings").SelectNodes ("bonuses/bonus")) {
				// Starts as the enum's zero value; a type string none of the cases match keeps
				// that value and the bonus is still added.
				BonusController.BonusType bonusType = default(BonusController.BonusType);
				switch (bonusNode.Attributes ["type"].Value) {
				case "speed":
					bonusType = BonusController.BonusType.speed;
					break;
				case "freeze":
					bonusType = BonusController.BonusType.freeze;
					break;
				case "worker":
					bonusType = BonusController.BonusType.worker;
					break;
				case "incpickup":
					bonusType = BonusController.BonusType.incpickup;
					break;
				case "renew":
					bonusType = BonusController.BonusType.renew;
					break;
				case "incgenerate":
					bonusType = BonusController.BonusType.incgenerate;
					break;
				}
				// pos is required and parsed as an integer.
				BonusController.instance.Add (bonusType, int.Parse (bonusNode.Attributes.GetNamedItem ("pos").Value));
			}
		}
		// восстанавливаем задания
		Tasks.instance.Clear();
		int taskcount = 0;
		if (root.SelectSingleNode ("tasks") != null) {
			foreach (XmlNode t in root.SelectSingleNode ("tasks").SelectNodes ("task")) {
				// building, condition and text are all required and passed on as raw strings.
				Tasks.instance.Add (
					t.Attributes.GetNamedItem ("building").Value, 
					t.Attributes.GetNamedItem ("condition").Value, 
					t.Attributes.GetNamedItem ("text").Value
				);
				taskcount++;
			}
		}
		// Cinematics are cleared on every load, even when the file has none.
		CinemaController.instance.Clear();
		if (root.SelectSingleNode ("cinemations") != null) {
			foreach (XmlNode t in root.SelectSingleNode ("cinemations").SelectNodes ("cinemation")) {
				// name and length are required; events below are appended to the cinematic
				// returned here.
				Cinemation cinemation = CinemaController.instance.AddCinema (t.Attributes.GetNamedItem("name").Value, int.Parse( t.Attributes.GetNamedItem ("length").Value ));
				foreach (XmlNode @event in t.SelectNodes ("event")) {
					// The event is built from its type string, and the switch then reads only the
					// attributes that type needs.
					CinemaEvent cinemaEvent  = new CinemaEvent (@event.Attributes.GetNamedItem ("type").Value);
					switch (cinemaEvent.type) {
					case cinemaTypes.cameraMove:
						// Camera moves need start, length, startP, endP and scale.
						cinemaEvent.start = int.Parse(@event.Attributes.GetNamedItem("start").Value);
						cinemaEvent.length = int.Parse(@event.Attributes.GetNamedItem("length").Value);
						string str = null;
						string[] arr = null;
						// startP and endP are "x,y" pairs split on the comma, e.g. "120.5,-40"
						// gives (120.5, -40). A value without a comma throws when the second part
						// is read.
						str = @event.Attributes.GetNamedItem ("startP").Value;
						arr= str.Split(","[0]);
						cinemaEvent.camStartPos = new Vector2(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture));
						str = @event.Attributes.GetNamedItem ("endP").Value;
						arr= str.Split(","[0]);
						cinemaEvent.camEndPos = new Vector2(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture));
						// scale holds two numbers, start then end, e.g. "1,1.5" zooms from 1 to
						// 1.5.
						str = @event.Attributes.GetNamedItem ("scale").Value;
						arr= str.Split(","[0]);
						cinemaEvent.camStartScale = float.Parse(arr [0], CultureInfo.InvariantCulture);
						cinemaEvent.camEndScale = float.Parse(arr [1], CultureInfo.InvariantCulture);

						break;
					// Dialogue events read start and text but no length.
					case cinemaTypes.dialogue:
						
						cinemaEvent.start = int.Parse(@event.Attributes.GetNamedItem("start").Value);
						cinemaEvent.dialogueText = @event.Attributes.GetNamedItem ("text").Value;
						// autoSwitch is required; only the exact string "1" turns it on.
						cinemaEvent.dialogueAutoSwitch = @event.Attributes.GetNamedItem ("autoSwitch").Value == "1";

						break;
					// Unit moves need start, unitType and animType, plus attributes that depend on
					// the animation type.
					case cinemaTypes.unitMove:
						cinemaEvent.start = int.Parse(@event.Attributes.GetNamedItem("start").Value);
						// An unrecognised unit name is only logged; the event keeps whatever unit
						// type its constructor gave it and is still added.
						string id = @event.Attributes.GetNamedItem ("unitType").Value;
						if(id=="aerin")
							cinemaEvent.unitType = unitTypes.aerin;
						else if(id=="worker")
							cinemaEvent.unitType = unitTypes.worker;
						else if(id=="healer")
							cinemaEvent.unitType = unitTypes.healer;
						else if(id=="jim")
							cinemaEvent.unitType = unitTypes.jim;
						else if(id=="mortess")
							cinemaEvent.unitType = unitTypes.mortess;
						else if(id=="ship")
							cinemaEvent.unitType = unitTypes.ship;
						else if(id=="troll")
							cinemaEvent.unitType = unitTypes.troll;
						else if(id=="ork")
							cinemaEvent.unitType = unitTypes.ork;
						else if(id=="ant")
							cinemaEvent.unitType = unitTypes.ant;
						else if(id=="citizen")
							cinemaEvent.unitType = unitTypes.citizen;
						else if(id=="yeti")
							cinemaEvent.unitType = unitTypes.yeti;
						else if(id=="car")
							cinemaEvent.unitType = unitTypes.car;
						else if(id=="monk")
							cinemaEvent.unitType = unitTypes.monk;
						else
							Debug.Log("unknown unit");
						string at;
						// stay needs startWP, go needs startWP and endWP, anim needs animation,
						// rotate needs rotateFrom and rotateTo. Any other animType sets none of
						// these.
						at = @event.Attributes.GetNamedItem ("animType").Value;
						if (at == "stay") {
							cinemaEvent.unitAnimType = unitAnimTypes.stay;
							cinemaEvent.unitStartWP = int.Parse (@event.Attributes.GetNamedItem ("startWP").Value);

						} else if (at == "go") {
							cinemaEvent.unitAnimType = unitAnimTypes.go;
							cinemaEvent.unitStartWP = int.Parse (@event.Attributes.GetNamedItem ("startWP").Value);
							cinemaEvent.unitEndWP = int.Parse (@event.Attributes.GetNamedItem ("endWP").Value);
						} else if (at == "anim") {
							cinemaEvent.unitAnimType = unitAnimTypes.anim;
							cinemaEvent.unitAnimation = int.Parse (@event.Attributes.GetNamedItem ("animation").Value);
						} else if (at == "rotate") {
							cinemaEvent.unitAnimType = unitAnimTypes.rotate;
							cinemaEvent.unitRotateFrom = int.Parse (@event.Attributes.GetNamedItem ("rotateFrom").Value);
							cinemaEvent.unitRotateTo = int.Parse (@event.Attributes.GetNamedItem ("rotateTo").Value);
						}
						break;
					// Fade events read no attributes beyond their type.
					case cinemaTypes.fade:
						break;
					}
					// Every event is appended in file order, including fades and events with an
					// unknown unit.
					cinemation.cinema.Add (cinemaEvent);

				}
			}
		}
		// The editor controller may not exist in every scene, so its refresh is skipped when it is
		// absent.
		if(EditorController.instance)
			EditorController.instance.UpdateData ();
		// Decoration colliders and waypoint editing follow the static edit mode flag, so both are
		// enabled only while editing.
		DecorsController.instance.EnableColliders (EditorController.EditMode);
		WayPointsController.instance.EnableEditor (EditorController.EditMode);



		// Stays 0 when the name does not hold a number in the expected place.
		int lev=0;
		try{
			// Takes the two characters after the first, e.g. "L07" gives "07" and 7. "L7" is too
			// short and throws, so lev stays 0 and the exception is printed.
			lev = int.Parse (LevelController.instance.LevelName.Substring(1, 2));
		}catch(Exception e)
		{
			print(e);
		}
		// The level label is found by its path under the UI root and cast to a tk2d text mesh.
		tk2dTextMesh levelname = (tk2dTextMesh)iUI.instance.transform.FindChild ("root/resources_panel/level").GetComponent (typeof(tk2dTextMesh));
		// Localised prefix plus the number, e.g. the "UI.level" text followed by "7".
		levelname.text = LanguageManager_js.GetText ("UI.level") + lev.ToString ();
		// Commit applies the new text to the mesh.
		levelname.Commit ();



		// Yields one frame at a time until LevelController reports its background images have
		// finished loading.
		while (LevelController.instance.loadingBackgroundImages)
			yield return null;
		// Level L40 starts with three crystalloflight items added to the inventory on every load.
		if (LevelController.instance.LevelName == "L40") {
			Inventory.instance.Add ("crystalloflight");
			Inventory.instance.Add ("crystalloflight");
			Inventory.instance.Add ("crystalloflight");
		}
		// Set only after everything above has finished, so it is the signal that the coroutine
		// completed.
		iUI.instance.LevelLoaded = true;
		// start rain
		Rainfall.instance.Begin ();
	}
}
