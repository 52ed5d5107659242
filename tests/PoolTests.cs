using System.Linq;
using System.Reflection;
using UnityEngine;
using VelleNo.PoolSystem;
using Xunit;

// The frame loop and the singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bubbles.Tests
{
    public class PoolTests
    {
        private static T Prefab<T>(int _poolSize) where T : BasePooledMonoBehaviour, new()
        {
            var prefab = new GameObject("Unit").AddComponent<T>();
            prefab.SetPoolSize(_poolSize);
            return prefab;
        }

        [Fact]
        public void GetCreatesThePoolAndGrowsItWithNamesCountingOn()
        {
            var prefab = Prefab<PooledMonoBehaviour>(2);

            PooledMonoBehaviour[] units = Enumerable.Range(0, 3).Select(_ => prefab.Get<PooledMonoBehaviour>()).ToArray();

            Assert.Equal(new[] { "Unit(Clone)_0", "Unit(Clone)_1", "Unit(Clone)_2" }, units.Select(unit => unit.name));
            Assert.All(units, unit => Assert.True(unit.gameObject.activeSelf));
            Assert.All(units, unit => Assert.Equal("Pool-Unit", unit.transform.parent.name));
        }

        [Fact]
        public void CoroutineReturnMakesTheUnitAvailableAndCallsBackAfterTheDelay()
        {
            var prefab = Prefab<PooledMonoBehaviour>(1);
            var unit = prefab.Get<PooledMonoBehaviour>();
            Transform pool = unit.transform.parent;
            unit.transform.SetParent(null, false);

            unit.ReturnToPool(0);
            Assert.False(unit.gameObject.activeSelf);
            PlayerLoop.RunFrame(0.1f);
            Assert.Same(pool, unit.transform.parent);
            Assert.Same(unit, prefab.Get<PooledMonoBehaviour>());

            bool called = false;
            unit.transform.SetParent(null, false);
            unit.ReturnToPool(1f, () => called = true);
            PlayerLoop.RunFrame(0.5f);
            Assert.False(called);
            PlayerLoop.RunFrame(0.6f);
            Assert.True(called);
            Assert.Same(pool, unit.transform.parent);
        }

        [Fact]
        public void UniTaskReturnCallsBackAfterTheDelayAndTheUnitIsHandedOutAgain()
        {
            var prefab = Prefab<PooledMonoBehaviour_UniTask>(1);
            var unit = prefab.Get<PooledMonoBehaviour_UniTask>();
            bool called = false;

            unit.ReturnToPool(1f, () => called = true);
            PlayerLoop.RunFrame(0.5f);
            Assert.False(called);
            Assert.True(unit.gameObject.activeSelf);
            PlayerLoop.RunFrame(0.6f);
            Assert.True(called);
            Assert.False(unit.gameObject.activeSelf);
            Assert.Same(unit, prefab.Get<PooledMonoBehaviour_UniTask>());
        }

        [Fact]
        public void UniTaskReturnThatCompletesCancelsTheOtherPendingReturn()
        {
            var unit = Prefab<PooledMonoBehaviour_UniTask>(1).Get<PooledMonoBehaviour_UniTask>();
            bool called = false;

            unit.ReturnToPool(1f, () => called = true);
            unit.ReturnToPool(0);
            PlayerLoop.RunFrame(0.1f);
            PlayerLoop.RunFrame(1f);
            Assert.False(called);
        }

        [Fact]
        public void DestroyPoolUnitsDestroysOnlyTheWaitingUnits()
        {
            var prefab = Prefab<PooledMonoBehaviour>(2);
            var handedOut = prefab.Get<PooledMonoBehaviour>();
            var waiting = prefab.Get<PooledMonoBehaviour>();
            waiting.gameObject.SetActive(false);
            var pool = (Pool)typeof(BasePooledMonoBehaviour).GetField("pool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(prefab);

            pool.DestroyPoolUnits();

            Assert.True(waiting == null);
            Assert.False(handedOut == null);
            Assert.Equal("Unit(Clone)_0", prefab.Get<PooledMonoBehaviour>().name);
        }
    }
}
