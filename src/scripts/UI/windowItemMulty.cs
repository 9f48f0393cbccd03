/*
 * Shows the pickup window for multi-part items: each pickup is recorded against a part entry in
 * the nested items table, and once every part of a group has been picked up the same number of
 * times, the group's combined item goes into the Inventory. Show starts the _Show coroutine, which
 * finds and marks the part, lays out the slot sprites, waits for the window to open, then animates
 * the new part and, if the set is complete, the combined image. ShowCrystall, PulseCrystal and
 * Shake drive a separate crystal assembly scene under window/content/crystall; PulseCrystal needs
 * the sunLights transform that Start looks up. Most loops end when windowState becomes closed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class windowItemMulty : ui_window
{
	/// <summary>
	/// Set to the most recently awakened window, so other code reaches it as a single shared
	/// window.
	/// </summary>
	[NonSerialized]
	public static windowItemMulty instance;
	private Transform animItem;
	private Transform sunLights;
	/// <summary>
	/// Guards the L01 tutorial step in Ok so it fires at most once per window instance.
	/// </summary>
	private bool tutorialPickup;
	/// <summary>
	/// Each group is {inventory id added when complete, sprite name for the combined image, array
	/// of parts}; each part is {pickup flags, slot number 1 to 3, item id matched by _Show and
	/// GetBuildings, sprite name}.
	/// </summary>
	public object[][] items;
	public bool[][] TorchHack;
	
	public windowItemMulty()
	{
		items = new object[][]
		{
			new object[]
			{
				"CrystallOfLightFull",
				"rune_1",
				new object[][]
				{
					new object[]
					{
						new object[0],
						1,
						"crystalloflight1",
						"rune_2"
					},
					new object[]
					{
						new object[0],
						2,
						"crystalloflight2",
						"rune_3"
					},
					new object[]
					{
						new object[0],
						3,
						"crystalloflight3",
						"rune_4"
					}
				}
			},
			new object[]
			{
				"Boxes",
				"boxes_1",
				new object[][]
				{
					new object[]
					{
						new object[0],
						1,
						"Boxes1",
						"boxes_1"
					},
					new object[]
					{
						new object[0],
						2,
						"Boxes2",
						"boxes_1"
					}
				}
			},
			new object[]
			{
				"TorchFire",
				"torch_icon",
				new object[][]
				{
					new object[]
					{
						new object[0],
						1,
						"tar",
						"resin"
					},
					new object[]
					{
						new object[0],
						2,
						"vine",
						"dry_vine"
					},
					new object[]
					{
						new object[0],
						3,
						"moss",
						"moss"
					}
				}
			}
		};
		TorchHack = new[]
		{
			new bool[3],
			new bool[3],
			new bool[3],
			new bool[3],
			new bool[3],
			new bool[3],
			new bool[3]
		};
	}
	
	public override void Awake()
	{
		// Assigned in Awake rather than Start so other objects' Start methods can already reach
		// the window.
		instance = this;
	}
	
	public override void Start()
	{
		((clickable) transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Ok();
		// Cached here because PulseCrystal reparents and toggles sunLights, so Start must run
		// before ShowCrystall.
		sunLights = transform.FindChild("window/content/crystall/sunLights");
	}
	
	/// <summary>
	/// Returns "item" plus the part id for every part of each group whose first field equals id,
	/// e.g. "Boxes" gives ["itemBoxes1", "itemBoxes2"]; an unknown id gives an empty array.
	/// </summary>
	public override string[] GetBuildings(string id)
	{
		string[] a = new string[0];
		object[] b = new object[0];
		object[] c = new object[0];
		object[] e = new object[0];
		IEnumerator groups = items.GetEnumerator();
		
		while (groups.MoveNext())
		{
			object group = groups.Current;
			
			if (!(group is object[]))
			{
				group = RuntimeServices.Coerce(group, typeof(object[]));
			}
			
			b = (object[]) group;
			
			if (!RuntimeServices.EqualityOperator(id, b[0]))
			{
				continue;
			}
			
			object list = b[2];
			
			if (!(list is object[]))
			{
				list = RuntimeServices.Coerce(list, typeof(object[]));
			}
			
			e = (object[]) list;
			IEnumerator entries = e.GetEnumerator();
			
			while (entries.MoveNext())
			{
				object entry = entries.Current;
				
				if (!(entry is object[]))
				{
					entry = RuntimeServices.Coerce(entry, typeof(object[]));
				}
				
				c = (object[]) entry;
				// AddArrays builds a new array each time, so the result grows by one per part.
				a = (string[]) RuntimeServices.AddArrays(typeof(string), a, new[]
				{RuntimeServices.op_Addition("item", c[2])});
			}
		}
		
		return a;
	}
	
	/// <summary>
	/// Clears every part's pickup history by giving it an empty flag array; _Show then counts
	/// pickups again from zero.
	/// </summary>
	public override void Reset()
	{
		object[] a = new object[0];
		object[] b = new object[0];
		object c;
		IEnumerator e;
		IEnumerator f = items.GetEnumerator();
		
		while (f.MoveNext())
		{
			object g = f.Current;
			
			if (!(g is object[]))
			{
				g = RuntimeServices.Coerce(g, typeof(object[]));
			}
			
			a = (object[]) g;
			c = a[2];
			e = UnityRuntimeServices.GetEnumerator(c);
			
			while (e.MoveNext())
			{
				object h = e.Current;
				
				if (!(h is object[]))
				{
					h = RuntimeServices.Coerce(h, typeof(object[]));
				}
				
				b = (object[]) h;
				b[0] = new bool[0];
			}
		}
	}
	
	public override void Ok()
	{
		Hide();
		
		// The tutorial step only follows the first pickup closed on level L01 while the tutorial
		// is showing.
		if (Tutorial.instance.show && LevelController.instance.LevelName == "L01" && !tutorialPickup)
		{
			Tutorial.instance.ShowL01_4();
			tutorialPickup = true;
		}
	}
	
	public override void Show(string item)
	{
		// Runs as a coroutine because the animation waits across frames for the window state.
		StartCoroutine_Auto(_Show(item));
	}
	
	public override IEnumerator _Show(string item)
	{
		object[] _item = new object[0];
		object[] countCollected = new object[0];
		object[] countCollected2 = new object[0];
		int level = 0;
		bool[] coll = null;
		object[] i1 = new object[0];
		object[] i2 = new object[0];
		object[] ii = new object[0];
		IEnumerator groups = items.GetEnumerator();
		
		while (groups.MoveNext())
		{
			object group = groups.Current;
			
			if (!(group is object[]))
			{
				group = RuntimeServices.Coerce(group, typeof(object[]));
			}
			
			i1 = (object[]) group;
			object list = i1[2];
			
			if (!(list is object[]))
			{
				list = RuntimeServices.Coerce(list, typeof(object[]));
			}
			
			ii = (object[]) list;
			countCollected = new object[0];
			countCollected2 = new object[0];
			IEnumerator entries = ii.GetEnumerator();
			
			while (entries.MoveNext())
			{
				object entry = entries.Current;
				
				if (!(entry is object[]))
				{
					entry = RuntimeServices.Coerce(entry, typeof(object[]));
				}
				
				i2 = (object[]) entry;

				// Parts are matched by their item id field, the third field, not by the group
				// name.
				if (RuntimeServices.EqualityOperator(item, i2[2]))
				{
					object flags = i2[0];
					
					if (!(flags is bool[]))
					{
						flags = RuntimeServices.Coerce(flags, typeof(bool[]));
					}
					
					coll = (bool[]) flags;
					// The flag array's length is the pickup count for this part; level is the
					// count after this pickup, e.g. a second pickup of "tar" gives level 2.
					coll = (bool[]) RuntimeServices.AddArrays(typeof(bool), coll, new[]
					{true});
					level = coll.Length;
					_item = i2;
					i2[0] = coll;
					break;
				}
			}
			
			// Stops at the first group holding a match, so i1 and ii keep referring to that group
			// for the rest of the method.
			if (!RuntimeServices.EqualityOperator(_item, new object[0]))
			{
				break;
			}
		}
		
		// _item stays empty when no part matched, so the method prints a message and ends without
		// showing the window.
		if (RuntimeServices.op_Equality(_item, new object[0]))
		{
			print("ничего не найдено");
			yield break;
		}

		IEnumerator all = ii.GetEnumerator();
		
		while (all.MoveNext())
		{
			object entry = all.Current;
			
			if (!(entry is object[]))
			{
				entry = RuntimeServices.Coerce(entry, typeof(object[]));
			}
			
			i2 = (object[]) entry;
			object flags = i2[0];
			
			if (!(flags is bool[]))
			{
				flags = RuntimeServices.Coerce(flags, typeof(bool[]));
			}
			
			coll = (bool[]) flags;

			// A part counts as shown when it has been picked up at least level times. For Boxes,
			// picking Boxes1 first gives level 1 with only slot 1 listed; picking Boxes2 next
			// lists both slots.
			if (coll.Length >= level)
			{
				countCollected = (object[]) RuntimeServices.AddArrays(typeof(object), countCollected, new[]
				{i2[1]});
				countCollected2 = (object[]) RuntimeServices.AddArrays(typeof(object), countCollected2, new[]
				{i2[3]});
			}
		}
		
		// True when every part of the group reached the current level, which unlocks the combine
		// animation and the inventory add below.
		var collectAll = countCollected.Length == ii.Length;
		var images = transform.FindChild("window/content/images");
		var newAnim = images.FindChild("center/new");
		// Default local positions for slots 1, 2 and 3; each slot is reset here before sprites are
		// assigned.
		var pos = new[]
		{
			new Vector2(-109, 126),
			new Vector2(109, 126),
			new Vector2(-1, 165)
		};
		int n = default(int);
		tk2dSprite spr = null;
		Transform t;
		Vector3 position;
		
		for (n = 1; n <= 3; ++n)
		{
			t = newAnim.FindChild(RuntimeServices.op_Addition("anim/", n.ToString()));
			position = t.localPosition;
			position.x = pos[n - 1].x;
			t.localPosition = position;
			position = t.localPosition;
			position.y = pos[n - 1].y;
			t.localPosition = position;
			t.active = false;
			newAnim.FindChild(RuntimeServices.op_Addition("anim/backward/", n.ToString())).active = false;
			newAnim.FindChild(RuntimeServices.op_Addition("anim/backward/", n.ToString())).GetComponent<Animator>().enabled = false;
		}
		
		newAnim.FindChild("anim/particles").active = false;
		newAnim.FindChild("anim").GetComponent<Animator>().enabled = false;
		Color color;
		SpriteRenderer spr_0004_backlight = newAnim.FindChild("anim/_0004_backlight").GetComponent<SpriteRenderer>();
		color = spr_0004_backlight.color;
		color.a = 0;
		spr_0004_backlight.color = color;
		SpriteRenderer spr_0002_cycle_light = newAnim.FindChild("anim/_0002_cycle_light").GetComponent<SpriteRenderer>();
		color = spr_0002_cycle_light.color;
		color.a = 0;
		spr_0002_cycle_light.color = color;
		SpriteRenderer spr_0003_circle_light = newAnim.FindChild("anim/_0003_circle_light").GetComponent<SpriteRenderer>();
		color = spr_0003_circle_light.color;
		color.a = 0;
		spr_0003_circle_light.color = color;
		SpriteRenderer spr_0001_cycle_light_add = newAnim.FindChild("anim/_0001_cycle_light_add").GetComponent<SpriteRenderer>();
		color = spr_0001_cycle_light_add.color;
		color.a = 0;
		spr_0001_cycle_light_add.color = color;
		// Only the backward child of the newly picked slot is activated; its img fades in after
		// the window opens.
		newAnim.FindChild(RuntimeServices.op_Addition("anim/backward/", _item[1].ToString())).active = true;
		var spr_c = newAnim.FindChild("anim/c").GetComponent<tk2dSprite>();
		spr_c.SetSprite(i1[1].ToString());
		spr_c.active = false;
		n = 0;
		
		while (n < countCollected.Length)
		{
			spr = newAnim.FindChild(RuntimeServices.op_Addition("anim/", countCollected[n].ToString())).GetComponent<tk2dSprite>();
			spr.SetSprite(countCollected2[n].ToString());
			// The front sprite of the new part stays hidden until its fade-in ends, while earlier
			// parts show at once.
			spr.active = !RuntimeServices.EqualityOperator(countCollected[n], _item[1]);
			string backward = RuntimeServices.op_Addition("anim/backward/", countCollected[n].ToString());
			SpriteRenderer spr_0002_cycle_light_0001 = newAnim.FindChild(
					RuntimeServices.op_Addition(backward, "/_0002_cycle_light")).GetComponent<SpriteRenderer>();
			color = spr_0002_cycle_light_0001.color;
			color.a = 0;
			spr_0002_cycle_light_0001.color = color;
			SpriteRenderer spr_0003_circle_light_0001 = newAnim.FindChild(
					RuntimeServices.op_Addition(backward, "/_0003_circle_light")).GetComponent<SpriteRenderer>();
			color = spr_0003_circle_light_0001.color;
			color.a = 0;
			spr_0003_circle_light_0001.color = color;
			SpriteRenderer spr_0001_cycle_light_add_0001 = newAnim.FindChild(
					RuntimeServices.op_Addition(backward, "/_0001_cycle_light_add")).GetComponent<SpriteRenderer>();
			color = spr_0001_cycle_light_add_0001.color;
			color.a = 0;
			spr_0001_cycle_light_add_0001.color = color;
			spr = newAnim.FindChild(RuntimeServices.op_Addition(backward, "/img")).GetComponent<tk2dSprite>();
			spr.SetSprite(countCollected2[n].ToString());
			color = spr.color;
			color.a = 0;
			spr.color = color;
			++n;
		}
		
		// Layout is finished before Show so the window opens already in its start state.
		Show();
		while (windowState != WindowState.opened)
			yield return null;

		bgMusic.inst.play("taskfinished");
		newAnim.FindChild(RuntimeServices.op_Addition("anim/backward/", _item[1].ToString())).GetComponent<Animator>().enabled = true;
		float tmr = 0;
		spr = newAnim.FindChild(RuntimeServices.op_Addition(RuntimeServices.op_Addition("anim/backward/", _item[1].ToString()), "/img")).GetComponent<tk2dSprite>();
		
		while (!(tmr >= 1) && windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 1f;
			color = spr.color;
			// Mathf.Lerp clamps its factor, so alpha is twice tmr and reaches full at half a
			// second, while the loop runs for one second.
			color.a = Mathf.Clamp(Mathf.Lerp(0, 2, tmr), 0, 1);
			spr.color = color;
			yield return null;
		}
		
		newAnim.FindChild(RuntimeServices.op_Addition("anim/backward/", _item[1].ToString())).active = false;
		spr = newAnim.FindChild(RuntimeServices.op_Addition("anim/", _item[1].ToString())).GetComponent<tk2dSprite>();
		spr.active = true;
		// An incomplete set ends here with the new part shown; only a complete set plays the
		// combine animation.
		if (!collectAll) yield break;
		newAnim.FindChild("anim").GetComponent<Animator>().enabled = true;
		
		// tmr carries on from about 1, so this waits roughly 0.9 seconds more for the anim
		// Animator.
		while (!(tmr >= 1.9f) && windowState != WindowState.closed)
		{
			tmr += Time.deltaTime;
			yield return null;
		}
		
		newAnim.FindChild("anim/1").active = false;
		newAnim.FindChild("anim/2").active = false;
		newAnim.FindChild("anim/3").active = false;
		spr_c.active = true;
		// The group's first field is the inventory id of the combined item, e.g. "Boxes".
		object setItem = i1[0];
		if (!(setItem is string)) setItem = RuntimeServices.Coerce(setItem, typeof(string));
		string itm = (string) setItem;
		Inventory.instance.Add(itm);
	}
	
	/// <summary>
	/// Alpha follows |sin| times 0.3 and so pulses between 0 and 0.3 about every 2.1 seconds until
	/// the window closes.
	/// </summary>
	public override IEnumerator HighLight(tk2dSprite hl)
	{
		var tmr = 0.0f;
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 1.5f;
			float c;
			c = Mathf.Abs(Mathf.Sin(tmr) * 0.3f);
			Color color = hl.color;
			color.a = c;
			hl.color = color;
			yield return null;
		}
	}
	
	public override IEnumerator Sun(Transform sun1)
	{
		// Waits three frames before reading the child and rotating.
		yield return null;
		yield return null;
		yield return null;
		var sun2 = sun1.GetChild(0);
		var tmr = 0.0f;
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 1f;
			Vector3 angles = sun1.eulerAngles;
			// Uses real time since startup, so the two layers turn in opposite directions at 10
			// degrees per second regardless of timeScale.
			angles.z = -Time.realtimeSinceStartup * 10;
			sun1.eulerAngles = angles;
			angles = sun2.eulerAngles;
			angles.z = Time.realtimeSinceStartup * 10;
			sun2.eulerAngles = angles;
			yield return null;
		}
	}
	
	/// <summary>
	/// Children of center named by number are crystals 1 to i; crystal i flies in and pulses while
	/// the lower ones are shown fully, and "r" is the assembled crystal, hidden until PulseCrystal
	/// finishes crystal 5.
	/// </summary>
	public override IEnumerator ShowCrystall(int i)
	{
		var root = transform.FindChild("window/content/crystall/center");
		var cl = root.FindChild("r").GetComponent<tk2dSprite>();
		var cm = cl.color;
		cm.a = 0;
		cl.color = cm;
		Transform itemroot = null;
		IEnumerator a = UnityRuntimeServices.GetEnumerator(root);
		
		while (a.MoveNext())
		{
			object dir = a.Current;
			
			if (!(dir is Transform))
			{
				dir = RuntimeServices.Coerce(dir, typeof(Transform));
			}
			
			var t = (Transform) dir;
			
			if (t.name == "r")
			{
				t.active = false;
				continue;
			}
			
			// Child names other than "r" are parsed as numbers and compared with i.
			var n = UnityBuiltins.parseInt(t.name);
			t.active = i >= n;
			t.GetChild(0).active = true;
			
			if (i >= n)
			{
				tk2dSprite crystal = t.GetChild(0).GetComponent<tk2dSprite>();
				Color f = crystal.color;
				// Inside this branch i is at least n, so i <= n means i equals n: the new crystal
				// starts invisible and fades in below.
				f.a = i <= n ? 0 : 1;
				crystal.color = f;
				tk2dSprite crystalHL = t.GetChild(0).GetChild(0).GetComponent<tk2dSprite>();
				Color h = crystalHL.color;
				h.a = 0;
				crystalHL.color = h;
				
				if (i == n)
				{
					itemroot = t.GetChild(0);
				}
			}
		}
		
		// sharedMaterial is the material asset shared by every renderer that uses it, so _Radius1
		// changes apply to all of them.
		var mat = root.parent.FindChild("5path").renderer.sharedMaterial;
		mat.SetFloat("_Radius1", 1);
		var spr = itemroot.GetComponent<tk2dSprite>();
		var sprHL = itemroot.GetChild(0).GetComponent<tk2dSprite>();
		Show();
		var tmr = 0.0f;
		var z = itemroot.localPosition.z;
		var posTo = (Vector2) itemroot.localPosition;
		var angle = axiTools.Angle(Vector2.zero, posTo);
		// Start point 260 units from the origin along the angle from the origin to the crystal's
		// resting position.
		var posFrom = new Vector2(Mathf.Sin(angle * Mathf.PI / 180f) * 260, Mathf.Cos(angle * Mathf.PI / 180f) * 260);
		
		while (windowState != WindowState.opened)
			yield return null;

		// The pulse runs alongside the fly-in; for crystal 5 it also starts the assembly sequence.
		StartCoroutine_Auto(PulseCrystal(sprHL));
		float scale;
		Color color;
		
		// Over one second the crystal turns from 180 to 0 degrees and moves from posFrom to posTo.
		while (!(tmr >= 1) && windowState != WindowState.closed)
		{
			tmr += Time.deltaTime;
			scale = 2 - Mathf.Sin(tmr) * 1.5f;
			itemroot.localScale = new Vector3(scale, scale, 1);
			itemroot.localPosition = new Vector3(scale, scale, 1);
			var p = itemroot.eulerAngles;
			p.z = 180 - tmr * 180;
			itemroot.eulerAngles = p;
			var pos = (Vector3) Vector2.Lerp(posFrom, posTo, tmr);
			itemroot.localPosition = new Vector3(pos.x, pos.y, z);
			color = spr.color;
			// The factor tmr times 3 makes the crystal fully opaque after about a third of a
			// second.
			color.a = Mathf.Lerp(0, 1, tmr * 3f);
			spr.color = color;
			color = sprHL.color;
			color.a = Mathf.Abs(Mathf.Sin(tmr));
			sprHL.color = color;
			yield return null;
		}
		
		print("- - -");
		// The shake starts only if the window is still open once the fly-in is done.
		if (windowState != WindowState.closed) StartCoroutine_Auto(Shake());
		Vector3 position = itemroot.localPosition;
		position.x = posTo.x;
		itemroot.localPosition = position;
		position = itemroot.localPosition;
		position.y = posTo.y;
		itemroot.localPosition = position;
		Vector3 rotation = itemroot.eulerAngles;
		rotation.z = 0;
		itemroot.eulerAngles = rotation;
		tmr = 0;
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 6f;
			scale = 0.6f - Mathf.Sin(tmr) * 0.1f;
			// tmr grows 6 per second, so the scale pulses between 0.5 and 0.7; for crystal 5 it
			// freezes after about a sixth of a second.
			if (i != 5 || !(tmr >= 1)) itemroot.localScale = new Vector3(scale, scale, 1);
			// For crystal 5, _Radius1 falls from 1 to 0 as tmr times 0.07 reaches 1, which takes
			// about 2.4 seconds.
			if (i == 5) mat.SetFloat("_Radius1", Mathf.Lerp(1, 0, tmr * 0.07f));
			yield return null;
		}
		
		// Runs after the window closes, leaving the crystal at half scale for the next showing.
		itemroot.localScale = Vector3.one * 0.5f;
	}
	
	public override IEnumerator PulseCrystal(tk2dSprite spr)
	{
		var t = spr.transform;
		// sunLights is moved under the pulsing highlight so its rays follow it.
		sunLights.parent = t;
		sunLights.active = true;
		sunLights.localPosition = (Vector3) Vector2.zero;
		sunLights.localScale = (Vector3) Vector2.one;
		// spr's transform sits under the crystal, which sits under the numbered folder, so this is
		// true only for crystal 5.
		var collect5 = t.parent.parent.name == "5";
		float scale;
		var tmr = 0.0f;
		Color color;
		Vector3 angles;
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 3f;
			scale = 1 + Mathf.Abs(Mathf.Sin(tmr));
			t.localScale = new Vector3(scale, scale, 1);
			color = spr.color;
			color.a = 1 - Mathf.Abs(Mathf.Sin(tmr));
			spr.color = color;
			angles = sunLights.eulerAngles;
			angles.z = -Time.realtimeSinceStartup * 10;
			sunLights.eulerAngles = angles;
			
			// For crystal 5 the pulse ends after tmr passes 6, about two seconds at 3 per second,
			// and assembly begins.
			if (collect5 && !(tmr <= 6))
			{
				break;
			}

			yield return null;
		}
		
		color = spr.color;
		color.a = 0;
		spr.color = color;
		t.localScale = Vector3.one;
		sunLights.active = false;
		if (!collect5) yield break;
		int i;
		i = default(int);
		tmr = 0;
		// Three parents up is the center node that holds "r" and the folders 1 to 5.
		var crystal = t.parent.parent.parent.FindChild("r").GetComponent<tk2dSprite>();
		var crystalHL = crystal.transform.GetChild(0).GetComponent<tk2dSprite>();
		var crystals = new[]
		{
			t.parent.parent.parent.FindChild("1").GetChild(0),
			t.parent.parent.parent.FindChild("2").GetChild(0),
			t.parent.parent.parent.FindChild("3").GetChild(0),
			t.parent.parent.parent.FindChild("4").GetChild(0),
			t.parent.parent.parent.FindChild("5").GetChild(0)
		};
		var crystalsPos = new[]
		{
			crystals[0].localPosition,
			crystals[1].localPosition,
			crystals[2].localPosition,
			crystals[3].localPosition,
			crystals[4].localPosition
		};
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 1f;
			
			// For the first second the crystals grow from 0.5 to 1 scale with up to 0.1 random
			// jitter per axis, giving a trembling look.
			if (!(tmr >= 1))
			{
				scale = Mathf.Lerp(0.5f, 1, tmr);

				for (i = 0; i < 5; ++i)
					crystals[i].localScale = new Vector3(scale + UnityEngine.Random.value * 0.1f, scale + UnityEngine.Random.value * 0.1f, 1);
			} else if (!(tmr >= 2))
			{
				// The factor (tmr minus 1) times 4 brings all five crystals to the center within a
				// quarter of a second and holds them there until tmr reaches 2.
				for (i = 0; i < 5; ++i)
					crystals[i].localPosition = Vector3.Lerp(crystalsPos[i], new Vector3(0, 0, crystalsPos[i].z), (tmr - 1) * 4);
			} else
			{
				break;
			}

			yield return null;
		}
		
		// The assembled crystal fades in over one second, with sunLights under its parent and its
		// highlight pulsing up to 0.8.
		crystal.active = true;
		color = crystal.color;
		color.a = 0;
		crystal.color = color;
		color = crystalHL.color;
		color.a = 0;
		crystalHL.color = color;
		sunLights.parent = crystal.transform.parent;
		sunLights.localPosition = Vector3.zero;
		sunLights.localScale = Vector3.one;
		sunLights.active = true;
		tmr = 0;
		
		while (windowState != WindowState.closed)
		{
			tmr += Time.deltaTime * 1f;
			angles = sunLights.eulerAngles;
			angles.z = -Time.realtimeSinceStartup * 10;
			sunLights.eulerAngles = angles;
			color = crystal.color;
			color.a = Mathf.Lerp(0, 1, tmr);
			crystal.color = color;
			color = crystalHL.color;
			color.a = Mathf.Abs(Mathf.Sin(tmr) * 0.8f);
			crystalHL.color = color;
			yield return null;
		}
		
		i = 0;
		
		// After closing, each crystal gets back its saved position at half scale and is hidden,
		// ready for the next ShowCrystall.
		for (; i < 5; crystals[i].localScale = Vector3.one * 0.5f, crystals[i].active = false, ++i)
			crystals[i].localPosition = crystalsPos[i];

		// Puts sunLights back under the crystall node, where Start found it.
		sunLights.parent = crystal.transform.parent.parent;
	}
	
	public override IEnumerator Shake()
	{
		var w = transform.FindChild("window");
		var tmr = 0.0f;
		
		while (tmr < 1)
		{
			tmr += Time.deltaTime * 2;
			Vector3 position = w.localPosition;
			// tmr grows 2 per second, so the shake lasts half a second while its amplitude falls
			// from 4 units to 0.
			position.y = Mathf.Sin(tmr * 30) * (4 - 4 * tmr);
			w.localPosition = position;
			yield return null;
		}
		
		// Ends exactly at the origin whatever the last frame's offset was.
		w.localPosition = new Vector3(0, 0, 0);
	}
}
