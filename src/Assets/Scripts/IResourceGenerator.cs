//здание, которое производит ресурс
public interface IResourceGenerator
{
	int ResourceForGet();
	float ResourceTime();
	float TotalTime();
}
