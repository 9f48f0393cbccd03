/*
 * Decor subtype that adds only an empty Start, so Decor supplies its behaviour.
 */
using UnityEngine;

public class DecorFire : Decor{	
	
	public virtual void Start (){
	}		
}
