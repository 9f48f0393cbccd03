// тролль из катсцен: стоит или ходит по точкам, как Мортесса
[System.Serializable]
public class Troll : Mortessa {
}
