using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class NeutralWell : Building, IResourceStorage
{
	private float timer = 0;		// Время для расчётов
	private int amount;		// Количество запасённой воды
	private int _timeToUpgrade;
	
	public NeutralWell ()
	{
		
	}
	
	/// <summary>
	/// При создании здания
	/// </summary>
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 9;
	}

	/// <summary>
	/// Инициализация строения
	/// </summary>
	public override void Initialize ()
	{				
		AccessLevels = new int[] { 0, 1, 2, 3, 4 };
		// Получение объектов, хранящих разные уровни
		Transform emptyLvl = this.transform.FindChild ("Empty");
		Transform brokenLvl1  = this.transform.FindChild ("Broken1");
		Transform brokenLvl2 = this.transform.FindChild ("Broken2");
		Transform brokenLvl3 = this.transform.FindChild ("Broken3");
		Transform workedLvl = this.transform.FindChild ("Worked");
		ObjectLevels = new Transform[] { emptyLvl, brokenLvl1, brokenLvl2, brokenLvl3, workedLvl };
		amount = Economics.neutralwell_start_amount;
		
		Level = 1;
		LevelMax = 4;
	}
	
	/// <summary>
	/// Обновление состояния
	/// </summary>
	public override void UpdateState()
	{
		
	}

	/// <summary>
	/// Рабочий дошёл до здания
	/// </summary>
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		
		if (Level != 4) worker.CurrentState = Worker.UnitState.Dig;
		else worker.CurrentState = Worker.UnitState.WorkWood;
		
		StartCoroutine(ReturnAfterWork(worker));
	}

	/// <summary>
	/// Анимация постепенного проявления нужного спрайта
	/// </summary>
	public override IEnumerator AnimFade()
	{
		int _oldLevel = Level - 1;
		int _currentLevel = Level;
		
		ObjectLevels[_oldLevel].active = true;
		
		Component[] broken = ObjectLevels[_oldLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[_currentLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[_oldLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[_currentLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0f;
		
		while(tmr < 1f) {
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

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0f;
		int maxtmr = (Level == 4)?Economics.neutralwell_collect_time:_timeToUpgrade;
		
		while(tmr < maxtmr) {
			tmr += Time.deltaTime;
			UpdateBuildProgress(tmr/maxtmr);	// Отправляем прогресс постройки
			
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
	}

	/// <summary>
	/// Анимация завершения работы и отправки Воркера на базу
	/// </summary>
	public override IEnumerator WorkerFinished(Worker worker)
	{
			
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;

		if (Level < 4)
		{
			WaitASec(worker);
			Level += 1;
			StartCoroutine(AnimFade());
			BuildingsController.instance.UpdateSelect();
			if (Level == 1) Achievements.instance.CheckRepairman();
			else Achievements.instance.CheckModernizer();
		}
		else
		{
			int[] bring = new int[] {0, 0, 0, 0};
			bring[Resource()] = ResourceGet();
			worker.BringResourceAmount = bring;
			worker.CurrentState = Worker.UnitState.GoBackWithItem;
			
			WaitingFor = null;
			
			worker.Run(BuildingsController.instance.GetMainBuilding());
		}
		
		return new object[0].GetEnumerator();
	}
	
	/// <summary>
	/// Сколько нужно для улучшения до следующего LVL?
	/// </summary>
	/// <returns>The to upgrade.</returns>
	public override int[] NeedToUpgrade()
	{
		if(Level != 4) {
			return new int[] { 0, 20, 0, 0 };					// Wood for Build/upgrade
		}
		else {
			return new int[] { 0, 0, 0, 0 };
		}
	}

	/// <summary>
	/// Количество ресурсов для обработки (добычи)
	/// </summary>
	/// <returns>Количество ресурсов</returns>
	public override int ResourceForGet()
	{
		if (Level == 4) {
			return Economics.neutralwell_generate;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Получение количества имеющегося ресурса
	/// </summary>
	/// <returns></returns>
	public override int GetAmount()
	{
		return amount;
	}
	
	/// <summary>
	/// Установка новой зпаси ресурса
	/// </summary>
	public override void SetAmount(int value)
	{
		amount = value;
		if (amount == 0)
			Level = 0;
	}
	
	/// <summary>
	/// Доступен ли в здании ресурс
	/// </summary>
	public override bool ResourceAvailable()
	{
		return amount > 0;
	}
	
	/// <summary>
	/// Функция обработки необходимого ресурса
	/// </summary>
	public new int ResourceGet()
	{
		if (Level != 4)
		{ return 0; }
		
		int amountToReturn = Economics.neutralwell_generate;
		
		if (amount < amountToReturn)
		{
			amountToReturn = amount;
			amount = 0;
		}
		else
		{
			amount -= amountToReturn;
		}
		
		if (amount == 0) Level = 0;
		
		return amountToReturn;
	}
	
	/// <summary>
	/// На какой ресурс работает здание.
	/// 0 - Еда, 1 - строительный материал, 2 - вода, 3 - тепло.
	/// Данные константы определены в классе Economics.
	/// </summary>
	/// <returns></returns>
	public override int Resource()
	{
		return Economics.water();
	}
}
