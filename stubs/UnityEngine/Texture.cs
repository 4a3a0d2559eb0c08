// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture, RenderTextureFormat, Cubemap and Sprite
// (engine API: sizes and pixels held in memory, no GPU).
using System;

namespace UnityEngine {
    public enum RenderTextureFormat {
        Depth = 1,
        Default = 7
    }

    public class Texture : Object {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture {
        Color32[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() {
            return (Color32[])pixels.Clone();
        }

        // Level n of the mip chain: each level averages 2x2 blocks of the one above.
        public Color32[] GetPixels32(int miplevel) {
            Color32[] level = pixels;
            int w = width, h = height;
            for (int m = 0; m < miplevel; m++) {
                int nw = Math.Max(1, w / 2), nh = Math.Max(1, h / 2);
                var next = new Color32[nw * nh];
                for (int y = 0; y < nh; y++) {
                    for (int x = 0; x < nw; x++) {
                        int r = 0, g = 0, b = 0, a = 0, n = 0;
                        for (int dy = 0; dy < 2; dy++) {
                            for (int dx = 0; dx < 2; dx++) {
                                int sx = Math.Min(w - 1, x * 2 + dx), sy = Math.Min(h - 1, y * 2 + dy);
                                Color32 c = level[sx + sy * w];
                                r += c.r; g += c.g; b += c.b; a += c.a; n++;
                            }
                        }
                        next[x + y * nw] = new Color32((byte)(r / n), (byte)(g / n), (byte)(b / n), (byte)(a / n));
                    }
                }
                level = next;
                w = nw;
                h = nh;
            }
            return (Color32[])level.Clone();
        }

        public void SetPixels32(Color32[] colors) {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            pixels = (Color32[])colors.Clone();
        }

        // Nothing to upload.
        public void Apply() {
        }
    }

    public class RenderTexture : Texture {
        /// <summary>
        /// Depth and format are ignored here, so unlike Unity's RenderTexture no depth buffer size
        /// or format is kept.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        /// <summary>
        /// Does nothing, and GetTemporary always builds a new texture, while Unity pools temporary
        /// textures and reuses released ones.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) {
        }
    }

    public sealed class Cubemap : Texture {
    }

    public sealed class Sprite : Object {
    }
}
