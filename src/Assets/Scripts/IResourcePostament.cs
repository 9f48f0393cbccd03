//место, где ресурс восстанавливается
public interface IResourcePostament
{
	bool ResourceAvailable();
	int ResourceForGet();
	int GetResourceType();
	void SetResourceType(int value);
}
