/*
 * Building with no overrides, so it keeps every default from Building.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralWagon : Building
{
}
