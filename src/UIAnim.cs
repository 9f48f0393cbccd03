/*
 * Plays screen-space UI effects: floating "+N"/"-N" resource and gold labels over buildings,
 * dropped resource sprites, the achievement banner, per-building message markers and an additive
 * highlight overlay. Awake publishes the component through the static instance, so other code can
 * start these coroutines. ResourceFly adds the label's building to stackposition, and Count reads
 * that list so each new label sits 50 units above those already over the same building. The pause
 * pulse coroutine runs for the object's lifetime and also watches the screen size, rebuilding the
 * highlight overlay when it changes.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class UIAnim : MonoBehaviour
{
	[System.NonSerialized]
	public static UIAnim instance;
	
	public GameObject prefabResourceInc;
	public GameObject prefabGoldInc;
	public GameObject prefabGryphonAttackAdd;
	public GameObject prefabMessage;
	
	private int resIncAnimCount = 0;
	
	// стэк позиций над постройками, чтобы они не накладывались друг на друга в анимациях
	private Array stackposition;
	
	/// <summary>
	/// Achievement lookups are relative to this first child, so the achievement panel must stay
	/// under child 0.
	/// </summary>
	private Transform root;
	
	public void Awake()
	{
		instance = this;
		
		root = transform.GetChild(0);
		
		stackposition = new Array();
	}
	
	public void Start()
	{
		InitBuildingsHL();
		
		// анимация надписи в паузе
		StartCoroutine(PausePulseAnim());
	}
	
	// инициализируем меш с текстурой для подсветки построек
	private GameObject obBuildingsHL;
	public void InitBuildingsHL()
	{
		GameObject g = new GameObject("!buildingsHL!");
		g.transform.parent = LevelController.instance.transform;
		g.transform.localPosition = new Vector3(0, 0, -180);
		// Screen.height times this scale is always 768; for example, 1080 rows give about 0.711.
		float scale = (float)768/Screen.height;
		g.transform.localScale = new Vector3(scale,scale, 1);
		
		g.AddComponent(typeof(MeshFilter));
		g.AddComponent(typeof(MeshRenderer));
		axiTools.CreateMesh(g, Screen.width, Screen.height, 0, 1);
		
		Material material = new Material(Shader.Find("tk2d/AdditiveVertexColor"));
		material.mainTexture = ui_helper.instance.rtHL;
		
		g.renderer.material = material;
		
		obBuildingsHL = g;
		
		// The overlay starts fully transparent; Show raises alpha to 0.25 and Hide sets it back to
		// 0.
		axiTools.SetColor(obBuildingsHL, new Color(1,1,1,0));
	}
	
	// включить подсветку для конкретной постройки
	public void ShowBuildingsHL(Building b)
	{
		// The overlay samples rtHL, so only objects on the "buildingsHL" layer are expected to
		// show through it.
		axiTools.SetLayerRecursively(b.gameObject, LayerMask.NameToLayer("buildingsHL"));
		axiTools.SetColor(obBuildingsHL, new Color(1,1,1,0.25f));
	}
	
	// выключить подсветку всех построек
	public void HideBuildingsHL(Building b)
	{
		// This restores one building only, but it hides the overlay even if other buildings are
		// still on the highlight layer.
		axiTools.SetLayerRecursively(b.gameObject, LayerMask.NameToLayer("Default"));
		axiTools.SetColor(obBuildingsHL, new Color(1,1,1,0));
	}
	
	// скейлим само-собой текст в паузе
	public IEnumerator PausePulseAnim()
	{
		Transform t = transform.FindChild("root/pause/text");
		tk2dTextMesh txt = (tk2dTextMesh)t.GetComponent(typeof(tk2dTextMesh));
		
		int scrW = Screen.width;
		int scrH = Screen.height;
		
		while (true)
		{
			// The scale swings between 0.98 and 1.02 and uses real time, so it keeps moving while
			// game time is paused.
			float scale = 1+Mathf.Sin(Time.realtimeSinceStartup*1.5f)*0.02f;
			t.localScale = new Vector3(scale,scale,1);

			// The check sits in this per-frame loop, so the overlay follows a resize within one
			// frame.
			if (scrW != Screen.width || scrH !=  Screen.height)
			{
				scrW = Screen.width;
				scrH = Screen.height;
				ResolutionChanged();
			}
			
			yield return null;
		}
	}
	
	public void ResolutionChanged()
	{
		// The material was created with new, so destroying only the object would leave it alive;
		// then the overlay is rebuilt for the new size.
		Destroy(obBuildingsHL.renderer.material);
		Destroy(obBuildingsHL);
		InitBuildingsHL();
	}
	
	// разлочили достижение
	public IEnumerator AchievementUnlock(string s, int level)
	{
		if (Achievements.instance.AchievementsBlock) yield break;
		
		// The unlock is recorded before the Survey check, so it counts even when no banner plays.
		Achievements.instance.AddUnlock(s);
		
		// анимация, если не обучение
		if (GameController.instance.Survey) yield break;
		
		bgMusic.inst.play("achievement");
		
		// данные о достижении
		Transform t;
		t = root.FindChild("achievement/info");
		
		string ss = LanguageManager_js.GetText("Achievements."+s);
		foreach (tk2dTextMesh m in t.FindChild("achievement_name").GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{
			m.text = ss;
			m.Commit();
		}
		
		float tmr = 0;
		// Slide-in: tmr runs from 0 to 1 at twice the Time2 rate, easing x from 50 to -340; it
		// holds for 3, then runs back from 1 to 0 to return to x 50.
		while (tmr<1)
		{
			tmr += Time2.deltaTime*2f;
			float q = Mathf.SmoothStep(0+50,-340,tmr);
			Vector3 v = t.localPosition;
			v.x = q;
			t.localPosition = v;
			yield return null;
		}
		
		tmr = 0;
		while (tmr<3)
		{
			tmr += Time2.deltaTime*1f;
			yield return null;
		}
		
		tmr = 1;
		while (tmr>0)
		{
			tmr -= Time2.deltaTime*2f;
			float q = Mathf.SmoothStep(0+50,-340,tmr);
			Vector3 v = t.localPosition;
			v.x = q;
			t.localPosition = v;
			yield return null;
		}
	}
	
	// разлочили экспонат
	public void ExpositionUnlock(string s, int level)
	{
		if (Exposition.instance.ExpositionBlock) return;
		
		Exposition.instance.AddUnlock(s);
		
		// анимация, если не обучение
		if (GameController.instance.Survey) return;
		
		bgMusic.inst.play("achievement");
	}
		
	public void ResourceFly(bool inc, int resType, int amount, Building building)
	{
		// Starts the coroutine with drop set to true, for callers that only call plain methods.
		StartCoroutine(ResourceFly(inc, resType, amount, building, true));
	}
	
	// запускаем анимацию ++
	public IEnumerator ResourceFly(bool inc, int resType, int amount, Building building, bool drop)
	{
		if (!building) yield break;
		
		tk2dBaseSprite img = null;
		
		if (drop)
		{
			for (int i=0; i<amount; i++)
			{
				float scale = 1/((float)768/Screen.height);
				
				Transform t = ((GameObject)Instantiate(iUI.instance.ResDropped_Prefab)).transform;
				Vector3 pos = building.SelectPos.center;
				// The point is projected through the main camera to the screen, then back through
				// the UI camera, so the sprite lands over the building in UI space.
				pos = Camera.mainCamera.WorldToScreenPoint(pos);
				pos = iUI.instance.camUI.ScreenToWorldPoint(pos);
				t.position = pos;
				Vector3 lp = t.localPosition;
				// Each dropped sprite gets its own depth, with z equal to its index.
				lp.z = i;
				t.localPosition = lp;
				((ResDropped)t.GetComponent(typeof(ResDropped))).SetResource(resType);
			}
			
			bgMusic.inst.play("drop_resource");
		}
		
		GameObject g = (GameObject)Instantiate(prefabResourceInc);
		g.transform.parent = building.transform;
		// Count runs before Add, so the label does not count itself; with two labels already
		// present, the offset is 100 units.
		g.transform.position = building.InfoPos + new Vector3(0,Count(building)*50,0);
		Vector3 gp = g.transform.localPosition;
		gp.z = -200;
		g.transform.localPosition = gp;
		
		stackposition.Add(building);

		tk2dTextMesh txt;
		txt = (tk2dTextMesh)g.transform.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		txt.text = (inc?"+":"-")+amount.ToString();
		txt.color = inc?new Color(1,1,0,1):new Color(1,0,0,1);
		txt.color2 = new Color(1,0.5f,0,1);
		txt.Commit();
		
		txt = (tk2dTextMesh)txt.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
		txt.text = (inc?"+":"-")+amount.ToString();
		txt.Commit();
		
		img = (tk2dSprite)g.transform.FindChild("img").GetComponent(typeof(tk2dSprite));
		// Only types 0 to 3 change the sprite; any other value keeps the prefab's image.
		if (resType == 0)
			img.SetSprite("drop_wood");
		else if (resType == 1)
			img.SetSprite("drop_food");
		else if (resType == 2)
			img.SetSprite("drop_gold");
		else if (resType == 3)
			img.SetSprite("drop_water");
		
		float tmr = 0;
		// The label rises 20 units per second for 2 seconds, or stops early if g is destroyed
		// along with its parent building.
		while (tmr<2 && g)
		{
			tmr += Time.deltaTime;
			float q = g.transform.localPosition.y+Time.deltaTime*20;
			Vector3 v = g.transform.localPosition;
			v.y = q;
			g.transform.localPosition = v;
			yield return null;
		}
		
		if (g) Object.Destroy(g.gameObject);
		
		resIncAnimCount--;
		
		// Removing the building here lowers the offset that later labels over it receive.
		stackposition.Remove(building);
	}

	// ресурсы добавили за прохождение уровня
	public IEnumerator GoldFly(int amount, Building building)
	{
		if (!building) yield break;
		
		GameObject g = (GameObject)Instantiate(prefabGoldInc);
		g.transform.parent = building.transform;
		// The fixed 50-unit offset means gold labels take no part in the stacking that
		// stackposition provides.
		g.transform.position = building.InfoPos + new Vector3(0,50,0);
		Vector3 gp = g.transform.localPosition;
		gp.z = -200;
		g.transform.localPosition = gp;

		tk2dTextMesh txt;
		txt = (tk2dTextMesh)g.transform.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		txt.text = "+"+amount.ToString();
		txt.color = new Color(1,1,0,1);
		txt.color2 = new Color(1,0.5f,0,1);
		txt.Commit();
		
		txt = (tk2dTextMesh)txt.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
		txt.text = "+"+amount.ToString();
		txt.Commit();
		
		float tmr = 0;
		while (tmr<2 && g)
		{
			tmr += Time.deltaTime;
			float q = g.transform.localPosition.y+Time.deltaTime*20;
			Vector3 v = g.transform.localPosition;
			v.y = q;
			g.transform.localPosition = v;
			yield return null;
		}
		
		if (g) Object.Destroy(g.gameObject);
	}
	
	// считаем, сколько анимаций уже висит над постройкой
	public int Count(Building b)
	{
		int k = 0;
		
		Building building;
		foreach (object o in stackposition)
		{
			building = (Building)o;
			if (building==b) k++;
		}
		
		return k;
	}
	
	// добавляем информашку надо конкретной постройкой, что у нас использовать
	public void MessageAdd(Building building)
	{
		if (!building) return;
		
		GameObject g = (GameObject)Instantiate(prefabMessage);
		g.transform.parent = building.transform;
		Vector3 pos = building.InfoPos;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		// Projecting to the screen and back with the same camera keeps the point; only z is then
		// forced to -150.
		g.transform.position = Camera.main.ScreenToWorldPoint(screenPos);
		Vector3 p = g.transform.position;
		p.z = -150;
		g.transform.position = p;
		// MessageDel finds the marker by this name among the building's direct children.
		g.name = "!Message";
	}
	
	public void MessageDel(Building building)
	{
		if (!building) return;
		
		Transform t = building.transform.FindChild("!Message");
		if (t) Destroy(t.gameObject);
	}
}
