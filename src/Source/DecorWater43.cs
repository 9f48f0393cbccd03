/*
 * Empty Decor subtype; all behaviour comes from the Decor base class.
 */
using UnityEngine;

public class DecorWater43 : Decor{	
}
