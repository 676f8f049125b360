// Stand-in for Unity's renderers and textures: Renderer, SpriteRenderer, Sprite, Texture, Texture2D (pixels kept
// in memory, rows bottom-up as in Unity, PNG/JPG decoded with StbImageSharp) and RenderTexture (a blank render).
using System;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Only four of Unity's many texture formats are declared in this stub.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
    }

    public class Texture2D : Texture
    {
        internal Color32[] px;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mip-chain arguments are ignored, so pixels are always held as Color32 and
        /// no format is recorded, whereas Unity keeps the requested format and allocates mipmaps
        /// when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);

        void Resize(int width, int height)
        {
            w = Math.Max(1, width); h = Math.Max(1, height);
            px = new Color32[w * h];
        }

        // Repeat wrap, as a texture's default wrap mode.
        int Index(int x, int y)
        {
            x %= w; if (x < 0) x += w;
            y %= h; if (y < 0) y += h;
            return y * w + x;
        }

        public Color GetPixel(int x, int y) => px[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => px[Index(x, y)] = color;

        public Color[] GetPixels() => GetPixels(0, 0, w, h);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = px[Index(x + i, y + j)];
            return r;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) px[Index(x + i, y + j)] = colors[j * blockWidth + i];
        }
        public Color32[] GetPixels32() => (Color32[])px.Clone();
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < px.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, px, px.Length);
        }

        /// <summary>Pixels are used as set; nothing to upload.</summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        /// <summary>Decodes PNG/JPG data; the texture takes the image's size. Returns false for data it cannot read.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            Resize(img.Width, img.Height);
            byte[] d = img.Data;
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4; // image rows go top-down, Unity's bottom-up
                for (int x = 0; x < w; x++, src += 4)
                    px[y * w + x] = new Color32(d[src], d[src + 1], d[src + 2], d[src + 3]);
            }
            return true;
        }

        /// <summary>Reads from RenderTexture.active (or the screen): the stand-in renders nothing, so the area is transparent black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int rw = (int)source.width, rh = (int)source.height;
            for (int y = Math.Max(0, destY); y < Math.Min(h, destY + rh); y++)
                for (int x = Math.Max(0, destX); x < Math.Min(w, destX + rw); x++)
                    px[y * w + x] = new Color32(0, 0, 0, 0);
        }

        internal static Texture2D FromFile(byte[] data, string name)
        {
            var t = new Texture2D(1, 1) { name = name };
            return t.LoadImage(data) ? t : null;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is not kept and Release frees nothing, while in Unity depth sets the
        /// depth buffer's bits and Release frees the texture's GPU resource.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { get; set; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentException("Texture is null");
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }

        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Nothing is drawn in this stub, so enabled and sortingOrder have no effect here, unlike
        /// Unity, where they hide a renderer and order its drawing.
        /// </summary>
        public bool enabled = true;
        public int sortingOrder;

        /// <summary>World bounds of what is drawn (empty at the position for a renderer without a shape).</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds s = sprite.bounds;
                var b = new Bounds(transform.TransformPoint(s.min), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(s.max.x, s.min.y, 0)));
                b.Encapsulate(transform.TransformPoint(new Vector3(s.min.x, s.max.y, 0)));
                b.Encapsulate(transform.TransformPoint(s.max));
                return b;
            }
        }
    }
}
