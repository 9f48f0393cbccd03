/*
 * Builds one inventory entry from an item id. It spawns the shared icon frame under the Inventory
 * singleton, then picks an id-specific prefab and a header text key through an exact string chain.
 * The chosen prefab is spawned inside the frame, and the frame's clickable gets the header key
 * plus hover callbacks that route back to Inventory.ItemIn and ItemOut. Inventory keeps the list
 * and later destroys the frame through go.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class Item
{
	/// <summary>
	/// Lookup key compared by Inventory.Get, GetCount, Del and DelAll.
	/// </summary>
	private string _id;
	/// <summary>
	/// Icon frame root; destroying it also removes the id prefab spawned inside it.
	/// </summary>
	private GameObject _go;

	public Item(string id)
	{
		_id = id;
		// Requires Inventory.Awake to have run, since instance is read here and below.
		_go = (GameObject)Object.Instantiate(Inventory.instance.ItemPrefab);
		_go.transform.parent = Inventory.instance.transform;
		// The item is not yet in the list, so the count is its future index: with 2 items held,
		// the new icon sits at y 200, the same row Rearange would give it.
		_go.transform.localPosition = new Vector3(0f, Inventory.instance.GetItemsCount() * 100, 0f);
		_go.transform.localScale = new Vector3(1f, 1f, 1f);
		// Stays null when no branch matches, which the check after the chain detects.
		GameObject gameObject = null;
		// Header key; stays empty for the first thirteen ids, posoh1 through key, so hovering
		// those shows no panel.
		var text = string.Empty;
		// Ids are matched exactly, so case matters: Boxes, SmallPage and Map are capitalised while
		// most others are lower case.
		if (id == "posoh1")
		{
			gameObject = Inventory.instance.ItemPosoh1Prefab;
		}
		else if (id == "posoh2")
		{
			gameObject = Inventory.instance.ItemPosoh2Prefab;
		}
		else if (id == "posoh3")
		{
			gameObject = Inventory.instance.ItemPosoh3Prefab;
		}
		else if (id == "posoh4")
		{
			gameObject = Inventory.instance.ItemPosoh4Prefab;
		}
		else if (id == "posoh5")
		{
			gameObject = Inventory.instance.ItemPosoh5Prefab;
		}
		else if (id == "potion")
		{
			gameObject = Inventory.instance.ItemPotionPrefab;
		}
		else if (id == "seed")
		{
			gameObject = Inventory.instance.ItemSeedPrefab;
		}
		else if (id == "crystall")
		{
			gameObject = Inventory.instance.ItemCrystallPrefab;
		}
		else if (id == "handle")
		{
			gameObject = Inventory.instance.ItemHandlePrefab;
		}
		else if (id == "egg")
		{
			gameObject = Inventory.instance.ItemEggPrefab;
		}
		else if (id == "lava")
		{
			gameObject = Inventory.instance.ItemLavaPrefab;
		}
		else if (id == "potion2")
		{
			gameObject = Inventory.instance.ItemPotion2Prefab;
		}
		else if (id == "key")
		{
			gameObject = Inventory.instance.ItemKeyPrefab;
		}
		else if (id == "scarecrow_pumpkin")
		{
			gameObject = Inventory.instance.Item_ScarecrowPunpkin_Prefab;
			text = "Item_Scarecrow_Pumpkin_header";
		}
		else if (id == "scarecrow_rag")
		{
			gameObject = Inventory.instance.Item_ScarecrowRag_Prefab;
			text = "Item_Scarecrow_Rag_header";
		}
		else if (id == "scarecrow_rake")
		{
			gameObject = Inventory.instance.Item_ScarecrowRake_Prefab;
			text = "Item_Scarecrow_Rake_header";
		}
		else if (id == "grass")
		{
			gameObject = Inventory.instance.Item_Grass_Prefab;
			text = "ItemGrass_header";
		}
		else if (id == "glasses_g1")
		{
			// glasses_g1 and glasses_g2 share one header key but keep separate prefabs.
			gameObject = Inventory.instance.ItemGlass1;
			text = "ItemGlassLens_header";
		}
		else if (id == "glasses_g2")
		{
			gameObject = Inventory.instance.ItemGlass2;
			text = "ItemGlassLens_header";
		}
		else if (id == "glasses_op")
		{
			gameObject = Inventory.instance.ItemGlassop;
			text = "ItemGlassOp_header";
		}
		else if (id == "glasses")
		{
			gameObject = Inventory.instance.ItemGlass;
			text = "ItemGlass_header";
		}
		else if (id == "hummer")
		{
			gameObject = Inventory.instance.ItemHummer;
			text = "ItemHummer_header";
		}
		else if (id == "fakel")
		{
			gameObject = Inventory.instance.ItemFakel;
			text = "ItemFakel_header";
		}
		else if (id == "tea")
		{
			gameObject = Inventory.instance.ItemTea;
			text = "ItemTea_header";
		}
		else if (id == "gatekey")
		{
			gameObject = Inventory.instance.ItemGateKey;
			text = "ItemGateKey_header";
		}
		else if (id == "leaf")
		{
			gameObject = Inventory.instance.ItemLeaf;
			text = "Item_Leaf_header";
		}
		else if (id == "luten")
		{
			gameObject = Inventory.instance.ItemLuten;
			text = "ItemLuten_header";
		}
		else if (id == "Boxes")
		{
			gameObject = Inventory.instance.ItemBoxes;
			text = "Item_Boxes_header";
		}
		else if (id == "SmallPage")
		{
			gameObject = Inventory.instance.ItemSmallPage;
			text = "ItemSmallPage_header";
		}
		else if (id == "FullPage")
		{
			gameObject = Inventory.instance.ItemFullPage;
			text = "ItemFullPage_header";
		}
		else if (id == "Tar")
		{
			gameObject = Inventory.instance.ItemTar;
			text = "Item_Tar_header";
		}
		else if (id == "Moss")
		{
			gameObject = Inventory.instance.ItemMoss;
			text = "Item_Moss_header";
		}
		else if (id == "Vine")
		{
			gameObject = Inventory.instance.ItemVine;
			text = "Item_Vine_header";
		}
		else if (id == "Rune0")
		{
			// The four runes likewise share Item_Rune_header and differ only by prefab.
			gameObject = Inventory.instance.ItemRune0;
			text = "Item_Rune_header";
		}
		else if (id == "Rune1")
		{
			gameObject = Inventory.instance.ItemRune1;
			text = "Item_Rune_header";
		}
		else if (id == "Rune2")
		{
			gameObject = Inventory.instance.ItemRune2;
			text = "Item_Rune_header";
		}
		else if (id == "Rune3")
		{
			gameObject = Inventory.instance.ItemRune3;
			text = "Item_Rune_header";
		}
		else if (id == "elixir")
		{
			gameObject = Inventory.instance.ItemElixir;
			text = "ItemElixir_header";
		}
		else if (id == "cloth")
		{
			gameObject = Inventory.instance.ItemCloth;
			text = "ItemCloth_header";
		}
		else if (id == "equipment")
		{
			gameObject = Inventory.instance.ItemEquipment;
			text = "ItemEquipment_header";
		}
		else if (id == "pot")
		{
			gameObject = Inventory.instance.ItemPot;
			text = "Item_Pot_header";
		}
		else if (id == "snow")
		{
			gameObject = Inventory.instance.ItemSnow;
			text = "Item_Snow_header";
		}
		else if (id == "ognivo")
		{
			gameObject = Inventory.instance.ItemOgnivo;
			text = "Item_Ognivo_header";
		}
		else if (id == "shovel")
		{
			gameObject = Inventory.instance.ItemShovel;
			text = "Item_Shovel_header";
		}
		else if (id == "dust")
		{
			gameObject = Inventory.instance.ItemDust;
			text = "Item_Dust_header";
		}
		else if (id == "crystalloflight")
		{
			gameObject = Inventory.instance.ItemCrystallOfLight;
			text = "Item_CrystallOfLight_header";
		}
		else if (id == "Map")
		{
			gameObject = Inventory.instance.ItemMap;
			text = "Item_Map_header";
		}
		else if (id == "CrystallOfLightFull")
		{
			gameObject = Inventory.instance.ItemCrystallOfLightFull;
			text = "Item_CrystallOfLightFull_header";
		}
		else if (id == "TorchFire")
		{
			gameObject = Inventory.instance.ItemTorchFire;
			text = "Item_TorchFire_header";
		}
		// An id with no branch, or a branch whose prefab field is unassigned, ends here: the id is
		// logged, and the frame already spawned stays with no icon and no hover callbacks.
		if (!gameObject)
		{
			Debug.Log(RuntimeServices.op_Addition("предмет не реализован : ", id));
			return;
		}
		// Spawns a copy; the Inventory field keeps pointing at the prefab for later items.
		gameObject = (GameObject)Object.Instantiate(gameObject);
		gameObject.transform.parent = _go.transform;
		// Centred on the frame and moved -1 on z relative to it.
		gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		// The parent is _go, so this reads the clickable on the frame, not on the spawned icon.
		var clickable = (clickable)gameObject.transform.parent.GetComponent(typeof(clickable));
		clickable.command = text;
		// ItemIn receives the hovered GameObject and reads command back from it to fill the info
		// panel.
		clickable.OnIn = Inventory.instance.ItemIn;
		// Hover exit ignores its arguments and only hides the panel.
		clickable.OnOut = delegate { Inventory.instance.ItemOut(); };
	}

	/// <summary>
	/// Read-only; set once in the constructor.
	/// </summary>
	public virtual string id
	{
		get
		{
			return _id;
		}
	}

	/// <summary>
	/// Frame root that Inventory positions in Rearange and destroys on removal.
	/// </summary>
	public virtual GameObject go
	{
		get
		{
			return _go;
		}
	}
}
