/// <summary>
/// The currencies an achievement reward can pay: coins, ruby gems or sapphire gems.
/// </summary>
public enum AchievementRewardType
{
	Coins,
	RubyGems,
	SapphireGems
}
