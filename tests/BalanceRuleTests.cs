// Rules of the balance: the layer splitter.
using System.Linq;
using Xunit;

public class BalanceRuleTests
{
	[Theory]
	[InlineData(1, 3, 3, true)]
	[InlineData(4, 3, 3, false)]
	[InlineData(9, 2, 3, true)]
	public void SequencesSplitTheSumIntoBoundedPartsOrFillEveryPartWhenItIsTooBig(int sum, int length, int max, bool allowZero)
	{
		// Seeding the shared Random makes every run of this test draw the same splits.
		UnityEngine.Random.InitState(3);
		for (int rep = 0; rep < 50; rep++) {
			int[] parts = Balance.SequenceGenerator(sum, length, max, allowZero);
			// For sum 9, length 2 and max 3, 9 exceeds 2 × 3 = 6, so every part must be filled to
			// max: {3, 3}.
			if (sum > length * max) {
				Assert.Equal(Enumerable.Repeat(max, length), parts);
				continue;
			}
			Assert.Equal(sum, parts.Sum());
			Assert.All(parts, p => Assert.InRange(p, 1, max));
			Assert.InRange(parts.Length, allowZero ? 1 : length, length);
		}
	}
}
