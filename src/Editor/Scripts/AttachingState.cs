// что редактор делает с точкой, поднесённой к другой
public enum AttachingState
{
    undefined,
    TryToAttach,
    TryToDeattach
}
