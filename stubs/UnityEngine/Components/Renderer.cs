// Stand-in for the Unity engine: Renderer, SpriteRenderer, MeshRenderer, TrailRenderer, SpriteMask, SortingLayer (not the real engine).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Material sharedMaterial { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public Material material
        {
            get
            {
                Material instance;
                if (!instances.TryGetValue(this, out instance) || instance != sharedMaterial)
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    instances.AddOrUpdate(this, instance);
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                sharedMaterial = value;
                instances.AddOrUpdate(this, value);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
    }

    public struct SortingLayer
    {
        private static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// An unknown name is added as a new layer, so every name gets an ID, and IDs are list
        /// positions; in Unity sorting layers come only from the project settings and carry their
        /// own unique IDs.
        /// </summary>
        public static int NameToID(string name)
        {
            int id = names.IndexOf(name);
            if (id < 0)
            {
                names.Add(name);
                id = names.Count - 1;
            }
            return id;
        }

        public static string IDToName(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : string.Empty;
        }
    }
}
