// What claiming an achievement gives.
public enum AchievementRewardType
{
	Coins,
	RubyGems,
	SapphireGems
}
