using System;

/// <summary>
/// One statistic: its key, its label and how its value is shown ("string", "float", "time", else
/// whole).
/// </summary>
[Serializable]
public class StatsCategory
{
	public string key;
	public string label;
	public string valueType;
}
