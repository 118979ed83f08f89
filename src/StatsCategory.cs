// One statistic: its key, its label and how its value is shown ("string", "float", "time", else whole).
using System;

[Serializable]
public class StatsCategory
{
	public string key;
	public string label;
	public string valueType;
}
