/// <summary>
/// Serving cup sizes; each value is the cup's number of layers.
/// </summary>
public enum CupSize
{
	Small = 1,
	Medium = 2,
	Large = 3
}
