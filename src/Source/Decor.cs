/*
 * Base behaviour for placed decoration objects. Awake sets neutral scale, order and color, fits a
 * new BoxCollider to the renderer bounds (or the first child's when the object has none), and
 * attaches a frozen dragable whose callbacks route to the editor handlers below. Each setter
 * returns early on an unchanged value, then pushes state outward: color and light to every child
 * sprite, Order to local z, scale factors to sprites or child transforms followed by a collider
 * refit. The Name setter stores the anchor that Drag relies on.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public partial class Decor : MonoBehaviour {
	
	int _order;
    float _scale;
    float _scalex;
    float _scaley;
	int _color_r;
	int _color_g;
	int _color_b;
	int _color_a;
	/// <summary>
	/// Light level 0 to 255 that SetColor multiplies into red, green and blue; alpha is not scaled.
	/// </summary>
	int _color_l;
	
	// Editor related
	string _collectionname;
	string _name;

	public float wind_start;
	public float wind_speed;

	public virtual void Awake (){
        _scale = 1;
        _scalex = 1;
        _scaley = 1;
        _order = 0;
		// Fields start at zero, so this first SetColor paints black; setting DecorLight to 255
		// next repaints at full brightness.
		DecorColor = Color.white;
		DecorLight = 255;
		// The collider center is an offset from transform.position, so the world-space renderer
		// bounds are shifted by it.
		BoxCollider bd=(BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		if (renderer) {
			bd.center=renderer.bounds.center-transform.position;
			bd.extents=renderer.bounds.extents;
		}
		else{
			bd.center=transform.GetChild(0).renderer.bounds.center-transform.position;
			bd.extents=transform.GetChild(0).renderer.bounds.extents;
		}
		// Editor related
		dragable dg=(dragable)gameObject.AddComponent(typeof(dragable));
		dg.freezed=true;
		dg.OnDown=MouseDown;
		dg.OnDragBegin=DragBegin;
		dg.OnDrag=Drag;
		dg.OnDragEnd=DragEnd;
	}

	/// <summary>
	/// Random phase 0 to 100 and speed 0.5 to 1.5 give a z angle of sin((t + phase) * speed)
	/// degrees, within -1 to 1, set each frame while the transform exists.
	/// </summary>
	public virtual IEnumerator AnimWind(){
		wind_start = Random.value*100;
		wind_speed = 0.5f + Random.value;
		Transform s = transform;
		while (s) {
			float ang = Mathf.Sin((Time.realtimeSinceStartup +wind_start)* wind_speed) *1; 
			s.eulerAngles = s.eulerAngles.With(z : ang); 
			yield return null;
		}
	}

	tk2dSprite _spr;
	public virtual tk2dSprite spr{
		get{
			if (!_spr) {
				_spr=(tk2dSprite)GetComponent(typeof(tk2dSprite));
			}		
			return _spr;
		}
	}
	
	
	public virtual int DecorLight{
		get
		{
			return _color_l;
		}
		set{
			if (_color_l==value) return;
			_color_l=value;
			SetColor();
		}
	}
	
	public virtual Color32 DecorColor{
		get
		{
			return new Color32((byte)_color_r, (byte)_color_g, (byte)_color_b, (byte)_color_a);
		}
		set{
			if (_color_r == value.r&&_color_g==value.g&&_color_b==value.b&&_color_a==value.a) return;
			_color_r=value.r;
			_color_g=value.g;
			_color_b=value.b;
			_color_a=value.a;
			SetColor();
		}
	}
	
	void SetColor(){
		// Example: red 200 at light 128 gives byte(200 * 128/255) = 100.
		Color32 c = new Color32((byte)(_color_r*(_color_l/255f)),(byte)(_color_g*(_color_l/255f)),(byte)(_color_b*(_color_l/255f)),(byte)_color_a);
		foreach (tk2dSprite item in GetComponentsInChildren(typeof(tk2dSprite),true)){
			item.color=c;
		}		
		foreach (SpriteRenderer item in GetComponentsInChildren(typeof(SpriteRenderer),true)){
			item.color=c;
		}
	}
	
	public virtual string CollectionName{
		get
		{
			return _collectionname;
		}set{
			_collectionname=value;
		}
	}

	public virtual string Name{
		get
		{
			return _name;
		}set{
            _name = value;
            // The anchor is the renderer center's offset from the pivot; Drag subtracts it, times
            // scale, so that point follows the cursor.
            if (renderer) _anchor = (Vector2)(renderer.bounds.center - transform.position);
            else _anchor = (Vector2)(transform.GetChild(0).renderer.bounds.center - transform.position);
		}
	}

	public virtual int Order{
		get{
	        return _order;
		}
		set{
	        if (_order == value) return;
	        _order = value;

			// Higher Order gives a more negative local z, e.g. Order 3 puts z at -3.
			int lpos = -_order;
			transform.localPosition = transform.localPosition.With(z : lpos);
		}
	}

	public virtual float Scale{
		get{
	        return _scale;
		}
		set{
	        if (_scale == value) return;
	        _scale = value;
	
	        SetScale();
		}
	}
	
	public virtual float ScaleX{
		get{
	        return _scalex;
		}
		set{
	        if (_scalex == value) return;
	        _scalex = value;
	
	        SetScale();
		}
	}
	
	public virtual float ScaleY{
		get{
	        return _scaley;
		}
		set{
	        if (_scaley == value) return;
	        _scaley = value;
	
	        SetScale();
		}
	}

	/// <summary>
	/// Effective scale per axis is ScaleX or ScaleY times Scale, e.g. Scale 2 with ScaleX 1.5 gives
	/// 3.
	/// </summary>
	void SetScale(){	
		// Names starting with decorwaterfall scale only the first child and skip the collider
		// refit below.
		if (name.StartsWith("decorwaterfall")){
			transform.GetChild(0).localScale = transform.GetChild(0).localScale.With(x : _scalex * _scale);
			transform.GetChild(0).localScale = transform.GetChild(0).localScale.With(y : _scaley * _scale);
		}else{
			if (spr){
				spr.scale = spr.scale.With(x : _scalex * _scale);
				spr.scale = spr.scale.With(y : _scaley * _scale);
			}else{
				foreach (tk2dSprite item in GetComponentsInChildren(typeof(tk2dSprite),true)) {
					item.scale = item.scale.With(x : _scalex * _scale);
					item.scale = item.scale.With(y : _scaley * _scale);
				}
				Transform nm= transform.FindChild("newMain");
				if(nm){
					nm.localScale = nm.localScale.With(x : _scalex * _scale);
					nm.localScale = nm.localScale.With(y : _scaley * _scale);
				}
			}
			// Relies on the BoxCollider added in Awake; refit because bounds change with the new
			// scale.
			BoxCollider bd=(BoxCollider)GetComponent(typeof(BoxCollider));
			if (renderer) {
				bd.center=renderer.bounds.center-transform.position;
				bd.extents=renderer.bounds.extents;
			}
			else{
				bd.center=transform.GetChild(0).renderer.bounds.center-transform.position;
				bd.extents=transform.GetChild(0).renderer.bounds.extents;
			}
		}			
	}
}

//Editor
public partial class Decor{
	public virtual void OnDrawGizmos (){
		if ((Camera.current.cullingMask & (1 << gameObject.layer)) == 0) return;
		if(EditorController.EditMode && EditorController.EditDecors){
			Bounds bb=collider.bounds;
			// Draws the collider bounds as a rectangle at z = 0 plus both diagonals, red for the
			// editor's selected object and yellow otherwise.
			Color c=Color.yellow;
			if (EditorController.instance.selectedObject == this) c = Color.red;
			Gizmos.color=c;
			Gizmos.DrawLine(bb.min,new Vector3(bb.min.x,bb.max.y,0));
			Gizmos.DrawLine(bb.min,new Vector3(bb.max.x,bb.min.y,0));
			Gizmos.DrawLine(new Vector3(bb.min.x,bb.max.y,0),bb.max);
			Gizmos.DrawLine(new Vector3(bb.max.x,bb.min.y,0),bb.max);
			Gizmos.DrawLine(bb.min,bb.max);
			Gizmos.DrawLine(new Vector3(bb.max.x,bb.min.y,0),new Vector3(bb.min.x,bb.max.y,0));
		}
	}
	
	public virtual void MouseDown(GameObject ob){
		if (!EditorController.EditMode) return;
		// Opens the parameter window in any edit mode, without the EditDecors check the drag
		// handlers use.
		EditorController.instance.OpenParamWindow(this);
	}

	public virtual void DragBegin(){
		if (!EditorController.EditMode || !EditorController.EditDecors) return;
	}
	

	private Vector2 _anchor;
	public virtual void Drag (Vector2 v){
		if (!EditorController.EditMode || !EditorController.EditDecors ) return;
		// Example: cursor x 10, anchor x 0.5, Scale 2, ScaleX 1 gives x 9. An anchor still at zero
		// makes the pivot follow the cursor.
		float x=cursor.pos_main().x - _anchor.x*Scale*ScaleX; 
		transform.position=transform.position.With(x : x);
		float y = cursor.pos_main().y - _anchor.y*Scale*ScaleY; 
		transform.position=transform.position.With(y : y);
	}
	
	public virtual void DragEnd(){
		if (!EditorController.EditMode || !EditorController.EditDecors ) return;
	}	
}
