/*
 * Declares a two-value enum naming a primary and a secondary bubbles state.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

public enum BubblesState
{
    Primary,
    Secondary
}
