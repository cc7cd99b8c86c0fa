// Stand-in for Unity's Renderer family and MeshFilter (UnityEngine): materials and settings as plain data; draws nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        // As in Unity, reading material(s) gives this renderer its own copies first.
        public Material[] materials
        {
            get { Instance(); return (Material[])sharedMaterials.Clone(); }
            set { sharedMaterials = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }

        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < sharedMaterials.Length; i++)
                if (sharedMaterials[i]) sharedMaterials[i] = Object.Instantiate(sharedMaterials[i]);
        }

        /// <summary>
        /// Gives a zero-size box at the object's position here, unlike Unity, whose bounds enclose
        /// the renderer in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here, while Unity's Clear removes all trail points.
        /// </summary>
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Mathf.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
