/*
 * Sizes the front bar of a progress icon from a 0–1 fraction over a 125-unit width.
 */
using UnityEngine;

[System.Serializable]
public class icon_progress_anim : MonoBehaviour
{
	tk2dSlicedSprite bar;
    
	public void Awake()
	{
		bar=(tk2dSlicedSprite)transform.FindChild("front").GetComponent(typeof(tk2dSlicedSprite));
	}
	public void SetProgress(float p)
	{
		p=Mathf.Clamp(p,0,1);    
		float width=p*125;
		Vector2 k = bar.dimensions;
		k.x = width;
		bar.dimensions = k;

		// Keeps at least 10 units visible; for example, p = 0.05 gives 6.25, which is raised to
		// 10.
		if(bar.dimensions.x < 10)
		{
			int j=10;
			Vector2 k2 = bar.dimensions;
			k2.x = j;
			bar.dimensions = k2;
		}
	}
}
