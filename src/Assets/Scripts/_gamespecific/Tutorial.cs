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
	[System.NonSerialized]
	public static Tutorial instance;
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

	private clickable click;
	private Building click_building;
	private tk2dTextMesh text1;
	private tk2dTextMesh text2;
	public Hole[] holes;
	public string current;
	public Transform[] arrows;
	public bool was_showL02_3;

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
		click = (clickable)((Component)((Component)transform.FindChild("click"))).GetComponent(typeof(clickable));
		text1 = (tk2dTextMesh)((Component)((Component)windowTutorial.instance.transform.FindChild("window/content/text1"))).GetComponent(typeof(tk2dTextMesh));
		text2 = (tk2dTextMesh)((Component)((Component)windowTutorial.instance.transform.FindChild("window/content/text2"))).GetComponent(typeof(tk2dTextMesh));
		Reset();
	}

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

	public virtual bool IsShown()
	{
		return ((ui_window)(windowTutorial.instance)).windowState == WindowState.opened;
	}

	public virtual void Reset()
	{
		((Component)((Component)windowTutorial.instance.transform.GetChild(0))).active = false;
		((Component)((Component)transform.FindChild("click"))).active = false;
		show = true;
		dontshowagain = false;
		current = string.Empty;
		windowTutorial.instance.Check();
	}

	public virtual void Close()
	{
		((Component)click).active = false;

		if (dontshowagain)
		{
			show = false;
		}
		else if (((ui_window)(windowTutorial.instance)).windowState == WindowState.opened)
		{
			windowTutorial.instance.Hide();
			((Component)click).active = false;
		}
	}

	public virtual void SetupClickPosition(Building b)
	{
		SetupClickPosition(new Building[]
		{
			b
		});
	}

	public virtual void SetupClickPosition(Building[] b)
	{
		((Component)click).active = true;
		int i;
		Vector3 p;
		int n = 0;
		Quaternion q = ((Component)click).transform.localRotation;
		Vector3 vector = q.eulerAngles;
		float num;
		vector.z = num = n;
		Vector3 eulerAngles;
		q.eulerAngles = (eulerAngles = vector);
		Quaternion localRotation;
		((Component)click).transform.localRotation = (localRotation = q);

		for (i = 0; i < b.Length; i++)
		{
			p = Camera.main.WorldToScreenPoint(b[i].ColliderCenter);
			((Component)arrows[i]).transform.position = iUI.instance.camUI.ScreenToWorldPoint(p);
			int num2 = 0;
			Vector3 vector2 = ((Component)arrows[i]).transform.localPosition;
			float num3;
			vector2.z = num3 = num2;
			Vector3 localPosition;
			((Component)arrows[i]).transform.localPosition = (localPosition = vector2);
			((Component)arrows[i]).active = true;
		}

		StartCoroutine_Auto(ArrowAnim());
	}

	public virtual void ShowCapital()
	{
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.Capital1");
		text2.text = LanguageManager_js.GetText("Tutorial.Capital2");
		text1.Commit();
		text2.Commit();
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)0, (float)0, (float)(-1));
		windowTutorial.instance.Show();
		StartCoroutine_Auto(WaitForEnterCapitalName());
	}

	public virtual IEnumerator WaitForEnterCapitalName()
	{
		while (((ui_window)(windowTutorial.instance)).windowState != WindowState.closed)
		{
			yield return null;
		}

		EnterCapitalName();
	}

	public virtual void EnterCapitalName()
	{
		windowNewPlayer.instance.ShowCapital();
	}

	public virtual void ShowL01_1()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;
		int e;

		for (e = ((Array)c).Length; b < e; b++)
		{
			if ((bool)((UnityEngine.Object)((object)c[b] as RWater)) && c[b].ConnectedPoint.index == 4)
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}

			if ((bool)((UnityEngine.Object)((object)c[b] as RFood)) && c[b].ConnectedPoint.index == 7)
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		iUI.instance.HideInfo();
		text1.text = LanguageManager_js.GetText("Tutorial.L01_1_1");
		text1.Commit();
		current = "ShowL01_1";
		((ui_window)(windowTutorial.instance)).FadeClick = null;
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)167, (float)(-156), (float)(-1));
		windowTutorial.instance.Show();
		SetupClickPosition(a);
		holes = new Hole[0];
		int f = 0;
		Building[] g = a;

		for (int h = ((Array)g).Length; f < h; f++)
		{
			if ((bool)((UnityEngine.Object)((object)g[f] as RWater)))
			{
				holes = (Hole[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Hole), (Array)holes, (Array)new Hole[]
				{
					new Hole(new Vector2(0.43f, 0.55f), 0.03f)
				}));
			}
			else if ((bool)((UnityEngine.Object)((object)g[f] as RFood)))
			{
				holes = (Hole[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Hole), (Array)holes, (Array)new Hole[]
				{
					new Hole(new Vector2(0.33f, 0.47f), 0.03f)
				}));
			}
		}

		StartCoroutine_Auto(AnimHoles());
		StartCoroutine_Auto(AnimHighlight(a));
	}

	public virtual IEnumerator AnimHoles()
	{
		yield return null;
		int n = default(int);
		Transform hole = ((Component)this).transform.FindChild("hole");
		Material mat = ((Component)hole).renderer.sharedMaterial;
		((Component)hole).active = true;
		mat.SetFloat("_Radius1", (float)0);
		mat.SetFloat("_Radius2", (float)0);
		mat.SetFloat("_Radius3", (float)0);
		mat.SetFloat("_Radius4", (float)0);
		n = 0;

		for (; n < ((Array)holes).Length; mat.SetFloat(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Radius", (n + 1).ToString()), holes[n].r * 4), n++)
		{
			mat.SetVector(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Center", (n + 1).ToString()), new Vector4(holes[n].coord.x, holes[n].coord.y, (float)0, (float)0));
		}
		#pragma warning disable 168

		float tmr = 0;
		float sin;

		while (((ui_window)(windowTutorial.instance)).windowState != WindowState.closed)
		{
			tmr = Mathf.Clamp(tmr + Time.deltaTime * 2, (float)0, 0.5f);
			sin = Mathf.Sin(tmr * 3.1415927f / 2);
			float a = Mathf.Sin(Time.realtimeSinceStartup * 10f) * 0.05f;
			n = 0;

			for (; n < ((Array)holes).Length; n++)
			{
				mat.SetFloat(Boo.Lang.Runtime.RuntimeServices.op_Addition("_Shape", (n + 1).ToString()), 0.4f + a);
			}

			mat.SetColor("_Color", new Color((float)0, (float)0, (float)0, sin));
			yield return null;
		}

		float time_begin = Time2.realtimeSinceStartup;

		while (tmr > 0)
		{
			tmr = Mathf.Clamp(tmr - Time.deltaTime * 2, (float)0, 0.5f);
			sin = Mathf.Sin(tmr * 3.1415927f / 2);
			mat.SetColor("_Color", new Color((float)0, (float)0, (float)0, sin));
			yield return null;
		}
		#pragma warning restore 168

		((Component)hole).active = false;
	}

	public virtual void ShowL01_2()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = ((Array)c).Length; b < e; b++)
		{
			if ((bool)((UnityEngine.Object)((object)c[b] as BlockerBulkSticks)))
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}

			if ((bool)((UnityEngine.Object)((object)c[b] as BlockerPit)))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
				SetupClickPosition(c[b]);
				text1.text = LanguageManager_js.GetText("Tutorial.L01_2_1");
				text1.Commit();
				StartCoroutine_Auto(ArrowAnim());
				current = "ShowL01_2";
				((ui_window)(windowTutorial.instance)).FadeClick = null;
				((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-204), (float)(-174), (float)(-1));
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

	public virtual void ShowL01_3()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = ((Array)c).Length; b < e; b++)
		{
			if ((bool)((UnityEngine.Object)((object)c[b] as ItemGlasses_g2)))
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}

			if ((bool)((UnityEngine.Object)((object)c[b] as Item_Boxes)))
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		iUI.instance.HideInfo();
		text1.text = LanguageManager_js.GetText("Tutorial.L01_3_1");
		text1.Commit();
		current = "ShowL01_3";
		((ui_window)(windowTutorial.instance)).FadeClick = null;
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)167, (float)(-156), (float)(-1));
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

	public virtual void ShowL01_4()
	{
		current = "ShowL01_4";
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		((Component)click).active = true;
		((Component)click).transform.position = ((Component)iUI.instance).transform.FindChild("root/items").GetChild(0).position;
		int n = -1;
		Vector3 localPosition = ((Component)click).transform.localPosition;
		float num;
		localPosition.z = num = n;
		Vector3 localPosition2;
		((Component)click).transform.localPosition = (localPosition2 = localPosition);
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L01_4_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		((ui_window)(windowTutorial.instance)).FadeClick = null;
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)100, (float)(-100), (float)(-1));
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.83f, 0.26f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());
		((Component)arrows[0]).transform.localPosition = new Vector3((float)0, (float)0, (float)0);
		((Component)arrows[0]).active = true;
	}

	public virtual IEnumerator AnimHighlight(Building[] buildings)
	{
		tk2dSprite spr = null;
		Component[] tmp = null;
		tk2dSprite[] sprites = new tk2dSprite[0];
		int b = 0;
		Building[] c = buildings;
		int e = ((Array)c).Length;

		while (b < e)
		{
			tmp = ((Component)c[b].transform).GetComponentsInChildren(typeof(tk2dSprite));

			if (tmp != null)
			{
				IEnumerator enumerator = tmp.GetEnumerator();

				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;

					if (!(item is tk2dSprite))
					{
						item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
					}

					spr = (tk2dSprite)item;

					if (((UnityEngine.Object)spr).name == "hl")
					{
						sprites = (tk2dSprite[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(tk2dSprite), (Array)sprites, (Array)new tk2dSprite[]
						{
							spr
						}));
					}
				}
			}

			b++;
		}

		yield return null;
		#pragma warning disable 168

		while (((ui_window)(windowTutorial.instance)).windowState != WindowState.closed)
		{
			float a = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 10f) * 0.5f;

			if (((Array)sprites).Length > 0)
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
					float f;
					float num = f = a;
					Color color;
					Color color2 = color = spr.color;
					float num2;
					color2.a = num2 = num;
					Color color3;
					spr.color = (color3 = color2);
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
			int v;
			int num3 = v = 0;
			Color color4;
			Color tk2dBaseSprite2 = color4 = spr.color;
			float num4;
			tk2dBaseSprite2.a = num4 = num3;
			Color color5;
			spr.color = (color5 = tk2dBaseSprite2);
		}
		#pragma warning restore 168
	}

	public virtual void ShowL01_5()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as BlockerEvilTotem)))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L01_5_1");
				text1.Commit();
				current = "ShowL01_5";
				((ui_window)(windowTutorial.instance)).FadeClick = null;
				((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-100), (float)(-130), (float)(-1));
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

	public virtual void ShowL02_1()
	{
		print("tutor2");
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		((Component)click).active = true;
		int n = 160;
		Quaternion q = ((Component)click).transform.localRotation;
		Vector3 vector = q.eulerAngles;
		float num;
		vector.z = num = n;
		Vector3 eulerAngles;
		q.eulerAngles = (eulerAngles = vector);
		Quaternion localRotation;
		((Component)click).transform.localRotation = (localRotation = q);
		((Component)click).transform.position = ((Component)iUI.instance).transform.FindChild("root/resources_panel/btnPause").position + new Vector3((float)0, (float)0, (float)0);
		int n2 = -1;
		Vector3 localPosition = ((Component)click).transform.localPosition;
		float num2;
		localPosition.z = num2 = n2;
		Vector3 localPosition2;
		((Component)click).transform.localPosition = (localPosition2 = localPosition);
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_1_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		current = "ShowL02_1";
		((ui_window)(windowTutorial.instance)).FadeClick = new CompilerGenerated.Callback(this.Close);
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)0, (float)0, (float)(-1));
		windowTutorial.instance.Show();
		StartCoroutine_Auto(AnimPanel());
		((Component)arrows[0]).transform.localPosition = new Vector3((float)0, (float)0, (float)0);
		((Component)arrows[0]).active = true;
	}

	public virtual IEnumerator AnimPanel()
	{
		yield return null;
		tk2dSprite spr = null;
		Transform hl = ((Component)this).transform.parent.FindChild("resources_panel/back/deorHL");
		Component[] hls = ((Component)hl).GetComponentsInChildren(typeof(tk2dSprite), true);
		tk2dSlicedSprite taskhl = (tk2dSlicedSprite)((Component)((Component)hl).transform.FindChild("back")).GetComponent(typeof(tk2dSlicedSprite));
		((Component)hl).active = true;
		#pragma warning disable 168

		while (((ui_window)(windowTutorial.instance)).windowState != WindowState.closed)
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
				float f;
				float num = f = sin;
				Color color;
				Color color2 = color = spr.color;
				float num2;
				color2.a = num2 = num;
				Color color3;
				spr.color = (color3 = color2);
				float f2;
				float num3 = f2 = sin;
				Color color4;
				Color color5 = color4 = taskhl.color;
				float num4;
				color5.a = num4 = num3;
				Color color6;
				taskhl.color = (color6 = color5);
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
			int z;
			int num5 = z = 0;
			Color color7;
			Color tk2dBaseSprite2 = color7 = spr.color;
			float num6;
			tk2dBaseSprite2.a = num6 = num5;
			Color color8;
			spr.color = (color8 = tk2dBaseSprite2);
			int bb;
			int num7 = bb = 0;
			Color color9;
			Color color10 = color9 = taskhl.color;
			float num8;
			color10.a = num8 = num7;
			Color color11;
			taskhl.color = (color11 = color10);
		}
		#pragma warning restore 168

		((Component)hl).active = false;
	}

	public virtual void ShowL02_2()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as Renewable)))
			{
				SetupClickPosition(b[a]);
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L02_2_1");
		text1.Commit();
		current = "ShowL02_2";
		((ui_window)(windowTutorial.instance)).FadeClick = new CompilerGenerated.Callback(this.Close);
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)6, (float)(-122), (float)(-1));
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.215f, 0.46f), 0.1f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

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
		((Component)click).active = true;
		((Component)click).transform.position = ((Component)iUI.instance).transform.FindChild("root/bonus_panel/back/fill").GetChild(0).position;
		int n = -1;
		Vector3 localPosition = ((Component)click).transform.localPosition;
		float num;
		localPosition.z = num = n;
		Vector3 localPosition2;
		((Component)click).transform.localPosition = (localPosition2 = localPosition);
		click.OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Close));
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_3_1");
		text1.Commit();
		StartCoroutine_Auto(ArrowAnim());
		((ui_window)(windowTutorial.instance)).FadeClick = null;
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)200, (float)(-100), (float)(-1));
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.5f, 0.248f), 0.05f)
		};
		StartCoroutine_Auto(AnimHoles());
		((Component)arrows[0]).transform.localPosition = new Vector3((float)0, (float)0, (float)0);
		((Component)arrows[0]).active = true;
	}

	public virtual void ShowL02_4()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as NeutralPhotoCamera)))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L02_4_1");
				text1.Commit();
				current = "ShowL02_4";
				((ui_window)(windowTutorial.instance)).FadeClick = null;
				((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-125), (float)(-155), (float)(-1));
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

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as NeutralPhotoCamera)))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L02_5_1");
				text1.Commit();
				current = "ShowL02_5";
				((ui_window)(windowTutorial.instance)).FadeClick = null;
				((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-125), (float)(-155), (float)(-1));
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

	public virtual void ShowL03_1()
	{
		Building[] a = new Building[0];
		int b = 0;
		Building[] c = BuildingsController.instance.Buildings;

		for (int e = ((Array)c).Length; b < e; b++)
		{
			if ((bool)((UnityEngine.Object)((object)c[b] as BlockerMonster)) || (bool)((UnityEngine.Object)((object)c[b] as JimPlace)))
			{
				a = (Building[])((object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Building), (Array)a, (Array)new Building[]
				{
					c[b]
				}));
			}
		}

		SetupClickPosition(a);
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L03_1_1");
		text1.Commit();
		current = "ShowL03_1";
		((ui_window)(windowTutorial.instance)).FadeClick = new CompilerGenerated.Callback(this.Close);
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-225), (float)(-52), (float)(-1));
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.53f, 0.65f), 0.09f),
			new Hole(new Vector2(0.77f, 0.59f), 0.06f),
			new Hole(new Vector2(0.62f, 0.35f), 0.06f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	public virtual void ShowL03_2()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as Canteen)))
			{
				clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
				SetupClickPosition(b[a]);
				text1.text = LanguageManager_js.GetText("Tutorial.L03_2_1");
				text1.Commit();
				current = "ShowL03_2";
				((ui_window)(windowTutorial.instance)).FadeClick = null;
				((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)125, (float)(-155), (float)(-1));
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

	public virtual void ShowL03_3()
	{
		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L03_3_1");
		text1.Commit();
		current = "ShowL03_3";
		((ui_window)(windowTutorial.instance)).FadeClick = null;
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)(-5), (float)(-125), (float)(-1));
		windowTutorial.instance.Show();
		holes = new Hole[]
		{
			new Hole(new Vector2(0.22f, 0.41f), 0.1f)
		};
		StartCoroutine_Auto(AnimHoles());
	}

	public virtual void ShowL04_1()
	{
		int a = 0;
		Building[] b = BuildingsController.instance.Buildings;

		for (int c = ((Array)b).Length; a < c; a++)
		{
			if ((bool)((UnityEngine.Object)((object)b[a] as MainBuilding)))
			{
				SetupClickPosition(b[a]);
				break;
			}
		}

		clickManager.instance.AfterClick = new CompilerGenerated.ObjectCallback(this.BuildingClick);
		text1.text = LanguageManager_js.GetText("Tutorial.L04_1_1");
		text1.Commit();
		current = "ShowL04_1";
		((ui_window)(windowTutorial.instance)).FadeClick = new CompilerGenerated.Callback(this.Close);
		((Component)windowTutorial.instance).transform.localPosition = new Vector3((float)0, (float)0, (float)(-1));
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
		if (!(bool)click_building)
		{
			return;
		}

		click_building.MouseIn(((Component)click_building).gameObject);
	}

	public virtual void MouseOut()
	{
		iUI.instance.Deselect();
		cursor.instance.ActiveCursor = cursor.CursorState.arrow;
	}

	public virtual void BuildingClick(GameObject ob)
	{
		if (!IsShown())
		{
			return;
		}

		if ((bool)((UnityEngine.Object)ob))
		{
			if (ob.transform.IsChildOf(((Component)this).transform))
			{
				return;
			}
		}

		clickManager.instance.AfterClick = null;
		windowTutorial.instance.Close();
		((Component)click).active = false;
	}

	public virtual IEnumerator ArrowAnim()
	{
		tk2dSprite l = (tk2dSprite)((Component)((Component)this).transform.FindChild("click/light")).GetComponent(typeof(tk2dSprite));

		while (((Component)click).active)
		{
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.5f;
			int a = 0;
			Transform[] b = arrows;
			int c = ((Array)b).Length;
			float p;
			Quaternion r;
			Vector3 s;
			Vector3 euler;
			Quaternion q;

			while (a < c)
			{
				float e = p = sin * 45f;
				Quaternion f = r = b[a].localRotation;
				Vector3 vector = s = f.eulerAngles;
				float num;
				vector.z = num = e;
				f.eulerAngles = (euler = vector);
				b[a].localRotation = (q = f);
				a++;
			}

			float f2;
			float tk2dBaseSprite2 = f2 = 0.2f + Mathf.Sin(Time.realtimeSinceStartup * 3) * 0.2f;
			Color color;
			Color color2 = color = l.color;
			float num2;
			color2.a = num2 = tk2dBaseSprite2;
			Color color3;
			l.color = (color3 = color2);
			int @as;
			int num3 = @as = 0;
			Vector3 eulerAngles;
			Vector3 vector2 = eulerAngles = l.transform.eulerAngles;
			float num4;
			vector2.z = num4 = num3;
			Vector3 eulerAngles2;
			l.transform.eulerAngles = (eulerAngles2 = vector2);
			yield return null;
		}

		((Component)arrows[0]).active = false;
		((Component)arrows[1]).active = false;
		((Component)arrows[2]).active = false;
	}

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
