/*
 * Caches references to a framed panel's parts each time it is enabled, in the editor as well as in
 * play: four corners, four sliced edges, header, footer and content. Update does no work.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class ui_frame : MonoBehaviour
{
	public int width; 
	public int height;  
	private Transform frame_ur; 
	private Transform frame_ul; 
	private Transform frame_dr; 
	private Transform frame_dl; 
	private tk2dSlicedSprite frame_u; 
	private tk2dSlicedSprite frame_d; 
	private tk2dSlicedSprite frame_l; 
	private tk2dSlicedSprite frame_r; 
	private Transform frame_header; 
	private Transform frame_footer; 
	private Transform frame_content;
	private Transform frame;
	
	public void OnEnable()
	{ 
		frame=transform.FindChild("frame");
		frame_ur=transform.FindChild("frame/corner_ur");
		frame_ul=transform.FindChild("frame/corner_ul");
		frame_dr=transform.FindChild("frame/corner_dr");
		frame_dl=transform.FindChild("frame/corner_dl");
		// The u, d, l and r edges must exist under frame, since GetComponent is called on the
		// found child without a check. Header, footer and content may be missing and then stay
		// null.
		frame_u=(tk2dSlicedSprite)transform.FindChild("frame/u").GetComponent(typeof(tk2dSlicedSprite));
		frame_d=(tk2dSlicedSprite)transform.FindChild("frame/d").GetComponent(typeof(tk2dSlicedSprite));
		frame_l=(tk2dSlicedSprite)transform.FindChild("frame/l").GetComponent(typeof(tk2dSlicedSprite));
		frame_r=(tk2dSlicedSprite)transform.FindChild("frame/r").GetComponent(typeof(tk2dSlicedSprite));
		frame_header=transform.FindChild("header");
		frame_footer=transform.FindChild("footer");
		frame_content=transform.FindChild("content");
	}
	public void Update() {}
}
