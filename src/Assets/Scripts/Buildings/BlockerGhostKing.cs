using UnityEngine;
using System.Collections;

public class BlockerGhostKing : Building, IBlocker
{
}
