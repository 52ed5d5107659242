using System;
using System.Collections;
using UnityEngine;

namespace VelleNo.PoolSystem
{
    public class PooledMonoBehaviour : BasePooledMonoBehaviour
    {
        public override void ReturnToPool(float _delay = 0, Action _doItAfterSeconds = null)
        {
            // A zero delay skips the callback and just disables the object.
            if (_delay == 0) {
                pool.StartCoroutine(Vanished());
            }else {
                StartCoroutine(ReturnToPoolAfterSeconds(_delay, _doItAfterSeconds));
            }
        }

        private IEnumerator Vanished()
        {
            gameObject.SetActive(false);
            // Runs on the pool, as disabling the object stops its own coroutines; waiting until the
            // end of the frame lets the disable finish before the object is reparented under the pool.
            yield return new WaitForEndOfFrame();
            CheckIfItNeedsToReturnToOriginalParent();
        }

        private IEnumerator ReturnToPoolAfterSeconds(float _delay, Action _doItAfterSeconds)
        {
            yield return new WaitForSeconds(_delay);
            if (_doItAfterSeconds != null)
            {
                _doItAfterSeconds?.Invoke();
            }
            pool.StartCoroutine(Vanished());
            CheckIfItNeedsToReturnToOriginalParent();
        }   
    }
}
