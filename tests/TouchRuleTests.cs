// Rules of drag and drop: refused drops snap back, a move tells the old area before the new one; runes on serving cups.
using System.Collections.Generic;
using Lanretor.Touch;
using UnityEngine;
using Xunit;

public class TouchRuleTests
{
	class Recorder : IDropDelegate, IDraggableDelegate
	{
		public string name;
		public bool allow;
		public List<string> log;

		public bool ShouldAllowDrop(Draggable draggable) { return allow; }
		public void DidDrop(Draggable draggable) { log.Add(name + " took"); }
		public void DidRemove(Draggable draggable) { log.Add(name + " let go"); }
		public void OnDropAreaSelect() { }
		public void OnDropAreaDeselect() { }
		void IDraggableDelegate.DidDrop(Draggable draggable) { log.Add("dropped"); }
		public void DidFailDrop(Draggable draggable) { log.Add("failed"); }
	}

	static DropArea Area(string name, float x, bool allow, List<string> log)
	{
		GameObject area = new GameObject(name);
		area.transform.position = new Vector3(x, 100, 0);
		area.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		DropArea drop = area.AddComponent<DropArea>();
		drop.dropDelegate = new Recorder { name = name, allow = allow, log = log };
		return drop;
	}

	[Fact]
	public void ARefusedDropSnapsBackAndAMoveTellsTheOldAreaBeforeTheNewOne()
	{
		Play.Boot();
		List<string> log = new List<string>();
		DropArea home = Area("home", 100, true, log);
		Area("shut", 300, false, log);
		Area("open", 500, true, log);
		GameObject item = new GameObject("item");
		item.transform.position = new Vector3(100, 100, 0);
		item.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		Draggable drag = item.AddComponent<Draggable>();
		drag.draggableDelegate = new Recorder { log = log };
		home.AddDraggable(drag);

		Program.Drag(new Vector3(100, 100, 0), new Vector3(300, 100, 0));
		Assert.Equal(new Vector3(100, 100, 0), item.transform.position);
		Program.Drag(new Vector3(100, 100, 0), new Vector3(500, 100, 0));
		Assert.Equal(new[] { "failed", "home let go", "open took", "dropped" }, log);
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
