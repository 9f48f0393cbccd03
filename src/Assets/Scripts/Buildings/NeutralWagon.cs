using UnityEngine;
using System.Collections;

public class NeutralWagon : Building
{
}
