/*
 * Keeps the scene's registry of placed buildings, blockers, neutrals, resource nodes and items,
 * and handles their creation, removal, upgrade costs and short visual effects. Add loads a prefab
 * named after a buildingType entry, parents it under this object, appends it to Buildings and
 * registers its icon. Delete takes it out of Buildings, clears any UI selection on it, and then
 * destroys it at once or through a shrink or fade coroutine. GetBuildingCost feeds
 * IsEnoughResourcesForUpgrade and TakeResourcesForUpgrade with four-slot arrays ordered tree,
 * food, crystall, water. ForHealer, ForJim, ForWorker and ForAerin decide, by exact runtime type
 * and usually level, which unit can act on a building. Other code reaches the controller through
 * the static instance set in Awake, so Awake must run before any of those calls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuildingsController : MonoBehaviour
{
	/// <summary>
	/// Each entry name doubles as a prefab file name: Add loads "Prefabs/Buildings/&lt;name&gt;" or
	/// "Prefabs/Buildings/cfa/&lt;name&gt;", so renaming an entry changes which asset is loaded.
	/// Entries take consecutive integer values in declaration order, so inserting one anywhere but
	/// the end shifts the numbers of every later entry wherever this enum is stored as a number.
	/// </summary>
	[System.Serializable]
	public enum buildingType
	{
		main,
		canteen,
		workshop,
		pumphouse,
		sawmill,
		farm,
		mine,
		well,
		jimplace,
		fishingplace,
		warehouse,
		minelarge,
		watertower,
		lifetree,
		lifetree_place,
		renewable,
		item,
		tree,
		food,
		crystall,
		water,
		blockerpit,
		blockerbrokenbridge,
		blockerstone,
		blockerbigstone,
		blockerbigstone2,
		blockerfire,
		blockerfire2,
		blockerbulkstone,
		blockerbulksticks,
		blockerbigcrystall,
		blockeranimal,
		blockerant,
		blockerghostking,
		blockermonster,
		blockermarsh,
		neutralpit,
		neutralznahar,
		neutrallighthouse,
		neutralstickkeeper,
		neutraldruidsaltar1,
		neutraldruidsaltar2,
		neutraldruidsaltar3,
		neutralstonegiant,
		neutralicecube,
		neutralhangrywolf,
		neutralnest,
		itemegg,
		neutralsnowball,
		neutralmill,
		neutralairballoon,
		neutraldam,
		neutraldam2,
		neutralgeyser,
		neutralicewaterfall,
		neutralpond,
		neutralroots,
		neutralship,
		neutralcitizen,
		neutralogr,
		neutralyeti,
		neutraldarkcrystall,
		neutralwelllava,
		neutralchains,
		neutralreddragon,
		neutralparents,
		neutralmortess,
		itemcrystall,
		itemkey,
		itempotion,
		itemhandle,
		itemposoh2,
		itemposoh3,
		itemposoh4,
		itemposoh5,
		itemseed,
		itemlava,
		blockerroots,
		neutralscarecrow,
		itemscarecrowpumpkin,
		itemscarecrowrag,
		itemscarecrowrake,
		healerplace,
		itemgrass,
		market,
		itemgoldleaf,
		itemluten,
		neutralanimal,
		neutraltrees,
		neutralfoam,
		neutralhuman,
		blockereviltreant,
		neutralstalagmit,
		blockergnom,
		blockergnomking,
		blockertroll,
		itemhorn,
		blockermole,
		itemglasses_g1,
		itemglasses_g2,
		itemglasses_op,
		neutrallamp,
		neutralwagonempty,
		neutralwagon,
		neutralwagonplace,
		neutralcatapult,
		neutralstone,
		neutralsnow,
		neutralkotelok,
		neutraljarovnya,
		neutralsnop,
		neutralyetihouse,
		neutraltavern,
		neutralhangryogr,
		neutralstatue,
		blockerbigmonster,
		neutralyeti2,
		neutralgate,
		itemgatekey,
		neutraliceplato,
		icegiant,
		neutralbigweed,
		neutralloza,
		neutralliana,
		neutraljunglealtar,
		neutralcleanaltar,
		neutralpromenad,
		neutralsnail,
		neutralsnailplace,
		itemleaf,
		neutraltotem,
		neutraldoor,
		neutralmushrooms,
		neutralflower,
		neutralgate2,
		neutralsmalltreeant,
		neutrallianacage,
		neutralleaf,
		neutraltreeanthand,
		neutralpylon,
		blockereviltotem,
		neutralphotocamera,
		neutralcamp,
		itemsmallpage,
		itemfullpage,
		itemboxes,
		itemtar,
		itemmoss,
		itemvine,
		blockerbees,
		neutraltorch,
		neutralpot,
		neutralhut,
		blockercfabrokenbridge,
		blockercfabigbridge,
		blockercfapartbigbridge,
		blockertree,
		itemexstonedummy,
		itemexsolarDisk,
		itemexcrystalOfLight,
		itemexdragoClaw,
		itemexamuletOfTears,
		itemexbirdAutomata,
		itemexvialOfLife,
		itemexcapturedLightning,
		itemexflyingEarth,
		itemexevergrowingBush,
		itemexstoneFocil,
		itemexpieceOfBuilding,
		blockerbush,
		blockerstonebush,
		neutralgoldenlens,
		neutralgoldendoor,
		neutralcolumn,
		itemrune,
		neutralmapaltar,
		neutralarc,
		blockercfapathbigbridge,
		blockerlavapond,
		neutralworker,
		neutralforest,
		neutralvolcano,
		neutralpondtemple,
		neutralwell,
		neutralsandtemple,
		blockerpondtempledoor,
		blockercollapsedpromenade,
		blockercollapsedpromenade2,
		blockersand,
		neutralwindtotem,
		neutralcamel,
		neutralwatercamel,
		neutralgoldcamel,
		neutralcapturedworker,
		neutralannapit,
		neutralsotlenaltar,
		neutralfloverbush,
		neutralpharmacy,
		neutralclothingstore,
		neutralequipmentstore,
		neutralstonecrush,
		neutralhiddentample,
		blockericeberg,
		neutralfireplace,
		itempot,
		blockerelemetalstone,
		neutralbigpot,
		itemsnow,
		itemognivo,
		itemherbspart,
		itemherbsfull,
		itemshovel,
		blockericecorck,
		neutralcfapit,
		neutralstonebridge,
		neutralsignedtable,
		itemcrystalloflight,
		itemcrystalloflightfull,
		neutralsecretdoor,
		neutraltnt,
		neutrallightcrystalaltar,
		blockerelemetalstone1
	}

	/// <summary>
	/// Static handle set in Awake. Coroutines in this class, such as AnimDestroy and
	/// CheckNeutralWorkers, also go through it rather than this. If the scene holds more than one
	/// controller, the one whose Awake ran last is the one used.
	/// </summary>
	[System.NonSerialized]
	public static BuildingsController instance;
	/// <summary>
	/// Registry of every placed object, in insertion order. Add and Delete never resize it in
	/// place; each assigns a freshly built array, so a reference taken before either call keeps the
	/// old contents. The order decides the first match in GetMainBuilding and GetAnnaPit and the
	/// tie handling in GetHealerPlace and GetJimPlace.
	/// </summary>
	public Building[] Buildings;
	/// <summary>
	/// Particle prefab that AnimDestroyBulk spawns at a resource's ConnectedPoint; each instance is
	/// played once and destroyed after two seconds.
	/// </summary>
	public GameObject fx_resource_pickup;
	public GameObject fx_repair_particle;
	public GameObject fx_axe_particle;
	public GameObject fx_delete_block_particle;
	public BuildingsController()
	{
	}
	/// <summary>
	/// Runs before any Start, so other components can read instance from their own Start onwards.
	/// </summary>
	public virtual void  Awake()
	{
		instance = this;
	}
	/// <summary>
	/// Forwards to every registered building so each refreshes its own icon. The loop reads a local
	/// copy of the array reference, so buildings added during the pass are not visited.
	/// </summary>
	public virtual void  UpdateIcons()
	{
		int a = 0;
		Building[] b = Buildings;
		for (int c = b.Length; a < c; a++) 
		{
			b[a].UpdateIcon();
		}
	}
	/// <summary>
	/// Asks every building to recompute its state, in Buildings order.
	/// </summary>
	public virtual void  UpdateBuildings()
	{
		int a = 0;
		Building[] b = Buildings;
		for (int c = b.Length; a < c; a++) 
		{
			b[a].UpdateState();
		}
	}
	/// <summary>
	/// Lets each building refresh its selection display. Delete calls this after removing a
	/// building, so only the remaining buildings are visited.
	/// </summary>
	public virtual void  UpdateSelect()
	{
		int a = 0;
		Building[] b = Buildings;
		for (int c = b.Length; a < c; a++) 
		{
			b[a].UpdateSelect();
		}
	}
	/// <summary>
	/// Removes everything through the fast path, destroying each GameObject immediately with no
	/// animation.
	/// </summary>
	public virtual void  Clear()
	{
		int a = 0;
		// The loop walks the local snapshot b, not the field. Each Delete assigns a new Buildings
		// array without that element, so indexing the shrinking field would skip every other
		// entry.
		Building[] b = Buildings;
		for (int c = b.Length; a < c; a++) 
		{
			Delete(b[a], true);
		}
		// Leaves an empty array rather than null, so later loops over Buildings still run.
		Buildings = new Building[0];
	}
	/// <summary>
	/// Creates a building of the given kind and returns its Building component. Returns null when
	/// neither prefab folder holds an asset with that name.
	/// </summary>
	public virtual Building Add(buildingType type)
	{
		string a = string.Empty;
		// The enum name becomes the asset name; for example, buildingType.sawmill gives "sawmill",
		// so the first path tried is "Prefabs/Buildings/sawmill".
		a = type.ToString();
		Building f = null;
		if (a != string.Empty)
		{
			GameObject b = (GameObject)Resources.Load(("Prefabs/Buildings/" + a), typeof(GameObject));
			if ((b == null))
			{
				// Second lookup in the cfa subfolder. Only when both lookups fail is the name
				// logged and null returned, with nothing added to Buildings.
				b = (GameObject)Resources.Load(("Prefabs/Buildings/cfa/" + a), typeof(GameObject));
				if ((b == null))
				{
					Debug.Log("Этот объект еще не создан - " + a);
					return null;
				}
			}
			// The prefab root must carry a Building component; the cast assumes it does.
			Building c = (Building)((GameObject)Object.Instantiate(b)).GetComponent(typeof(Building));
			// The new object is placed at the controller's local origin with unit scale; any real
			// placement is left to the caller.
			c.transform.parent = transform;
			c.transform.localPosition = new Vector3(0, 0, 0);
			c.transform.localScale = new Vector3(1, 1, 1);
			// Converting to a UnityScript Array gives a growable copy. Add appends at the end, and
			// ToBuiltin produces a new Building[] that replaces the field.
			UnityScript.Lang.Array e = (UnityScript.Lang.Array)Buildings;
			e.Add(c);
			Buildings = (Building[])e.ToBuiltin(typeof(Building));
			// The icon is registered and the building is already in Buildings before Initialize
			// runs, so anything Initialize triggers that scans Buildings will find it.
			iUI.instance.AddIcon(c);
			c.Initialize();
			// In edit mode a new object gets its editor circle straight away, matching what
			// EnableEditor(true) gives existing ones.
			if (EditorController.EditMode)
			{
				AddCircle(c);
			}
			f = c;
		}
		return f;
	}
	/// <summary>
	/// Default removal, which goes through the animated destroy paths.
	/// </summary>
	public virtual void  Delete(Building building)
	{
		Delete(building, false);
	}
	/// <summary>
	/// With fast set, the object is destroyed immediately. Otherwise the GameObject lives on until
	/// its destroy coroutine finishes, although it is already out of Buildings.
	/// </summary>
	public virtual void  Delete(Building building, bool fast)
	{
		// Unity's overloaded == also treats an already destroyed object as null, so a second
		// Delete after destruction does nothing.
		if ((building == null))
		{
			return;
		}
		// JimPlace and NeutralPit, including subclasses because of the as tests, make
		// UnitsController.instance.DelJim run before the building goes.
		if ((((building as JimPlace)) || ((building as NeutralPit))))
		{
			UnitsController.instance.DelJim();
		}
		// The building leaves the registry before UI cleanup and destruction, so GetConnected and
		// the destroy coroutines below no longer see it.
		UnityScript.Lang.Array a = (UnityScript.Lang.Array)Buildings;
		a.Remove(building);
		Buildings = (Building[])a.ToBuiltin(typeof(Building));
		// The info panel is hidden only when it shows this building; DeselectIf likewise acts only
		// on a match.
		if (iUI.instance.IsInfoFor(building))
		{
			iUI.instance.HideInfo();
		}
		iUI.instance.DeselectIf(building);
		if (fast)
		{
			// DestroyImmediate takes effect now instead of at the end of the frame.
			UnityEngine.Object.DestroyImmediate(building.gameObject);
		}
		else if ((((building as RTree)) || ((building as RFood)) || ((building as RCrystall)) || ((building as RWater))))
		{
			// Resource nodes (RTree, RFood, RCrystall, RWater and their subclasses) get the
			// bounce-and-shrink removal; everything else uses the fade paths in AnimDestroy.
			StartCoroutine_Auto(AnimDestroyBulk(building));
		}
		else
		{
			StartCoroutine_Auto(AnimDestroy(building));
		}
		// Runs after removal, so UpdateSelect only visits the remaining buildings.
		UpdateSelect();
		// Only on levels named "L14", "L15" or "999" does a removal restart idle NeutralWorker
		// coroutines.
		if ((LevelController.instance.LevelName == "L14") || ((LevelController.instance.LevelName == "L15") || ((LevelController.instance.LevelName == "999"))))
		{
			CheckNeutralWorkers();
		}
	}
	/// <summary>
	/// Removal coroutine for resource nodes. It spawns a pickup effect, bounces the scale, shrinks
	/// the object to nothing, may trigger avalanches on nearby snow, and then destroys the
	/// GameObject.
	/// </summary>
	public virtual IEnumerator AnimDestroyBulk(Building b)
	{
		float tmr = 0;
		GameObject fx = null;
		b.Deactivate();
		// Only IResource buildings get the effect. It is positioned at ConnectedPoint, so
		// ConnectedPoint must be set.
		if ((b is IResource))
		{
			fx = (GameObject)UnityEngine.Object.Instantiate(fx_resource_pickup);
			fx.transform.position = b.ConnectedPoint.transform.position;
			((ParticleSystem)fx.GetComponent(typeof(ParticleSystem))).Play();
			Object.Destroy(fx, 2);
		}
		Transform t = b.transform;
		// tmr rises at 4 per second, so this phase lasts about a quarter second. Scale is 1 +
		// 0.1·sin(tmr·π): tmr 0.5 gives 1.1 and tmr 1 returns to 1. The scale is written from
		// Vector3.one, so any custom scale on the object is replaced.
		while (tmr < 1)
		{
			tmr += Time.deltaTime * 4f;
			t.localScale = Vector3.one + Vector3.one * Mathf.Sin(tmr * Mathf.PI) * 0.1f;
			yield return null;
		}
		// tmr then falls from about 1 at 7 per second, roughly 0.14 s, with the scale equal to
		// tmr, so the object shrinks linearly toward zero.
		while (tmr > 0)
		{
			tmr -= Time.deltaTime * 7f;
			t.localScale = Vector3.one * tmr;
			yield return null;
		}
		Building b2 = null;
		Building[] bb = null;
		// Avalanche check. For each waypoint linked from this building's ConnectedPoint, every
		// registered NeutralSnow at that waypoint whose lavina is true starts AnimLavina.
		UnityEngine.Component[] nsnows = instance.GetComponentsInChildren(typeof(NeutralSnow));
		if (((nsnows == null) == false))
		{
			int a = 0;
			// Only waypoints directly linked to ConnectedPoint are searched, not ConnectedPoint
			// itself or anything further away.
			WayPoint[] c = b.ConnectedPoint.ConnectedWayPoints;
			int e = c.Length;
			while (a < e)
			{
				bb = instance.GetConnected(c[a]);
				System.Collections.IEnumerator f = bb.GetEnumerator();
				while (f.MoveNext())
				{
					object g = f.Current;
					if (!((g is Building)))
					{
						g = Boo.Lang.Runtime.RuntimeServices.Coerce(g, typeof(Building));
					}
					b2 = (Building)g;
					NeutralSnow nsnow = (b2 as NeutralSnow);
					if (nsnow)
					{
						// The snow object must have a "Broken/snow" child or FindChild fails. The
						// avalanche starts only while that child is inactive.
						if (((nsnow.lavina == true) && !nsnow.transform.FindChild("Broken/snow").gameObject.active))
						{
							// Started on this controller, so it keeps running after the removed
							// building is destroyed, unless the controller's own GameObject is
							// deactivated or destroyed.
							StartCoroutine_Auto(nsnow.AnimLavina());
						}
					}
				}
				a++;
			}
		}
		// Destroyed only after both scale phases, when the object is already about zero size.
		Object.Destroy(b.gameObject);
	}
	/// <summary>
	/// Default removal coroutine with three exclusive paths: fire, a Level 1 gold leaf, or a
	/// generic fade. The type checks compare GetTypeOf with typeof, so subclasses of the named
	/// types do not match.
	/// </summary>
	public virtual IEnumerator AnimDestroy(Building b)
	{
		float tmr = 0;
		Building b2 = null;
		Building[] bb = null;
		// An exact BlockerFire starts its own FireDown, plus FireDown on every exact BlockerFire2
		// registered at a waypoint linked to its ConnectedPoint.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(b), typeof(BlockerFire)))
		{
			StartCoroutine_Auto(((b as BlockerFire)).FireDown());
			int a = 0;
			WayPoint[] c = b.ConnectedPoint.ConnectedWayPoints;
			int e = c.Length;
			while (a < e)
			{
				bb = instance.GetConnected(c[a]);
				System.Collections.IEnumerator enumerator = bb.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					if (!((item is Building)))
					{
						item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Building));
					}
					b2 = (Building)item;
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(b2), typeof(BlockerFire2)))
					{
						StartCoroutine_Auto(((b2 as BlockerFire2)).FireDown());
					}
				}
				a++;
			}
			// This path ends without Deactivate or Destroy; the fire object stays in the scene and
			// is only gone from Buildings.
			yield break;
		}
		// Applies to ItemGoldLeaf only at Level 1; at any other level it falls through to the
		// generic fade.
		if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(b), typeof(ItemGoldLeaf)) && b.Level == 1))
		{
			// Both child paths under "Level1/golden_chest" must exist. Reading .material gives
			// each renderer its own material instance, so the fade does not touch other objects
			// sharing the asset.
			Material chest1 = ((MeshRenderer)b.transform.FindChild("Level1/golden_chest/golden_chest_box").GetComponent(typeof(MeshRenderer))).material;
			Material chest2 = ((MeshRenderer)b.transform.FindChild("Level1/golden_chest/golden_chest_cap").GetComponent(typeof(MeshRenderer))).material;
			// tmr rises 1 per second, so alpha goes from 1 to 0 over about a second; for example,
			// 0.25 s in, both box and cap have alpha 0.75.
			while (tmr < 1)
			{
				tmr += Time.deltaTime;
				float boxAlpha = 1 - tmr;
				Color boxColor = chest1.color;
				boxColor.a = boxAlpha;
				chest1.color = boxColor;
				float capAlpha = 1 - tmr;
				Color capColor = chest2.color;
				capColor.a = capAlpha;
				chest2.color = capColor;
				yield return null;
			}
			Object.Destroy(b.gameObject);
			yield break;
		}
		// Same avalanche trigger as in AnimDestroyBulk, run before the building is deactivated.
		UnityEngine.Component[] nsnows = instance.GetComponentsInChildren(typeof(NeutralSnow));
		if (((nsnows == null) == false))
		{
			int f = 0;
			WayPoint[] g = b.ConnectedPoint.ConnectedWayPoints;
			int h = g.Length;
			while (f < h)
			{
				bb = instance.GetConnected(g[f]);
				System.Collections.IEnumerator enumerator = bb.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					if (!((item is Building)))
					{
						item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Building));
					}
					b2 = (Building)item;
					NeutralSnow nsnow = (b2 as NeutralSnow);
					if (nsnow)
					{
						if (((nsnow.lavina == true) && !nsnow.transform.FindChild("Broken/snow").gameObject.active))
						{
							StartCoroutine_Auto(nsnow.AnimLavina());
						}
					}
				}
				f++;
			}
		}
		// Deactivate is called before the renderer lists are captured and before any fade frame.
		b.Deactivate();
		// Renderers are collected once, so children added later are not faded. Each frame fades
		// only the first non-empty kind: SkinnedMeshRenderer, else tk2dSprite, else
		// SpriteRenderer. An object with both skinned meshes and sprites fades only the meshes,
		// and one with none simply waits about a second.
		UnityEngine.Component[] skms = b.transform.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		UnityEngine.Component[] sprites1 = b.transform.GetComponentsInChildren(typeof(tk2dSprite));
		UnityEngine.Component[] sprites2 = b.transform.GetComponentsInChildren(typeof(SpriteRenderer));
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			if (skms.Length > 0)
			{
				int i = 0;
				UnityEngine.Component[] m = skms;
				int n = m.Length;
				while (i < n)
				{
					float alpha = 1 - tmr;
					Color color = ((SkinnedMeshRenderer)m[i]).material.color;
					color.a = alpha;
					((SkinnedMeshRenderer)m[i]).material.color = color;
					i++;
				}
			}
			else if (sprites1.Length > 0)
			{
				int p = 0;
				UnityEngine.Component[] r = sprites1;
				int s = r.Length;
				while (p < s)
				{
					float alpha = 1 - tmr;
					Color color = ((tk2dSprite)r[p]).color;
					color.a = alpha;
					((tk2dSprite)r[p]).color = color;
					p++;
				}
			}
			else if (sprites2.Length > 0)
			{
				int t = 0;
				UnityEngine.Component[] u = sprites2;
				int v = u.Length;
				while (t < v)
				{
					float alpha = 1 - tmr;
					Color color = ((SpriteRenderer)u[t]).color;
					color.a = alpha;
					((SpriteRenderer)u[t]).color = color;
					t++;
				}
			}
			yield return null;
		}
		// Destroyed after the fade, about one second after the coroutine started.
		Object.Destroy(b.gameObject);
	}
	/// <summary>
	/// Returns the cost of the building's next step (upgrade, removal or pickup) as four ints in
	/// tree, food, crystall, water order, or null when no step applies.
	/// </summary>
	public virtual int[] GetBuildingCost(Building b)
	{
		int[] c;
		// Level+1 above 3 means Level 3 or higher counts as finished, except for the five listed
		// types, which can go further. For example, a Workshop at Level 3 gets null, while a
		// NeutralTorch at Level 3 continues to the lookup.
		if (((b.Level + 1) > 3) && !((b as NeutralBigPot) || (b as NeutralTorch) || (b as NeutralWell) || (b as NeutralCFAPit) || (b as BlockerElemetalStone1)))
		{
			Debug.Log("Вроде уже апнуто");
			c = null;
		}
		else
		{
			int[] a = null;
			// Under the editor's free-upgrade switch the result is a zero-filled int[4]: it costs
			// nothing but is still non-null, so the affordability check passes.
			if (EditorController.instance.FreeUpgrades)
			{
				c = new int[4];
			}
			else
			{
				// Order matters. Concrete types come first, and NeutralWell is tested before the
				// INeutral interface, so a NeutralWell always takes its own NeedToUpgrade branch.
				if (((b as MainBuilding)))
				{
					// The per-building tables are indexed by the target level, so Level 1 reads
					// entry 2; each table needs an entry at every index that can be reached.
					a = Economics.basebuilding_cost[b.Level + 1];
				}
				else if (((b as Workshop)))
				{
					a = Economics.workshop_cost[b.Level + 1];
				}
				else if (((b as Canteen)))
				{
					a = Economics.canteen_cost[b.Level + 1];
				}
				else if (((b as Pumphouse)))
				{
					a = Economics.pumphouse_cost[b.Level + 1];
				}
				else if (((b as Sawmill)))
				{
					a = Economics.sawmill_cost[b.Level + 1];
				}
				else if (((b as Farm)))
				{
					a = Economics.farm_cost[b.Level + 1];
				}
				else if (((b as Mine)))
				{
					a = Economics.mine_cost[b.Level + 1];
				}
				else if (((b as Well)))
				{
					a = Economics.well_cost[b.Level + 1];
				}
				else if (((b as NeutralWell)))
				{
					// NeutralWell supplies its own cost array, and the top-level guard does not
					// stop it past Level 3.
					a = (b as NeutralWell).NeedToUpgrade();
				}
				else if (((b as TreeOfLife)))
				{
					// A TreeOfLife with Lenta set costs nothing; otherwise it uses one flat cost
					// whatever its level.
					if ((b as TreeOfLife).Lenta)
					{
						a = new int[4];
					}
					else
					{
						a = Economics.treeoflife_cost;
					}
				}
				else if (((b as JimPlace)))
				{
					// JimPlace uses a single flat cost, independent of Level.
					a = Economics.jim_cost;
				}
				else if ((b is IBlocker))
				{
					// Blockers report a removal cost and neutrals an upgrade cost.
					// NeutralStickKeeper is reached only if it is neither IBlocker nor INeutral.
					a = (b as IBlocker).NeedToRemove();
				}
				else if ((b is INeutral))
				{
					a = (b as INeutral).NeedToUpgrade();
				}
				else if (((b as NeutralStickKeeper)))
				{
					a = (b as NeutralStickKeeper).NeedToPickup();
				}
				// A building that matches no branch leaves a null here;
				// IsEnoughResourcesForUpgrade then logs and returns false.
				c = a;
			}
		}
		return c;
	}
	/// <summary>
	/// True only when each stored resource in LevelController covers the matching cost slot.
	/// </summary>
	public virtual bool IsEnoughResourcesForUpgrade(Building b)
	{
		LevelController a = LevelController.instance;
		bool e;
		// Same top-level guard as GetBuildingCost, repeated so a finished building is refused
		// before any cost lookup.
		if (((b.Level + 1) > 3) && !((b as NeutralBigPot) || (b as NeutralTorch) || (b as NeutralWell) || (b as NeutralCFAPit) || (b as BlockerElemetalStone1)))
		{
			return false;
		}
		int[] c = GetBuildingCost(b);
		if ((c == null))
		{
			Debug.Log("Здание не описано");
			return false;
		}
		bool d;
		// The checks short-circuit. For example, a cost of {10,5,0,0} with 12 trees and 4 food
		// fails at food and never reads crystall or water.
		d = a.treeResource >= c[0];
		if (d)
		{
			d = (a.foodResource >= c[1]);
		}
		if (d)
		{
			d = (a.crystallResource >= c[2]);
		}
		e = d;
		if (e)
		{
			e = (a.waterResource >= c[3]);
		}
		return e;
	}
	/// <summary>
	/// Returns what would remain of each resource after paying r; negative entries show a
	/// shortfall. For example, 12 trees against a cost of 10 gives 2, and 4 food against 5 gives
	/// -1. r needs at least four entries.
	/// </summary>
	public virtual int[] Diff(int[] r)
	{
		LevelController a = LevelController.instance;
		int[] b = new int[4];
		b[0] = (a.treeResource - r[0]);
		b[1] = (a.foodResource - r[1]);
		b[2] = (a.crystallResource - r[2]);
		b[3] = (a.waterResource - r[3]);
		return b;
	}
	/// <summary>
	/// Deducts the cost only when affordable. Otherwise it returns with no change and no signal, so
	/// callers that need to know must ask IsEnoughResourcesForUpgrade first.
	/// </summary>
	public virtual void  TakeResourcesForUpgrade(Building b)
	{
		if (IsEnoughResourcesForUpgrade(b) == false)
		{
			return;
		}
		// GetBuildingCost is called again here and is expected to return the same array the
		// affordability check used.
		LevelController.instance.DelResources(GetBuildingCost(b));
	}
	/// <summary>
	/// Decides whether the healer unit handles this building, using exact type matches tested in
	/// order.
	/// </summary>
	public virtual bool ForHealer(Building building)
	{
		Healer a = UnitsController.instance.MyHealer;
		// A Venus-type BlockerMonster, a BlockerAnimal at Level 0 and any NeutralBigWeed qualify
		// outright.
		bool b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerMonster));
		object g;
		if (b)
		{
			b = ((building as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Venus);
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerAnimal));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralBigWeed));
		}
		if (b)
		{
			g = b;
		}
		else
		{
			// For NeutralLoza, g becomes the healer reference, so it qualifies only when a healer
			// exists, and then only below Level 3. ForAerin takes NeutralLoza when there is no
			// healer.
			bool c = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLoza));
			if (!c)
			{
				g = c;
			}
			else
			{
				g = a;
			}
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(g))
			{
				g = (building.Level < 3);
			}
		}
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(g))
		{
			// NeutralLiana likewise depends on the healer reference in a; ForAerin handles it when
			// that reference is null.
			bool e = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLiana));
			if (!e)
			{
				g = e;
			}
			else
			{
				g = a;
			}
		}
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(g))
		{
			// The last option is a NeutralTotem whose totemType is Healer.
			bool f = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTotem));
			if (f)
			{
				f = ((building as NeutralTotem).totemType == NeutralTotem.TotemType.Healer);
			}
			g = f;
		}
		return Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(g);
	}
	/// <summary>
	/// Jim's set, matched by exact type. Several types are split between units by level; for
	/// example, NeutralTorch goes to Jim at Level 0 or 3 and to ForAerin at Level 1.
	/// </summary>
	public virtual bool ForJim(Building building)
	{
		bool a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerMonster));
		if (a)
		{
			// Any BlockerMonster not of Venus type; Venus ones belong to ForHealer.
			a = !((building as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Venus);
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralOgr));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralRedDragon));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBigMonster));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTotem));
			if (a)
			{
				a = ((building as NeutralTotem).totemType == NeutralTotem.TotemType.Jim);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBees));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCapturedWorker));
		}
		if (!a)
		{
			// NeutralTorch counts only at Level 0 or 3. At Level 2 none of ForHealer, ForJim,
			// ForWorker or ForAerin matches it.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTorch));
			if (a)
			{
				a = (building.Level == 0);
				if (!a)
				{
					a = (building.Level == 3);
				}
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralAnnaPit));
		}
		if (!a)
		{
			// NeutralFirePlace goes to Jim at Level 1 and to ForWorker at Level 0.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralFirePlace));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			// NeutralBigPot goes to Jim only at Level 1; ForWorker takes Levels 0, 2 and 3.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralBigPot));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			// NeutralTNT belongs to Jim while its Level is below 2.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTNT));
			if (a)
			{
				a = (building.Level < 2);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Snow));
		}
		if (!a)
		{
			// BlockerElemetalStone1 goes to Jim at Level 3 and to ForAerin at Levels 0 and 2.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerElemetalStone1));
			if (a)
			{
				a = (building.Level == 3);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Ognivo));
		}
		return a;
	}
	/// <summary>
	/// Worker's set, matched by exact type in one boolean chain; the first match stops further
	/// checks.
	/// </summary>
	public virtual bool ForWorker(Building building)
	{
		// Production buildings qualify only while below their own LevelMax; at LevelMax they drop
		// out.
		bool a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(MainBuilding));
		if (a)
		{
			a = (building.Level < building.LevelMax);
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Workshop));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Canteen));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Pumphouse));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Sawmill));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Farm));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Mine));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Well));
			if (a)
			{
				a = (building.Level < building.LevelMax);
			}
		}
		if (!a)
		{
			// Warehouse, FishingPlace, MineLarge and WaterTower are accepted at any level.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Warehouse));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(FishingPlace));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(MineLarge));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(WaterTower));
		}
		if (!a)
		{
			// A TreeOfLife qualifies at Level 0 only if Lenta is not set; with Lenta set, ForAerin
			// takes it instead.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(TreeOfLife));
			if (a)
			{
				a = (building.Level == 0);
			}
			if (a)
			{
				a = !(building as TreeOfLife).Lenta;
			}
		}
		if (!a)
		{
			// Resource nodes and Renewable are matched by exact type, so subclasses do not match
			// here, even though Delete's as tests accept them.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(RWater));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(RFood));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(RCrystall));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(RTree));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Renewable));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(JimPlace));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerStone));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerPit));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerMarsh));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerFire));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBulkStone));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBulkSticks));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBigStone));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBigStone2));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBigCrystall));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDam));
			if (a)
			{
				a = (building.Level < 3);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDam2));
			if (a)
			{
				a = (building.Level < 3);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDruidsAltar));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDruidsAltar1));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDruidsAltar2));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDruidsAltar3));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLighthouse));
			if (a)
			{
				a = (building.Level < 2);
			}
		}
		if (!a)
		{
			// BlockerBridge qualifies only at Level 0.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBridge));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralParents));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPit));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Market));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(HealerPlace));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCitizen));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralWagonEmpty));
			if (a)
			{
				a = (building.Level < 3);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnow));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnop));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralYetiHouse));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStatue));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPromenad));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTotem));
			if (a)
			{
				a = (((building as NeutralTotem).totemType == NeutralTotem.TotemType.Worker));
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPhotoCamera));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCfaBrokenBridge));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCfaBigBridge));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCfaPathBigBridge));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCfaPartBigBridge));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPot));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralHut));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerTree));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerLavaPond));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerStoneBush));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGoldenLens));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGoldenDoor));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralVolcano));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPondTemple));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerPondTempleDoor));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			// NeutralWell qualifies at any level above 0.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralWell));
			if (a)
			{
				a = (building.Level > 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSandTemple));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCollapsedPromenade));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerCollapsedPromenade2));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerSand));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCamel));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralFloverBush));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralWaterCamel));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGoldCamel));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerBush));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStoneCrush));
			if (a)
			{
				a = (building.Level < 3);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralFirePlace));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSignedTable));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStoneBridge));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerIceBerg));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Pot));
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Shovel));
		}
		if (!a)
		{
			// NeutralCFAPit stays the worker's up to Level 3.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCFAPit));
			if (a)
			{
				a = (building.Level < 4);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSecretDoor));
			if (a)
			{
				a = (building.Level == 1);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerIceCorck));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralKotelok));
			if (a)
			{
				a = (building.Level == 0);
			}
		}
		if (!a)
		{
			// NeutralBigPot qualifies at Level 0 or Levels 2 to 3. Level 1 is Jim's, and Level 4
			// or higher matches none of the four unit predicates.
			a = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralBigPot));
			if (a)
			{
				a = (building.Level == 0);
				if (!a)
				{
					a = (building.Level > 1);
					if (a)
					{
						a = (building.Level < 4);
					}
				}
			}
		}
		return a;
	}
	/// <summary>
	/// Aerin's set. Here a holds the healer, so several plant types go to Aerin only when no healer
	/// exists.
	/// </summary>
	public virtual bool ForAerin(Building building)
	{
		Healer a = UnitsController.instance.MyHealer;
		// Matches a TreeOfLife_place at Level 0, or a TreeOfLife at Level 0 with Lenta set.
		bool b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(TreeOfLife_place));
		if (b)
		{
			b = (building.Level == 0);
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(TreeOfLife));
			if (b)
			{
				b = (building.Level == 0);
			}
			if (b)
			{
				b = (building as TreeOfLife).Lenta;
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPit));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralZnahar));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralNest));
			// NeutralNest stays Aerin's through Level 3.
			if (b)
			{
				b = (building.Level < 4);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStoneGiant));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerAnt));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerGhostKing));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralAirBalloon));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralShip));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStickKeeper));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPond));
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralIceCube));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralHangryWolf));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnowball));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralMill));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralIceWaterfall));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGeyser));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralRoots));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDarkCrystall));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralWellLava));
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralChains));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			// NeutralParents is Aerin's at Levels 1 and 2; ForWorker takes Level 0.
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralParents));
			if (b)
			{
				b = (building.Level > 0);
			}
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralMortess));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemEgg));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemHandle));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemCrystall));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemPosoh2));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemPosoh3));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemPosoh4));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemPosoh5));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemSeed));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemLava));
			if (b)
			{
				// ItemLava stays Aerin's until its picked count reaches 3.
				b = ((building as ItemLava).picked < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemPotion));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLighthouse));
			if (b)
			{
				b = (building.Level == 2);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerEvilTreant));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Scarecrow_Pumpkin));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Scarecrow_Rag));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Scarecrow_Rake));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGoldLeaf));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemLuten));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCitizen));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerRoots));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralScarecrow));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStalagmit));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerGnom));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerGnomKing));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemHorn));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerMole));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGlasses_g1));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGlasses_g2));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGlasses_op));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLamp));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCatapult));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralStone));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralJarovnya));
			if (b)
			{
				// NeutralJarovnya qualifies only while Inventory.instance.Get("fakel") evaluates
				// false.
				b = !Inventory.instance.Get("fakel");
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTavern));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnop));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralHangryOgr));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralYeti));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralYeti2));
			if (b)
			{
				b = (building.Level < 2);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGate));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGateKey));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralIcePlato));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			// NeutralBigWeed, NeutralLoza below Level 3, and NeutralLiana are Aerin's only when
			// UnitsController.instance.MyHealer is null. ForHealer matches NeutralBigWeed
			// regardless of whether a healer exists.
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralBigWeed));
			if (b)
			{
				b = (a == null);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLoza));
			if (b)
			{
				b = (a == null);
			}
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLiana));
			if (b)
			{
				b = (a == null);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralJungleAltar));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCleanAltar));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Leaf));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnailPlace));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnail));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			// The totemType of a NeutralTotem selects exactly one of the four predicates: Healer,
			// Jim, Worker or Aerin.
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTotem));
			if (b)
			{
				b = (((building as NeutralTotem).totemType == NeutralTotem.TotemType.Aerin));
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralDoor));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralMushrooms));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralFlower));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralGate2));
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSmallTreeAnt));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLianaCage));
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLeaf));
			if (b)
			{
				b = (building.Level < 3);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTreeAntHand));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPylon));
			if (b)
			{
				b = (building.Level < 2);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralEquipmentStore));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralClothingStore));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPharmacy));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralHiddenTample));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerEvilTotem));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralCamp));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralPhotoCamera));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralColumn));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_SmallPage));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_FullPage));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralMapAltar));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralArc));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralWindTotem));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralTorch));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralLightCrystalAltar));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerElemetalStone));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			// BlockerElemetalStone1 is Aerin's at Level 0 or 2.
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(BlockerElemetalStone1));
			if (b)
			{
				b = (building.Level == 0);
				if (!b)
				{
					b = (building.Level == 2);
				}
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSotlenAltar));
			if (b)
			{
				b = (building.Level == 0);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Rune));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Tar));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Moss));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Vine));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_CrystallOfLight));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_stoneDummy));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_solarDisk));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_crystalOfLight));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_dragoClaw));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_amuletOfTears));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_birdAutomata));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_vialOfLife));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_capturedLightning));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_flyingEarth));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_evergrowingBush));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_stoneFocil));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_ex_pieceOfBuilding));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(NeutralKotelok));
			if (b)
			{
				b = (building.Level == 1);
			}
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(ItemGrass));
		}
		if (!b)
		{
			b = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(building), typeof(Item_Boxes));
		}
		return b;
	}
	/// <summary>
	/// Returns every registered building whose ConnectedPoint is wp, in Buildings order. A null wp
	/// gives an empty array rather than null, so callers can enumerate the result without checks.
	/// </summary>
	public virtual Building[] GetConnected(WayPoint wp)
	{
		UnityScript.Lang.Array a;
		Building[] f;
		if ((wp == null))
		{
			f = new Building[0];
		}
		else
		{
			a = new UnityScript.Lang.Array();
			int b = 0;
			Building[] c = Buildings;
			for (int e = c.Length; b < e; b++) 
			{
				if (c[b].ConnectedPoint == wp)
				{
					a.Add(c[b]);
				}
			}
			f = (Building[])a.ToBuiltin(typeof(Building));
		}
		return f;
	}
	/// <summary>
	/// Highlights resource type n for about a second, pulsing the highlight sprites of matching
	/// nodes and the UI counter. n must be 0 to 3, since it indexes both arrays in parallel: 0
	/// tree, 1 food, 2 crystall, 3 water.
	/// </summary>
	public virtual IEnumerator HighlightResource(int n)
	{
		System.Type[] res = new System.Type[]{typeof(RTree), typeof(RFood), typeof(RCrystall), typeof(RWater)};
		string[] strres = new string[]{"tree", "food", "crystall", "water"};
		UnityScript.Lang.Array a = new UnityScript.Lang.Array();
		int e = 0;
		Building[] f = Buildings;
		for (int g = f.Length; e < g; e++) 
		{
			// Exact-type resource nodes contribute their "img_level0/hl" sprite. Other Renewable
			// buildings contribute "Worked/hl" only if their resource type equals n and
			// ResourceAvailable is true.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(f[e]), res[n]))
			{
				a.Add((tk2dSprite)f[e].transform.FindChild("img_level0/hl").GetComponent(typeof(tk2dSprite)));
			}
			else
			{
				Renewable r = (f[e] as Renewable);
				if ((r == null) == false)
				{
					if (((r.GetResourceType() == n) && r.ResourceAvailable()))
					{
						a.Add((tk2dSprite)f[e].transform.FindChild("Worked/hl").GetComponent(typeof(tk2dSprite)));
					}
				}
			}
		}
		// The counter sprite is found by name under the UI: "root/resources_panel/back/" plus the
		// resource name. Its first child's text mesh turns red for the duration.
		tk2dSprite res_img = (tk2dSprite)iUI.instance.transform.FindChild(("root/resources_panel/back/" + strres[n])).GetComponent(typeof(tk2dSprite));
		((tk2dTextMesh)res_img.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh))).color = Color.red;
		float tmr = 0;
		// tmr goes from 0 to 3 at 3 per second, about one second. Alpha |sin(tmr·π)| peaks at tmr
		// 0.5, 1.5 and 2.5, so each highlight flashes three times, while the counter scale 1 +
		// 0.2·sin(tmr·π) swings between 1.2 and 0.8.
		while (tmr < 3)
		{
			tmr += Time.deltaTime * 3;
			System.Collections.IEnumerator b = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(a);
			while (b.MoveNext())
			{
				object item = b.Current;
				if (!((item is tk2dSprite)))
				{
					item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
				}
				tk2dSprite spr = (tk2dSprite)item;
				float alpha = Mathf.Abs(Mathf.Sin(tmr * Mathf.PI));
				Color color = spr.color;
				color.a = alpha;
				spr.color = color;
			}
			float scale = 1 + Mathf.Sin(tmr * Mathf.PI) * 0.2f;
			res_img.scale = new Vector3(scale, scale, 1);
			yield return null;
		}
		// Cleanup restores scale 1, hides the highlights with alpha 0 and sets the text back to
		// white. If the coroutine is stopped early, these resets do not run.
		res_img.scale = new Vector3(1, 1, 1);
		System.Collections.IEnumerator c = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(a);
		while (c.MoveNext())
		{
			object item = c.Current;
			if (!((item is tk2dSprite)))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
			}
			tk2dSprite spr = (tk2dSprite)item;
			int alpha = 0;
			Color color = spr.color;
			color.a = alpha;
			spr.color = color;
		}
		((tk2dTextMesh)res_img.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh))).color = Color.white;
	}
	/// <summary>
	/// Switches edit-mode visuals on every registered building: adds or removes the editor circles
	/// and toggles parts of two specific types.
	/// </summary>
	public virtual void  EnableEditor(bool enable)
	{
		NeutralRedDragon a;
		int b = 0;
		Building[] c = Buildings;
		for (int e = c.Length; b < e; b++) 
		{
			if (enable)
			{
				AddCircle(c[b]);
			}
			else
			{
				DeleteCircle(c[b]);
			}
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(c[b]), typeof(NeutralRedDragon)))
			{
				a = (c[b] as NeutralRedDragon);
				// For a killed NeutralRedDragon, "ModelHolder" is shown in edit mode and hidden
				// otherwise; a dragon that is not killed is left alone.
				if ((enable && a.IsKilled))
				{
					a.transform.FindChild("ModelHolder").gameObject.active = true;
				}
				else if ((!enable && a.IsKilled))
				{
					a.transform.FindChild("ModelHolder").gameObject.active = false;
				}
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(c[b]), typeof(ItemLava)))
			{
				// The visibility of ItemLava's "Worked/img" follows enable directly.
				c[b].transform.FindChild("Worked/img").gameObject.active = enable;
			}
		}
	}
	/// <summary>
	/// Attaches the editor circle at most once per building; null is ignored.
	/// </summary>
	public virtual void  AddCircle(Building building)
	{
		if ((building == null))
		{
			return;
		}
		// A child named "circle" means one is already attached, so repeated calls add nothing.
		if (((building.transform.FindChild("circle") == null) == false))
		{
			return;
		}
		GameObject a = (GameObject)Resources.Load("Prefabs/Editor/circle", typeof(GameObject));
		GameObject b = (GameObject)Object.Instantiate(a);
		// The name must stay "circle", because both the guard above and DeleteCircle find the
		// child by that name.
		b.name = "circle";
		b.transform.parent = building.transform;
		// The offset is z -2 plus the building's Anchor; for example, Anchor (0,40,0) gives local
		// position (0,40,-2).
		b.transform.localPosition = new Vector3(0, 0, -2) + building.Anchor;
	}
	/// <summary>
	/// Removes the editor circle if one is present; otherwise does nothing.
	/// </summary>
	public virtual void  DeleteCircle(Building building)
	{
		if ((building == null))
		{
			return;
		}
		if (((building.transform.FindChild("circle") == null) == true))
		{
			return;
		}
		// Destroy is deferred to the end of the frame, so an AddCircle in the same frame still
		// finds the old child and returns without adding one.
		UnityEngine.Object.Destroy(building.transform.FindChild("circle").gameObject);
	}
	/// <summary>
	/// Returns the first MainBuilding in Buildings order, or null; later ones are ignored.
	/// </summary>
	public virtual MainBuilding GetMainBuilding()
	{
		int a = 0;
		Building[] b = Buildings;
		int c;
		MainBuilding e = null;
		for (c = b.Length; a < c; a++) 
		{
			if ((b[a] as MainBuilding))
			{
				e = (b[a] as MainBuilding);
				break;
			}
		}
		return e;
	}
	/// <summary>
	/// Returns the first NeutralAnnaPit in insertion order, or null.
	/// </summary>
	public virtual Building GetAnnaPit()
	{
		int a = 0;
		Building[] b = Buildings;
		int c;
		NeutralAnnaPit e = null;
		for (c = b.Length; a < c; a++) 
		{
			if ((b[a] as NeutralAnnaPit))
			{
				e = (b[a] as NeutralAnnaPit);
				break;
			}
		}
		return e;
	}
	/// <summary>
	/// Picks the active healer site. Among HealerPlace buildings at Level 1 it prefers one inside
	/// the screen rectangle, and a NeutralZnahar at any level overrides the choice.
	/// </summary>
	public virtual Building GetHealerPlace()
	{
		Building a = null;
		Building b = null;
		int c = 0;
		Building[] e = Buildings;
		for (int f = e.Length; c < f; c++) 
		{
			// The first candidate is kept. A later one replaces it only when the later one is on
			// screen and the kept one is off screen. If both are on screen, a message is logged
			// and the first is kept; if both are off screen, the first is kept.
			if (((e[c] as HealerPlace) && (e[c].Level == 1)))
			{
				if ((a == null))
				{
					a = e[c];
				}
				else if ((OutOfScreen(e[c]) == true))
				{
					b = e[c];
				}
				else if ((OutOfScreen(a) == true))
				{
					b = a;
					a = e[c];
				}
				else
				{
					Debug.Log("Два здания грифона в пределах экрана! Вытяните одно из них за пределы видимости.");
				}
			}
			// Tested for every element independently, so the last NeutralZnahar in Buildings wins
			// over any HealerPlace.
			if ((e[c] as NeutralZnahar))
			{
				a = e[c];
			}
		}
		return a;
	}
	/// <summary>
	/// True when Anchor plus world position lies outside x 0..1366 or y 0..768; the edges count as
	/// inside. For example, position (1360,100) with Anchor (10,0) gives x 1370, so the result is
	/// true.
	/// </summary>
	public virtual bool OutOfScreen(Building b)
	{
		Vector3 a = b.Anchor + b.transform.position;
		bool c = a.x < 0;
		if (!c)
		{
			c = a.x > 1366;
		}
		if (!c)
		{
			c = a.y < 0;
		}
		if (!c)
		{
			c = a.y > 768;
		}
		return c;
	}
	/// <summary>
	/// Uses the same on-screen preference as GetHealerPlace, among JimPlace buildings.
	/// </summary>
	public virtual Building GetJimPlace()
	{
		Building a = null;
		Building b = null;
		Building c = null;
		int e = 0;
		Building[] f = Buildings;
		for (int g = f.Length; e < g; e++) 
		{
			if ((f[e] as JimPlace))
			{
				if ((b == null))
				{
					b = f[e];
				}
				else if ((OutOfScreen(f[e]) == true))
				{
					c = f[e];
				}
				else if ((OutOfScreen(b) == true))
				{
					c = b;
					b = f[e];
				}
				else
				{
					Debug.Log("Два здания грифона в пределах экрана! Вытяните одно из них за пределы видимости.");
				}
			}
		}
		// The chosen site is returned only at Level 1. Otherwise the result is null, even if
		// another JimPlace that lost the selection is at Level 1.
		if (((b == null) == false))
		{
			if ((b.Level == 1))
			{
				a = b;
			}
		}
		return a;
	}
	/// <summary>
	/// Assigns depth by vertical position to all buildings and decors, so objects with higher y get
	/// z nearer zero.
	/// </summary>
	public virtual void  SortZ(Building b)
	{
		Transform[] a = new Transform[0];
		int c = default(int);
		int e = default(int);
		c = 0;
		// Buildings are gathered first, then DecorsController.instance.Decors, each appended into
		// a newly built array.
		for (; c < Buildings.Length; c++)
		{
			a = (UnityEngine.Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Transform), a, new Transform[]{Buildings[c].transform});
		}
		c = 0;
		for (; c < DecorsController.instance.Decors.Length; c++)
		{
			a = (UnityEngine.Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Transform), a, new Transform[]{DecorsController.instance.Decors[c].transform});
		}
		c = 0;
		int f;
		Transform g;
		// Selection sort into descending localPosition.y. Only a strictly greater y becomes the
		// new pick, so a tie never replaces the current candidate.
		for (; c < (a.Length - 1); c++)
		{
			f = c;
			e = c + 1;
			for (; e < a.Length; e++)
			{
				if (!(a[e].localPosition.y <= a[f].localPosition.y))
				{
					f = e;
				}
			}
			g = a[c];
			a[c] = a[f];
			a[f] = g;
		}
		int h = 0;
		c = 0;
		int i;
		Vector3 m;
		for (; c < a.Length; c++)
		{
			// z becomes -10, -20, -30 and so on down the sorted list. For example, y values 5, 1
			// and 3 sort to 5, 3, 1 and get z -10, -20, -30; x and y are unchanged.
			i = (h = (h - 10));
			m = a[c].localPosition;
			m.z = i;
			a[c].localPosition = m;
		}
	}
	/// <summary>
	/// Starts Run on every child NeutralWorker whose state is 0. The coroutines run on this
	/// controller, so they end if its GameObject is deactivated or destroyed.
	/// </summary>
	public virtual void  CheckNeutralWorkers()
	{
		// GetComponentsInChildren(Type) without includeInactive skips workers on inactive objects.
		UnityEngine.Component[] a = instance.GetComponentsInChildren(typeof(NeutralWorker));
		int b = 0;
		UnityEngine.Component[] c = a;
		for (int e = c.Length; b < e; b++) 
		{
			if (((NeutralWorker)c[b]).state == 0)
			{
				StartCoroutine_Auto(((NeutralWorker)c[b]).Run());
			}
		}
	}
	/// <summary>
	/// Plays a brief bounce. Blockers and IResourcePostament buildings bounce at half strength
	/// (0.5), all others at full strength (1), and the blocker path also prints "blocker".
	/// </summary>
	public virtual void  AnimBulk(Building b)
	{
		if ((b is IBlocker) || ((b is IResourcePostament)))
		{
			print("blocker");
			StartCoroutine_Auto(AnimBulk(b, 0.5f));
		}
		else
		{
			StartCoroutine_Auto(AnimBulk(b, 1));
		}
	}
	/// <summary>
	/// Bounce coroutine guarded by the building's animbulk flag, so a call made while a bounce is
	/// running is dropped rather than stacked.
	/// </summary>
	public virtual IEnumerator AnimBulk(Building b, float sc)
	{
		if (b.animbulk)
		{
			yield break;
		}
		b.animbulk = true;
		float tmr = 0;
		Transform t = b.transform;
		// The starting scale is captured and restored exactly at the end, so repeated bounces do
		// not drift. tmr rises at 5 per second (about 0.2 s), and the peak at tmr 0.5 is scale·(1
		// + 0.2·sc): 1.2× for sc 1 and 1.1× for sc 0.5.
		Vector3 scale = t.localScale;
		while (tmr < 1)
		{
			tmr += Time.deltaTime * 5f;
			t.localScale = scale + scale * Mathf.Sin(tmr * Mathf.PI) * 0.2f * sc;
			yield return null;
		}
		t.localScale = scale;
		// The flag is cleared only when the coroutine completes. If it is stopped early, animbulk
		// stays true and later AnimBulk calls on that building return immediately.
		b.animbulk = false;
	}
}
