//нейтральное строение, которое можно улучшить
public interface INeutral
{
	int[] NeedToUpgrade();
}
