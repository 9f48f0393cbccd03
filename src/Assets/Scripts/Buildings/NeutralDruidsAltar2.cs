public class NeutralDruidsAltar2 : NeutralDruidsAltar
{
}
