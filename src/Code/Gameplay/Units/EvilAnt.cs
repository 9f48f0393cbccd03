// злой древень из катсцен: стоит или ходит по точкам, как Мортесса
[System.Serializable]
public class EvilAnt : Mortessa {
}
