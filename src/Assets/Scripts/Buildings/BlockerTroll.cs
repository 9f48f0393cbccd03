using UnityEngine;
using System.Collections;

public class BlockerTroll : Building, IBlocker
{
}
