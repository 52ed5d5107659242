using System.Reflection;
using UnityEngine;
using Xunit;

namespace Bubbles.Tests
{
    public class GameTests
    {
        [Fact]
        public void SpawnHandsOutAnEnabledPlayerFromThePrefabPoolOfTheFirstGenerator()
        {
            var prefab = new GameObject("Explosion").AddComponent<ExplosionParticlePlayer>();
            var first = new GameObject("Generator").AddComponent<BubbleExplosionParticleGenerator>();
            new GameObject("Generator").AddComponent<BubbleExplosionParticleGenerator>();
            typeof(BubbleExplosionParticleGenerator).GetField("particlePlayerPrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(first, prefab);

            Assert.Same(first, BubbleExplosionParticleGenerator.Instance);
            ExplosionParticlePlayer explosion = BubbleExplosionParticleGenerator.Instance.Spawn();

            Assert.True(explosion.gameObject.activeSelf);
            Assert.Equal("Explosion(Clone)_0", explosion.name);
            Assert.Equal("Pool-Explosion", explosion.transform.parent.name);
        }
    }
}
