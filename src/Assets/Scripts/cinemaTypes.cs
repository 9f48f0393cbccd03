// names are the "type" strings of <event> in the level XML
public enum cinemaTypes
{
    fade,
    cameraMove,
    unitMove,
    dialogue
}
