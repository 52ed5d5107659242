// Plays the engine's part: builds the scene in code, then sends each argument's object into the goal,
// one frame of half a second each.
using System;
using System.Reflection;
using UnityEngine;

var goal = new GameObject("Goal");
goal.AddComponent<Collider>();
goal.AddComponent<GoalReachedNotifier>().OnVictoryNotify += () => Console.WriteLine("Victory!");

var explosionPrefab = new GameObject("Explosion").AddComponent<ExplosionParticlePlayer>();
var generator = new GameObject("Generator").AddComponent<BubbleExplosionParticleGenerator>();
typeof(BubbleExplosionParticleGenerator).GetField("particlePlayerPrefab", BindingFlags.NonPublic | BindingFlags.Instance)
    .SetValue(generator, explosionPrefab);

foreach (string layerName in args)
{
    var reaching = new GameObject(layerName) { layer = LayerMask.NameToLayer(layerName) };
    goal.SendMessage("OnTriggerEnter", reaching.AddComponent<Collider>());
    string line = layerName;
    if (layerName == LayerNames.Bubble)
    {
        ExplosionParticlePlayer explosion = BubbleExplosionParticleGenerator.Instance.Spawn();
        explosion.ReturnToPool(1f);
        line += " " + explosion.name;
    }
    Console.WriteLine(line);
    PlayerLoop.RunFrame(0.5f);
}
