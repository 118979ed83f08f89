// Told the page a snapping scroll view has moved to.
public interface IScrollSnap
{
	void ChangeScreen(int page);
}
