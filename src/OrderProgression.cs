using System;

/// <summary>
/// Weights for a count drawn on the days from startDay to endDay (open-ended when endDay is below
/// startDay).
/// </summary>
[Serializable]
public class OrderProgression
{
	public int startDay;
	public int endDay;
	public PreferenceString chance;
}
