//блокер, который можно убрать
public interface IBlocker
{
	int[] NeedToRemove();
}
