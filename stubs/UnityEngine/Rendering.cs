// Stand-in for the Unity engine: textures, materials, renderers, the camera and Graphics. Nothing
// is rendered: a texture holds the bytes it was made from, a blit copies them, and a read of the
// screen gives a blank placeholder image.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGB24 = 3 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        internal int w, h;
        internal byte[] data;
        public int width { get { return w; } }
        public int height { get { return h; } }

        /// <summary>A blank 1x1 white bitmap, the placeholder for what the screen would show.</summary>
        internal static byte[] Blank()
        {
            var b = new byte[58];
            b[0] = (byte)'B'; b[1] = (byte)'M'; b[2] = 58; b[10] = 54; b[14] = 40; b[18] = 1; b[22] = 1; b[26] = 1; b[28] = 24; b[34] = 4;
            b[54] = b[55] = b[56] = 255;
            return b;
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { w = width; h = height; }

        internal Texture2D(byte[] bytes) { data = bytes; }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // Ignores the rect and the destination and takes all of the active render texture's
            // bytes, or a blank image when none is active; Unity copies just that rect of pixels.
            data = RenderTexture.active != null ? RenderTexture.active.data : Blank();
        }

        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture { w = width, h = height };
        }

        public static void ReleaseTemporary(RenderTexture temp) { temp.destroyed = true; }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Returns the stored bytes as they are and ignores quality; Unity encodes the texture's
        /// pixels to JPG.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) { return tex.data ?? Texture.Blank(); }
    }

    public static class Graphics
    {
        /// <summary>
        /// Ignores the material and only copies bytes; Unity draws the source through the
        /// material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { dest.data = source.data; }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never gives null here; Unity returns null for a shader name it does not know.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader?.name ?? ""; }
    }

    public sealed class Sprite : Object { }
    public sealed class Font : Object { }
    public sealed class Canvas : Behaviour { }
    public sealed class CanvasRenderer : Component { }

    public class Renderer : Component
    {
        Material mat;
        string layer;
        int order;
        public Material material { set { mat = value; } }
        public string sortingLayerName { set { layer = value; } }
        public int sortingOrder { set { order = value; } }
    }

    public sealed class LineRenderer : Renderer
    {
        internal List<Vector3> positions = new List<Vector3>();
        bool worldSpace;
        float startWidth, endWidth;
        Color startColor, endColor;
        public bool useWorldSpace { set { worldSpace = value; } }

        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(new Vector3());
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first camera of the live scene, or null when it has none.</summary>
        public static Camera main
        {
            get
            {
                foreach (var root in EngineHost.roots)
                {
                    if (root.asset) continue;
                    var cam = root.GetComponentInChildren<Camera>();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public float nearClipPlane { get { return 0.3f; } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
