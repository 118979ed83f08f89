/// <summary>
/// Told when a GenericButton is pressed, highlighted and released.
/// </summary>
public interface IGenericButtonDelegate
{
	void DidPressButton(GenericButton button);
	void OnHighlightButton(GenericButton button);
	void OnUnhighlightButton(GenericButton button);
}
