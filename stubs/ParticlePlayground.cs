// Stands in for Particle Playground, the particle system package. A small stand-in so the game's
// scripts run without it: a particle system only counts what it is asked to emit.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundTransformC
    {
        public Transform transform;
    }

    public class PlaygroundParticlesC : MonoBehaviour
    {
        public List<PlaygroundTransformC> sourceTransforms = new List<PlaygroundTransformC> { new PlaygroundTransformC() };

        public int Emitted;

        public void Emit(int count, Vector3 minPosition, Vector3 maxPosition, Vector3 minVelocity, Vector3 maxVelocity, Color color)
        {
            Emitted += count;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            Emitted = 0;
            sourceTransforms = sourceTransforms.ConvertAll(s => new PlaygroundTransformC { transform = s.transform });
        }
    }
}
