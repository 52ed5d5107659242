/*
 * Keeps a queue of inactive copies of one prefab and hands them out, instantiating a batch of
 * InitialPoolSize copies whenever the queue is empty. A copy enters the queue only by being
 * disabled, through its OnReturnToPool event. unitCounter numbers the copies so their names stay
 * distinct across growths, and DestroyPoolUnits resets it along with the queue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelleNo.PoolSystem
{
    public class Pool : MonoBehaviour
    {
        private BasePooledMonoBehaviour prefab;
        private BasePooledMonoBehaviour pooledObject;
        private readonly Queue<BasePooledMonoBehaviour> objects = new Queue<BasePooledMonoBehaviour>();
        private int unitCounter = 0;

        public static Pool GetPool(BasePooledMonoBehaviour _prefab, Transform _parent)
        {
            // With no parent, a new GameObject hosts the pool; otherwise the component is added to
            // the parent's GameObject.
            Pool pool = (_parent == null ? new GameObject("Pool-" + _prefab.name) : _parent.gameObject).AddComponent<Pool>();
            pool.prefab = _prefab;
            return pool;
        }

        public T Get<T>() where T : BasePooledMonoBehaviour
        {
            if (objects == null)
                Debug.LogError("Object is null");

            if (objects.Count == 0)
                GrowPool();

            if (objects.Count == 0)
                Debug.LogError("Failed To Grow Pool! ");

            return objects.Dequeue() as T;
        }

        private void GrowPool()
        {
            if (prefab == null)
                Debug.LogError("Prefab is null");

            for (int i = 0; i < prefab.InitialPoolSize; i++)
            {
                pooledObject = Instantiate(prefab);
                // Removing before adding keeps a single subscription per copy.
                pooledObject.OnReturnToPool -= AddObjectToAvailableQueue;
                pooledObject.OnReturnToPool += AddObjectToAvailableQueue;
                // The copy is subscribed first so that the disable inside InitPooledBehaviour
                // enqueues an active copy. For example, with a size of 10, the second growth names
                // copies _10 to _19.
                pooledObject.InitPooledBehaviour("_" + (i + unitCounter).ToString(), gameObject.transform);
            }

            unitCounter += prefab.InitialPoolSize;
        }

       private void OnDisable()
       {
           if (pooledObject != null)
               pooledObject.OnReturnToPool -= AddObjectToAvailableQueue;
       }

        private void AddObjectToAvailableQueue(BasePooledMonoBehaviour _pooledObject) => objects.Enqueue(_pooledObject);
    
        public void DestroyPoolUnits()
        {
            foreach (BasePooledMonoBehaviour _pooledObject in objects)
                Destroy(_pooledObject.gameObject);

            objects.Clear();
            unitCounter = 0;
        }

        public void PrintTotalUnits()
        {
            Debug.Log("<color=white>The Curent Total Number of Unit: </color>" + "<color=red>" + unitCounter.ToString() + "</color>");
        }
    }
}
