/*
 * Loads one level description from an XML file in the streaming assets Levels folder and rebuilds
 * the game state from it, step by step. Enumerator.MoveNext creates the LoadLevel iterator on
 * first call and passes each value it yields on through the base class's Yield. LoadLevel reads
 * the file, resets the UI and controllers, then fills resources, waypoints, buildings,
 * decorations, timers and bonuses, tasks and cinemations in that order. Waypoints come before
 * buildings because buildings look waypoints up by index. State is shared through singleton
 * controllers reached by their instance fields, and yields spread the work across frames.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityScript.Lang;

public partial class Loader : MonoBehaviour {
    internal sealed partial class LoadGenerator : Boo.Lang.GenericGenerator<UnityEngine.WWW> {
        internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WWW>, System.Collections.IEnumerator {
            /// <summary>
            /// Iterator over the load steps. It stays null until the first MoveNext, so creating
            /// the enumerator does no loading work by itself.
            /// </summary>
            private IEnumerator<UnityEngine.WWW> steps;
            /// <summary>
            /// Name of the level to load. It becomes both part of the file path and the value
            /// stored in LevelController.LevelName.
            /// </summary>
            private string __name;

            /// <summary>
            /// Each call runs LoadLevel up to its next yield. A WWW, or null for a frame wait, is
            /// handed through the base class Yield. Once LoadLevel finishes, or hits a yield break,
            /// this returns false.
            /// </summary>
            public override bool MoveNext() {
                // Lazy creation means the iterator captures __name as it is when MoveNext is first
                // called, not when the enumerator was built.
                if (steps == null) steps = LoadLevel();
                // Forwards the yielded value unchanged, so a caller that runs this as a Unity
                // coroutine sees the WWW and waits for the download. It waits one frame on null.
                if (steps.MoveNext()) return Yield(2, steps.Current);
                // Reached after LoadLevel completes or exits early. No cleanup runs here, so a
                // partly loaded level stays as it is.
                return false;
            }

            /// <summary>
            /// Runs the whole load as one iterator. After a successful parse, each section is
            /// optional apart from config and its backgroundimage child, and each section's
            /// controller is cleared first so nothing carries over from the previous level.
            /// Required attributes read through GetNamedItem(...).Value throw a
            /// NullReferenceException when missing, because GetNamedItem returns null for an absent
            /// attribute. Apart from the resource amounts and the level-number parse, those
            /// exceptions are not caught and end the load partway.
            /// </summary>
            private IEnumerator<UnityEngine.WWW> LoadLevel() {
                // An empty level name ends the sequence before any UI or controller state is
                // touched.
                if (__name == string.Empty) yield break;
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external resources such as DTDs or
                // entities that the level file refers to.
                xmlDoc.XmlResolver = null;
                // Path.Combine inserts the separator after the streaming assets root. For __name
                // "L07" the result is that root followed by Levels/L07.xml.
                string path = System.IO.Path.Combine(Application.streamingAssetsPath, "Levels/" + __name + ".xml");
                // Set only when one of the two load branches finishes without an XmlException. It
                // decides below whether any game state is changed.
                bool parsed = false;
                // On platforms where streamingAssetsPath is a URL, such as Android where the
                // assets sit inside the package, File-based Load cannot read it, so the file is
                // downloaded through WWW instead.
                if (path.Contains("://")) {
                    UnityEngine.WWW www = new UnityEngine.WWW(path);
                    yield return www;
                    try {
                        // The downloaded text is parsed from a string. A download error gives text
                        // that fails to parse, which lands in the catch below.
                        xmlDoc.LoadXml(www.text);
                        parsed = true;
                    } catch (XmlException exception) {
                        // A malformed file is only logged. parsed stays false, so the level is not
                        // touched and the previous level's state remains.
                        Debug.LogError(exception);
                    }
                } else {
                    try {
                        // Direct file read for plain paths. Only XmlException is caught here, so
                        // other exceptions, for example from a missing file, propagate out of
                        // MoveNext.
                        xmlDoc.Load(path);
                        parsed = true;
                    } catch (XmlException exception) {
                        Debug.LogError(exception);
                    }
                }
                // Without a parsed document nothing is reset. A failed load leaves the UI and
                // controllers exactly as they were.
                if (!parsed) yield break;

                // From here on the old level is torn down. The UI is reset first so it does not
                // show stale data while the sections below are rebuilt.
                iUI.instance.Reset();
                // A freshly loaded level does not continue a previous game. LevelName is stored
                // now because the level label and the special case at the end read it back.
                LevelController.instance.ContinueGame = false;
                LevelController.instance.LevelName = __name;
                // Selects the document's root element only if it is named config. Any other root
                // gives null, and the next line then throws.
                XmlNode config = xmlDoc.SelectSingleNode("config");
                // The backgroundimage element and its filename attribute are required. Assigning
                // BackgroundImage happens early, and the load waits for loadingBackgroundImages
                // near the end.
                LevelController.instance.BackgroundImage = config.SelectSingleNode("backgroundimage").Attributes.GetNamedItem("filename").Value;
                // Buildings are cleared here, well before the buildings section, so the old
                // buildings are gone before waypoints are rebuilt.
                BuildingsController.instance.Clear();
                // Current amounts are zeroed for all four resources. The init values are applied
                // later by SetInitResourceValues, and only when a resources section exists.
                LevelController.instance.treeResource = 0;
                LevelController.instance.foodResource = 0;
                LevelController.instance.crystallResource = 0;
                LevelController.instance.waterResource = 0;
                // The maximums are zeroed before parsing. That way any *max entry absent from the
                // file, or one whose amount fails to parse, stays at 0 rather than keeping the
                // previous level's value.
                LevelController.instance.treeResourceMax = 0;
                LevelController.instance.foodResourceMax = 0;
                LevelController.instance.crystallResourceMax = 0;
                LevelController.instance.waterResourceMax = 0;

                // The init* values are not reset beforehand. A level that omits, say, the tree
                // entry keeps initTreeResource from whatever was set last.
                if (config.SelectSingleNode("resources") != null) {
                    // One scratch variable is reused by every branch. Its value only matters right
                    // after a successful parse in the same branch.
                    int value = 0;
                    // Entries are applied in file order. If the same name appears twice, the later
                    // entry overwrites the earlier one.
                    foreach (XmlNode resourceNode in config.SelectSingleNode("resources").SelectNodes("resource")) {
                        // The name attribute is required, and matching is case sensitive: "Tree"
                        // matches no branch and the entry is ignored. Names outside the eight
                        // listed ones are also ignored.
                        string resourceName = resourceNode.Attributes.GetNamedItem("name").Value;
                        // The four init branches share one pattern. A missing amount attribute,
                        // which makes GetNamedItem return null, or an amount that fails to parse
                        // sets the init value to 0 instead of aborting the load.
                        if (resourceName == "tree") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.initTreeResource = value;
                            } catch (Exception) {
                                // The fallback to 0 replaces any earlier value for this resource,
                                // including one set by a previous entry in the same file.
                                LevelController.instance.initTreeResource = 0;
                            }
                        } else if (resourceName == "food") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.initFoodResource = value;
                            } catch (Exception) {
                                LevelController.instance.initFoodResource = 0;
                            }
                        } else if (resourceName == "crystall") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.initCrystallResource = value;
                            } catch (Exception) {
                                LevelController.instance.initCrystallResource = 0;
                            }
                        } else if (resourceName == "water") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.initWaterResource = value;
                            } catch (Exception) {
                                LevelController.instance.initWaterResource = 0;
                            }
                        } else if (resourceName == "treemax") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.treeResourceMax = value;
                            } catch (Exception) {
                            }
                        } else if (resourceName == "foodmax") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.foodResourceMax = value;
                            } catch (Exception) {
                            }
                        } else if (resourceName == "crystallmax") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.crystallResourceMax = value;
                            } catch (Exception) {
                            }
                        } else if (resourceName == "watermax") {
                            try {
                                value = UnityBuiltins.parseInt(resourceNode.Attributes.GetNamedItem("amount").Value);
                                LevelController.instance.waterResourceMax = value;
                            } catch (Exception) {
                            }
                        }
                    }
                    // Waits one frame after the resource entries before applying them, then pushes
                    // the collected init values into the live state.
                    yield return null;
                    LevelController.instance.SetInitResourceValues();
                }

                // Cleared whether or not the file has a waypoints section, so a level without one
                // ends up with no waypoints.
                WayPointsController.instance.Clear();
                if (config.SelectSingleNode("waypoints") != null) {
                    // Maps each waypoint's Index to the indexes listed in its connected children.
                    // Links are resolved in a second pass, once every waypoint exists, because a
                    // waypoint may name one that appears later in the file.
                    Dictionary<int, int[]> indexConnected = new Dictionary<int, int[]>();
                    // Sized to the number of waypoint elements, which is also how many elements
                    // the first pass fills.
                    WayPoint[] waypoints = new WayPoint[config.SelectSingleNode("waypoints").SelectNodes("waypoint").Count];
                    int waysCount = 0;
                    // First pass: create and place each waypoint and record its raw connection
                    // indexes. No links are made yet.
                    foreach (XmlNode wayNode in config.SelectSingleNode("waypoints").SelectNodes("waypoint")) {
                        WayPoint waypoint = WayPointsController.instance.Add();
                        // Index comes from the file, not from file order. It is the key that
                        // connected elements, building connectedTo attributes and GetByIndex use.
                        waypoint.Index = UnityBuiltins.parseInt(wayNode.Attributes.GetNamedItem("index").Value);
                        Vector3 position = waypoint.transform.localPosition;
                        // File coordinates are halved and rounded. Mathf.Round takes halves to the
                        // even neighbour: x "100" gives 50, "101" gives 50.5 and then 50, and
                        // "103" gives 51.5 and then 52.
                        position.x = Mathf.Round(UnityBuiltins.parseFloat(wayNode.Attributes.GetNamedItem("x").Value) / 2);
                        waypoint.transform.localPosition = position;
                        // The position is read back before y is set, so the x just written is
                        // kept. Only x and y come from the file, while z keeps whatever the new
                        // waypoint already had.
                        position = waypoint.transform.localPosition;
                        position.y = Mathf.Round(UnityBuiltins.parseFloat(wayNode.Attributes.GetNamedItem("y").Value) / 2);
                        waypoint.transform.localPosition = position;
                        // One slot per connected child. The array is filled below in document
                        // order.
                        int[] connectedIndexes = new int[wayNode.SelectNodes("connected").Count];
                        // Only the presence of an exit attribute matters, not its value. If
                        // several waypoints carry it, the last one in the file becomes WayOut.
                        if (wayNode.Attributes.GetNamedItem("exit") != null) {
                            LevelController.instance.WayOut = waypoint;
                        }
                        int conCount = 0;
                        // Allocated with one slot per connected child. The second pass fills it,
                        // and slots whose index matches no waypoint stay null at the end of the
                        // array.
                        waypoint.ConnectedWayPoints = new WayPoint[connectedIndexes.Length];
                        waypoints[waysCount++] = waypoint;
                        foreach (XmlNode conNode in wayNode.SelectNodes("connected")) {
                            connectedIndexes[conCount++] = UnityBuiltins.parseInt(conNode.Attributes.GetNamedItem("index").Value);
                        }
                        // Dictionary.Add throws ArgumentException on a repeated key, so waypoint
                        // indexes in a level file must be unique or the load stops here.
                        indexConnected.Add(waypoint.Index, connectedIndexes);
                        // One frame per waypoint keeps a large waypoint list from stalling a
                        // single frame.
                        yield return null;
                    }
                    // Second pass: for each waypoint, scan every waypoint and link those whose
                    // Index is in its recorded list.
                    foreach (WayPoint waypoint in waypoints) {
                        int conCount = 0;
                        int[] connectedIndexes = indexConnected[waypoint.index];
                        // Links follow the order of the waypoints array, which is file order, not
                        // the order of the connected list. Example: connected indexes 5 then 3,
                        // with waypoint 3 listed before 5 in the file, gives ConnectedWayPoints
                        // [wp3, wp5].
                        for (int i = 0; i < waypoints.Length; i++) {
                            // The recorded int array is cast to System.Array and then to the
                            // UnityScript Array type for the Contains check. A waypoint is linked
                            // once per match.
                            if (axiTools.Contains((UnityScript.Lang.Array)(System.Array)connectedIndexes, waypoints[i].Index)) {
                                waypoint.ConnectedWayPoints[conCount++] = waypoints[i];
                            }
                        }
                        // Yields once per waypoint in the linking pass too. The cost of this pass
                        // grows with the square of the waypoint count.
                        yield return null;
                    }
                }

                // Runs after waypoints are loaded, which connectedTo below depends on. Buildings
                // themselves were cleared earlier, before resources.
                if (config.SelectSingleNode("buildings") != null) {
                    foreach (XmlNode buildingNode in config.SelectSingleNode("buildings").SelectNodes("building")) {
                        // Starts as null so an unrecognised type string leaves nothing to
                        // configure. The element is then skipped apart from its frame wait.
                        Building building = null;
                        // The type attribute is required and compared case sensitively against the
                        // literals below.
                        string type = buildingNode.Attributes.GetNamedItem("type").Value;
                        // Each comparison is a separate if rather than an else-if chain, so every
                        // line is evaluated for every element. At most one matches because the
                        // literals differ, and Add returns the created building.
                        if (type == "main") building = BuildingsController.instance.Add(BuildingsController.buildingType.main);
                        if (type == "workshop") building = BuildingsController.instance.Add(BuildingsController.buildingType.workshop);
                        if (type == "canteen") building = BuildingsController.instance.Add(BuildingsController.buildingType.canteen);
                        if (type == "pumphouse") building = BuildingsController.instance.Add(BuildingsController.buildingType.pumphouse);
                        // "sawmill" creates a workshop-type building, so both strings produce the
                        // same building type.
                        if (type == "sawmill") building = BuildingsController.instance.Add(BuildingsController.buildingType.workshop);
                        // "farm" creates a canteen-type building, the same as "canteen".
                        if (type == "farm") building = BuildingsController.instance.Add(BuildingsController.buildingType.canteen);
                        if (type == "well") building = BuildingsController.instance.Add(BuildingsController.buildingType.well);
                        // lifetree is the one type given an extra setting at creation time, before
                        // the common attributes below.
                        if (type == "lifetree") {
                            building = BuildingsController.instance.Add(BuildingsController.buildingType.lifetree);
                            // Only the presence of lenta matters. The as cast expects
                            // Add(lifetree) to return a TreeOfLife.
                            if (buildingNode.Attributes.GetNamedItem("lenta") != null) (building as TreeOfLife).Lenta = true;
                        }
                        if (type == "lifetree_place") building = BuildingsController.instance.Add(BuildingsController.buildingType.lifetree_place);
                        if (type == "mine") building = BuildingsController.instance.Add(BuildingsController.buildingType.mine);
                        // "griffin" and "jimplace" both create a jimplace-type building.
                        if (type == "griffin") building = BuildingsController.instance.Add(BuildingsController.buildingType.jimplace);
                        if (type == "jimplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.jimplace);
                        if (type == "fishingplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.fishingplace);
                        if (type == "warehouse") building = BuildingsController.instance.Add(BuildingsController.buildingType.warehouse);
                        if (type == "minelarge") building = BuildingsController.instance.Add(BuildingsController.buildingType.minelarge);
                        if (type == "watertower") building = BuildingsController.instance.Add(BuildingsController.buildingType.watertower);
                        if (type == "renewable") building = BuildingsController.instance.Add(BuildingsController.buildingType.renewable);
                        if (type == "item") building = BuildingsController.instance.Add(BuildingsController.buildingType.item);
                        if (type == "tree") building = BuildingsController.instance.Add(BuildingsController.buildingType.tree);
                        if (type == "food") building = BuildingsController.instance.Add(BuildingsController.buildingType.food);
                        if (type == "crystall") building = BuildingsController.instance.Add(BuildingsController.buildingType.crystall);
                        if (type == "water") building = BuildingsController.instance.Add(BuildingsController.buildingType.water);
                        if (type == "blockerpit") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerpit);
                        if (type == "blockerstone") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerstone);
                        if (type == "blockerbigstone") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone);
                        if (type == "blockerbigstone2") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone2);
                        if (type == "blockerfire") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire);
                        if (type == "blockerfire2") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire2);
                        if (type == "blockerbulkstone") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulkstone);
                        if (type == "blockerbulksticks") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulksticks);
                        if (type == "blockerbigcrystall") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigcrystall);
                        if (type == "blockeranimal") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockeranimal);
                        if (type == "blockerant") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerant);
                        if (type == "blockerghostking") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerghostking);
                        if (type == "blockermonster") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockermonster);
                        if (type == "blockermarsh") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockermarsh);
                        if (type == "neutralpit") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpit);
                        if (type == "neutralznahar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralznahar);
                        if (type == "neutrallighthouse") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutrallighthouse);
                        if (type == "neutralstickkeeper") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstickkeeper);
                        if (type == "neutraldruidsaltar1") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar1);
                        if (type == "neutraldruidsaltar2") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar2);
                        if (type == "neutraldruidsaltar3") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar3);
                        if (type == "neutralstonegiant") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonegiant);
                        if (type == "neutralicecube") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralicecube);
                        if (type == "neutralhangrywolf") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangrywolf);
                        if (type == "neutralnest") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralnest);
                        if (type == "neutralsnowball") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnowball);
                        if (type == "neutralmill") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralmill);
                        if (type == "neutralairballoon") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralairballoon);
                        if (type == "neutraldam") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam);
                        if (type == "neutraldam2") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam2);
                        if (type == "neutralgeyser") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgeyser);
                        if (type == "neutralicewaterfall") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralicewaterfall);
                        if (type == "neutralpond") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpond);
                        if (type == "neutralroots") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralroots);
                        if (type == "neutralship") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralship);
                        if (type == "neutralcitizen") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcitizen);
                        if (type == "neutralogr") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralogr);
                        if (type == "neutralyeti") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti);
                        if (type == "neutraldarkcrystall") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldarkcrystall);
                        if (type == "neutralparents") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralparents);
                        if (type == "neutralwelllava") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwelllava);
                        if (type == "neutralchains") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralchains);
                        if (type == "neutralreddragon") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralreddragon);
                        if (type == "neutralmortess") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralmortess);
                        if (type == "itemegg") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemegg);
                        if (type == "itemhandle") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemhandle);
                        if (type == "itemkey") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemkey);
                        if (type == "itempotion") building = BuildingsController.instance.Add(BuildingsController.buildingType.itempotion);
                        if (type == "itemcrystall") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemcrystall);
                        if (type == "itemposoh2") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemposoh2);
                        if (type == "itemposoh3") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemposoh3);
                        if (type == "itemposoh4") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemposoh4);
                        if (type == "itemposoh5") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemposoh5);
                        if (type == "itemseed") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemseed);
                        if (type == "itemlava") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemlava);
                        if (type == "blockerroots") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerroots);
                        if (type == "itemscarecrowpumpkin") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowpumpkin);
                        if (type == "itemscarecrowrag") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrag);
                        if (type == "itemscarecrowrake") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrake);
                        if (type == "neutralscarecrow") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralscarecrow);
                        if (type == "healerplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.healerplace);
                        if (type == "itemgrass") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemgrass);
                        if (type == "itemgoldleaf") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemgoldleaf);
                        if (type == "market") building = BuildingsController.instance.Add(BuildingsController.buildingType.market);
                        if (type == "neutralanimal") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralanimal);
                        if (type == "neutraltrees") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltrees);
                        if (type == "neutralhuman") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralhuman);
                        if (type == "blockereviltreant") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockereviltreant);
                        if (type == "neutralstalagmit") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstalagmit);
                        if (type == "blockergnom") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockergnom);
                        if (type == "blockergnomking") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockergnomking);
                        if (type == "itemluten") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemluten);
                        if (type == "blockertroll") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockertroll);
                        if (type == "itemhorn") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemhorn);
                        if (type == "blockermole") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockermole);
                        if (type == "itemglasses_g1") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g1);
                        if (type == "itemglasses_g2") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g2);
                        if (type == "itemglasses_op") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_op);
                        if (type == "neutrallamp") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutrallamp);
                        if (type == "neutralwagon") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagon);
                        if (type == "neutralwagonplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonplace);
                        if (type == "neutralwagonempty") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonempty);
                        if (type == "neutralcatapult") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcatapult);
                        if (type == "neutralstone") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstone);
                        if (type == "neutralsnow") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnow);
                        if (type == "neutraljarovnya") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraljarovnya);
                        if (type == "neutralkotelok") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralkotelok);
                        if (type == "neutralsnop") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnop);
                        if (type == "neutralyetihouse") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralyetihouse);
                        if (type == "neutraltavern") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltavern);
                        if (type == "neutralhangryogr") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangryogr);
                        if (type == "neutralstatue") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstatue);
                        if (type == "blockerbigmonster") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigmonster);
                        if (type == "neutralyeti2") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti2);
                        if (type == "neutralgate") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate);
                        if (type == "itemgatekey") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemgatekey);
                        if (type == "neutraliceplato") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraliceplato);
                        if (type == "icegiant") building = BuildingsController.instance.Add(BuildingsController.buildingType.icegiant);
                        if (type == "neutralbigweed") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigweed);
                        if (type == "neutralloza") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralloza);
                        if (type == "neutralliana") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralliana);
                        if (type == "neutraljunglealtar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraljunglealtar);
                        if (type == "neutralcleanaltar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcleanaltar);
                        if (type == "neutralpromenad") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpromenad);
                        if (type == "neutralsnail") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnail);
                        if (type == "neutralsnailplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnailplace);
                        if (type == "itemleaf") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemleaf);
                        if (type == "neutraltotem") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltotem);
                        if (type == "neutraldoor") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraldoor);
                        if (type == "neutralmushrooms") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralmushrooms);
                        if (type == "neutralflower") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralflower);
                        if (type == "neutralgate2") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate2);
                        if (type == "neutralsmalltreeant") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsmalltreeant);
                        if (type == "neutrallianacage") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutrallianacage);
                        if (type == "neutralleaf") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralleaf);
                        if (type == "neutraltreeanthand") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltreeanthand);
                        if (type == "neutralpylon") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpylon);
                        if (type == "blockereviltotem") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockereviltotem);
                        if (type == "neutralcamp") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcamp);
                        if (type == "neutralphotocamera") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralphotocamera);
                        if (type == "itemboxes") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemboxes);
                        if (type == "itemsmallpage") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemsmallpage);
                        if (type == "itemfullpage") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemfullpage);
                        if (type == "itemtar") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemtar);
                        if (type == "itemmoss") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemmoss);
                        if (type == "itemvine") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemvine);
                        if (type == "blockerbees") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbees);
                        if (type == "neutraltorch") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltorch);
                        if (type == "neutralpot") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpot);
                        if (type == "neutralhut") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralhut);
                        if (type == "blockercfabrokenbridge") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercfabrokenbridge);
                        if (type == "blockercfabigbridge") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercfabigbridge);
                        if (type == "blockercfapartbigbridge") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercfapartbigbridge);
                        if (type == "itemexstonedummy") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexstonedummy);
                        if (type == "itemexsolarDisk") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexsolarDisk);
                        if (type == "itemexcrystalOfLight") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexcrystalOfLight);
                        if (type == "itemexdragoClaw") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexdragoClaw);
                        if (type == "itemexamuletOfTears") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexamuletOfTears);
                        if (type == "itemexvialOfLife") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexvialOfLife);
                        if (type == "itemexcapturedLightning") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexcapturedLightning);
                        if (type == "itemexflyingEarth") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexflyingEarth);
                        if (type == "itemexevergrowingBush") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexevergrowingBush);
                        if (type == "itemexstoneFocil") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexstoneFocil);
                        if (type == "itemexpieceOfBuilding") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexpieceOfBuilding);
                        if (type == "itemexbirdAutomata") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemexbirdAutomata);
                        if (type == "blockertree") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockertree);
                        if (type == "blockerbush") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerbush);
                        if (type == "blockerstonebush") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerstonebush);
                        if (type == "neutralgoldenlens") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldenlens);
                        if (type == "neutralgoldendoor") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldendoor);
                        if (type == "neutralcolumn") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcolumn);
                        if (type == "itemrune") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemrune);
                        if (type == "neutralmapaltar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralmapaltar);
                        if (type == "neutralarc") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralarc);
                        if (type == "blockercfapathbigbridge") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercfapathbigbridge);
                        if (type == "blockerlavapond") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerlavapond);
                        if (type == "neutralworker") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralworker);
                        if (type == "neutralforest") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralforest);
                        if (type == "neutralvolcano") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralvolcano);
                        if (type == "blockerpondtempledoor") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerpondtempledoor);
                        if (type == "blockersand") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockersand);
                        if (type == "neutralpondtemple") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpondtemple);
                        if (type == "neutralwell") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwell);
                        if (type == "neutralsandtemple") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsandtemple);
                        if (type == "blockercollapsedpromenade") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercollapsedpromenade);
                        if (type == "blockercollapsedpromenade2") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockercollapsedpromenade2);
                        if (type == "neutralwindtotem") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwindtotem);
                        if (type == "neutralcamel") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcamel);
                        if (type == "neutralwatercamel") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralwatercamel);
                        if (type == "neutralgoldcamel") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralgoldcamel);
                        if (type == "neutralcapturedworker") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcapturedworker);
                        if (type == "neutralannapit") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralannapit);
                        if (type == "neutralsotlenaltar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsotlenaltar);
                        if (type == "neutralfloverbush") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralfloverbush);
                        if (type == "neutralequipmentstore") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralequipmentstore);
                        if (type == "neutralclothingstore") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralclothingstore);
                        if (type == "neutralpharmacy") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralpharmacy);
                        if (type == "neutralstonecrush") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonecrush);
                        if (type == "neutralhiddentample") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralhiddentample);
                        if (type == "blockericeberg") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockericeberg);
                        if (type == "neutralfireplace") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralfireplace);
                        if (type == "itempot") building = BuildingsController.instance.Add(BuildingsController.buildingType.itempot);
                        if (type == "blockerelemetalstone") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerelemetalstone);
                        if (type == "neutralbigpot") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigpot);
                        if (type == "itemsnow") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemsnow);
                        if (type == "itemognivo") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemognivo);
                        if (type == "itemherbspart") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemherbspart);
                        if (type == "itemshovel") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemshovel);
                        if (type == "blockericecorck") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockericecorck);
                        if (type == "neutralcfapit") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralcfapit);
                        if (type == "neutralsignedtable") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsignedtable);
                        if (type == "neutralstonebridge") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonebridge);
                        if (type == "itemcrystalloflight") building = BuildingsController.instance.Add(BuildingsController.buildingType.itemcrystalloflight);
                        if (type == "neutralsecretdoor") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutralsecretdoor);
                        if (type == "neutraltnt") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutraltnt);
                        if (type == "neutrallightcrystalaltar") building = BuildingsController.instance.Add(BuildingsController.buildingType.neutrallightcrystalaltar);
                        if (type == "blockerelemetalstone1") building = BuildingsController.instance.Add(BuildingsController.buildingType.blockerelemetalstone1);
                        // Unity's implicit bool test on the component is false for null, so
                        // unknown type strings skip all attribute handling.
                        if (building) {
                            // Same halving and rounding as for waypoints. For example, x "257"
                            // gives 128.5 and then 128, and the z of the new building is kept.
                            Vector3 position = building.transform.localPosition;
                            position.x = Mathf.Round(UnityBuiltins.parseFloat(buildingNode.Attributes.GetNamedItem("x").Value) / 2);
                            building.transform.localPosition = position;
                            position = building.transform.localPosition;
                            position.y = Mathf.Round(UnityBuiltins.parseFloat(buildingNode.Attributes.GetNamedItem("y").Value) / 2);
                            building.transform.localPosition = position;
                            // Buildings read "Order" with a capital O, while decorations read
                            // lowercase "order". XML attribute names are case sensitive, so the
                            // two spellings are not interchangeable.
                            if (buildingNode.Attributes.GetNamedItem("Order") != null) {
                                building.Order = UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("Order").Value);
                            }
                            // Resolves the index through the waypoint controller. It depends on
                            // the waypoints section above having already been loaded for this
                            // level.
                            if (buildingNode.Attributes.GetNamedItem("connectedTo") != null) {
                                building.ConnectedPoint = WayPointsController.instance.GetByIndex(UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("connectedTo").Value));
                            }
                            // UpdateLevelState runs right after Level is set, before levelmax is
                            // read below. It therefore sees whatever LevelMax the building had at
                            // that point.
                            if (buildingNode.Attributes.GetNamedItem("level") != null) {
                                building.Level = UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("level").Value);
                                building.UpdateLevelState();
                            }
                            // Only set when present. Otherwise the building keeps the LevelMax it
                            // was created with.
                            if (buildingNode.Attributes.GetNamedItem("levelmax") != null) {
                                building.LevelMax = UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("levelmax").Value);
                            }
                            // The as cast yields null for buildings that do not implement
                            // IResourceStorage. The file should only put resourceamount on such
                            // buildings, or this line throws.
                            if (buildingNode.Attributes.GetNamedItem("resourceamount") != null) {
                                (building as IResourceStorage).SetAmount(UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("resourceamount").Value));
                            }
                            // Same rule for resourcetype: the building must implement
                            // IResourcePostament.
                            if (buildingNode.Attributes.GetNamedItem("resourcetype") != null) {
                                (building as IResourcePostament).SetResourceType(UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("resourcetype").Value));
                            }
                            // markettype and marketcost are expected only on buildings created
                            // from the market type, since both cast to Market.
                            if (buildingNode.Attributes.GetNamedItem("markettype") != null) {
                                (building as Market).SetResourceType(UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("markettype").Value));
                            }
                            if (buildingNode.Attributes.GetNamedItem("marketcost") != null) {
                                (building as Market).SetCostType(UnityBuiltins.parseInt(buildingNode.Attributes.GetNamedItem("marketcost").Value));
                            }
                            // Presence flag only, so inverted="0" still sets Inverted to true.
                            if (buildingNode.Attributes.GetNamedItem("inverted") != null) building.Inverted = true;
                            if (buildingNode.Attributes.GetNamedItem("angle3d") != null) {
                                // The indexer and GetNamedItem look up the same attribute by name.
                                // The value is parsed as float.
                                building.Angle3d = UnityBuiltins.parseFloat(buildingNode.Attributes["angle3d"].Value);
                            }
                            if (buildingNode.Attributes.GetNamedItem("distance3d") != null) {
                                // Parsed as float and then cast to int, which truncates toward
                                // zero: "12.7" gives 12 and "-3.9" gives -3.
                                building.Distance3d = (int)UnityBuiltins.parseFloat(buildingNode.Attributes["distance3d"].Value);
                            }
                            // lampnum is expected only on lamp buildings, since it casts to
                            // NeutralLamp.
                            if (buildingNode.Attributes.GetNamedItem("lampnum") != null) {
                                (building as NeutralLamp).LampNum = UnityBuiltins.parseInt(buildingNode.Attributes["lampnum"].Value);
                            }
                            // stoneblocker, lavina and message are presence flags. The first two
                            // cast to BlockerBush and NeutralSnow and so belong only on those
                            // types.
                            if (buildingNode.Attributes.GetNamedItem("stoneblocker") != null) (building as BlockerBush).stoneblocker = true;
                            if (buildingNode.Attributes.GetNamedItem("lavina") != null) (building as NeutralSnow).lavina = true;
                            if (buildingNode.Attributes.GetNamedItem("message") != null) building.Message = true;
                            // The value must match an enum name exactly. An unknown string such as
                            // "ghost" in lowercase leaves CurrentMonsterType unchanged.
                            if (buildingNode.Attributes.GetNamedItem("monstertype") != null) {
                                BlockerMonster monster = building as BlockerMonster;
                                string monsterType = buildingNode.Attributes.GetNamedItem("monstertype").Value;
                                if (monsterType == "Ghost") monster.CurrentMonsterType = BlockerMonster.MonsterType.Ghost;
                                else if (monsterType == "Troll") monster.CurrentMonsterType = BlockerMonster.MonsterType.Troll;
                                else if (monsterType == "Yeti") monster.CurrentMonsterType = BlockerMonster.MonsterType.Yeti;
                                else if (monsterType == "Ogr") monster.CurrentMonsterType = BlockerMonster.MonsterType.Ogr;
                                else if (monsterType == "CaveTroll") monster.CurrentMonsterType = BlockerMonster.MonsterType.CaveTroll;
                                else if (monsterType == "Venus") monster.CurrentMonsterType = BlockerMonster.MonsterType.Venus;
                                else if (monsterType == "Foss") monster.CurrentMonsterType = BlockerMonster.MonsterType.Foss;
                                else if (monsterType == "Monkey") monster.CurrentMonsterType = BlockerMonster.MonsterType.Monkey;
                                else if (monsterType == "Wolf") monster.CurrentMonsterType = BlockerMonster.MonsterType.Wolf;
                            }
                            // Only "Yeti" and "WinterBeast" are recognised. Anything else leaves
                            // the big monster's type as it was.
                            if (buildingNode.Attributes.GetNamedItem("bigmonstertype") != null) {
                                BlockerBigMonster bigMonster = building as BlockerBigMonster;
                                string bigMonsterType = buildingNode.Attributes.GetNamedItem("bigmonstertype").Value;
                                if (bigMonsterType == "Yeti") bigMonster.CurrentMonsterType = BlockerBigMonster.MonsterType.Yeti;
                                else if (bigMonsterType == "WinterBeast") bigMonster.CurrentMonsterType = BlockerBigMonster.MonsterType.WinterBeast;
                            }
                            // treetype, bridgetype, cfa_bridgetype, cfa_brokenbridgetype and
                            // promenadetype form one else-if chain. Only the first of these
                            // attributes present on an element is applied, and the rest are
                            // ignored.
                            if (buildingNode.Attributes.GetNamedItem("treetype") != null) {
                                BlockerBulkSticks bulkSticks = building as BlockerBulkSticks;
                                string treeType = buildingNode.Attributes.GetNamedItem("treetype").Value;
                                if (treeType == "0") bulkSticks.TreeType = 0;
                                else if (treeType == "1") bulkSticks.TreeType = 1;
                                else if (treeType == "2") bulkSticks.TreeType = 2;
                            } else if (buildingNode.Attributes.GetNamedItem("bridgetype") != null) {
                                // Accepts "0" to "5" as exact strings. A value such as "6" or " 1"
                                // leaves BridgeType unchanged.
                                BlockerBridge bridge = building as BlockerBridge;
                                string bridgeType = buildingNode.Attributes.GetNamedItem("bridgetype").Value;
                                if (bridgeType == "0") bridge.BridgeType = 0;
                                else if (bridgeType == "1") bridge.BridgeType = 1;
                                else if (bridgeType == "2") bridge.BridgeType = 2;
                                else if (bridgeType == "3") bridge.BridgeType = 3;
                                else if (bridgeType == "4") bridge.BridgeType = 4;
                                else if (bridgeType == "5") bridge.BridgeType = 5;
                            } else if (buildingNode.Attributes.GetNamedItem("cfa_bridgetype") != null) {
                                // Accepts "0", "1" and "2" for the part bridge. Other strings
                                // leave the type unchanged.
                                BlockerCfaPartBigBridge partBigBridge = building as BlockerCfaPartBigBridge;
                                string partBridgeType = buildingNode.Attributes.GetNamedItem("cfa_bridgetype").Value;
                                if (partBridgeType == "0") partBigBridge.BridgeType = 0;
                                else if (partBridgeType == "1") partBigBridge.BridgeType = 1;
                                else if (partBridgeType == "2") partBigBridge.BridgeType = 2;
                            } else if (buildingNode.Attributes.GetNamedItem("cfa_brokenbridgetype") != null) {
                                // Only "0" and "1" are recognised for the broken bridge.
                                BlockerCfaBrokenBridge brokenBridge = building as BlockerCfaBrokenBridge;
                                string brokenBridgeType = buildingNode.Attributes.GetNamedItem("cfa_brokenbridgetype").Value;
                                if (brokenBridgeType == "0") brokenBridge.BridgeType = 0;
                                else if (brokenBridgeType == "1") brokenBridge.BridgeType = 1;
                            } else if (buildingNode.Attributes.GetNamedItem("promenadetype") != null) {
                                // promenadetype is the one attribute checked against two building
                                // classes. Both casts are tried and the type is set on whichever
                                // one matches.
                                BlockerCollapsedPromenade promenade0 = building as BlockerCollapsedPromenade;
                                BlockerCollapsedPromenade2 promenade1 = building as BlockerCollapsedPromenade2;
                                // If the building is neither promenade class, both casts give null
                                // and the attribute is silently ignored.
                                if (promenade0) {
                                    string proType = buildingNode.Attributes.GetNamedItem("promenadetype").Value;
                                    if (proType == "0") promenade0.PromenadeType = 0;
                                    else if (proType == "1") promenade0.PromenadeType = 1;
                                    else if (proType == "2") promenade0.PromenadeType = 2;
                                    else if (proType == "3") promenade0.PromenadeType = 3;
                                    else if (proType == "4") promenade0.PromenadeType = 4;
                                    else if (proType == "5") promenade0.PromenadeType = 5;
                                    else if (proType == "6") promenade0.PromenadeType = 6;
                                    else if (proType == "7") promenade0.PromenadeType = 7;
                                    else if (proType == "8") promenade0.PromenadeType = 8;
                                    else if (proType == "9") promenade0.PromenadeType = 9;
                                } else if (promenade1) {
                                    string proType = buildingNode.Attributes.GetNamedItem("promenadetype").Value;
                                    if (proType == "0") promenade1.PromenadeType = 0;
                                    else if (proType == "1") promenade1.PromenadeType = 1;
                                    else if (proType == "2") promenade1.PromenadeType = 2;
                                    else if (proType == "3") promenade1.PromenadeType = 3;
                                    else if (proType == "4") promenade1.PromenadeType = 4;
                                    else if (proType == "5") promenade1.PromenadeType = 5;
                                    else if (proType == "6") promenade1.PromenadeType = 6;
                                    else if (proType == "7") promenade1.PromenadeType = 7;
                                    else if (proType == "8") promenade1.PromenadeType = 8;
                                    else if (proType == "9") promenade1.PromenadeType = 9;
                                }
                            }
                            // columntype is outside the exclusive chain, so it is applied even
                            // when, for example, treetype is also present. Values "0" to "3" are
                            // accepted.
                            if (buildingNode.Attributes.GetNamedItem("columntype") != null) {
                                NeutralColumn column = building as NeutralColumn;
                                string columnType = buildingNode.Attributes.GetNamedItem("columntype").Value;
                                if (columnType == "0") column.NeutralColumnType = 0;
                                else if (columnType == "1") column.NeutralColumnType = 1;
                                else if (columnType == "2") column.NeutralColumnType = 2;
                                else if (columnType == "3") column.NeutralColumnType = 3;
                            }
                            // runetype accepts "0" to "3" and is expected only on Item_Rune
                            // buildings.
                            if (buildingNode.Attributes.GetNamedItem("runetype") != null) {
                                Item_Rune rune = building as Item_Rune;
                                string runeType = buildingNode.Attributes.GetNamedItem("runetype").Value;
                                if (runeType == "0") rune.Item_RuneType = 0;
                                else if (runeType == "1") rune.Item_RuneType = 1;
                                else if (runeType == "2") rune.Item_RuneType = 2;
                                else if (runeType == "3") rune.Item_RuneType = 3;
                            }
                            // Animal names are matched exactly, including the spelling "Lizzard".
                            // An unmatched value leaves CurrentAnimalType unchanged.
                            if (buildingNode.Attributes.GetNamedItem("animaltype") != null) {
                                NeutralAnimal animal = building as NeutralAnimal;
                                string animalType = buildingNode.Attributes.GetNamedItem("animaltype").Value;
                                if (animalType == "RabbitWhite") animal.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitWhite;
                                else if (animalType == "RabbitGray") animal.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitGray;
                                else if (animalType == "Duck") animal.CurrentAnimalType = NeutralAnimal.AnimalType.Duck;
                                else if (animalType == "Lizzard") animal.CurrentAnimalType = NeutralAnimal.AnimalType.Lizzard;
                                else if (animalType == "Butterfly") animal.CurrentAnimalType = NeutralAnimal.AnimalType.Butterfly;
                            }
                            // ntreetype is a separate attribute from treetype above. It sets the
                            // NeutralTrees enum rather than the BlockerBulkSticks number.
                            if (buildingNode.Attributes.GetNamedItem("ntreetype") != null) {
                                NeutralTrees trees = building as NeutralTrees;
                                string neutralTreeType = buildingNode.Attributes.GetNamedItem("ntreetype").Value;
                                if (neutralTreeType == "Palm") trees.CurrentTreeType = NeutralTrees.TreeType.Palm;
                                else if (neutralTreeType == "Baobab") trees.CurrentTreeType = NeutralTrees.TreeType.Baobab;
                                else if (neutralTreeType == "Grass1") trees.CurrentTreeType = NeutralTrees.TreeType.Grass1;
                                else if (neutralTreeType == "Grass2") trees.CurrentTreeType = NeutralTrees.TreeType.Grass2;
                            }
                            // Nine human type names are recognised. Anything else keeps the
                            // current type.
                            if (buildingNode.Attributes.GetNamedItem("humantype") != null) {
                                NeutralHuman human = building as NeutralHuman;
                                string humanType = buildingNode.Attributes.GetNamedItem("humantype").Value;
                                if (humanType == "Man") human.CurrentHumanType = NeutralHuman.HumanType.Man;
                                else if (humanType == "Woman") human.CurrentHumanType = NeutralHuman.HumanType.Woman;
                                else if (humanType == "Gnom") human.CurrentHumanType = NeutralHuman.HumanType.Gnom;
                                else if (humanType == "Winter") human.CurrentHumanType = NeutralHuman.HumanType.Winter;
                                else if (humanType == "Jungle") human.CurrentHumanType = NeutralHuman.HumanType.Jungle;
                                else if (humanType == "Shaman") human.CurrentHumanType = NeutralHuman.HumanType.Shaman;
                                else if (humanType == "Dealer") human.CurrentHumanType = NeutralHuman.HumanType.Dealer;
                                else if (humanType == "Monk") human.CurrentHumanType = NeutralHuman.HumanType.Monk;
                                else if (humanType == "Scientist") human.CurrentHumanType = NeutralHuman.HumanType.Scientist;
                            }
                            // Values are the literal strings t1 to t4, mapped to the enum members
                            // of the same name.
                            if (buildingNode.Attributes.GetNamedItem("altartype") != null) {
                                NeutralJungleAltar altar = building as NeutralJungleAltar;
                                string altarType = buildingNode.Attributes.GetNamedItem("altartype").Value;
                                if (altarType == "t1") altar.altarType = NeutralJungleAltar.AltarType.t1;
                                else if (altarType == "t2") altar.altarType = NeutralJungleAltar.AltarType.t2;
                                else if (altarType == "t3") altar.altarType = NeutralJungleAltar.AltarType.t3;
                                else if (altarType == "t4") altar.altarType = NeutralJungleAltar.AltarType.t4;
                            }
                            // Totem names map to enum members with the same spelling.
                            if (buildingNode.Attributes.GetNamedItem("totemtype") != null) {
                                NeutralTotem totem = building as NeutralTotem;
                                string totemType = buildingNode.Attributes.GetNamedItem("totemtype").Value;
                                if (totemType == "Aerin") totem.totemType = NeutralTotem.TotemType.Aerin;
                                else if (totemType == "Jim") totem.totemType = NeutralTotem.TotemType.Jim;
                                else if (totemType == "Healer") totem.totemType = NeutralTotem.TotemType.Healer;
                                else if (totemType == "Worker") totem.totemType = NeutralTotem.TotemType.Worker;
                            }
                            // Only t1 and t2 are recognised for this type.
                            if (buildingNode.Attributes.GetNamedItem("lozatype") != null) {
                                NeutralLoza loza = building as NeutralLoza;
                                string lozaType = buildingNode.Attributes.GetNamedItem("lozatype").Value;
                                if (lozaType == "t1") loza.lozaType = NeutralLoza.LozaType.t1;
                                else if (lozaType == "t2") loza.lozaType = NeutralLoza.LozaType.t2;
                            }
                            // Stone type strings map to enum members of the same name. Other
                            // values are ignored.
                            if (buildingNode.Attributes.GetNamedItem("stonetype") != null) {
                                NeutralStone stone = building as NeutralStone;
                                string stoneSize = buildingNode.Attributes.GetNamedItem("stonetype").Value;
                                if (stoneSize == "L17") stone.stoneType = NeutralStone.StoneType.L17;
                                else if (stoneSize == "L28") stone.stoneType = NeutralStone.StoneType.L28;
                                else if (stoneSize == "L32") stone.stoneType = NeutralStone.StoneType.L32;
                            }
                            // The else here belongs to the handtype test. UpdateIcon runs for
                            // every building without a handtype attribute and is skipped for those
                            // that have one.
                            if (buildingNode.Attributes.GetNamedItem("handtype") != null) {
                                NeutralTreeAntHand hand = building as NeutralTreeAntHand;
                                string handType = buildingNode.Attributes.GetNamedItem("handtype").Value;
                                if (handType == "0") hand.hand = 0;
                                else if (handType == "1") hand.hand = 1;
                                else if (handType == "2") hand.hand = 2;
                            } else {
                                building.UpdateIcon();
                            }
                            // Runs last, after every attribute above has been applied, so the
                            // building finishes its setup with the configured position, level and
                            // types.
                            building.LateInitialize();
                        }
                        // Yields once per building element, including unrecognised ones, so the
                        // frame count tracks the number of elements in the file.
                        yield return null;
                    }
                }

                // Cleared even when the file has no decorations section.
                DecorsController.instance.Clear();
                if (config.SelectSingleNode("decorations") != null) {
                    foreach (XmlNode decorNode in config.SelectSingleNode("decorations").SelectNodes("decoration")) {
                        // Add is given the name and collection. A falsy result, whether null or
                        // destroyed, skips the element but still waits a frame.
                        Decor decor = DecorsController.instance.Add(decorNode.Attributes.GetNamedItem("name").Value, decorNode.Attributes.GetNamedItem("collection").Value);
                        if (decor) {
                            // Name and CollectionName are set on the returned decor from the same
                            // attributes passed to Add.
                            decor.Name = decorNode.Attributes.GetNamedItem("name").Value;
                            decor.CollectionName = decorNode.Attributes.GetNamedItem("collection").Value;
                            Vector3 position = decor.transform.localPosition;
                            // Decorations use the same halve-and-round placement: y "-15" gives
                            // -7.5 and then -8 under round-half-to-even.
                            position.x = Mathf.Round(UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("x").Value) / 2);
                            decor.transform.localPosition = position;
                            position = decor.transform.localPosition;
                            position.y = Mathf.Round(UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("y").Value) / 2);
                            decor.transform.localPosition = position;
                            // Lowercase "order" here, unlike the "Order" attribute read for
                            // buildings.
                            if (decorNode.Attributes.GetNamedItem("order") != null) {
                                decor.Order = UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("order").Value);
                            }
                            // scale, scalex and scaley are each applied only when present and in
                            // that order. A file that sets both scale and scalex has both
                            // assignments made.
                            if (decorNode.Attributes.GetNamedItem("scale") != null) {
                                decor.Scale = UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("scale").Value);
                            }
                            if (decorNode.Attributes.GetNamedItem("scalex") != null) {
                                decor.ScaleX = UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("scalex").Value);
                            }
                            if (decorNode.Attributes.GetNamedItem("scaley") != null) {
                                decor.ScaleY = UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("scaley").Value);
                            }
                            // light is parsed as an integer and stored on DecorLight only when the
                            // attribute exists.
                            if (decorNode.Attributes.GetNamedItem("light") != null) {
                                decor.DecorLight = UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("light").Value);
                            }
                            // Defaults to opaque white. Each channel attribute overrides just its
                            // own component.
                            Color32 color = new Color32(255, 255, 255, 255);
                            if (decorNode.Attributes.GetNamedItem("color_r") != null) {
                                // The int-to-byte cast keeps the low eight bits in C#'s default
                                // unchecked context. For example, "300" becomes 44 and "-1"
                                // becomes 255.
                                color.r = (byte)UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("color_r").Value);
                            }
                            if (decorNode.Attributes.GetNamedItem("color_g") != null) {
                                color.g = (byte)UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("color_g").Value);
                            }
                            if (decorNode.Attributes.GetNamedItem("color_b") != null) {
                                color.b = (byte)UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("color_b").Value);
                            }
                            if (decorNode.Attributes.GetNamedItem("color_a") != null) {
                                color.a = (byte)UnityBuiltins.parseInt(decorNode.Attributes.GetNamedItem("color_a").Value);
                            }
                            // Always assigned, so a decoration without color attributes still gets
                            // the white default set explicitly.
                            decor.DecorColor = color;
                            // foam_angle is expected only on decorations that are DecorFoam, since
                            // the cast result is used directly.
                            if (decorNode.Attributes.GetNamedItem("foam_angle") != null) {
                                DecorFoam foam = decor as DecorFoam;
                                foam.LAngle = UnityBuiltins.parseFloat(decorNode.Attributes.GetNamedItem("foam_angle").Value);
                            }
                        }
                        // One frame per decoration element, whether or not Add succeeded.
                        yield return null;
                    }
                }

                // Bonuses are cleared before settings are read. Bonus timer values only change
                // when a timers element is present.
                BonusController.instance.Clear();
                if (config.SelectSingleNode("settings") != null) {
                    // timers is optional. Without it, level and bonus time limits keep the values
                    // they already had.
                    XmlNode timers = config.SelectSingleNode("settings").SelectSingleNode("timers");
                    if (timers != null) {
                        // The sequence is -1, then the limits, then 0, both for LevelTime here and
                        // for BonusTime below. Keep that order when editing, since the controllers
                        // receive the values in it.
                        LevelController.instance.LevelTime = -1f;
                        // limit is required whenever timers exists. A missing limit attribute
                        // throws and ends the load.
                        LevelController.instance.LevelTimeLimit = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limit").Value);
                        // limitpro is optional and falls back to the same value as limit. For
                        // example, limit="300" with no limitpro sets both limits to 300.
                        if (timers.Attributes.GetNamedItem("limitpro") != null) LevelController.instance.LevelTimeLimitPro = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limitpro").Value); else LevelController.instance.LevelTimeLimitPro = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limit").Value);
                        LevelController.instance.LevelTime = 0f;
                        BonusController.instance.BonusTime = -1f;
                        // bonuslimit is also required inside timers.
                        BonusController.instance.BonusTimeLimit = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("bonuslimit").Value);
                        BonusController.instance.BonusTime = 0f;
                        // stars3 and stars2 default to 50 and 25 when absent. The defaults are
                        // only applied when a timers element exists.
                        if (timers.Attributes.GetNamedItem("stars3") != null) LevelController.instance.Stars3 = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("stars3").Value); else LevelController.instance.Stars3 = 50;
                        if (timers.Attributes.GetNamedItem("stars2") != null) LevelController.instance.Stars2 = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("stars2").Value); else LevelController.instance.Stars2 = 25;
                    }
                    // XPath "bonuses/bonus" selects bonus elements under a bonuses child of
                    // settings. Each one is added in file order.
                    foreach (XmlNode bonusNode in config.SelectSingleNode("settings").SelectNodes("bonuses/bonus")) {
                        // An unrecognised type string leaves the enum's zero value, and that bonus
                        // is still added.
                        BonusController.BonusType bonus = default(BonusController.BonusType);
                        // The indexer returns null for a missing type attribute, and reading Value
                        // then throws.
                        string bonusType = bonusNode.Attributes["type"].Value;
                        if (bonusType == "speed") bonus = BonusController.BonusType.speed;
                        else if (bonusType == "freeze") bonus = BonusController.BonusType.freeze;
                        else if (bonusType == "worker") bonus = BonusController.BonusType.worker;
                        else if (bonusType == "incpickup") bonus = BonusController.BonusType.incpickup;
                        else if (bonusType == "renew") bonus = BonusController.BonusType.renew;
                        else if (bonusType == "incgenerate") bonus = BonusController.BonusType.incgenerate;
                        // pos is required and parsed as an integer.
                        BonusController.instance.Add(bonus, UnityBuiltins.parseInt(bonusNode.Attributes.GetNamedItem("pos").Value));
                    }
                }

                // Tasks are cleared unconditionally, then rebuilt from the three required string
                // attributes of each task element.
                Tasks.instance.Clear();
                if (config.SelectSingleNode("tasks") != null) {
                    foreach (XmlNode taskNode in config.SelectSingleNode("tasks").SelectNodes("task")) {
                        Tasks.instance.Add(taskNode.Attributes.GetNamedItem("building").Value, taskNode.Attributes.GetNamedItem("condition").Value, taskNode.Attributes.GetNamedItem("text").Value);
                    }
                }

                // Cutscene data is cleared and rebuilt. Each cinemation element becomes one entry
                // holding its events in file order.
                CinemaController.instance.Clear();
                if (config.SelectSingleNode("cinemations") != null) {
                    foreach (XmlNode cinNode in config.SelectSingleNode("cinemations").SelectNodes("cinemation")) {
                        // name and length are required. AddCinema returns the object whose cinema
                        // list collects the events below.
                        Cinemation cinScript = CinemaController.instance.AddCinema(cinNode.Attributes.GetNamedItem("name").Value, UnityBuiltins.parseInt(cinNode.Attributes.GetNamedItem("length").Value));
                        foreach (XmlNode evNode in cinNode.SelectNodes("event")) {
                            // The event's type is set from the type string by the CinemaEvent
                            // constructor, and that type picks which attributes are read next.
                            CinemaEvent ev = new CinemaEvent(evNode.Attributes.GetNamedItem("type").Value);
                            cinemaTypes evType = ev.type;
                            // Camera moves need start, length, startP, endP and scale, all
                            // required for this type.
                            if (evType == cinemaTypes.cameraMove) {
                                ev.start = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("start").Value);
                                ev.length = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("length").Value);
                                string evTemp = evNode.Attributes.GetNamedItem("startP").Value;
                                // Points are "x,y" pairs split on the comma. For example,
                                // "120.5,-40" gives the vector (120.5, -40), and a value without a
                                // comma throws an index error.
                                string[] evSplit = evTemp.Split(new char[]{ ',' });
                                ev.camStartPos = new Vector2(UnityBuiltins.parseFloat(evSplit[0]), UnityBuiltins.parseFloat(evSplit[1]));
                                evTemp = evNode.Attributes.GetNamedItem("endP").Value;
                                evSplit = evTemp.Split(new char[]{ ',' });
                                ev.camEndPos = new Vector2(UnityBuiltins.parseFloat(evSplit[0]), UnityBuiltins.parseFloat(evSplit[1]));
                                // scale holds two numbers, start then end. For example, "1,0.5"
                                // gives camStartScale 1 and camEndScale 0.5.
                                evTemp = evNode.Attributes.GetNamedItem("scale").Value;
                                evSplit = evTemp.Split(new char[]{ ',' });
                                ev.camStartScale = UnityBuiltins.parseFloat(evSplit[0]);
                                ev.camEndScale = UnityBuiltins.parseFloat(evSplit[1]);
                            } else if (evType == cinemaTypes.dialogue) {
                                // Dialogue events need start, text and autoSwitch.
                                ev.start = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("start").Value);
                                ev.dialogueText = evNode.Attributes.GetNamedItem("text").Value;
                                // Only the exact string "1" turns auto switching on. "true", "0"
                                // or any other value leaves it off.
                                ev.dialogueAutoSwitch = evNode.Attributes.GetNamedItem("autoSwitch").Value == "1";
                            } else if (evType == cinemaTypes.unitMove) {
                                // Unit moves need start, unitType and animType.
                                ev.start = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("start").Value);
                                // An unknown unit name is only logged. The event keeps its default
                                // unit type and is still added.
                                string unitType = evNode.Attributes.GetNamedItem("unitType").Value;
                                if (unitType == "aerin") ev.unitType = unitTypes.aerin;
                                else if (unitType == "worker") ev.unitType = unitTypes.worker;
                                else if (unitType == "healer") ev.unitType = unitTypes.healer;
                                else if (unitType == "jim") ev.unitType = unitTypes.jim;
                                else if (unitType == "mortess") ev.unitType = unitTypes.mortess;
                                else if (unitType == "ship") ev.unitType = unitTypes.ship;
                                else if (unitType == "troll") ev.unitType = unitTypes.troll;
                                else if (unitType == "ork") ev.unitType = unitTypes.ork;
                                else if (unitType == "ant") ev.unitType = unitTypes.ant;
                                else if (unitType == "citizen") ev.unitType = unitTypes.citizen;
                                else if (unitType == "yeti") ev.unitType = unitTypes.yeti;
                                else if (unitType == "car") ev.unitType = unitTypes.car;
                                else if (unitType == "monk") ev.unitType = unitTypes.monk;
                                else Debug.Log("unknown unit");
                                // The animType string chooses which waypoint, animation or
                                // rotation fields are read. An unrecognised animType sets none of
                                // them.
                                string animType = evNode.Attributes.GetNamedItem("animType").Value;
                                if (animType == "stay") {
                                    ev.unitAnimType = unitAnimTypes.stay;
                                    // stay needs only startWP, go needs startWP and endWP, anim
                                    // needs animation, and rotate needs rotateFrom and rotateTo.
                                    ev.unitStartWP = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("startWP").Value);
                                } else if (animType == "go") {
                                    ev.unitAnimType = unitAnimTypes.go;
                                    ev.unitStartWP = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("startWP").Value);
                                    ev.unitEndWP = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("endWP").Value);
                                } else if (animType == "anim") {
                                    ev.unitAnimType = unitAnimTypes.anim;
                                    ev.unitAnimation = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("animation").Value);
                                } else if (animType == "rotate") {
                                    ev.unitAnimType = unitAnimTypes.rotate;
                                    ev.unitRotateFrom = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("rotateFrom").Value);
                                    ev.unitRotateTo = UnityBuiltins.parseInt(evNode.Attributes.GetNamedItem("rotateTo").Value);
                                }
                            }
                            // Events of other types reach this line without any attributes read
                            // beyond type, and are still appended.
                            cinScript.cinema.Add(ev);
                        }
                    }
                }

                // The editor refresh is skipped when no EditorController instance exists.
                if (EditorController.instance) EditorController.instance.UpdateData();
                // Decor colliders and the waypoint editor follow EditorController.EditMode, so
                // they are only active when editing.
                DecorsController.instance.EnableColliders(EditorController.EditMode);
                WayPointsController.instance.EnableEditor(EditorController.EditMode);
                // Stays 0 if the level name cannot be parsed below.
                int levelNum = 0;
                try {
                    // Takes the two characters after the first. For example, "L07" gives "07" and
                    // then 7, and "L40" gives 40. A name shorter than three characters makes
                    // Substring throw.
                    levelNum = UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(1, 2));
                } catch (Exception exception) {
                    // Parse failures are only printed. The label below then shows level 0.
                    MonoBehaviour.print(exception);
                }
                // The label is found by its path under the UI object. If that child or component
                // is missing, the next line fails.
                tk2dTextMesh levelName = (tk2dTextMesh)iUI.instance.transform.FindChild("root/resources_panel/level").GetComponent(typeof(tk2dTextMesh));
                // The number has no leading zero, so "L07" is shown as the localized prefix
                // followed by 7.
                levelName.text = LanguageManager_js.GetText("UI.level") + levelNum.ToString();
                // tk2d text meshes only show a new text after Commit rebuilds the mesh.
                levelName.Commit();

                // Polls once per frame until loadingBackgroundImages is false. If it never clears,
                // the load never reaches the final steps.
                while (LevelController.instance.loadingBackgroundImages) {
                    yield return null;
                }
                // Exact match on the stored level name. For that level, three crystalloflight
                // items are added to the inventory on every load.
                if (LevelController.instance.LevelName == "L40") {
                    Inventory.instance.Add("crystalloflight");
                    Inventory.instance.Add("crystalloflight");
                    Inventory.instance.Add("crystalloflight");
                }
                // Set only after every section and the background wait have finished. An early
                // exit or exception leaves it unset.
                iUI.instance.LevelLoaded = true;
                // Started last, once the level is marked loaded.
                Rainfall.instance.Begin();
            }
        }
    }
}
