// Rules of the balance helpers: per-level upgrade strings, the layer splitter, the weighted draw, days completed.
using System.Linq;
using Xunit;

public class BalanceRuleTests
{
	[Fact]
	public void UpgradeStringsReadZeroBasedLevelsAndReparseAfterAChange()
	{
		UpgradeString prices = new UpgradeString { UpgradeSequence = "10/20/35" };
		Assert.Equal(3, prices.Count);
		Assert.Equal(20, prices.GetIntForLevel(1));
		UpgradeString copy = prices.Copy();
		prices.UpgradeSequence = "0.5/1.5";
		Assert.Equal(1.5f, prices.GetFloatForLevel(1));
		Assert.Equal(2, prices.Count);
		Assert.Equal(35, copy.GetIntForLevel(2));
	}

	[Theory]
	[InlineData(1, 3, 3, true)]
	[InlineData(4, 3, 3, false)]
	[InlineData(9, 2, 3, true)]
	public void SequencesSplitTheSumIntoBoundedPartsOrFillEveryPartWhenItIsTooBig(int sum, int length, int max, bool allowZero)
	{
		UnityEngine.Random.InitState(3);
		for (int rep = 0; rep < 50; rep++) {
			int[] parts = Balance.SequenceGenerator(sum, length, max, allowZero);
			if (sum > length * max) {
				Assert.Equal(Enumerable.Repeat(max, length), parts);
				continue;
			}
			Assert.Equal(sum, parts.Sum());
			Assert.All(parts, p => Assert.InRange(p, 1, max));
			Assert.InRange(parts.Length, allowZero ? 1 : length, length);
		}
	}

	[Fact]
	public void TheWeightedDrawFollowsTheWeightsAndGivesTheLengthWhenAllAreZero()
	{
		UnityEngine.Random.InitState(5);
		int[] counts = new int[5];
		for (int i = 0; i < 4000; i++)
			counts[Balance.WeightedRandomizer(new[] { 0, 3, 0, 1, 0 })]++;
		Assert.Equal(0, counts[0] + counts[2] + counts[4]);
		Assert.InRange(counts[1], 2800, 3200);
		Assert.Equal(3, Balance.WeightedRandomizer(new[] { 0, 0, 0 }));
	}

	[Fact]
	public void DaysCompletedCountOnlyUnlockedVenues()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 3);
		PlayerData.Instance.SetKeyValue("VENUE1_DAYS", 4);
		Assert.Equal(3, Balance.CountDaysCompleted());
		PlayerData.Instance.SetKeyValue("VENUES_UNLOCKED", 2);
		Assert.Equal(7, Balance.CountDaysCompleted());
	}
}
