// A container a Refiller watches: told when it empties, is full again, or a refill is asked for.
public interface IRefillable
{
	void DidEmpty();
	void DidFull();
	void DidPressRefill();
}
