/*
 * Base for components that a Pool recycles. The first Get on a prefab creates that prefab's Pool,
 * which instantiates copies and takes them back through the OnReturnToPool event raised whenever a
 * copy is disabled. Subclasses define how ReturnToPool disables the object, optionally after a
 * delay.
 */
using System;
using UnityEngine;

namespace VelleNo.PoolSystem
{
    public abstract class BasePooledMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Number of copies each pool growth instantiates; SetPoolSize changes it for later
        /// growths.
        /// </summary>
        [SerializeField] private int initialPoolSize = 10;
        
        [HideInInspector] [SerializeField] protected Pool pool;
        protected Transform originalParent;
        
        public Action<BasePooledMonoBehaviour> OnReturnToPool = (x) => { };
        public int InitialPoolSize => initialPoolSize;

        public abstract void ReturnToPool(float _delay = 0, Action _doItAfterSeconds = null);

        public virtual void OnEnable() { }

        /// <summary>
        /// Disabling raises the event, which Pool handles by queueing this instance as available
        /// again.
        /// </summary>
        public virtual void OnDisable() => OnReturnToPool.Invoke(this);

        public T Get<T>(Transform _parent = null, bool _enable = true) where T : BasePooledMonoBehaviour
        {
            // Get is called on the prefab. Its pool is created lazily and kept in the serialized
            // field, so later Gets reuse it.
            if (pool == null)
                pool = Pool.GetPool(this, _parent);

            T temp = pool.Get<T>();
            if (_enable)
                temp.gameObject.SetActive(true);

            return temp;
        }

        public T Get<T>(Vector3 _position, Quaternion _rotation, Transform _parent = null) where T : BasePooledMonoBehaviour
        {
            T temp = Get<T>(_parent);
            temp.transform.SetPositionAndRotation(_position, _rotation);
            return temp;
        }

        public void ReturnToPool(Transform _targetParent, float _delay = 0, Action _doItAfterSeconds = null)
        {
            if (_targetParent != null)
                transform.SetParent(_targetParent, false);

            // Reparenting happens first, before the subclass's return logic runs.
            ReturnToPool(_delay, _doItAfterSeconds);
        }

        protected void CheckIfItNeedsToReturnToOriginalParent()
        {
            if (pool == null)
                Debug.LogError("Oool is null");

            if (transform.parent != pool.transform)
                transform.SetParent(pool.transform, false);
        }

        public virtual void InitPooledBehaviour(string _newObjName, Transform _parent)
        {
            gameObject.name += _newObjName;
            transform.SetParent(_parent, true);
            gameObject.SetActive(false);
        }

        public void SetPoolSize(int _poolSize) => initialPoolSize = _poolSize;
    }
}
