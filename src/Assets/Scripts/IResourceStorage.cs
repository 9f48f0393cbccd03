//хранилище с запасом ресурса
public interface IResourceStorage
{
	int ResourceForGet();
	int GetAmount();
	void SetAmount(int value);
}
