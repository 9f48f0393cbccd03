using UnityEngine;
using System.Collections;

public class NeutralYeti : Building
{
}
