/// <summary>
/// A container a Refiller watches: told when it empties, is full again, or a refill is asked for.
/// </summary>
public interface IRefillable
{
	void DidEmpty();
	void DidFull();
	void DidPressRefill();
}
