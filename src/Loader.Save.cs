/*
 * Writes the level currently loaded in the scene out to an XML file under the streaming assets
 * Levels folder. Save reads live state from several singletons: LevelController for the
 * background, resources, exit point and timers, WayPointsController for the path graph,
 * BuildingsController, DecorsController, BonusController, Tasks and CinemaController. It builds
 * one XmlDocument in memory under a single config root and writes it to disk only at the very end.
 * Positions are doubled and rounded, and many optional attributes are left out when they hold
 * their default value.
 */
using UnityEngine;
using System.Globalization;
using System.IO;
using System.Xml;

// класс реализует загрузчик 
public partial class Loader : MonoBehaviour {
	// создать файл на основе текущей карты
	public virtual void Save(string levelName) {
		// The level name becomes the file name inside a Levels subfolder, so "level5" is written
		// to streamingAssetsPath/Levels/level5.xml. XmlDocument.Save creates the file or
		// overwrites an existing one, but the Levels folder must already exist or the final Save
		// throws.
		string xmlPath = Path.Combine(Application.streamingAssetsPath, "Levels/" + levelName + ".xml");

		XmlDocument xmlDoc = new XmlDocument();
		// Passing an empty standalone value leaves the standalone attribute out of the XML
		// declaration; only version and encoding are written.
		xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty));

		// The counter i and the scratch attribute are reused by every loop below. Each loop resets
		// i in its own header and each use of attribute creates a new one, so no value leaks from
		// one section to the next.
		int i = 0;
		XmlAttribute attribute = null;

		// <config>
		XmlNode xmlConfig = xmlDoc.CreateElement("config");
		// Everything else is appended beneath config, which is the single root element. Its
		// children appear in the order they are added below: backgroundimage, resources,
		// waypoints, buildings, decorations, settings, tasks and, when present, cinemations.
		xmlDoc.AppendChild(xmlConfig);

		// <backgroundimage filename="...png"/>
		XmlNode xmlBI = xmlDoc.CreateElement("backgroundimage");
		XmlAttribute xmlBIAttrib = xmlDoc.CreateAttribute("filename");
		// The background is written as the raw string held by LevelController, with no path
		// handling or checks.
		xmlBIAttrib.Value = LevelController.instance.BackgroundImage;
		xmlBI.Attributes.Append(xmlBIAttrib);
		xmlConfig.AppendChild(xmlBI);

		// <resources>
		XmlNode xmlRes = xmlDoc.CreateElement("resources");
		// The resources element holds eight entries: the four starting amounts first, then the
		// four maximums.
		xmlConfig.AppendChild(xmlRes);

		// <resource .../>
		string[][] resNames = new string[][] {
			new string[] { "tree", LevelController.instance.initTreeResource.ToString() },
			new string[] { "food", LevelController.instance.initFoodResource.ToString() },
			new string[] { "crystall", LevelController.instance.initCrystallResource.ToString() },
			new string[] { "water", LevelController.instance.initWaterResource.ToString() },
			new string[] { "treemax", LevelController.instance.treeResourceMax.ToString() },
			new string[] { "foodmax", LevelController.instance.foodResourceMax.ToString() },
			new string[] { "crystallmax", LevelController.instance.crystallResourceMax.ToString() },
			new string[] { "watermax", LevelController.instance.waterResourceMax.ToString() }
		};
		// The bound of 8 is written out by hand and must match the number of rows in resNames.
		// Adding a resource row without raising it silently drops that row, and removing one makes
		// the loop index past the end of the array.
		for(i=0; i<8; i++) {
			XmlNode xmlResource = xmlDoc.CreateElement("resource");
			XmlAttribute xmlResName = xmlDoc.CreateAttribute("name");
			XmlAttribute xmlResAmount = xmlDoc.CreateAttribute("amount");
			// Column 0 of each row is the name and column 1 is the amount, already turned into a
			// string when the table was built, so the loop only copies text.
			xmlResName.Value = resNames[i][0];
			xmlResAmount.Value = resNames[i][1];
			xmlResource.Attributes.Append(xmlResName);
			xmlResource.Attributes.Append(xmlResAmount);
			xmlRes.AppendChild(xmlResource);
		}
		// /<resources>

		// <waypoints>
		XmlNode xmlWPs = xmlDoc.CreateElement("waypoints");
		// Waypoints are written before buildings because each building refers to its waypoint by
		// index through the connectedTo attribute.
		xmlConfig.AppendChild(xmlWPs);

		// Records whether any saved waypoint is the level's exit, so the check after the loop can
		// log an error when none was found.
		bool wayOutSetted = false;
		// <waypoint .../>
		WayPoint[] wayPoints = WayPointsController.instance.WayPoints;
		// Each waypoint becomes one element with x, y and index attributes, an exit marker when it
		// is the level's exit, and one child per connected waypoint.
		for(i=0; i<wayPoints.Length; i++) {
			XmlNode xmlWP = xmlDoc.CreateElement("waypoint");

			// Coordinates are doubled and rounded, which stores them on a half-unit grid. For
			// example, a local x of 1.26 becomes 2.52 and is saved as "3", which corresponds to
			// 1.5. InvariantCulture keeps the decimal point fixed whatever the system locale.
			attribute = xmlDoc.CreateAttribute("x"); attribute.Value = (Mathf.Round(wayPoints[i].transform.localPosition.x * 2)).ToString(CultureInfo.InvariantCulture);
			xmlWP.Attributes.Append(attribute);

			attribute = xmlDoc.CreateAttribute("y"); attribute.Value = (Mathf.Round(wayPoints[i].transform.localPosition.y * 2)).ToString(CultureInfo.InvariantCulture);
			xmlWP.Attributes.Append(attribute);

			XmlAttribute xmlWPIndex = xmlDoc.CreateAttribute("index");
			// The index attribute is the value the connected children and the buildings'
			// connectedTo attributes refer to.
			xmlWPIndex.Value = wayPoints[i].Index.ToString();
			xmlWP.Attributes.Append(xmlWPIndex);

			// The exit is found by comparing each waypoint with LevelController's WayOut. If that
			// reference is not in the WayPoints array, no element gets the marker.
			if(LevelController.instance.WayOut == wayPoints[i]) {
				// The exit attribute is added without any value being set; its presence on the
				// element is the marker.
				XmlAttribute xmlWPExit = xmlDoc.CreateAttribute("exit");
				xmlWP.Attributes.Append(xmlWPExit);
				wayOutSetted = true;
			}

			// The waypoint element is attached before its connected children are added. XmlNode
			// children can be appended in either order, so this does not change the output.
			xmlWPs.AppendChild(xmlWP);

			// <connected .../>
			foreach(WayPoint wp in wayPoints[i].ConnectedWayPoints) {
				XmlNode xmlConnected = xmlDoc.CreateElement("connected");
				xmlWP.AppendChild(xmlConnected);

				XmlAttribute xmlCWPIndex = xmlDoc.CreateAttribute("index");
				xmlCWPIndex.Value = wp.Index.ToString();
				xmlConnected.Attributes.Append(xmlCWPIndex);
			}
		}
		// A missing exit only logs an error; the file is still saved without any exit marker.
		if(!wayOutSetted) Debug.LogError("Точка выхода не установлена");
		// /<waypoints>

		// <buildings>
		XmlNode xmlBuildings = xmlDoc.CreateElement("buildings");
		// Buildings are stored in the order BuildingsController.instance.Buildings returns them.
		xmlConfig.AppendChild(xmlBuildings);

		// <building .../>
		Building[] buildings = BuildingsController.instance.Buildings;
		// For each building the type label is chosen first, then the common attributes are
		// written, then any attributes that belong to particular classes.
		for(i=0; i<buildings.Length; i++) {
			XmlNode xmlBuild = xmlDoc.CreateElement("building");

			// The type label starts as "unknown" and is replaced by every check below that
			// matches. Because nothing stops at the first match, the last matching line wins. For
			// example, a building that is an IItem and also one of the Item classes further down
			// ends up with that class's own label, not "item".
			XmlAttribute xmlBType = xmlDoc.CreateAttribute("type");
			xmlBType.Value = "unknown";
			// The as-cast relies on UnityEngine.Object's bool conversion, which is false for null
			// and for destroyed objects, so each line tests whether the building is that class or
			// a subclass of it.
			if(buildings[i] as MainBuilding) xmlBType.Value = "main";
			if(buildings[i] as Workshop) xmlBType.Value = "workshop";
			if(buildings[i] as Canteen) xmlBType.Value = "canteen";
			if(buildings[i] as Pumphouse) xmlBType.Value = "pumphouse";
			if(buildings[i] as Sawmill) xmlBType.Value = "sawmill";
			if(buildings[i] as Farm) xmlBType.Value = "farm";
			if(buildings[i] as Well) xmlBType.Value = "well";
			if(buildings[i] as TreeOfLife) xmlBType.Value = "lifetree";
            if (buildings[i] as TreeOfLife_place) xmlBType.Value = "lifetree_place";
            if (buildings[i] as Mine) xmlBType.Value = "mine";
			if(buildings[i] as JimPlace) xmlBType.Value = "jimplace";
			if(buildings[i] as FishingPlace) xmlBType.Value = "fishingplace";
			if(buildings[i] as Warehouse) xmlBType.Value = "warehouse";
			if(buildings[i] as MineLarge) xmlBType.Value = "minelarge";
			if(buildings[i] as WaterTower) xmlBType.Value = "watertower";
			
			// Блокеры
			if(buildings[i] as Renewable) xmlBType.Value = "renewable";
			// This is an interface test, so it uses is rather than relying on a Unity object
			// conversion; any building implementing IItem is labelled "item" unless a later check
			// overrides it.
			if(buildings[i] is IItem) xmlBType.Value = "item";
			
			if(buildings[i] as RTree) xmlBType.Value = "tree";
			if(buildings[i] as RFood) xmlBType.Value = "food";
			if(buildings[i] as RCrystall) xmlBType.Value = "crystall";
			if(buildings[i] as RWater) xmlBType.Value = "water";
			if(buildings[i] as BlockerPit) xmlBType.Value = "blockerpit";
			if(buildings[i] as BlockerBridge) xmlBType.Value = "blockerbrokenbridge";
			if(buildings[i] as BlockerStone) xmlBType.Value = "blockerstone";
			if(buildings[i] as BlockerBigStone) xmlBType.Value = "blockerbigstone";
			if(buildings[i] as BlockerBigStone2) xmlBType.Value = "blockerbigstone2";
			if(buildings[i] as BlockerFire) xmlBType.Value = "blockerfire";
			if(buildings[i] as BlockerFire2) xmlBType.Value = "blockerfire2";
			if(buildings[i] as BlockerBulkStone) xmlBType.Value = "blockerbulkstone";
			if(buildings[i] as BlockerBulkSticks) xmlBType.Value = "blockerbulksticks";
			if(buildings[i] as BlockerBigCrystall) xmlBType.Value = "blockerbigcrystall";
			if(buildings[i] as BlockerAnimal) xmlBType.Value = "blockeranimal";
			if(buildings[i] as BlockerAnt) xmlBType.Value = "blockerant";
			if(buildings[i] as BlockerGhostKing) xmlBType.Value = "blockerghostking";
			if(buildings[i] as BlockerMonster) xmlBType.Value = "blockermonster";
            if (buildings[i] as BlockerMarsh) xmlBType.Value = "blockermarsh";

            // Неитралы
            if (buildings[i] as NeutralPit) xmlBType.Value = "neutralpit";
			if(buildings[i] as NeutralZnahar) xmlBType.Value = "neutralznahar";
			if(buildings[i] as NeutralLighthouse) xmlBType.Value = "neutrallighthouse";
			if(buildings[i] as NeutralStickKeeper) xmlBType.Value = "neutralstickkeeper";
			if(buildings[i] as NeutralDruidsAltar1) xmlBType.Value = "neutraldruidsaltar1";
			if(buildings[i] as NeutralDruidsAltar2) xmlBType.Value = "neutraldruidsaltar2";
			if(buildings[i] as NeutralDruidsAltar3) xmlBType.Value = "neutraldruidsaltar3";
			if(buildings[i] as NeutralStoneGiant) xmlBType.Value = "neutralstonegiant";
			if(buildings[i] as NeutralIceCube) xmlBType.Value = "neutralicecube";
			if(buildings[i] as NeutralHangryWolf) xmlBType.Value = "neutralhangrywolf";
			if(buildings[i] as NeutralNest) xmlBType.Value = "neutralnest";
			if(buildings[i] as NeutralSnowball) xmlBType.Value = "neutralsnowball";
			if(buildings[i] as NeutralMill) xmlBType.Value = "neutralmill";
			if(buildings[i] as NeutralAirBalloon) xmlBType.Value = "neutralairballoon";
			if(buildings[i] as NeutralDam) xmlBType.Value = "neutraldam";
			if(buildings[i] as NeutralDam2) xmlBType.Value = "neutraldam2";
			if(buildings[i] as NeutralGeyser) xmlBType.Value = "neutralgeyser";
			if(buildings[i] as NeutralIceWaterfall) xmlBType.Value = "neutralicewaterfall";
			if(buildings[i] as NeutralPond) xmlBType.Value = "neutralpond";
			if(buildings[i] as NeutralRoots) xmlBType.Value = "neutralroots";
			if(buildings[i] as NeutralShip) xmlBType.Value = "neutralship";
			if(buildings[i] as NeutralCitizen) xmlBType.Value = "neutralcitizen";
			if(buildings[i] as NeutralOgr) xmlBType.Value = "neutralogr";
			if(buildings[i] as NeutralYeti) xmlBType.Value = "neutralyeti";
			if(buildings[i] as NeutralDarkCrystall) xmlBType.Value = "neutraldarkcrystall";
			if(buildings[i] as NeutralWellLava) xmlBType.Value = "neutralwelllava";
			if(buildings[i] as NeutralChains) xmlBType.Value = "neutralchains";
			if(buildings[i] as NeutralRedDragon) xmlBType.Value = "neutralreddragon";
			if(buildings[i] as NeutralParents) xmlBType.Value = "neutralparents";
			if(buildings[i] as NeutralMortess) xmlBType.Value = "neutralmortess";
			if(buildings[i] as ItemEgg) xmlBType.Value = "itemegg";
			if(buildings[i] as ItemHandle) xmlBType.Value = "itemhandle";
			if(buildings[i] as ItemPotion) xmlBType.Value = "itempotion";
			if(buildings[i] as ItemCrystall) xmlBType.Value = "itemcrystall";
			if(buildings[i] as ItemPosoh2) xmlBType.Value = "itemposoh2";
			if(buildings[i] as ItemPosoh3) xmlBType.Value = "itemposoh3";
			if(buildings[i] as ItemPosoh4) xmlBType.Value = "itemposoh4";
			if(buildings[i] as ItemPosoh5) xmlBType.Value = "itemposoh5";
			if(buildings[i] as ItemSeed) xmlBType.Value = "itemseed";
			if(buildings[i] as ItemLava) xmlBType.Value = "itemlava";
			if(buildings[i] as ItemKey) xmlBType.Value = "itemkey";
			if(buildings[i] as BlockerRoots) xmlBType.Value = "blockerroots";
			if(buildings[i] as Item_Scarecrow_Pumpkin) xmlBType.Value = "itemscarecrowpumpkin";
			if(buildings[i] as Item_Scarecrow_Rag) xmlBType.Value = "itemscarecrowrag";
			if(buildings[i] as Item_Scarecrow_Rake) xmlBType.Value = "itemscarecrowrake";
			if(buildings[i] as NeutralScarecrow) xmlBType.Value = "neutralscarecrow";
			if(buildings[i] as HealerPlace) xmlBType.Value = "healerplace";
			if(buildings[i] as ItemGrass) xmlBType.Value = "itemgrass";
			if(buildings[i] as ItemGoldLeaf) xmlBType.Value = "itemgoldleaf";
			if(buildings[i] as Market) xmlBType.Value = "market";
			if(buildings[i] as NeutralAnimal) xmlBType.Value = "neutralanimal";
            if (buildings[i] as NeutralTrees) xmlBType.Value = "neutraltrees";
            if (buildings[i] as NeutralHuman) xmlBType.Value = "neutralhuman";
            if (buildings[i] as BlockerEvilTreant) xmlBType.Value = "blockereviltreant";
            if (buildings[i] as NeutralStalagmit) xmlBType.Value = "neutralstalagmit";
            if (buildings[i] as BlockerGnom) xmlBType.Value = "blockergnom";
            if (buildings[i] as BlockerGnomKing) xmlBType.Value = "blockergnomking";
            if (buildings[i] as ItemLuten) xmlBType.Value = "itemluten";
            if (buildings[i] as BlockerTroll) xmlBType.Value = "blockertroll";
            if (buildings[i] as ItemHorn) xmlBType.Value = "itemhorn";
            if (buildings[i] as BlockerMole) xmlBType.Value = "blockermole";
            if (buildings[i] as ItemGlasses_g1) xmlBType.Value = "itemglasses_g1";
            if (buildings[i] as ItemGlasses_g2) xmlBType.Value = "itemglasses_g2";
            if (buildings[i] as ItemGlasses_op) xmlBType.Value = "itemglasses_op";
            if (buildings[i] as NeutralLamp) xmlBType.Value = "neutrallamp";
            if (buildings[i] as NeutralWagon) xmlBType.Value = "neutralwagon";
            if (buildings[i] as NeutralWagonPlace) xmlBType.Value = "neutralwagonplace";
            if (buildings[i] as NeutralWagonEmpty) xmlBType.Value = "neutralwagonempty";
            if (buildings[i] as NeutralCatapult) xmlBType.Value = "neutralcatapult";
            if (buildings[i] as NeutralStone) xmlBType.Value = "neutralstone";
            if (buildings[i] as NeutralSnow) xmlBType.Value = "neutralsnow";
            if (buildings[i] as NeutralJarovnya) xmlBType.Value = "neutraljarovnya";
            if (buildings[i] as NeutralKotelok) xmlBType.Value = "neutralkotelok";
            if (buildings[i] as NeutralSnop) xmlBType.Value = "neutralsnop";
            if (buildings[i] as NeutralYetiHouse) xmlBType.Value = "neutralyetihouse";
            if (buildings[i] as NeutralTavern) xmlBType.Value = "neutraltavern";
            if (buildings[i] as NeutralHangryOgr) xmlBType.Value = "neutralhangryogr";
            if (buildings[i] as NeutralStatue) xmlBType.Value = "neutralstatue";
            if (buildings[i] as BlockerBigMonster) xmlBType.Value = "blockerbigmonster";
            if (buildings[i] as NeutralYeti2) xmlBType.Value = "neutralyeti2";
            if (buildings[i] as NeutralGate) xmlBType.Value = "neutralgate";
            if (buildings[i] as ItemGateKey) xmlBType.Value = "itemgatekey";
            if (buildings[i] as NeutralIcePlato) xmlBType.Value = "neutraliceplato";
            if (buildings[i] as IceGiant) xmlBType.Value = "icegiant";
            if (buildings[i] as NeutralBigWeed) xmlBType.Value = "neutralbigweed";
            if (buildings[i] as NeutralLoza) xmlBType.Value = "neutralloza";
            if (buildings[i] as NeutralLiana) xmlBType.Value = "neutralliana";
            if (buildings[i] as NeutralJungleAltar) xmlBType.Value = "neutraljunglealtar";
            if (buildings[i] as NeutralCleanAltar) xmlBType.Value = "neutralcleanaltar";
            if (buildings[i] as NeutralPromenad) xmlBType.Value = "neutralpromenad";
            if (buildings[i] as NeutralSnail) xmlBType.Value = "neutralsnail";
            if (buildings[i] as NeutralSnailPlace) xmlBType.Value = "neutralsnailplace";
            if (buildings[i] as Item_Leaf) xmlBType.Value = "itemleaf";
            if (buildings[i] as NeutralTotem) xmlBType.Value = "neutraltotem";
            if (buildings[i] as NeutralDoor) xmlBType.Value = "neutraldoor";
            if (buildings[i] as NeutralMushrooms) xmlBType.Value = "neutralmushrooms";
            if (buildings[i] as NeutralFlower) xmlBType.Value = "neutralflower";
            if (buildings[i] as NeutralGate2) xmlBType.Value = "neutralgate2";
            if (buildings[i] as NeutralSmallTreeAnt) xmlBType.Value = "neutralsmalltreeant";
            if (buildings[i] as NeutralLianaCage) xmlBType.Value = "neutrallianacage";
            if (buildings[i] as NeutralLeaf) xmlBType.Value = "neutralleaf";
            if (buildings[i] as NeutralTreeAntHand) xmlBType.Value = "neutraltreeanthand";
            if (buildings[i] as NeutralPylon) xmlBType.Value = "neutralpylon";
            if (buildings[i] as BlockerEvilTotem) xmlBType.Value = "blockereviltotem";
            if (buildings[i] as NeutralCamp) xmlBType.Value = "neutralcamp";
            if (buildings[i] as NeutralPhotoCamera) xmlBType.Value = "neutralphotocamera";
            if (buildings[i] as Item_Boxes) xmlBType.Value = "itemboxes";
            if (buildings[i] as Item_SmallPage) xmlBType.Value = "itemsmallpage";
            if (buildings[i] as Item_FullPage) xmlBType.Value = "itemfullpage";
            if (buildings[i] as Item_Rune) xmlBType.Value = "itemrune";
            if (buildings[i] as Item_Tar) xmlBType.Value = "itemtar";
            if (buildings[i] as Item_Moss) xmlBType.Value = "itemmoss";
            if (buildings[i] as Item_Vine) xmlBType.Value = "itemvine";
            if (buildings[i] as BlockerBees) xmlBType.Value = "blockerbees";
            if (buildings[i] as BlockerLavaPond) xmlBType.Value = "blockerlavapond";
            if (buildings[i] as NeutralTorch) xmlBType.Value = "neutraltorch";
            if (buildings[i] as NeutralPot) xmlBType.Value = "neutralpot";
            if (buildings[i] as NeutralHut) xmlBType.Value = "neutralhut";
            if (buildings[i] as BlockerCfaBrokenBridge) xmlBType.Value = "blockercfabrokenbridge";
            if (buildings[i] as BlockerCfaBigBridge) xmlBType.Value = "blockercfabigbridge";
            if (buildings[i] as BlockerCfaPathBigBridge) xmlBType.Value = "blockercfapathbigbridge";
            if (buildings[i] as BlockerCfaPartBigBridge) xmlBType.Value = "blockercfapartbigbridge";
            if (buildings[i] as BlockerTree) xmlBType.Value = "blockertree";
            if (buildings[i] as BlockerBush) xmlBType.Value = "blockerbush";
            if (buildings[i] as BlockerStoneBush) xmlBType.Value = "blockerstonebush";
            if (buildings[i] as NeutralGoldenLens) xmlBType.Value = "neutralgoldenlens";
            if (buildings[i] as NeutralGoldenDoor) xmlBType.Value = "neutralgoldendoor";
            if (buildings[i] as NeutralColumn) xmlBType.Value = "neutralcolumn";
            if (buildings[i] as NeutralMapAltar) xmlBType.Value = "neutralmapaltar";
            if (buildings[i] as NeutralArc) xmlBType.Value = "neutralarc";
            if (buildings[i] as NeutralWorker) xmlBType.Value = "neutralworker";
            if (buildings[i] as NeutralForest) xmlBType.Value = "neutralforest";
            if (buildings[i] as NeutralVolcano) xmlBType.Value = "neutralvolcano";
            if (buildings[i] as BlockerPondTempleDoor) xmlBType.Value = "blockerpondtempledoor";
            if (buildings[i] as BlockerSand) xmlBType.Value = "blockersand";
            if (buildings[i] as NeutralPondTemple) xmlBType.Value = "neutralpondtemple";
            if (buildings[i] as NeutralWell) xmlBType.Value = "neutralwell";
            if (buildings[i] as NeutralSandTemple) xmlBType.Value = "neutralsandtemple";
            if (buildings[i] as BlockerCollapsedPromenade) xmlBType.Value = "blockercollapsedpromenade";
            if (buildings[i] as BlockerCollapsedPromenade2) xmlBType.Value = "blockercollapsedpromenade2";
            if (buildings[i] as NeutralWindTotem) xmlBType.Value = "neutralwindtotem";
            if (buildings[i] as NeutralCamel) xmlBType.Value = "neutralcamel";
            if (buildings[i] as NeutralWaterCamel) xmlBType.Value = "neutralwatercamel";
            if (buildings[i] as NeutralGoldCamel) xmlBType.Value = "neutralgoldcamel";
            if (buildings[i] as NeutralCapturedWorker) xmlBType.Value = "neutralcapturedworker";
            if (buildings[i] as NeutralAnnaPit) xmlBType.Value = "neutralannapit";
            if (buildings[i] as NeutralSotlenAltar) xmlBType.Value = "neutralsotlenaltar";
            if (buildings[i] as NeutralFloverBush) xmlBType.Value = "neutralfloverbush";
            if (buildings[i] as NeutralPharmacy) xmlBType.Value = "neutralpharmacy";
            if (buildings[i] as NeutralClothingStore) xmlBType.Value = "neutralclothingstore";
            if (buildings[i] as NeutralEquipmentStore) xmlBType.Value = "neutralequipmentstore";
            if (buildings[i] as NeutralStoneCrush) xmlBType.Value = "neutralstonecrush";
            if (buildings[i] as NeutralHiddenTample) xmlBType.Value = "neutralhiddentample";
            if (buildings[i] as BlockerIceBerg) xmlBType.Value = "blockericeberg";
            if (buildings[i] as NeutralFirePlace) xmlBType.Value = "neutralfireplace";
            if (buildings[i] as Item_Pot) xmlBType.Value = "itempot";
            if (buildings[i] as BlockerElemetalStone) xmlBType.Value = "blockerelemetalstone";
            if (buildings[i] as NeutralBigPot) xmlBType.Value = "neutralbigpot";
            if (buildings[i] as Item_Snow) xmlBType.Value = "itemsnow";
            if (buildings[i] as Item_Ognivo) xmlBType.Value = "itemognivo";
            if (buildings[i] as Item_Shovel) xmlBType.Value = "itemshovel";
            if (buildings[i] as BlockerIceCorck) xmlBType.Value = "blockericecorck";
            if (buildings[i] as NeutralCFAPit) xmlBType.Value = "neutralcfapit";
            if (buildings[i] as NeutralStoneBridge) xmlBType.Value = "neutralstonebridge";
            if (buildings[i] as NeutralSignedTable) xmlBType.Value = "neutralsignedtable";
            if (buildings[i] as Item_CrystallOfLight) xmlBType.Value = "itemcrystalloflight";
            if (buildings[i] as NeutralSecretDoor) xmlBType.Value = "neutralsecretdoor";
            if (buildings[i] as NeutralTNT) xmlBType.Value = "neutraltnt";
            if (buildings[i] as NeutralLightCrystalAltar) xmlBType.Value = "neutrallightcrystalaltar";
            if (buildings[i] as BlockerElemetalStone1) xmlBType.Value = "blockerelemetalstone1";
            if (buildings[i] as Item_ex_stoneDummy) xmlBType.Value = "itemexstonedummy";
            if (buildings[i] as Item_ex_solarDisk) xmlBType.Value = "itemexsolarDisk";
            if (buildings[i] as Item_ex_crystalOfLight) xmlBType.Value = "itemexcrystalOfLight";
            if (buildings[i] as Item_ex_dragoClaw) xmlBType.Value = "itemexdragoClaw";
            if (buildings[i] as Item_ex_amuletOfTears) xmlBType.Value = "itemexamuletOfTears";
            if (buildings[i] as Item_ex_birdAutomata) xmlBType.Value = "itemexbirdAutomata";
            if (buildings[i] as Item_ex_vialOfLife) xmlBType.Value = "itemexvialOfLife";
            if (buildings[i] as Item_ex_capturedLightning) xmlBType.Value = "itemexcapturedLightning";
            if (buildings[i] as Item_ex_flyingEarth) xmlBType.Value = "itemexflyingEarth";
            if (buildings[i] as Item_ex_evergrowingBush) xmlBType.Value = "itemexevergrowingBush";
            if (buildings[i] as Item_ex_stoneFocil) xmlBType.Value = "itemexstoneFocil";
            if (buildings[i] as Item_ex_pieceOfBuilding) xmlBType.Value = "itemexpieceOfBuilding";
            
            // The type attribute is appended only after the whole chain has run, so it carries
            // whichever label was set last.
            xmlBuild.Attributes.Append(xmlBType);

			XmlAttribute xmlBLevel = xmlDoc.CreateAttribute("level");
			// Level is always written, even when it is zero.
			xmlBLevel.Value = buildings[i].Level.ToString();
			xmlBuild.Attributes.Append(xmlBLevel);

            // Order is written only when non-zero, so zero is the default. The attribute name here
            // is capitalised, unlike the lowercase order attribute used for decorations.
            if (buildings[i].Order != 0)
            {
                XmlAttribute xmlOrder = xmlDoc.CreateAttribute("Order");
                xmlOrder.Value = buildings[i].Order.ToString();
                xmlBuild.Attributes.Append(xmlOrder);
            }

            // levelmax is written only when LevelMax differs from MaxAccessLevels. For example,
            // with LevelMax 2 and MaxAccessLevels 3 the file gets levelmax="2", but when both are
            // 3 the attribute is left out.
            if(buildings[i].LevelMax != buildings[i].MaxAccessLevels) {
				XmlAttribute xmlBLevelMax = xmlDoc.CreateAttribute("levelmax");
				xmlBLevelMax.Value = buildings[i].LevelMax.ToString();
				xmlBuild.Attributes.Append(xmlBLevelMax);
			}

			// Building coordinates use the same doubled and rounded half-unit grid as the
			// waypoints.
			attribute = xmlDoc.CreateAttribute("x"); attribute.Value = (Mathf.Round(buildings[i].transform.localPosition.x * 2)).ToString(CultureInfo.InvariantCulture);
			xmlBuild.Attributes.Append(attribute);

			attribute = xmlDoc.CreateAttribute("y"); attribute.Value = (Mathf.Round(buildings[i].transform.localPosition.y * 2)).ToString(CultureInfo.InvariantCulture);
			xmlBuild.Attributes.Append(attribute);

			// The link to a waypoint is written as that waypoint's Index, the same value saved in
			// the waypoints section. Buildings without a ConnectedPoint get no connectedTo
			// attribute.
			if(buildings[i].ConnectedPoint) {
				XmlAttribute xmlBCP = xmlDoc.CreateAttribute("connectedTo");
				xmlBCP.Value = buildings[i].ConnectedPoint.Index.ToString();
				xmlBuild.Attributes.Append(xmlBCP);
			}

			// These interface checks are independent of the type label and of each other, so a
			// building that implements both IResourceStorage and IResourcePostament gets both
			// resourceamount and resourcetype.
			if(buildings[i] is IResourceStorage) {
				XmlAttribute xmlBRA = xmlDoc.CreateAttribute("resourceamount");
				xmlBRA.Value = (buildings[i] as IResourceStorage).GetAmount().ToString();
				xmlBuild.Attributes.Append(xmlBRA);
			}

			if(buildings[i] is IResourcePostament) {
				XmlAttribute xmlBRT = xmlDoc.CreateAttribute("resourcetype");
				// The resource type is saved through ToString, so if it is an enum the member name
				// is written rather than its number.
				xmlBRT.Value = (buildings[i] as IResourcePostament).GetResourceType().ToString();
				xmlBuild.Attributes.Append(xmlBRT);
			}

			// A Market stores two values: the resource it deals in (markettype) and its cost
			// (marketcost).
			if(buildings[i] as Market) {
				XmlAttribute xmlMRT = xmlDoc.CreateAttribute("markettype");
				xmlMRT.Value = (buildings[i] as Market).GetResourceType().ToString();
				xmlBuild.Attributes.Append(xmlMRT);

				XmlAttribute xmlMCT = xmlDoc.CreateAttribute("marketcost");
				xmlMCT.Value = (buildings[i] as Market).GetCostType().ToString();
				xmlBuild.Attributes.Append(xmlMCT);
			}

			// inverted is written only when Inverted is set, and then its ToString text is stored;
			// when it is not set the attribute is left out entirely.
			if(buildings[i].Inverted) {
				XmlAttribute xmlBInv = xmlDoc.CreateAttribute("inverted");
				xmlBInv.Value = buildings[i].Inverted.ToString();
				xmlBuild.Attributes.Append(xmlBInv);
			}

            // message follows the same pattern: it is written only when Message tests true, and it
            // stores Message's ToString text.
            if (buildings[i].Message)
            {
                XmlAttribute xmlBM = xmlDoc.CreateAttribute("message");
                xmlBM.Value = buildings[i].Message.ToString();
                xmlBuild.Attributes.Append(xmlBM);
            }

            // lenta is written only for a TreeOfLife whose Lenta is set, and its value is always
            // the fixed text "True".
            TreeOfLife tol = buildings[i] as TreeOfLife;
			if(tol && tol.Lenta) {
				XmlAttribute xmlTL = xmlDoc.CreateAttribute("lenta");
				xmlTL.Value = "True";
				xmlBuild.Attributes.Append(xmlTL);
			}
			
			
			// Zero is the default for both 3D values, so they are written only when non-zero. The
			// angle is formatted with InvariantCulture, while the distance uses plain ToString.
			if(buildings[i].Angle3d != 0) {
				XmlAttribute xmlBA = xmlDoc.CreateAttribute("angle3d");
				xmlBA.Value = buildings[i].Angle3d.ToString(CultureInfo.InvariantCulture);
				xmlBuild.Attributes.Append(xmlBA);
			}
			if(buildings[i].Distance3d != 0) {
				XmlAttribute xmlBD = xmlDoc.CreateAttribute("distance3d");
				xmlBD.Value = buildings[i].Distance3d.ToString();
				xmlBuild.Attributes.Append(xmlBD);
			}

			
			
			// The checks from here down each test one class and write that class's own subtype
			// attribute. Most are independent of one another, so a building matching several of
			// them gets several attributes.
			BlockerMonster bm = buildings[i] as BlockerMonster;
			if(bm) {
				XmlAttribute xmlMTBM = xmlDoc.CreateAttribute("monstertype");
				xmlMTBM.Value = bm.CurrentMonsterType.ToString();
				xmlBuild.Attributes.Append(xmlMTBM);
			}
			BlockerBigMonster bbm = buildings[i] as BlockerBigMonster;
			if(bbm) {
				XmlAttribute xmlBMT = xmlDoc.CreateAttribute("bigmonstertype");
				xmlBMT.Value = bbm.CurrentMonsterType.ToString();
				xmlBuild.Attributes.Append(xmlBMT);
			}
			NeutralAnimal na = buildings[i] as NeutralAnimal;
			if(na) {
				XmlAttribute xmlAT = xmlDoc.CreateAttribute("animaltype");
				xmlAT.Value = na.CurrentAnimalType.ToString();
				xmlBuild.Attributes.Append(xmlAT);
			}
			NeutralTrees nt = buildings[i] as NeutralTrees;
			if(nt) {
				XmlAttribute xmlBT = xmlDoc.CreateAttribute("ntreetype");
				xmlBT.Value = nt.CurrentTreeType.ToString();
				xmlBuild.Attributes.Append(xmlBT);
			}
			// All casts are done first so that the else-if chain below can write at most one of
			// these attributes. If a building matched more than one of these classes, only the
			// first branch in the chain would run.
			BlockerBulkSticks bulkSticks = buildings[i] as BlockerBulkSticks;
			BlockerBridge bridge = buildings[i] as BlockerBridge;
			BlockerCfaPartBigBridge cfa_PartbridgeType = buildings[i] as BlockerCfaPartBigBridge;
			BlockerCfaBrokenBridge cfa_brokenbridge = buildings[i] as BlockerCfaBrokenBridge;
			NeutralColumn column = buildings[i] as NeutralColumn;
			Item_Rune rune = buildings[i] as Item_Rune;
			BlockerCollapsedPromenade collapsedPromenade = buildings[i] as BlockerCollapsedPromenade;
			BlockerCollapsedPromenade2 collapsedPromenade2 = buildings[i] as BlockerCollapsedPromenade2;
			if(bulkSticks) {
				XmlAttribute xmlBTT = xmlDoc.CreateAttribute("treetype");
				xmlBTT.Value = bulkSticks.TreeType.ToString();
				xmlBuild.Attributes.Append(xmlBTT);
			}
			else if(bridge) {
				XmlAttribute xmlBBT = xmlDoc.CreateAttribute("bridgetype");
				xmlBBT.Value = bridge.BridgeType.ToString();
				xmlBuild.Attributes.Append(xmlBBT);
			}
			else if(cfa_PartbridgeType) {
				XmlAttribute xmlBBT_cfa = xmlDoc.CreateAttribute("cfa_bridgetype");
				xmlBBT_cfa.Value = cfa_PartbridgeType.BridgeType.ToString();
				xmlBuild.Attributes.Append(xmlBBT_cfa);
			}
			else if(cfa_brokenbridge) {
				XmlAttribute xmlBBTT_cfa = xmlDoc.CreateAttribute("cfa_brokenbridgetype");
				xmlBBTT_cfa.Value = cfa_brokenbridge.BridgeType.ToString();
				xmlBuild.Attributes.Append(xmlBBTT_cfa);
			}
			else if(column) {
				XmlAttribute xmlColT = xmlDoc.CreateAttribute("columntype");
				xmlColT.Value = column.NeutralColumnType.ToString();
				xmlBuild.Attributes.Append(xmlColT);
			}
			else if(rune) {
				XmlAttribute xmlRT = xmlDoc.CreateAttribute("runetype");
				xmlRT.Value = rune.Item_RuneType.ToString();
				xmlBuild.Attributes.Append(xmlRT);
			}else if(collapsedPromenade){
				XmlAttribute xmlProT = xmlDoc.CreateAttribute("promenadetype");
				xmlProT.Value = collapsedPromenade.PromenadeType.ToString();
				xmlBuild.Attributes.Append(xmlProT);
			}else if(collapsedPromenade2){
				XmlAttribute xmlProT = xmlDoc.CreateAttribute("promenadetype");
				xmlProT.Value = collapsedPromenade2.PromenadeType.ToString();
				xmlBuild.Attributes.Append(xmlProT);
			}
			NeutralHuman nh = buildings[i] as NeutralHuman;
			if(nh) {
				XmlAttribute xmlHT = xmlDoc.CreateAttribute("humantype");
				xmlHT.Value = nh.CurrentHumanType.ToString();
				xmlBuild.Attributes.Append(xmlHT);
			}
			NeutralLamp neutLamp = buildings[i] as NeutralLamp;
			if(neutLamp) {
				XmlAttribute xmlLN = xmlDoc.CreateAttribute("lampnum");
				xmlLN.Value = neutLamp.LampNum.ToString();
				xmlBuild.Attributes.Append(xmlLN);
			}

			// stoneblocker is written for a BlockerBush only when its flag tests true, and it
			// stores the flag's ToString text.
			BlockerBush bbush = buildings[i] as BlockerBush;
			if(bbush && bbush.stoneblocker) {
				XmlAttribute xmlBSB = xmlDoc.CreateAttribute("stoneblocker");
				xmlBSB.Value = bbush.stoneblocker.ToString();
				xmlBuild.Attributes.Append(xmlBSB);
			}

			// For NeutralSnow the two flags are mutually exclusive in the file: when stoneblocker
			// is set, lavina is not written even if it is also set.
			NeutralSnow nsnow = buildings[i] as NeutralSnow;
			if(nsnow && nsnow.stoneblocker) {
				XmlAttribute xmlBSB = xmlDoc.CreateAttribute("stoneblocker");
				xmlBSB.Value = nsnow.stoneblocker.ToString();
				xmlBuild.Attributes.Append(xmlBSB);
			}else if(nsnow && nsnow.lavina) {
				XmlAttribute xmlBL = xmlDoc.CreateAttribute("lavina");
				xmlBL.Value = nsnow.lavina.ToString();
				xmlBuild.Attributes.Append(xmlBL);
			}

			// altartype, totemtype, lozatype, stonetype and handtype each belong to one class and
			// are written unconditionally whenever the building is that class.
			NeutralJungleAltar nja = buildings[i] as NeutralJungleAltar;
			if(nja) {
				XmlAttribute xmlAT = xmlDoc.CreateAttribute("altartype");
				xmlAT.Value = nja.altarType.ToString();
				xmlBuild.Attributes.Append(xmlAT);
			}

			NeutralTotem ntotem = buildings[i] as NeutralTotem;
			if(ntotem) {
				XmlAttribute xmlTT = xmlDoc.CreateAttribute("totemtype");
				xmlTT.Value = ntotem.totemType.ToString();
				xmlBuild.Attributes.Append(xmlTT);
			}

			NeutralLoza nloza = buildings[i] as NeutralLoza;
			if(nloza) {
				XmlAttribute xmlLT = xmlDoc.CreateAttribute("lozatype");
				xmlLT.Value = nloza.lozaType.ToString();
				xmlBuild.Attributes.Append(xmlLT);
			}

			NeutralStone nstone = buildings[i] as NeutralStone;
			if(nstone) {
				XmlAttribute xmlST = xmlDoc.CreateAttribute("stonetype");
				xmlST.Value = nstone.stoneType.ToString();
				xmlBuild.Attributes.Append(xmlST);
			}

			NeutralTreeAntHand ntah = buildings[i] as NeutralTreeAntHand;
			if(ntah) {
				XmlAttribute xmlAH = xmlDoc.CreateAttribute("handtype");
				xmlAH.Value = ntah.hand.ToString();
				xmlBuild.Attributes.Append(xmlAH);
			}

			// The building element is attached only after every attribute has been added, so each
			// building produces exactly one element.
			xmlBuildings.AppendChild(xmlBuild);
		}
		// /<buildings>

		// <decorations>
		XmlNode xmlDecorations = xmlDoc.CreateElement("decorations");
		// Decorations are saved after buildings, one element per entry in
		// DecorsController.instance.Decors.
		xmlConfig.AppendChild(xmlDecorations);

		// <decoration .../>
		Decor[] decors = DecorsController.instance.Decors;
		for(i=0; i<decors.Length; i++) {
			XmlNode xmlDecor = xmlDoc.CreateElement("decoration");

			XmlAttribute xmlDColl = xmlDoc.CreateAttribute("collection");
			// collection and name are always written and are stored as plain strings.
			xmlDColl.Value = decors[i].CollectionName;
			xmlDecor.Attributes.Append(xmlDColl);

			XmlAttribute xmlDName = xmlDoc.CreateAttribute("name");
			xmlDName.Value = decors[i].Name;
			xmlDecor.Attributes.Append(xmlDName);

			// Decoration coordinates use the same doubled and rounded half-unit grid as waypoints
			// and buildings.
			attribute = xmlDoc.CreateAttribute("x"); attribute.Value = (Mathf.Round(decors[i].transform.localPosition.x * 2)).ToString(CultureInfo.InvariantCulture);
			xmlDecor.Attributes.Append(attribute);

			attribute = xmlDoc.CreateAttribute("y"); attribute.Value = (Mathf.Round(decors[i].transform.localPosition.y * 2)).ToString(CultureInfo.InvariantCulture);
			xmlDecor.Attributes.Append(attribute);
		
			// Each attribute from here to the colour block is written only when it differs from
			// its default: order 0, scale, scalex and scaley 1, light 255.
			if(decors[i].Order != 0) {
				XmlAttribute xmlDOrder = xmlDoc.CreateAttribute("order");
				xmlDOrder.Value = decors[i].Order.ToString();
				xmlDecor.Attributes.Append(xmlDOrder);
			}

			if(decors[i].Scale != 1) {
				XmlAttribute xmlDScale = xmlDoc.CreateAttribute("scale");
				// The scale values are formatted with InvariantCulture, so a scale of 0.75 is
				// always written as "0.75" whatever the system locale.
				xmlDScale.Value = decors[i].Scale.ToString(CultureInfo.InvariantCulture);
				xmlDecor.Attributes.Append(xmlDScale);
			}
			
			if(decors[i].ScaleX != 1) {
				XmlAttribute xmlDScaleX = xmlDoc.CreateAttribute("scalex");
				xmlDScaleX.Value = decors[i].ScaleX.ToString(CultureInfo.InvariantCulture);
				xmlDecor.Attributes.Append(xmlDScaleX);
			}
			
			if(decors[i].ScaleY != 1) {
				XmlAttribute xmlDScaleY = xmlDoc.CreateAttribute("scaley");
				xmlDScaleY.Value = decors[i].ScaleY.ToString(CultureInfo.InvariantCulture);
				xmlDecor.Attributes.Append(xmlDScaleY);
			}

			if(decors[i].DecorLight != 255) {
				XmlAttribute xmlDLight = xmlDoc.CreateAttribute("light");
				xmlDLight.Value = decors[i].DecorLight.ToString();
				xmlDecor.Attributes.Append(xmlDLight);
			}

			// Colour channels are written one by one and only when below full value. For example,
			// colour (255, 128, 255, 255) produces just color_g="128", and plain white adds no
			// colour attributes at all.
			Color32 color = decors[i].DecorColor;
			if(color.r != 255) {
				XmlAttribute xmlDColorR = xmlDoc.CreateAttribute("color_r");
				xmlDColorR.Value = color.r.ToString();
				xmlDecor.Attributes.Append(xmlDColorR);
			}
			
			if(color.g != 255) {
				XmlAttribute xmlDColorG = xmlDoc.CreateAttribute("color_g");
				xmlDColorG.Value = color.g.ToString();
				xmlDecor.Attributes.Append(xmlDColorG);
			}
			
			if(color.b != 255) {
				XmlAttribute xmlDColorB = xmlDoc.CreateAttribute("color_b");
				xmlDColorB.Value = color.b.ToString();
				xmlDecor.Attributes.Append(xmlDColorB);
			}
			
			if(color.a != 255) {
				XmlAttribute xmlDColorA = xmlDoc.CreateAttribute("color_a");
				xmlDColorA.Value = color.a.ToString();
				xmlDecor.Attributes.Append(xmlDColorA);
			}

			// Whether foam_angle is written depends on the decoration's Name, not on its class.
			// The decoration is then cast to DecorFoam to read LAngle, formatted with
			// InvariantCulture.
			if(decors[i].Name == "decorfoam") {
				DecorFoam df = decors[i] as DecorFoam;
				XmlAttribute xmlDFA = xmlDoc.CreateAttribute("foam_angle");
				xmlDFA.Value = df.LAngle.ToString(CultureInfo.InvariantCulture);
				xmlDecor.Attributes.Append(xmlDFA);
			}

			// The decoration element is attached once all its optional attributes have been
			// decided.
			xmlDecorations.AppendChild(xmlDecor);
		}
		// /<decorations>

		// <settings>
		XmlNode xmlSets = xmlDoc.CreateElement("settings");
		// settings has two children: timers, which holds time limits and star thresholds as
		// attributes, and bonuses, which holds one element per bonus.
		xmlConfig.AppendChild(xmlSets);

		XmlNode xmlTimers = xmlDoc.CreateElement("timers");
		xmlSets.AppendChild(xmlTimers);
		XmlAttribute xmlTimeLimit = xmlDoc.CreateAttribute("limit");
		// The normal and pro time limits come from LevelController, while the bonus time limit
		// comes from BonusController.
		xmlTimeLimit.Value = LevelController.instance.LevelTimeLimitNorm.ToString();
		xmlTimers.Attributes.Append(xmlTimeLimit);
		XmlAttribute xmlTimeLimitPro = xmlDoc.CreateAttribute("limitpro");
		xmlTimeLimitPro.Value = LevelController.instance.LevelTimeLimitPro.ToString();
		xmlTimers.Attributes.Append(xmlTimeLimitPro);
		XmlAttribute xmlTimeLimitBonus = xmlDoc.CreateAttribute("bonuslimit");
		xmlTimeLimitBonus.Value = BonusController.instance.BonusTimeLimit.ToString();
		xmlTimers.Attributes.Append(xmlTimeLimitBonus);
		XmlAttribute xmlStars3 = xmlDoc.CreateAttribute("stars3");
		// stars3 and stars2 are copied from LevelController through ToString, with no checks on
		// their order or range.
		xmlStars3.Value = LevelController.instance.Stars3.ToString();
		xmlTimers.Attributes.Append(xmlStars3);
		XmlAttribute xmlStars2 = xmlDoc.CreateAttribute("stars2");
		xmlStars2.Value = LevelController.instance.Stars2.ToString();
		xmlTimers.Attributes.Append(xmlStars2);

		XmlNode xmlBonuses = xmlDoc.CreateElement("bonuses");
		xmlSets.AppendChild(xmlBonuses);
		// Each bonus writes its Type and Pos in array order. The bonuses element is written even
		// when there are no bonuses, and then it is empty.
		for(i=0; i<BonusController.instance.Bonuses.Length; i++) {
			XmlNode xmlBonus = xmlDoc.CreateElement("bonus");
			xmlBonuses.AppendChild(xmlBonus);

			XmlAttribute xmlBT = xmlDoc.CreateAttribute("type");
			XmlAttribute xmlBP = xmlDoc.CreateAttribute("pos");
			xmlBT.Value = BonusController.instance.Bonuses[i].Type.ToString();
			xmlBP.Value = BonusController.instance.Bonuses[i].Pos.ToString();
			xmlBonus.Attributes.Append(xmlBT);
			xmlBonus.Attributes.Append(xmlBP);
		}
		// /<settings>

		// <tasks>
		XmlNode xmlTasks = xmlDoc.CreateElement("tasks");
		xmlConfig.AppendChild(xmlTasks);

		// The loop bound comes from GetTasksCount, and GetTask(i) is called once for each of the
		// three fields. Each call goes back to the Tasks singleton, so the three fields come from
		// one task only if GetTask returns the same entry each time.
		for(i = 0; i < Tasks.instance.GetTasksCount(); i++) {
			XmlNode xmlTask = xmlDoc.CreateElement("task");

			XmlAttribute xmlTaskBuilding = xmlDoc.CreateAttribute("building");
			XmlAttribute xmlTaskCondition = xmlDoc.CreateAttribute("condition");
			XmlAttribute xmlTaskText = xmlDoc.CreateAttribute("text");

			// building, condition and text are stored exactly as they are held; XmlAttribute
			// escapes any markup characters when the document is saved.
			xmlTaskBuilding.Value = Tasks.instance.GetTask(i).building;
			xmlTaskCondition.Value = Tasks.instance.GetTask(i).condition;
			xmlTaskText.Value = Tasks.instance.GetTask(i).text;

			xmlTask.Attributes.Append(xmlTaskBuilding);
			xmlTask.Attributes.Append(xmlTaskCondition);
			xmlTask.Attributes.Append(xmlTaskText);

			// The tasks element is always present, and it is empty when there are no tasks.
			xmlTasks.AppendChild(xmlTask);
		}
		// /<tasks>

		// <cinemations>
		if(CinemaController.instance.cinemations.Length > 0) {
			XmlNode xmlCinemas = xmlDoc.CreateElement("cinemations");
			xmlConfig.AppendChild(xmlCinemas);

			// Each cinemation stores its name and timeLength, followed by one event child per
			// CinemaEvent in its cinema collection, in that collection's order.
			for(i = 0; i < CinemaController.instance.cinemations.Length; i++) {
				XmlNode xmlCinem = xmlDoc.CreateElement("cinemation");

				XmlAttribute xmlCinemName = xmlDoc.CreateAttribute("name");
				XmlAttribute xmlCinemLength = xmlDoc.CreateAttribute("length");
				xmlCinemName.Value = CinemaController.instance.cinemations[i].name;
				xmlCinemLength.Value = CinemaController.instance.cinemations[i].timeLength.ToString();
				xmlCinem.Attributes.Append(xmlCinemName);
				xmlCinem.Attributes.Append(xmlCinemLength);

				// <event .../>
				foreach(CinemaEvent cinemEvent in CinemaController.instance.cinemations[i].cinema) {
					XmlNode xmlCEvent = xmlDoc.CreateElement("event");

					// Every possible attribute is created and filled for each event, but only the
					// ones that match the event type are appended below. Those that are not
					// appended are never attached to the document and do not appear in the file.
					XmlAttribute xmlEType = xmlDoc.CreateAttribute("type");
					XmlAttribute xmlEStart = xmlDoc.CreateAttribute("start");
					XmlAttribute xmlELength = xmlDoc.CreateAttribute("length");
					XmlAttribute xmlEText = xmlDoc.CreateAttribute("text");
					XmlAttribute xmlEAutoSwitch = xmlDoc.CreateAttribute("autoSwitch");
					XmlAttribute xmlEStartPos = xmlDoc.CreateAttribute("startP");
					XmlAttribute xmlEEndPos = xmlDoc.CreateAttribute("endP");
					XmlAttribute xmlEScale = xmlDoc.CreateAttribute("scale");
					XmlAttribute xmlEUType = xmlDoc.CreateAttribute("unitType");
					XmlAttribute xmlEUAType = xmlDoc.CreateAttribute("animType");
					XmlAttribute xmlEStartWP = xmlDoc.CreateAttribute("startWP");
					XmlAttribute xmlEEndWP = xmlDoc.CreateAttribute("endWP");
					XmlAttribute xmlEAnimation = xmlDoc.CreateAttribute("animation");
					XmlAttribute xmlERotFrom = xmlDoc.CreateAttribute("rotateFrom");
					XmlAttribute xmlERotTo = xmlDoc.CreateAttribute("rotateTo");

					xmlEType.Value = cinemEvent.type.ToString();
					xmlEStart.Value = cinemEvent.start.ToString();
					xmlELength.Value = cinemEvent.length.ToString();
					xmlEText.Value = cinemEvent.dialogueText;
					// autoSwitch is written as "1" or "0" rather than True or False.
					xmlEAutoSwitch.Value = cinemEvent.dialogueAutoSwitch ? "1" : "0";
					// Camera positions are packed as "x,y" with invariant formatting, so a start
					// of (1.5, -2) becomes "1.5,-2". The scale attribute packs the start and end
					// scales the same way, as "start,end".
					xmlEStartPos.Value = cinemEvent.camStartPos.x.ToString(CultureInfo.InvariantCulture) + "," + cinemEvent.camStartPos.y.ToString(CultureInfo.InvariantCulture);
					xmlEEndPos.Value = cinemEvent.camEndPos.x.ToString(CultureInfo.InvariantCulture) + "," + cinemEvent.camEndPos.y.ToString(CultureInfo.InvariantCulture);
					xmlEScale.Value = cinemEvent.camStartScale.ToString(CultureInfo.InvariantCulture) + "," + cinemEvent.camEndScale.ToString(CultureInfo.InvariantCulture);
					xmlEUType.Value = cinemEvent.unitType.ToString();
					xmlEUAType.Value = cinemEvent.unitAnimType.ToString();
					xmlEStartWP.Value = cinemEvent.unitStartWP.ToString();
					xmlEEndWP.Value = cinemEvent.unitEndWP.ToString();
					xmlEAnimation.Value = cinemEvent.unitAnimation.ToString();
					xmlERotFrom.Value = cinemEvent.unitRotateFrom.ToString();
					xmlERotTo.Value = cinemEvent.unitRotateTo.ToString();

					cinemaTypes type = cinemEvent.type;
					// A cameraMove event stores type, start, length, startP, endP and scale, and
					// nothing about units or dialogue.
					if(type == cinemaTypes.cameraMove) {
						xmlCEvent.Attributes.Append(xmlEType);
						xmlCEvent.Attributes.Append(xmlEStart);
						xmlCEvent.Attributes.Append(xmlELength);
						xmlCEvent.Attributes.Append(xmlEStartPos);
						xmlCEvent.Attributes.Append(xmlEEndPos);
						xmlCEvent.Attributes.Append(xmlEScale);
					}else if(type == cinemaTypes.unitMove) {
						xmlCEvent.Attributes.Append(xmlEType);
						xmlCEvent.Attributes.Append(xmlEStart);
						xmlCEvent.Attributes.Append(xmlEUType);
						xmlCEvent.Attributes.Append(xmlEUAType);

						unitAnimTypes animT = cinemEvent.unitAnimType;
						// stay needs only startWP, go needs startWP and endWP, anim needs
						// animation, and rotate needs rotateFrom and rotateTo. Any other animation
						// type adds nothing beyond the four common attributes.
						if(animT == unitAnimTypes.stay) {
							xmlCEvent.Attributes.Append(xmlEStartWP);
						}else if(animT == unitAnimTypes.go) {
							xmlCEvent.Attributes.Append(xmlEStartWP);
							xmlCEvent.Attributes.Append(xmlEEndWP);
						}else if(animT == unitAnimTypes.anim) {
							xmlCEvent.Attributes.Append(xmlEAnimation);
						}else if(animT == unitAnimTypes.rotate) {
							xmlCEvent.Attributes.Append(xmlERotFrom);
							xmlCEvent.Attributes.Append(xmlERotTo);
						}
					}else if(type == cinemaTypes.dialogue) {
						xmlCEvent.Attributes.Append(xmlEType);
						xmlCEvent.Attributes.Append(xmlEStart);
						xmlCEvent.Attributes.Append(xmlEText);
						xmlCEvent.Attributes.Append(xmlEAutoSwitch);
					}else if(type == cinemaTypes.fade) {
						xmlCEvent.Attributes.Append(xmlEType);
					}

					// Events are attached inside their cinemation in the order the cinema
					// collection yields them, which keeps the saved order the same as the
					// in-memory order.
					xmlCinem.AppendChild(xmlCEvent);
				}

				// The cinemation is attached to cinemations only after all of its events have been
				// added.
				xmlCinemas.AppendChild(xmlCinem);
			}
		}
		// /<cinemations>

		// /<config>
		xmlDoc.Save(xmlPath);
	}
}
