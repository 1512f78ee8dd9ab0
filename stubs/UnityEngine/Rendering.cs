// Stand-in for the Unity engine: textures, sprites, fonts, canvases and 2D bodies, not Unity's code.
// Nothing is drawn; a texture knows its size from its image, and a body falls only to the floor it started on.
using StbImageSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public FilterMode filterMode;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data);
                tex.width = image.Width;
                tex.height = image.Height;
                return true;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Canvas : Behaviour
    {
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Rigidbody2D : Component
    {
        private const float gravity = 9.81f;
        private float? floor;

        public Vector2 velocity;

        // The host's step in place of Unity's physics: gravity, down to the height where the body started.
        internal void Fall(float deltaTime)
        {
            Vector3 position = transform.position;
            floor ??= position.y;
            velocity.y -= gravity * deltaTime;
            position.x += velocity.x * deltaTime;
            position.y += velocity.y * deltaTime;
            if (position.y <= floor)
            {
                position.y = floor.Value;
                velocity.y = 0;
            }
            transform.position = position;
        }
    }
}
