/*
 * A neutral totem that Aerin restores in one visit. AerinReached switches Aerin to pickup and
 * starts a five-second countdown that reports progress. When it ends, AerinFinished raises Level
 * from 0 to 1, cross-fades the broken sprites into the worked ones and fires the "off" trigger on
 * the sandstorm animator in the map. NeedToUpgrade asks for five of each resource until Level is
 * 1.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class NeutralWindTotem : Building, INeutral
{
	public NeutralWindTotem ()
	{
		
	}
	
	/// <summary>
	/// Инициализация
	/// </summary>
	public override void Initialize ()
	{				
			AccessLevels = new int[] { 0, 1 };
	
		// Получение объектов, хранящих уровни
		Transform brokenLvl = this.transform.FindChild ("Broken");
		Transform workedLvl = this.transform.FindChild ("Worked");
		// Array index matches Level, with 0 for broken and 1 for worked; AnimFade depends on this
		// order.
		ObjectLevels = new Transform[] { brokenLvl, workedLvl };
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	/// <summary>
	/// При небходимости обработки одного из ресурсов
	/// </summary>
	public override void AerinReached()
	{
		base.AerinReached();

		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		
		StartCoroutine(ReturnAfterWork());
	}

	/// <summary>
	/// Анимация постепенного проявления нужного спрайта
	/// </summary>
	public override IEnumerator AnimFade()
	{
		// Must run only after Level has been raised, so with Level 1 it fades index 0 out and
		// index 1 in.
		int _oldLevel = Level - 1;
		int _currentLevel = Level;
		
		// The old level is shown again so its sprites stay visible while they fade out.
		ObjectLevels[_oldLevel].active = true;
		
		Component[] broken = ObjectLevels[_oldLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[_currentLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[_oldLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[_currentLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);

		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0f;
		
		while(tmr < 1f) {
			// Alpha follows the summed frame time, so the fade lasts about one second; the old
			// level is then hidden.
			tmr += Time.deltaTime;
			
			foreach(tk2dSprite t in broken) {
				spr = t;
				Color c = spr.color;
				c.a = 1 - tmr;
				spr.color = c;
			}
			
			foreach (tk2dSprite t in worked) {
				spr = t;
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}

			foreach(SpriteRenderer t in broken_) {
				spr_ = t;
				Color c = spr_.color;
				c.a = 1 - tmr;
				spr_.color = c;
			}
			
			foreach (SpriteRenderer t in worked_) {
				spr_ = t;
				Color c = spr_.color;
				c.a = tmr;
				spr_.color = c;
			}
			
			yield return null;
		}
		
		ObjectLevels[_oldLevel].active = false;
	}

	/// <summary>
	/// Отсчет для анимации сбора (перед AerinFinished)
	/// </summary>
	public override IEnumerator ReturnAfterWork()
	{
		float tmr = 0f;
		
		while(tmr < 5) {
			tmr += Time.deltaTime;
			// The fraction of five seconds, e.g. 2.5 seconds elapsed reports 0.5.
			UpdateProgress(tmr/5);	// Отправляем прогресс постройки
			
			yield return null;
		}
		
		AerinFinished();
	}

	/// <summary>
	/// После анимации сбора ресурса
	/// </summary>
	public override void AerinFinished()
	{
		base.AerinFinished();
		
		BuildingsController.instance.UpdateSelect();
		
		// Raised before AnimFade starts, because AnimFade treats Level - 1 as the outgoing object.
		Level += 1;
		
		StartCoroutine(AnimFade());
		
		Animator anim = (Animator)LevelController.instance.transform.FindChild("Map/level22/sandstorm").GetComponent(typeof(Animator));
		anim.SetTrigger("off");
	}
	
	/// <summary>
	/// Необходимо для апгрейда перед Постройкой
	/// </summary>
	/// <returns></returns>
	public override int[] NeedToUpgrade()
	{
		if(Level != 1) {
			return new int[] { 5, 5, 5, 5 };
		}
		else {
			return new int[] { 0, 0, 0, 0 };
		}
	}
}
