//кучка ресурса
public interface IResource
{
	int[] ResourceGet();
}
