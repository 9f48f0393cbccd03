using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class Item
{
	private string _id;
	private GameObject _go;

	public Item(string id)
	{
		_id = id;
		_go = (GameObject)Object.Instantiate(Inventory.instance.ItemPrefab);
		_go.transform.parent = Inventory.instance.transform;
		_go.transform.localPosition = new Vector3(0f, Inventory.instance.GetItemsCount() * 100, 0f);
		_go.transform.localScale = new Vector3(1f, 1f, 1f);
		GameObject gameObject = null;
		var text = string.Empty;
		var num = id;
		if (num == "posoh1")
		{
			gameObject = Inventory.instance.ItemPosoh1Prefab;
		}
		else if (num == "posoh2")
		{
			gameObject = Inventory.instance.ItemPosoh2Prefab;
		}
		else if (num == "posoh3")
		{
			gameObject = Inventory.instance.ItemPosoh3Prefab;
		}
		else if (num == "posoh4")
		{
			gameObject = Inventory.instance.ItemPosoh4Prefab;
		}
		else if (num == "posoh5")
		{
			gameObject = Inventory.instance.ItemPosoh5Prefab;
		}
		else if (num == "potion")
		{
			gameObject = Inventory.instance.ItemPotionPrefab;
		}
		else if (num == "seed")
		{
			gameObject = Inventory.instance.ItemSeedPrefab;
		}
		else if (num == "crystall")
		{
			gameObject = Inventory.instance.ItemCrystallPrefab;
		}
		else if (num == "handle")
		{
			gameObject = Inventory.instance.ItemHandlePrefab;
		}
		else if (num == "egg")
		{
			gameObject = Inventory.instance.ItemEggPrefab;
		}
		else if (num == "lava")
		{
			gameObject = Inventory.instance.ItemLavaPrefab;
		}
		else if (num == "potion2")
		{
			gameObject = Inventory.instance.ItemPotion2Prefab;
		}
		else if (num == "key")
		{
			gameObject = Inventory.instance.ItemKeyPrefab;
		}
		else if (num == "scarecrow_pumpkin")
		{
			gameObject = Inventory.instance.Item_ScarecrowPunpkin_Prefab;
			text = "Item_Scarecrow_Pumpkin_header";
		}
		else if (num == "scarecrow_rag")
		{
			gameObject = Inventory.instance.Item_ScarecrowRag_Prefab;
			text = "Item_Scarecrow_Rag_header";
		}
		else if (num == "scarecrow_rake")
		{
			gameObject = Inventory.instance.Item_ScarecrowRake_Prefab;
			text = "Item_Scarecrow_Rake_header";
		}
		else if (num == "grass")
		{
			gameObject = Inventory.instance.Item_Grass_Prefab;
			text = "ItemGrass_header";
		}
		else if (num == "glasses_g1")
		{
			gameObject = Inventory.instance.ItemGlass1;
			text = "ItemGlassLens_header";
		}
		else if (num == "glasses_g2")
		{
			gameObject = Inventory.instance.ItemGlass2;
			text = "ItemGlassLens_header";
		}
		else if (num == "glasses_op")
		{
			gameObject = Inventory.instance.ItemGlassop;
			text = "ItemGlassOp_header";
		}
		else if (num == "glasses")
		{
			gameObject = Inventory.instance.ItemGlass;
			text = "ItemGlass_header";
		}
		else if (num == "hummer")
		{
			gameObject = Inventory.instance.ItemHummer;
			text = "ItemHummer_header";
		}
		else if (num == "fakel")
		{
			gameObject = Inventory.instance.ItemFakel;
			text = "ItemFakel_header";
		}
		else if (num == "tea")
		{
			gameObject = Inventory.instance.ItemTea;
			text = "ItemTea_header";
		}
		else if (num == "gatekey")
		{
			gameObject = Inventory.instance.ItemGateKey;
			text = "ItemGateKey_header";
		}
		else if (num == "leaf")
		{
			gameObject = Inventory.instance.ItemLeaf;
			text = "Item_Leaf_header";
		}
		else if (num == "luten")
		{
			gameObject = Inventory.instance.ItemLuten;
			text = "ItemLuten_header";
		}
		else if (num == "Boxes")
		{
			gameObject = Inventory.instance.ItemBoxes;
			text = "Item_Boxes_header";
		}
		else if (num == "SmallPage")
		{
			gameObject = Inventory.instance.ItemSmallPage;
			text = "ItemSmallPage_header";
		}
		else if (num == "FullPage")
		{
			gameObject = Inventory.instance.ItemFullPage;
			text = "ItemFullPage_header";
		}
		else if (num == "Tar")
		{
			gameObject = Inventory.instance.ItemTar;
			text = "Item_Tar_header";
		}
		else if (num == "Moss")
		{
			gameObject = Inventory.instance.ItemMoss;
			text = "Item_Moss_header";
		}
		else if (num == "Vine")
		{
			gameObject = Inventory.instance.ItemVine;
			text = "Item_Vine_header";
		}
		else if (num == "Rune0")
		{
			gameObject = Inventory.instance.ItemRune0;
			text = "Item_Rune_header";
		}
		else if (num == "Rune1")
		{
			gameObject = Inventory.instance.ItemRune1;
			text = "Item_Rune_header";
		}
		else if (num == "Rune2")
		{
			gameObject = Inventory.instance.ItemRune2;
			text = "Item_Rune_header";
		}
		else if (num == "Rune3")
		{
			gameObject = Inventory.instance.ItemRune3;
			text = "Item_Rune_header";
		}
		else if (num == "elixir")
		{
			gameObject = Inventory.instance.ItemElixir;
			text = "ItemElixir_header";
		}
		else if (num == "cloth")
		{
			gameObject = Inventory.instance.ItemCloth;
			text = "ItemCloth_header";
		}
		else if (num == "equipment")
		{
			gameObject = Inventory.instance.ItemEquipment;
			text = "ItemEquipment_header";
		}
		else if (num == "pot")
		{
			gameObject = Inventory.instance.ItemPot;
			text = "Item_Pot_header";
		}
		else if (num == "snow")
		{
			gameObject = Inventory.instance.ItemSnow;
			text = "Item_Snow_header";
		}
		else if (num == "ognivo")
		{
			gameObject = Inventory.instance.ItemOgnivo;
			text = "Item_Ognivo_header";
		}
		else if (num == "shovel")
		{
			gameObject = Inventory.instance.ItemShovel;
			text = "Item_Shovel_header";
		}
		else if (num == "dust")
		{
			gameObject = Inventory.instance.ItemDust;
			text = "Item_Dust_header";
		}
		else if (num == "crystalloflight")
		{
			gameObject = Inventory.instance.ItemCrystallOfLight;
			text = "Item_CrystallOfLight_header";
		}
		else if (num == "Map")
		{
			gameObject = Inventory.instance.ItemMap;
			text = "Item_Map_header";
		}
		else if (num == "CrystallOfLightFull")
		{
			gameObject = Inventory.instance.ItemCrystallOfLightFull;
			text = "Item_CrystallOfLightFull_header";
		}
		else if (num == "TorchFire")
		{
			gameObject = Inventory.instance.ItemTorchFire;
			text = "Item_TorchFire_header";
		}
		if (!gameObject)
		{
			Debug.Log(RuntimeServices.op_Addition("предмет не реализован : ", id));
			return;
		}
		gameObject = (GameObject)Object.Instantiate(gameObject);
		gameObject.transform.parent = _go.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		var clickable = (clickable)gameObject.transform.parent.GetComponent(typeof(clickable));
		clickable.command = text;
		clickable.OnIn = Inventory.instance.ItemIn;
		clickable.OnOut = delegate { Inventory.instance.ItemOut(); };
	}

	public virtual string id
	{
		get
		{
			return _id;
		}
	}

	public virtual GameObject go
	{
		get
		{
			return _go;
		}
	}
}
