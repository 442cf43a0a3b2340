// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and Sprite (Unity is not available here).
// Pixels are kept for real (rows from the bottom up, as Unity orders them); a render texture is never drawn
// into, so its pixels stay transparent black. EncodeToPNG / LoadImage write and read real PNG files.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal Color[] pixels;
        private int _width, _height;

        protected Texture(int width, int height) { Resize(width, height); }

        public int width => _width;
        public int height => _height;

        // Starts again with transparent black pixels.
        internal void Resize(int width, int height)
        {
            _width = System.Math.Max(0, width);
            _height = System.Math.Max(0, height);
            pixels = new Color[_width * _height];
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height) { this.depth = depth; }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
                throw new System.ArgumentException("SetPixels: the array holds " + colors.Length + " colours, the texture " + pixels.Length + " pixels.");
            System.Array.Copy(colors, pixels, pixels.Length);
        }

        // Uploading to a graphics card: nothing to do here.
        public void Apply() { }

        // Copies the `source` rectangle of RenderTexture.active into this texture with its corner at (destX, destY);
        // the part outside either texture is left out.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            if (from == null) { Debug.LogError("ReadPixels: no active RenderTexture."); return; }
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                int fy = sy + y, ty = destY + y;
                if (fy < 0 || fy >= from.height || ty < 0 || ty >= height) continue;
                for (int x = 0; x < w; x++)
                {
                    int fx = sx + x, tx = destX + x;
                    if (fx < 0 || fx >= from.width || tx < 0 || tx >= width) continue;
                    pixels[ty * width + tx] = from.pixels[fy * from.width + fx];
                }
            }
        }

        public byte[] EncodeToPNG() => Png.Encode(width, height, pixels);

        // Replaces size and pixels with those of a PNG; false (texture unchanged) if the data is not a PNG it reads.
        public bool LoadImage(byte[] data)
        {
            if (!Png.TryDecode(data, out int w, out int h, out Color[] decoded)) return false;
            Resize(w, h);
            pixels = decoded;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }          // in pixels from the rect's bottom-left corner
        public float pixelsPerUnit { get; private set; }

        // `pivot` is given as a fraction of the rect, as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
            };
    }
}
