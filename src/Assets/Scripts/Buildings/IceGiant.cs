public class IceGiant : Building
{
}
