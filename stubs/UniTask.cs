// Stand-in for UniTask, which is not served here: an awaitable that async methods return, and waits
// that the engine stand-in's frame loop ends. Continuations run on that loop, never on a captured
// SynchronizationContext.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update,
        LastPostLateUpdate
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Task task;

        internal UniTask(Task _task) => task = _task;

        public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter() => task.ConfigureAwait(false).GetAwaiter();

        /// <summary>
        /// Resumes on the next frame's Update, or at the end of the frame for LastPostLateUpdate.
        /// </summary>
        public static UniTask Yield(PlayerLoopTiming _timing, CancellationToken cancellationToken = default) =>
            WaitUntil(_timing, () => true, cancellationToken);

        public static UniTask WaitForSeconds(float _duration, bool _ignoreTimeScale, PlayerLoopTiming _timing, CancellationToken _cancellationToken)
        {
            float end = Time.time + _duration;
            return WaitUntil(_timing, () => Time.time >= end, _cancellationToken);
        }

        private static UniTask WaitUntil(PlayerLoopTiming _timing, Func<bool> _isDone, CancellationToken _cancellationToken)
        {
            var source = new TaskCompletionSource();
            _cancellationToken.Register(() => source.TrySetCanceled(_cancellationToken));
            (_timing == PlayerLoopTiming.Update ? PlayerLoop.update : PlayerLoop.endOfFrame)
                .Add(() => source.Task.IsCompleted || _isDone() && source.TrySetResult());
            return new UniTask(source.Task);
        }
    }

    public struct UniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder builder;

        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(builder.Task);

        public void Start<TStateMachine>(ref TStateMachine _stateMachine) where TStateMachine : IAsyncStateMachine =>
            builder.Start(ref _stateMachine);

        public void SetStateMachine(IAsyncStateMachine _stateMachine) => builder.SetStateMachine(_stateMachine);

        public void SetResult() => builder.SetResult();

        public void SetException(Exception _exception) => builder.SetException(_exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter _awaiter, ref TStateMachine _stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            builder.AwaitOnCompleted(ref _awaiter, ref _stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter _awaiter, ref TStateMachine _stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            builder.AwaitUnsafeOnCompleted(ref _awaiter, ref _stateMachine);
    }
}
