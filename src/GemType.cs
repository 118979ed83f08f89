// The kinds of gem.
public enum GemType
{
	Ruby,
	Sapphire
}
