using System;

// цель уровня: событие "<building>:<condition>" (для building == "PICKUP" - "<condition>:PICKUP:ALL")
[Serializable]
public class Task
{
	public string building;
	public string condition;
	public string text;
	public bool done;

	public Task(string building, string condition, string text)
	{
		this.building = building;
		this.condition = condition;
		this.text = text;
	}

	public string Event
	{
		get { return building == "PICKUP" ? condition + ":PICKUP:ALL" : building + ":" + condition; }
	}

	// тип объектов, над которыми висит значок цели
	public string Type
	{
		get { return Event.Split(':')[0]; }
	}
}
