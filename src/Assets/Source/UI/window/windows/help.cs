/*
 * Shows a help window with four pages, p1 to p4, under window/content. Show resets to page 1 of 4.
 * Left and Right step within 1..count and redraw. SetScreen activates only the current page and
 * writes the "p/count" counter.
 */
using UnityEngine;
 
using System;

[Serializable]
public class windowHelp : ui_window
{
	static public windowHelp instance;
	private int p;
	private int count;

	public override void Awake()
	{
		instance = this;
	}
	
	public override void Start()
	{
		if(!Application.isPlaying) return;
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Ok();
		((clickable)transform.FindChild("window/header/button_x").GetComponent(typeof(clickable))).OnClick = ob => Hide();
		((clickable)transform.FindChild("window/footer/arrow_left").GetComponent(typeof(clickable))).OnClick = ob => Left();
		((clickable)transform.FindChild("window/footer/arrow_right").GetComponent(typeof(clickable))).OnClick = ob => Right();
	
	}		
	
	public override void Show()
	{
		clickManager.instance.Lock(transform);
		// Each Show restarts at the first page. Setting count here means SetScreen and the arrows
		// rely on Show having run first.
		p = 1;
		count = 4;
		SetScreen();
		base.Show();
	}
	
	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}
	
	public override void Ok()
	{
		Hide();
	}
	
	public override void SetScreen()
	{
		for(int i = 1; i <= count; i++)
			transform.FindChild("window/content/p"+i).active = i == p;
		tk2dTextMesh t = (tk2dTextMesh)transform.FindChild("window/footer/count/text").GetComponent(typeof(tk2dTextMesh));
		t.text = p + "/" + count;
		t.Commit();
	}
	
	/// NAV
	public override void Right()
	{
		// Paging does not wrap: on the last page Right only redraws.
		if(p < count) p++;
		SetScreen();
	}
	
	public override void Left()
	{
		if(p > 1) p--;
		SetScreen();
	}
}	
