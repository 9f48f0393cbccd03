/*
 * A decorative 3D animal, white rabbit by default, whose model is the ModelHolder child matching
 * its type. ClickAnim plays that model's click state when it has an Animator.
 */
using UnityEngine;
using System.Collections;

//зверёк для красоты: по клику играет анимацию
[System.Serializable]
public class NeutralAnimal : Building
{
	public enum AnimalType {Undefined, RabbitWhite, RabbitGray, Duck, Lizzard, Butterfly}
	private AnimalType _currentAnimalType;
	public Color color = Color.white;

	public override void Initialize()
	{
		Model3d = true;
		CurrentAnimalType = AnimalType.RabbitWhite;
	}

	public AnimalType CurrentAnimalType
	{
		get {return _currentAnimalType;}
		set
		{
			_currentAnimalType = value;
			// Matching uses the lower-cased enum name, so RabbitWhite activates the child named
			// "rabbitwhite".
			foreach (Transform m in transform.FindChild("ModelHolder")) m.gameObject.active = m.name == value.ToString().ToLower();
		}
	}

	public void ClickAnim()
	{
		var anim = (Animator) transform.FindChild("ModelHolder/" + _currentAnimalType.ToString().ToLower()).GetComponent(typeof(Animator));
		if (anim) anim.Play("click");
	}
}
