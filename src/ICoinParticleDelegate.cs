// Told when a coin particle has arrived and gone.
public interface ICoinParticleDelegate
{
	void ParticleGone();
}
