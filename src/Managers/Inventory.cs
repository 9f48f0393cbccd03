/*
 * Keeps the player's carried items as a singleton list of Item objects, each owning an icon
 * GameObject stacked vertically under this object. Awake must run before any Item is built,
 * because Item's constructor reads the static instance and its prefab fields. Add, Del, DelAll and
 * Clear rebuild the backing array, and removals call Rearange so icons sit at 100-unit steps in
 * list order. Hover callbacks wired by Item call ItemIn and ItemOut, which drive a shared info
 * panel through ShowPanel, and an optional countdown coroutine removes a timed item when it runs
 * out.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;

[Serializable]
public class Inventory : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Item's constructor depends on it, so no Item may be created before this
	/// component has awakened.
	/// </summary>
	[NonSerialized]
	public static Inventory instance;
	/// <summary>
	/// Base icon frame that every Item instantiates; each per-id prefab below is spawned as a child
	/// of that frame.
	/// </summary>
	public GameObject ItemPrefab;
	public GameObject timerPrefab;
	public GameObject ItemPosoh1Prefab;
	public GameObject ItemPosoh2Prefab;
	public GameObject ItemPosoh3Prefab;
	public GameObject ItemPosoh4Prefab;
	public GameObject ItemPosoh5Prefab;
	public GameObject ItemPotionPrefab;
	public GameObject ItemSeedPrefab;
	public GameObject ItemCrystallPrefab;
	public GameObject ItemEggPrefab;
	public GameObject ItemHandlePrefab;
	public GameObject ItemLavaPrefab;
	public GameObject Item_ScarecrowPunpkin_Prefab;
	public GameObject Item_ScarecrowRag_Prefab;
	public GameObject Item_ScarecrowRake_Prefab;
	public GameObject Item_Grass_Prefab;
	public GameObject ItemKeyPrefab;
	public GameObject ItemPotion2Prefab;
	public GameObject ItemGlass1;
	public GameObject ItemGlass2;
	public GameObject ItemGlassop;
	public GameObject ItemGlass;
	public GameObject ItemHummer;
	public GameObject ItemFakel;
	public GameObject ItemTea;
	public GameObject ItemGateKey;
	public GameObject ItemLeaf;
	public GameObject ItemLuten;
	public GameObject ItemBoxes;
	public GameObject ItemSmallPage;
	public GameObject ItemFullPage;
	public GameObject ItemTar;
	public GameObject ItemMoss;
	public GameObject ItemVine;
	public GameObject ItemRune0;
	public GameObject ItemRune1;
	public GameObject ItemRune2;
	public GameObject ItemRune3;
	public GameObject ItemElixir;
	public GameObject ItemCloth;
	public GameObject ItemEquipment;
	public GameObject ItemPot;
	public GameObject ItemSnow;
	public GameObject ItemOgnivo;
	public GameObject ItemHerbsPart;
	public GameObject ItemHerbsFull;
	public GameObject ItemShovel;
	public GameObject ItemDust;
	public GameObject ItemCrystallOfLight;
	public GameObject ItemCrystallOfLightFull;
	public GameObject ItemTorchFire;
	public GameObject ItemMap;
	/// <summary>
	/// Items in pickup order; an item's index decides its row, so order matters to Rearange and to
	/// the timer lookup in Add.
	/// </summary>
	private Item[] _items;
	private bool tutorialPickup;

	public virtual void Awake()
	{
		instance = this;
		_items = new Item[0];
	}

	public virtual void Start()
	{
	}

	public virtual void Clear()
	{
		var i = 0;
		var array = _items;
		for (var j = array.Length; i < j; i++)
		{
			Destroy(array[i].go);
		}
		_items = new Item[0];
		Rearange();
		tutorialPickup = false;
	}

	public virtual int GetItemsCount()
	{
		return _items.Length;
	}

	public virtual bool Get(string id)
	{
		var i = 0;
		var array = _items;
		int j;
		for (j = array.Length; i < j; i++)
		{
			if (id == array[i].id)
			{
				return true;
			}
		}
		return false;
	}

	public virtual int GetCount(string id)
	{
		var count = 0;
		var i = 0;
		var array = _items;
		var j = 0;
		for (j = array.Length; i < j; i++)
		{
			if (id == array[i].id)
			{
				count++;
			}
		}
		return count;
	}

	public virtual IEnumerator AddTimer(Item i, float timer)
	{
		var obj = (GameObject)Object.Instantiate(timerPrefab);
		obj.transform.parent = i.go.transform;
		obj.transform.localPosition = new Vector3(33f, -37f, -10f);
		var textMesh = (tk2dTextMesh)obj.GetComponent(typeof(tk2dTextMesh));
		var tmr = 0f;
		while (tmr < timer)
		{
			tmr += Time.deltaTime;
			// Truncates toward zero: with timer 5 and 0.3 s elapsed, 4.7 shows as 4, and the last
			// second shows 0.
			var secondsLeft = (int)(timer - tmr);
			textMesh.text = secondsLeft.ToString();
			yield return null;
		}
		// Passes the exact Item so only this instance is removed, not an earlier one sharing the
		// id.
		Del(i.id, i);
	}

	public virtual void Add(string id, float timer)
	{
		Add(id);
		var i = 0;
		var array = _items;
		for (var j = array.Length; i < j; i++)
		{
			// Add(id) appends, so the new item is the last element and only it gets the countdown.
			if (i == j - 1)
			{
				StartCoroutine_Auto(AddTimer(array[i], timer));
			}
		}
	}

	public virtual void Add(string id)
	{
		var legacyArrays = new Array();
		legacyArrays = (Array)_items;
		legacyArrays.Add(new Item(id));
		_items = (Item[])legacyArrays.ToBuiltin(typeof(Item));
	}

	public virtual void Del(string id, Item item = null)
	{
		var legacyArrays = new Array();
		legacyArrays = (Array)_items;
		var i = 0;
		var array = _items;
		for (var j = array.Length; i < j; i++)
		{
			// A null item removes the first entry with the id; a given item must also match by
			// reference.
			if (id == array[i].id && (item == null || array[i] == item))
			{
				Destroy(array[i].go);
				legacyArrays.Remove(array[i]);
				ItemOut();
				break;
			}
		}
		_items = (Item[])legacyArrays.ToBuiltin(typeof(Item));
		Rearange();
	}

	public virtual void DelAll(string id)
	{
		var legacyArrays = new Array();
		legacyArrays = (Array)_items;
		var i = 0;
		var array = _items;
		for (var j = array.Length; i < j; i++)
		{
			// Removes every entry with the id; the loop walks the original array, so removals from
			// the wrapper do not skip elements.
			if (id == array[i].id)
			{
				Destroy(array[i].go);
				legacyArrays.Remove(array[i]);
			}
		}
		_items = (Item[])legacyArrays.ToBuiltin(typeof(Item));
		ItemOut();
		Rearange();
	}

	public virtual void Rearange()
	{
		var next = 0;
		var i = 0;
		var array = _items;
		for (var j = array.Length; i < j; i++)
		{
			var row = next;
			next = row + 1;
			// Row 0 at y 0, row 1 at y 100, and so on; x and z keep their current values.
			var y = row * 100;
			var vector = array[i].go.transform.localPosition;
			vector.y = y;
			array[i].go.transform.localPosition = vector;
		}
	}

	public virtual void ShowPanel(string s, Vector2 pos)
	{
		var transform = instance.transform;
		// The panel is a child named itemInfo of this object's parent; its first child holds the
		// sliced background, and that child's first child holds the text.
		var child = transform.parent.FindChild("itemInfo");
		var textMesh = (tk2dTextMesh)child.GetChild(0).GetChild(0).GetComponent(typeof(tk2dTextMesh));
		var tk2dSlicedSprite = (tk2dSlicedSprite)child.GetChild(0).GetComponent(typeof(tk2dSlicedSprite));
		// An empty key hides the panel and returns early; ItemOut relies on this.
		child.active = s != string.Empty;
		if (!child.active)
		{
			return;
		}
		textMesh.text = LanguageManager_js.GetText(s);
		textMesh.Commit();
		// Background width is text width plus 30: a text half-extent of 40 gives 110.
		var width = textMesh.renderer.bounds.extents.x * 2f + 30f;
		var dimensions = tk2dSlicedSprite.dimensions;
		dimensions.x = width;
		tk2dSlicedSprite.dimensions = dimensions;
		// Places the panel 50 units left of the hovered icon in world x,y, then forces local z to
		// -5.
		child.position = new Vector2(pos.x - 50f, pos.y);
		var z = -5;
		var localPosition = child.localPosition;
		localPosition.z = z;
		child.localPosition = localPosition;
	}

	public virtual void ItemIn(GameObject go)
	{
		// Uses the clickable's command, which is the header key Item set; ids without a header
		// give an empty key, so no panel shows.
		ShowPanel(((clickable)go.GetComponent(typeof(clickable))).command, go.transform.position);
	}

	public virtual void ItemOut()
	{
		ShowPanel(string.Empty, Vector2.zero);
	}
}
