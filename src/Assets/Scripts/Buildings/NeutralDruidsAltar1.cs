public class NeutralDruidsAltar1 : NeutralDruidsAltar
{
}
