using UnityEngine;

/// <summary>
/// Sent when a tip's coin particle appears, so the game frame can fly it to the coin counter.
/// </summary>
public class TipParticleSpawnEvent : GameEvent
{
	public GameObject particle;
}
