using VelleNo.PoolSystem;

/// <summary>
/// The pooled explosion; its prefab's particle system plays on enable.
/// </summary>
public class ExplosionParticlePlayer : PooledMonoBehaviour
{
}
