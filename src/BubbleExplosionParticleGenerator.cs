/*
 * Keeps a static handle to the first instance that wakes and spawns explosion particle players
 * from a serialized prefab through Get.
 */
using UnityEngine;

public class BubbleExplosionParticleGenerator : MonoBehaviour
{
    [SerializeField] private ExplosionParticlePlayer particlePlayerPrefab;

    private static BubbleExplosionParticleGenerator instance;

    private void Awake()
    {
        // Later instances leave the first in place and are not destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }

    public static BubbleExplosionParticleGenerator Instance => instance;

    public ExplosionParticlePlayer Spawn()
    {
        return particlePlayerPrefab.Get<ExplosionParticlePlayer>(null, true);
    }
}
