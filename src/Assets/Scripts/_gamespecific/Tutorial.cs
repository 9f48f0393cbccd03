/*
 * Drives the in-game tutorial steps. Each Show method finds its target buildings in
 * BuildingsController, sets the tutorial window's text and position, places the pointing arrows
 * and the click marker, and fills holes with screen-space cut-outs for the darkening shader. The
 * animation coroutines AnimHoles, AnimHighlight and AnimPanel run while windowTutorial's window is
 * not closed, and ArrowAnim runs while the click marker is active, so closing the window or hiding
 * the marker ends them. BuildingClick is installed as clickManager's AfterClick hook, and a click
 * outside this object closes the window and removes the hook. CinemaEvent starts some steps from
 * cutscene commands, and the show and dontshowagain flags are stored on iUI.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using Array = System.Array;
using StringBuilder = System.Text.StringBuilder;
using RegularExpressions = System.Text.RegularExpressions;

[System.Serializable]
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if several Tutorial components exist, the one whose Awake runs last wins.
	/// </summary>
	[System.NonSerialized]
	public static Tutorial instance;
	/// <summary>
	/// One circular cut-out in the dimming overlay, in normalized screen coordinates (the values
	/// used here lie between 0 and 1); AnimHoles sends coord to the shader as a center and r times
	/// four as a radius.
	/// </summary>
	[System.Serializable]
	public struct Hole
	{
		public Vector2 coord;
		public float r;
		public float s;
		public Hole(Vector2 _c, float _r)
		{
			coord = _c;
			r = _r;
			s = 0;
		}
	}

	/// <summary>
	/// Marker object under this transform; its active flag also keeps ArrowAnim running.
	/// </summary>
	private clickable click;
	private Building click_building;
	private tk2dTextMesh text1;
	private tk2dTextMesh text2;
	/// <summary>
	/// Holes for the current step, read by AnimHoles when it starts; each Show method replaces the
	/// whole array.
	/// </summary>
	public Hole[] holes;
	/// <summary>
	/// Name of the step that is showing; Reset clears it.
	/// </summary>
	public string current;
	public Transform[] arrows;
	/// <summary>
	/// Keeps ShowL02_3 to a single showing; Reset leaves this flag alone.
	/// </summary>
	public bool was_showL02_3;

	/// <summary>
	/// Starts with an empty array so AnimHoles can loop over holes before any step has filled it.
	/// </summary>
	public Tutorial()
	{
		holes = new Hole[0];
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		// Caches the marker and the two text meshes; windowTutorial.instance must already be set
		// when Start runs.
		click = (clickable)transform.FindChild("click").GetComponent(typeof(clickable));
		text1 = (tk2dTextMesh)windowTutorial.instance.transform.FindChild("window/content/text1").GetComponent(typeof(tk2dTextMesh));
		text2 = (tk2dTextMesh)windowTutorial.instance.transform.FindChild("window/content/text2").GetComponent(typeof(tk2dTextMesh));
		Reset();
	}

	/// <summary>
	/// Stored on iUI.instance rather than here, so every reader of iUI sees the same flag;
	/// CinemaEvent checks it before starting a step.
	/// </summary>
	public virtual bool show
	{
		get
		{
			return iUI.instance.tutShow;
		}
		set
		{
			iUI.instance.tutShow = value;
		}
	}

	public virtual bool dontshowagain
	{
		get
		{
			return iUI.instance.tutDontshowagain;
		}
		set
		{
			iUI.instance.tutDontshowagain = value;
		}
	}

	/// <summary>
	/// Only the opened state counts; any other window state counts as not shown, which makes
	/// BuildingClick ignore clicks.
	/// </summary>
	public virtual bool IsShown()
	{
		return windowTutorial.instance.windowState == WindowState.opened;
	}

	public virtual void Reset()
	{
		// Hides the window's first child and the click marker, then restores the default flags
		// before asking the window to Check itself.
		windowTutorial.instance.transform.GetChild(0).active = false;
		transform.FindChild("click").active = false;
		show = true;
		dontshowagain = false;
		current = string.Empty;
		windowTutorial.instance.Check();
	}

	/// <summary>
	/// With dontshowagain set, this only clears show and leaves the window as it is; otherwise it
	/// hides the window if it is open.
	/// </summary>
	public virtual void Close()
	{
		click.active = false;

		if (dontshowagain)
		{
			show = false;
		}
		else if (windowTutorial.instance.windowState == WindowState.opened)
		{
			windowTutorial.instance.Hide();
			click.active = false;
		}
	}

	public virtual void SetupClickPosition(Building b)
	{
		SetupClickPosition(new Building[]
		{
			b
		});
	}

	/// <summary>
	/// Each building gets arrows[i], so arrows needs at least as many entries as b has elements.
	/// The marker's z rotation is zeroed first, which undoes the 160 degrees set by ShowL02_1.
	/// </summary>
	public virtual void SetupClickPosition(Building[] b)
	{
		click.active = true;
		int i;
		Vector3 p;
		Quaternion q = click.transform.localRotation;
		Vector3 vector = q.eulerAngles;
		vector.z = 0;
		q.eulerAngles = vector;
		click.transform.localRotation = q;

		for (i = 0; i < b.Length; i++)
		{
			// Converts the building's world center to screen space with the main camera, then back
			// to world space with the UI camera, so the arrow overlays the building on the UI
			// layer.
			p = Camera.main.WorldToScreenPoint(b[i].ColliderCenter);
			arrows[i].transform.position = iUI.instance.camUI.ScreenToWorldPoint(p);
			Vector3 vector2 = arrows[i].transform.localPosition;
			// Local z is forced to zero after the conversion so the arrow stays in its parent's
			// plane.
			vector2.z = 0;
			arrows[i].transform.localPosition = vector2;
			arrows[i].active = true;
		}

		// Each call starts another ArrowAnim, and each one keeps running until the marker is
		// hidden.
		StartCoroutine_Auto(ArrowAnim());
	}

	public virtual void ShowCapital()
	{
		// BuildingClick closes the window on the next click, and WaitForEnterCapitalName then
		// notices the closed state and opens the capital-name window.
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.Capital1");
		text2.text = LanguageManager_js.GetText("Tutorial.Capital2");
		text1.Commit();
		text2.Commit();
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1);
		windowTutorial.instance.Show();
		StartCoroutine_Auto(WaitForEnterCapitalName());
	}

	/// <summary>
	/// Polls once per frame until the tutorial window reports closed, then hands over to the
	/// new-player capital window.
	/// </summary>
	public virtual IEnumerator WaitForEnterCapitalName()
	{
		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			yield return null;
		}

		EnterCapitalName();
	}

	public virtual void EnterCapitalName()
	{
		windowNewPlayer.instance.ShowCapital();
	}

	/// <summary>
	/// Collects RWater buildings attached at connection point index 4 and RFood buildings at index
	/// 7, then shows the first lesson text with arrows, holes and highlights on them.
	/// </summary>
	public virtual void ShowL01_1()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;
		int e;

		for (e = c.Length; b < e; b++)
		{
			if ((bool)(c[b] as RWater) && c[b].ConnectedPoint.index == 4)
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}

			if ((bool)(c[b] as RFood) && c[b].ConnectedPoint.index == 7)
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		iUI.instance.HideInfo();
		text1.text = LanguageManager_js.GetText("Tutorial.L01_1_1");
		text1.Commit();
		current = "ShowL01_1";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(167, -156, -1);
		windowTutorial.instance.Show();
		SetupClickPosition(a);
		holes = new Hole[0];
		int f = 0;
		Building[] g = a;

		// Adds one hole per collected building, in the order the buildings were found. For
		// example, one water and one food building give two holes with radius 0.03, which the
		// shader receives as 0.12.
		for (int h = g.Length; f < h; f++)
		{
			if ((bool)(g[f] as RWater))
			{
				holes = (Hole[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Hole), holes, new Hole[]
				{
					new Hole(new Vector2(0.43f, 0.55f), 0.03f)
				});
			}
			else if ((bool)(g[f] as RFood))
			{
				holes = (Hole[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Hole), holes, new Hole[]
				{
					new Hole(new Vector2(0.33f, 0.47f), 0.03f)
				});
			}
		}

		StartCoroutine_Auto(AnimHoles());
		StartCoroutine_Auto(AnimHighlight(a));
	}

	/// <summary>
	/// Waits one frame, then resets all four shader radius slots so that holes left from an earlier
	/// step with more entries disappear. For example, a step with three holes followed by a step
	/// with one would otherwise leave two stale cut-outs.
	/// </summary>
	public virtual IEnumerator AnimHoles()
	{
		yield return null;
		int n = default(int);
		Transform hole = transform.FindChild("hole");
		// sharedMaterial is the material asset shared by every renderer that uses it, not a
		// per-object copy.
		Material mat = hole.renderer.sharedMaterial;
		hole.active = true;
		mat.SetFloat("_Radius1", 0);
		mat.SetFloat("_Radius2", 0);
		mat.SetFloat("_Radius3", 0);
		mat.SetFloat("_Radius4", 0);
		n = 0;

		// The loop's iterator writes the radius after each center is set, so slot n+1 receives a
		// center and a radius of holes[n].r times four.
		for (; n < holes.Length; mat.SetFloat(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Radius", (n + 1).ToString()), holes[n].r * 4), n++)
		{
			mat.SetVector(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Center", (n + 1).ToString()), new Vector4(holes[n].coord.x, holes[n].coord.y, 0, 0));
		}

		float tmr = 0;
		float sin;

		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			// tmr rises by twice the frame time and is capped at 0.5, so the overlay fades in over
			// about 0.25 s to an alpha of sin(π/4), about 0.71.
			tmr = Mathf.Clamp(tmr + Time.deltaTime * 2, 0, 0.5f);
			sin = Mathf.Sin(tmr * Mathf.PI / 2);
			// Wobbles every hole's _Shape between 0.35 and 0.45, driven by real time so it keeps
			// moving when time scale is zero.
			float a = Mathf.Sin(Time.realtimeSinceStartup * 10f) * 0.05f;
			n = 0;

			for (; n < holes.Length; n++)
			{
				mat.SetFloat(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Shape", (n + 1).ToString()), 0.4f + a);
			}

			mat.SetColor("_Color", new Color(0, 0, 0, sin));
			yield return null;
		}

		// After the window closes, tmr runs back down at the same rate, so the overlay fades out
		// over about 0.25 s before the hole object is disabled.
		while (tmr > 0)
		{
			tmr = Mathf.Clamp(tmr - Time.deltaTime * 2, 0, 0.5f);
			sin = Mathf.Sin(tmr * Mathf.PI / 2);
			mat.SetColor("_Color", new Color(0, 0, 0, sin));
			yield return null;
		}

		hole.active = false;
	}

	/// <summary>
	/// Collects every BlockerBulkSticks and BlockerPit. Each pit found also sets the text, step
	/// name and window position. After the loop the arrows move to all collected buildings, and the
	/// three holes are fixed whatever was found.
	/// </summary>
	public virtual void ShowL01_2()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = c.Length; b < e; b++)
		{
			if ((bool)(c[b] as BlockerBulkSticks))
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}

			if ((bool)(c[b] as BlockerPit))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
				SetupClickPosition(c[b]);
				text1.text = LanguageManager_js.GetText("Tutorial.L01_2_1");
				text1.Commit();
				StartCoroutine_Auto(ArrowAnim());
				current = "ShowL01_2";
				windowTutorial.instance.FadeClick = null;
				windowTutorial.instance.transform.localPosition = new Vector3(-204, -174, -1);
				windowTutorial.instance.Show();
			}
		}
		SetupClickPosition(a);
		holes = new Hole[]
		{
			new Hole(new Vector2(0.45f, 0.59f), 0.05f),
			new Hole(new Vector2(0.63f, 0.51f), 0.05f),
			new Hole(new Vector2(0.68f, 0.6f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());

		StartCoroutine_Auto(AnimHighlight(a));
	}

	/// <summary>
	/// Collects every ItemGlasses_g2 and Item_Boxes, then shows the third lesson text with arrows,
	/// two fixed holes and highlights on those buildings.
	/// </summary>
	public virtual void ShowL01_3()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = c.Length; b < e; b++)
		{
			if ((bool)(c[b] as ItemGlasses_g2))
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}

			if ((bool)(c[b] as Item_Boxes))
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		iUI.instance.HideInfo();
		text1.text = LanguageManager_js.GetText("Tutorial.L01_3_1");
		text1.Commit();
		current = "ShowL01_3";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(167, -156, -1);
		windowTutorial.instance.Show();
		SetupClickPosition(a);
		holes = new Hole[]
		{
			new Hole(new Vector2(0.43f, 0.65f), 0.05f),
			new Hole(new Vector2(0.68f, 0.65f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());

		StartCoroutine_Auto(AnimHighlight(a));
	}

	/// <summary>
	/// Points the marker at the first child of iUI's root/items, and clicking the marker calls
	/// Close. arrows[0] is moved to its parent's origin rather than onto a building.
	/// </summary>
	public virtual void ShowL01_4()
	{
		current = "ShowL01_4";
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		click.active = true;
		click.transform.position = iUI.instance.transform.FindChild("root/items").GetChild(0).position;
		Vector3 localPosition = click.transform.localPosition;
		localPosition.z = -1;
		click.transform.localPosition = localPosition;
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L01_4_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(100, -100, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.83f, 0.26f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());
		arrows[0].transform.localPosition = new Vector3(0, 0, 0);
		arrows[0].active = true;
	}

	/// <summary>
	/// Gathers every child sprite named "hl" under the given buildings, then pulses their alpha
	/// between 0 and 1 while the window is open. When the window closes it sets their alpha to 0.
	/// </summary>
	public virtual IEnumerator AnimHighlight(Building[] buildings)
	{
		tk2dSprite spr = null;
		Component[] tmp = null;
		tk2dSprite[] sprites = new tk2dSprite[0];
		int b = 0;
		Building[] c = buildings;
		int e = c.Length;

		while (b < e)
		{
			tmp = c[b].transform.GetComponentsInChildren(typeof(tk2dSprite));

			if (tmp != null)
			{
				IEnumerator enumerator = tmp.GetEnumerator();

				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;

					// Elements that are not already tk2dSprite are coerced by the Boo runtime
					// before the cast.
					if (!(item is tk2dSprite))
					{
						item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
					}

					spr = (tk2dSprite)item;

					if (spr.name == "hl")
					{
						sprites = (tk2dSprite[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(tk2dSprite), sprites, new tk2dSprite[]
						{
							spr
						});
					}
				}
			}

			b++;
		}

		// The first frame is skipped before the pulsing starts, matching the one-frame wait in the
		// other animations.
		yield return null;

		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			// sin at 10 rad/s gives a full pulse roughly every 0.63 s of real time.
			float a = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 10f) * 0.5f;

			if (sprites.Length > 0)
			{
				IEnumerator enumerator = sprites.GetEnumerator();

				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;

					if (!(item is tk2dSprite))
					{
						item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
					}

					spr = (tk2dSprite)item;
					Color color = spr.color;
					color.a = a;
					spr.color = color;
				}
			}

			yield return null;
		}

		IEnumerator enumerator2 = sprites.GetEnumerator();

		while (enumerator2.MoveNext())
		{
			object item = enumerator2.Current;

			if (!(item is tk2dSprite))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
			}

			spr = (tk2dSprite)item;
			Color color = spr.color;
			color.a = 0;
			spr.color = color;
		}
	}

	/// <summary>
	/// Acts only on the first BlockerEvilTotem found; if there is none, nothing is shown.
	/// </summary>
	public virtual void ShowL01_5()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as BlockerEvilTotem))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L01_5_1");
				text1.Commit();
				current = "ShowL01_5";
				windowTutorial.instance.FadeClick = null;
				windowTutorial.instance.transform.localPosition = new Vector3(-100, -130, -1);
				windowTutorial.instance.Show();
				holes = new Hole[]
				{
					new Hole(new Vector2(0.71f, 0.41f), 0.06f)
				};
				StartCoroutine_Auto(AnimHoles());
				break;
			}
		}
	}

	public virtual void ShowL01_6_prepare()
	{
	}

	public virtual void ShowL01_6(Worker w)
	{
	}

	public virtual void ShowL01_7()
	{
	}

	/// <summary>
	/// Rotates the marker to 160 degrees and places it on the pause button of the resources panel.
	/// Both the marker and the window's fade area call Close when clicked, and AnimPanel highlights
	/// the panel.
	/// </summary>
	public virtual void ShowL02_1()
	{
		print("tutor2");
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		click.active = true;
		Quaternion q = click.transform.localRotation;
		Vector3 vector = q.eulerAngles;
		vector.z = 160;
		q.eulerAngles = vector;
		click.transform.localRotation = q;
		click.transform.position = iUI.instance.transform.FindChild("root/resources_panel/btnPause").position + new Vector3(0, 0, 0);
		Vector3 localPosition = click.transform.localPosition;
		localPosition.z = -1;
		click.transform.localPosition = localPosition;
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_1_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		current = "ShowL02_1";
		windowTutorial.instance.FadeClick = new CompilerGenerated.Callback(this.Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1);
		windowTutorial.instance.Show();
		StartCoroutine_Auto(AnimPanel());
		arrows[0].transform.localPosition = new Vector3(0, 0, 0);
		arrows[0].active = true;
	}

	/// <summary>
	/// Finds the panel highlight next to this object under its parent, including inactive sprites,
	/// and pulses their alpha at 2 rad/s together with the sliced "back" sprite until the window
	/// closes. It then zeroes their alpha and disables the highlight.
	/// </summary>
	public virtual IEnumerator AnimPanel()
	{
		yield return null;
		tk2dSprite spr = null;
		Transform hl = transform.parent.FindChild("resources_panel/back/deorHL");
		Component[] hls = hl.GetComponentsInChildren(typeof(tk2dSprite), true);
		tk2dSlicedSprite taskhl = (tk2dSlicedSprite)hl.transform.FindChild("back").GetComponent(typeof(tk2dSlicedSprite));
		hl.active = true;

		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.5f;
			IEnumerator enumerator = hls.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object item = enumerator.Current;
				if (!(item is tk2dSprite))
				{
					item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
				}

				spr = (tk2dSprite)item;
				Color color = spr.color;
				color.a = sin;
				spr.color = color;
				// The sliced sprite gets the same alpha once for each highlight sprite, so it ends
				// each frame with the shared value.
				color = taskhl.color;
				color.a = sin;
				taskhl.color = color;
			}

			yield return null;
		}

		IEnumerator enumerator2 = hls.GetEnumerator();

		while (enumerator2.MoveNext())
		{
			object item = enumerator2.Current;

			if (!(item is tk2dSprite))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
			}

			spr = (tk2dSprite)item;
			Color color = spr.color;
			color.a = 0;
			spr.color = color;
			color = taskhl.color;
			color.a = 0;
			taskhl.color = color;
		}

		hl.active = false;
	}

	/// <summary>
	/// Each Renewable gets its own single-building SetupClickPosition call, which repositions
	/// arrows[0] each time, so the arrow ends up on the last Renewable found.
	/// </summary>
	public virtual void ShowL02_2()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as Renewable))
			{
				SetupClickPosition(b[a]);
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L02_2_1");
		text1.Commit();
		current = "ShowL02_2";
		windowTutorial.instance.FadeClick = new CompilerGenerated.Callback(this.Close);
		windowTutorial.instance.transform.localPosition = new Vector3(6, -122, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.215f, 0.46f), 0.1f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	/// <summary>
	/// Skipped when BonusController has its tutorialSpeedUp set, or when this step has already been
	/// shown once.
	/// </summary>
	public virtual void ShowL02_3()
	{
		if (BonusController.instance.tutorialSpeedUp)
		{
			return;
		}

		if (was_showL02_3)
		{
			return;
		}

		was_showL02_3 = true;
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		click.active = true;
		// The marker goes to the first child of the bonus panel's fill bar, and clicking it calls
		// Close.
		click.transform.position = iUI.instance.transform.FindChild("root/bonus_panel/back/fill").GetChild(0).position;
		Vector3 localPosition = click.transform.localPosition;
		localPosition.z = -1;
		click.transform.localPosition = localPosition;
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_3_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(200, -100, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.5f, 0.248f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());
		arrows[0].transform.localPosition = new Vector3(0, 0, 0);
		arrows[0].active = true;
	}

	/// <summary>
	/// Uses the first NeutralPhotoCamera found; ShowL02_5 does the same and differs only in the
	/// text key and step name.
	/// </summary>
	public virtual void ShowL02_4()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as NeutralPhotoCamera))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L02_4_1");
				text1.Commit();
				current = "ShowL02_4";
				windowTutorial.instance.FadeClick = null;
				windowTutorial.instance.transform.localPosition = new Vector3(-125, -155, -1);
				windowTutorial.instance.Show();
				holes = new Hole[]
				{
					new Hole(new Vector2(0.71f, 0.56f), 0.1f)
				};
				StartCoroutine_Auto(AnimHoles());
				break;
			}
		}
	}

	public virtual void ShowL02_5()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as NeutralPhotoCamera))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L02_5_1");
				text1.Commit();
				current = "ShowL02_5";
				windowTutorial.instance.FadeClick = null;
				windowTutorial.instance.transform.localPosition = new Vector3(-125, -155, -1);
				windowTutorial.instance.Show();
				holes = new Hole[]
				{
					new Hole(new Vector2(0.71f, 0.56f), 0.1f)
				};
				StartCoroutine_Auto(AnimHoles());
				break;
			}
		}
	}

	public virtual void ShowL02_6()
	{
	}

	/// <summary>
	/// Points arrows at every BlockerMonster and JimPlace and cuts three fixed holes; the largest,
	/// 0.09, reaches the shader as 0.36.
	/// </summary>
	public virtual void ShowL03_1()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = c.Length; b < e; b++)
		{
			if ((bool)(c[b] as BlockerMonster) || (bool)(c[b] as JimPlace))
			{
				a = (Building[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), a, new Building[]
				{
					c[b]
				});
			}
		}

		SetupClickPosition(a);
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L03_1_1");
		text1.Commit();
		current = "ShowL03_1";
		windowTutorial.instance.FadeClick = new CompilerGenerated.Callback(this.Close);
		windowTutorial.instance.transform.localPosition = new Vector3(-225, -52, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.53f, 0.65f), 0.09f),
			new Hole(new Vector2(0.77f, 0.59f), 0.06f),
			new Hole(new Vector2(0.62f, 0.35f), 0.06f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	/// <summary>
	/// Uses the first Canteen found; with no Canteen, nothing is shown.
	/// </summary>
	public virtual void ShowL03_2()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as Canteen))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L03_2_1");
				text1.Commit();
				current = "ShowL03_2";
				windowTutorial.instance.FadeClick = null;
				windowTutorial.instance.transform.localPosition = new Vector3(125, -155, -1);
				windowTutorial.instance.Show();
				holes = new Hole[]
				{
					new Hole(new Vector2(0.24f, 0.41f), 0.1f)
				};
				StartCoroutine_Auto(AnimHoles());
				break;
			}
		}
	}

	/// <summary>
	/// Sets only the text, window and one hole; no building lookup or arrow placement happens here.
	/// </summary>
	public virtual void ShowL03_3()
	{
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L03_3_1");
		text1.Commit();
		current = "ShowL03_3";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(-5, -125, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.22f, 0.41f), 0.1f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	/// <summary>
	/// Arrows point at the first MainBuilding found, but the text, window and hole appear even
	/// without one. The hole radius of 0.14 reaches the shader as 0.56.
	/// </summary>
	public virtual void ShowL04_1()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = b.Length; a < c; a++)
		{
			if ((bool)(b[a] as MainBuilding))
			{
				SetupClickPosition(b[a]);
				break;
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L04_1_1");
		text1.Commit();
		current = "ShowL04_1";
		windowTutorial.instance.FadeClick = new CompilerGenerated.Callback(this.Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1);
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.22f, 0.59f), 0.14f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	public virtual void ShowL05_1()
	{
	}

	public virtual void ShowL08_1()
	{
	}

	public virtual void MouseIn()
	{
		// Unity's bool conversion on the object treats both null and destroyed buildings as false.
		if (!(bool)click_building)
		{
			return;
		}

		click_building.MouseIn(click_building.gameObject);
	}

	public virtual void MouseOut()
	{
		iUI.instance.Deselect();
		cursor.instance.ActiveCursor = cursor.CursorState.arrow;
	}

	/// <summary>
	/// Runs as clickManager's AfterClick hook. Clicks are ignored unless the window is open, and
	/// clicks on objects under this tutorial's own transform, such as the marker, are ignored too.
	/// </summary>
	public virtual void BuildingClick(GameObject ob)
	{
		if (!IsShown())
		{
			return;
		}

		if ((bool)ob)
		{
			if (ob.transform.IsChildOf(transform))
			{
				return;
			}
		}

		// Removing the hook stops later clicks from reaching this method. Closing the window ends
		// the loops that wait for the closed state, and hiding the marker ends ArrowAnim.
		clickManager.instance.AfterClick = null;
		windowTutorial.instance.Close();
		click.active = false;
	}

	/// <summary>
	/// Rocks every arrow between 0 and 45 degrees and pulses the light's alpha between 0 and 0.4
	/// while the marker is active. Afterwards it disables arrows 0 to 2, so arrows needs at least
	/// three entries.
	/// </summary>
	public virtual IEnumerator ArrowAnim()
	{
		tk2dSprite l = (tk2dSprite)transform.FindChild("click/light").GetComponent(typeof(tk2dSprite));

		while (click.active)
		{
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.5f;
			int a = 0;
			Transform[] b = arrows;
			int c = b.Length;

			while (a < c)
			{
				float e = sin * 45f;
				Quaternion f = b[a].localRotation;
				Vector3 vector = f.eulerAngles;
				vector.z = e;
				f.eulerAngles = vector;
				b[a].localRotation = f;
				a++;
			}

			Color color = l.color;
			color.a = 0.2f + Mathf.Sin(Time.realtimeSinceStartup * 3) * 0.2f;
			l.color = color;
			// Resets the light's world z rotation each frame so it stays upright even when the
			// marker is rotated, as in ShowL02_1.
			Vector3 vector2 = l.transform.eulerAngles;
			vector2.z = 0;
			l.transform.eulerAngles = vector2;
			yield return null;
		}

		arrows[0].active = false;
		arrows[1].active = false;
		arrows[2].active = false;
	}

	/// <summary>
	/// Compares the whole command string exactly. Only the two listed cutscene-end commands start a
	/// step, and only while show is set; every other command is just printed.
	/// </summary>
	public virtual void CinemaEvent(string cmd)
	{
		print(cmd);
		if (cmd == "L01:cutscene_end:start")
		{
			return;
		}

		if (cmd == "L01:cutscene_end:aerin_reached:NeutralCitizen:0:9")
		{
			if (show)
			{
				ShowL01_4();
			}
		}
		else if (cmd == "L03:cutscene_end:worker_finished:BlockerBulkSticks:0:5")
		{
			if (show)
			{
				ShowL03_1();
			}
		}
	}
}
