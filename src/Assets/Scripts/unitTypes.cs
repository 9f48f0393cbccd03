// order follows the unit grid of the cutscene editor
public enum unitTypes
{
    aerin,
    worker,
    healer,
    jim,
    mortess,
    ship,
    troll,
    ork,
    ant,
    citizen,
    yeti,
    monk,
    car
}
