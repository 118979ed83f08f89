/// <summary>
/// Told when a coin particle has arrived and gone.
/// </summary>
public interface ICoinParticleDelegate
{
	void ParticleGone();
}
