//предмет, который подбирают
public interface IItem
{
}
