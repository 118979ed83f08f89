/*
 * Counts achievements the player can claim: those whose own key still reads level 0 in PlayerData
 * while their condition key has reached the required amount.
 */
using UnityEngine;

public class AchievementsList : ScriptableObject
{
	[SerializeField]
	private AchievementsData[] achievementsList;

	public AchievementsData[] GetAchievementsList()
	{
		return achievementsList;
	}

	public int CountUnclaimedAchievements()
	{
		int unclaimedAchievements = 0;

		foreach (AchievementsData data in achievementsList) {
			if (PlayerData.Instance.LevelForKey (data.key) == 0) {
				if (PlayerData.Instance.LevelForKey (data.conditionKey) >= data.amountRequired) {
					unclaimedAchievements += 1;
				}
			}
		}

		return unclaimedAchievements;
	}
}
