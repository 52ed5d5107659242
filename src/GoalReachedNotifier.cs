/*
 * Counts bubbles entering this object's trigger collider and raises a victory event once the count
 * reaches a serialized goal, then starts counting again from zero; a static handle exposes the
 * first instance for subscribers.
 */
using NaughtyAttributes;
using System;
using UnityEngine;

public class GoalReachedNotifier : MonoBehaviour
{
    private static GoalReachedNotifier instance;
    public static GoalReachedNotifier Instance => instance;

    public event Action OnVictoryNotify = () => { };

    [SerializeField] private int bubblesToReachedGoal = 15;

    private int currentBubbleCount;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var layerName = LayerMask.LayerToName(other.gameObject.layer);
        // Colliders on any layer other than the one named LayerNames.Bubble are ignored.
        if (layerName != LayerNames.Bubble)
            return;

         currentBubbleCount += 1;

        // With the default 15, victory fires on the 15th bubble, then counting restarts from zero.
        if (currentBubbleCount >= bubblesToReachedGoal)
        {
            OnVictoryNotify?.Invoke();
            ResetBubbles();
        }
    }

    private void ResetBubbles()
    {
        currentBubbleCount = 0;
    }

    /// <summary>
    /// An editor button that fires the victory event but leaves the bubble count unchanged.
    /// </summary>
    [Button]
    private void TestVictory()
    {
        OnVictoryNotify?.Invoke();
    }
}
