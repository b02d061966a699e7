// Stand-in for the Unity engine: Material, Texture, Texture2D, Sprite (blank placeholders, not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        // stand-in only: a material without a shader
        public Material()
        {
        }

        /// <summary>
        /// Copies only the name and color, while Unity's copy constructor also copies the shader
        /// and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Holds only the size, with no pixel data as Unity's Texture2D has.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0f, 0f, 100f, 100f);
        public Vector2 pivot { get; private set; } = new Vector2(50f, 50f);
        public float pixelsPerUnit { get; private set; } = 100f;

        // stand-in only: a blank placeholder sprite
        public Sprite()
        {
        }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                Vector3 center = new Vector3(size.x * 0.5f - pivot.x / pixelsPerUnit, size.y * 0.5f - pivot.y / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }
}
