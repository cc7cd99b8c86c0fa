// Stand-in for Unity's ParticleSystem (UnityEngine, ParticleSystemModule): play state and the shape module as plain data; emits nothing.
using System;

namespace UnityEngine
{
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10 }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        Mesh shapeMesh;

        public bool isPlaying => playing;
        public ShapeModule shape => new ShapeModule(this);

        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public ParticleSystemShapeType shapeType { get => ps.shapeType; set => ps.shapeType = value; }
            public Mesh mesh { get => ps.shapeMesh; set => ps.shapeMesh = value; }
        }
    }
}
