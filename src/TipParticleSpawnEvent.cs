// Sent when a tip's coin particle appears, so the game frame can fly it to the coin counter.
using UnityEngine;

public class TipParticleSpawnEvent : GameEvent
{
	public GameObject particle;
}
