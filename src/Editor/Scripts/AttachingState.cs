// what the editor is doing with the waypoint held near another one
public enum AttachingState
{
    undefined,
    TryToAttach,
    TryToDeattach
}
