using System;
using System.Linq;
using System.Reflection;
using NaughtyAttributes;
using UnityEngine;
using Xunit;

namespace Bubbles.Tests
{
    public class GameTests
    {
        private static GoalReachedNotifier Goal(Action _onVictory)
        {
            var goal = new GameObject("Goal");
            goal.AddComponent<Collider>();
            var notifier = goal.AddComponent<GoalReachedNotifier>();
            notifier.OnVictoryNotify += _onVictory;
            return notifier;
        }

        private static Collider Reaching(string _layerName) =>
            new GameObject(_layerName) { layer = LayerMask.NameToLayer(_layerName) }.AddComponent<Collider>();

        [Fact]
        public void VictoryFiresAtEveryFifteenthBubbleAndOtherLayersDoNotCount()
        {
            int victories = 0;
            GameObject goal = Goal(() => victories++).gameObject;

            goal.SendMessage("OnTriggerEnter", Reaching(LayerNames.Obstacle));
            for (int bubbles = 1; bubbles <= 30; bubbles++)
            {
                goal.SendMessage("OnTriggerEnter", Reaching(LayerNames.Bubble));
                Assert.Equal(bubbles / 15, victories);
            }
        }

        [Fact]
        public void TheInspectorButtonFiresVictory()
        {
            int victories = 0;
            GoalReachedNotifier goal = Goal(() => victories++);

            typeof(GoalReachedNotifier).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(method => method.IsDefined(typeof(ButtonAttribute))).Invoke(goal, null);

            Assert.Equal(1, victories);
        }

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
