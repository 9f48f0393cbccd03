using UnityEngine;
using System.Collections;

public class NeutralDoor : Building
{
}
