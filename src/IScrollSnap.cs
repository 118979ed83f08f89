/// <summary>
/// Told the page a snapping scroll view has moved to.
/// </summary>
public interface IScrollSnap
{
	void ChangeScreen(int page);
}
