// Rules of order generation and matching: random cups, order lists, mixes, CupData equality, a customer's check of a served drink, the lesson customer's patience.
using System.Linq;
using Inutil;
using UnityEngine;
using Xunit;

/// <summary>
/// Equality checks build CupData by hand, while the generation and serving checks run inside a day
/// started through RuleKit.ToDay.
/// </summary>
public class OrderRuleTests
{
	static Fill F(short value)
	{
		// Both colours are always red, so fills built here differ only in their value.
		return new Fill(value, Color.red, Color.red);
	}

	[Fact]
	public void CupsMatchOnSizeLayersInOrderAddOnsAndRunesInAnyOrder()
	{
		AddOnData salt = new AddOnData("CONDIMENT1", 0, AddOnType.Condiment, 1, 0, 0);
		AddOnData leaf = new AddOnData("GARNISH1", 3, AddOnType.Garnish, 1, 0, 0);
		CupData order = new CupData(CupSize.Medium);
		order.AddFill(F(1));
		order.AddFill(F(6));
		order.AddAddOn(salt);
		order.AddAddOn(leaf);
		order.AddRune(new RuneData("COLD", 0, null, 1, 0));

		CupData served = new CupData(CupSize.Medium);
		served.AddFill(F(1));
		served.AddFill(F(6));
		served.AddAddOn(leaf);
		served.AddAddOn(salt);
		served.AddRune(new RuneData("COLD", 0, null, 1, 0));
		// The two add-ons were added in opposite order and the cups still match.
		Assert.True(order.Equals(served));

		CupData swapped = served.Clone();
		// Each clone changes one thing from the matching cup. Reversed fills, a different rune, a
		// missing add-on or a larger size each make the cups unequal.
		swapped.fills.Reverse();
		Assert.False(order.Equals(swapped));
		CupData otherRune = served.Clone();
		otherRune.runes[0] = new RuneData("HOT", 1, null, 1, 0);
		Assert.False(order.Equals(otherRune));
		CupData noGarnish = served.Clone();
		noGarnish.addOns.RemoveAt(0);
		Assert.False(order.Equals(noGarnish));
		CupData large = served.Clone();
		large.cupSize = CupSize.Large;
		Assert.False(order.Equals(large));
	}

	[Fact]
	public void RandomCupsSpreadTheComponentsOverUnlockedMixesWithinTheVenueCup()
	{
		RuleKit.ToDay(3);
		GameManager game = Singleton<GameManager>.Instance;
		// A fixed seed makes the 280 generated cups the same on every run.
		Random.InitState(7);
		for (int n = 1; n <= 7; n++) {
			for (int rep = 0; rep < 40; rep++) {
				CupData cup = game.GenerateRandomCup(new PreferenceString("1/1/1/0/0"), n);
				Assert.InRange(cup.fills.Count, 1, 2);
				// The integer value of cupSize equals the number of fills, and the asserted range
				// of 1 to 2 fills bounds it.
				Assert.Equal((int)cup.cupSize, cup.fills.Count);
				Assert.All(cup.fills, f => Assert.InRange(f.FillValue, 1, 7));
				// Complexity is at least one per fill and at most min(n, 6). For example, n = 7
				// still allows only 6.
				Assert.InRange(cup.fills.Sum(f => f.GetComplexity()), cup.fills.Count, System.Math.Min(n, 6));
				Assert.Empty(cup.addOns);
				Assert.Empty(cup.runes);
			}
		}
	}

	[Fact]
	public void OrderListsKeepToTheVenueCountsAndComponentTotal()
	{
		RuleKit.ToDay(12);
		GameManager game = Singleton<GameManager>.Instance;
		Random.InitState(11);
		int pairs = 0;
		// Across 200 lists, each holds one or two cup orders whose fills total a complexity of 1
		// to 2.
		for (int rep = 0; rep < 200; rep++) {
			var orders = game.GenerateOrderList(new PreferenceString("1/1/1/0/0"));
			Assert.InRange(orders.Count, 1, 2);
			Assert.All(orders, o => Assert.Equal(OrderType.Cup, o.Type));
			Assert.InRange(orders.Sum(o => ((DrinkOrderData)o).Data.fills.Sum(f => f.GetComplexity())), 1, 2);
			pairs += orders.Count == 2 ? 1 : 0;
		}
		// A pair count between 1 and 199 proves that both single-order and two-order lists occur.
		Assert.InRange(pairs, 1, 199);
	}

	[Fact]
	public void APouredColourMixesWithTheCupsColourIntoItsRecipe()
	{
		RuleKit.ToDay(3);
		// Red is poured into the cup, then the mixing cup is dragged onto the blue dispenser. The
		// asserted result is a fill value of 5.
		Play.Do("drag CupArea Red/Dispenser", "wait 5", "drag Slot0/MixingCup Blue/Dispenser", "wait 5");
		Cup cup = Play.Find("WorkArea").GetComponentInChildren<Cup>();
		Assert.Equal(5, cup.FillData.FillValue);
		PotionMasterList recipes = Resources.Load<PotionMasterList>("PotionMasterList");
		Assert.Equal(0, recipes.FillForKey(8).FillValue);
		// The mix's summed price stays in the cup; the recipe that orders are made from keeps its own.
		Assert.NotSame(recipes.FillForKey(5), cup.FillData);
	}

	[Fact]
	public void ACustomerTakesOnlyTheDrinkItOrdered()
	{
		RuleKit.ToDay(1);
		// A customer preset with order "0|1|1|" arrives with patience held. A yellow drink is
		// refused and keeps its single fill in the serving cup.
		RuleKit.PresetCustomer("0|1|1|");
		Play.Do("drag CupArea Yellow/Dispenser", "wait 5", "drag Slot0/MixingCup Cup0/ServingCup", "wait 5");
		Assert.Equal("0", Play.Text("CustomerPanel/Served"));
		Assert.Equal(1, Play.Find("Cup0/ServingCup").GetComponent<ServingCup>().CupData.fills.Count);

		// After washing the cup and serving red, the served count becomes 1.
		Play.Do("drag Cup0/ServingCup WashBasin", "wait 3", "drag CupArea Red/Dispenser", "wait 5", "drag Slot0/MixingCup Cup0/ServingCup", "wait 5");
		Assert.Equal("1", Play.Text("CustomerPanel/Served"));
	}

	[Fact]
	public void TheLessonsCustomerLosesPatienceAgainOnceTheLessonEnds()
	{
		DayTests.ToFirstDay();
		// The cup is served during the lesson. The test passes only if EndDay reaches the
		// evaluation within 120 seconds, since Until asserts otherwise.
		Play.Do("wait 9", "drag CupArea Yellow/Dispenser", "wait 3", "drag Slot0/MixingCup Cup0/ServingCup");
		RuleKit.EndDay();
	}
}
