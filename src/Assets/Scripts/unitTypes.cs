// порядок - как в сетке юнитов редактора катсцен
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
