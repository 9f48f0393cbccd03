// имена - значения type у <event> в XML уровня
public enum cinemaTypes
{
    fade,
    cameraMove,
    unitMove,
    dialogue
}
