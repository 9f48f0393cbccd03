// корабль из катсцен: стоит или плывёт по точкам, как ходит Мортесса
[System.Serializable]
public class Ship : Mortessa {
}
