/*
 * A blocker that adds nothing to Building's behaviour.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerTroll : Building, IBlocker
{
}
