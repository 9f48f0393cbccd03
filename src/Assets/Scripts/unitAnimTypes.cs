/// <summary>
/// Four unit animation kinds: stay, go, anim and rotate.
/// </summary>
public enum unitAnimTypes
{
    stay,
    go,
    anim,
    rotate
}
