/*
 * Pooled component whose ReturnToPool uses UniTask. After an optional delay and callback, it waits
 * until the end of the frame, disables the object (which re-queues it through the base event) and
 * reparents it under the pool. Each enable creates a new CancellationTokenSource whose token
 * governs the waits. Cancellation ends the return quietly, and a completed return passes the
 * source to TaskUtil.RefreshToken.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace VelleNo.PoolSystem
{
    public class PooledMonoBehaviour_UniTask : BasePooledMonoBehaviour
    {    
        public CancellationTokenSource cancellationTokenSource;
        
        public override async void ReturnToPool(float _delay = 0, Action _doItAfterSeconds = null)
        {
            try
            {
                if (_delay == 0)
                    await Vanished();
                else
                    await ReturnToPoolAfterSeconds(_delay, _doItAfterSeconds);

                CancelTask();
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async UniTask Vanished()
        {
            // A return whose token is already cancelled stops here without disabling the object.
            if (cancellationTokenSource.IsCancellationRequested)
                return;

            await UniTask.Yield(PlayerLoopTiming.LastPostLateUpdate, cancellationToken: cancellationTokenSource.Token);

            // A Unity object destroyed during the wait ends the return as a cancellation does,
            // before its GameObject or Transform is touched.
            if (this == null)
                throw new OperationCanceledException();

            gameObject.SetActive(false);

            CheckIfItNeedsToReturnToOriginalParent();
        }

        private async UniTask ReturnToPoolAfterSeconds(float _delay, Action _doItAfterSeconds)
        {
            await UniTask.WaitForSeconds(_delay, false, PlayerLoopTiming.Update, cancellationTokenSource.Token);

            if (_doItAfterSeconds != null)
            {
                _doItAfterSeconds?.Invoke();
            }

            await Vanished();
            // Vanished has already reparented by this point, so this call finds the parent in
            // place and changes nothing.
            CheckIfItNeedsToReturnToOriginalParent();
        }

        public override void OnEnable()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }

        private void CancelTask()
        {
            TaskUtil.RefreshToken(ref cancellationTokenSource);
        }
   
    }
}
