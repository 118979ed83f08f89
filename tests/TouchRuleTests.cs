// Rules of drag and drop: a cup dropped where nothing takes it snaps back; a poured cup's stream; runes on serving cups.
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchRuleTests
{
	[Fact]
	public void ACupDroppedWhereNothingTakesItSnapsBackToItsSlot()
	{
		RuleKit.ToDay(1);
		Play.Do("drag CupArea Red/Dispenser", "wait 5");
		GameObject cup = Play.Find("Slot0/MixingCup");
		Vector3 at = cup.transform.position;
		Play.Do("drag Slot0/MixingCup CupArea");
		Assert.Equal(at, cup.transform.position);
	}

	[Fact]
	public void ACupPouredIntoAServingCupStreamsDownItsDropHeight()
	{
		RuleKit.ToDay(1);
		RuleKit.PresetCustomer("0|1|1|");
		Play.Do("drag CupArea Red/Dispenser", "wait 5");
		MeshFilter line = Play.Find("Slot0/MixingCup/Line").GetComponent<MeshFilter>();
		Play.Do("drag Slot0/MixingCup Cup0/ServingCup", "wait 5");
		Assert.Equal(-54f, line.mesh.vertices.Min(v => v.y));
	}

	[Fact]
	public void ARuneFromALevelZeroSpawnerLandsTheCupStillTakesAFillAndTheSpawnerRestsForItsRestockTime()
	{
		RuleKit.ToDay(1, save => save.SetKeyValue("COLD_RUNE_UNLOCK_KEY", 1));
		RuleKit.PresetCustomer("0|1|1|");
		Play.Do("drag RuneSpawner Cup0/ServingCup", "wait 2");
		ServingCup cup = Play.Find("Cup0/ServingCup").GetComponent<ServingCup>();
		Assert.Single(cup.CupData.runes);
		Assert.Equal(4f, cup.CupData.price);

		Assert.Equal(0, RunesOnPress());
		Play.Do("drag CupArea Red/Dispenser", "wait 5", "drag Slot0/MixingCup Cup0/ServingCup", "wait 5");
		Assert.Single(cup.CupData.fills);
		Assert.Equal(1, RunesOnPress());
	}

	static int RunesOnPress()
	{
		Vector3 at = Play.Find("RuneSpawner").transform.position;
		Engine.PointerDown(at);
		Engine.Step(1f / 30f);
		int runes = Object.FindObjectsOfType<Rune>().Length;
		Engine.PointerUp(at);
		Engine.Run(0.5f);
		return runes;
	}
}
