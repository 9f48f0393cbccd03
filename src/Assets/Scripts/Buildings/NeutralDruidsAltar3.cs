public class NeutralDruidsAltar3 : NeutralDruidsAltar
{
}
