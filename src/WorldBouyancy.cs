/*
 * Computes ocean wave heights and normals on the CPU from the ocean material's settings and bump
 * texture. UpdateMaterial copies the wave scale, speed, height, polarize setting and texture, and
 * the controller keeps _AbsWaveOffset in step with time. A height query samples the texture
 * bilinearly at the world XZ position shifted by the wave offset, unpacks the colour, and raises
 * the point by the x part times _WaveAlt. The normal comes from three such samples.
 */
using UnityEngine;

public class WorldBouyancy
{
    [System.NonSerialized]
    public Material oceanMaterial;

    [System.NonSerialized]
    public float _InvWaveScale;
    [System.NonSerialized]
    public float _WaveSpeed;
    [System.NonSerialized]
    public float _AbsWaveOffset;
    [System.NonSerialized]
    public float _WaveAlt;

    [System.NonSerialized]
    public StaticTextureData noiseTexture;

    [System.NonSerialized]
    public float _PolarizeUvs;

    public void UpdateMaterial()
    {
        if (oceanMaterial != null)
        {
            _InvWaveScale = 1 / oceanMaterial.GetFloat("_WaveScale");
            _WaveSpeed = oceanMaterial.GetFloat("_WaveSpeed");
            _WaveAlt = oceanMaterial.GetFloat("_WaveAlt");

            // Builds the texture cache; StaticTextureData rereads the pixels only when the texture
            // differs from the last one.
            noiseTexture = new StaticTextureData(oceanMaterial.GetTexture("_BumpMap") as Texture2D);

            _PolarizeUvs = oceanMaterial.GetFloat("_PolarizeUvs");
        }
    }

    public void UpdateAbsWaveOffset(float absWaveOffset)
    {
        _AbsWaveOffset = WorldBouyancyController.instance.absoluteWaveOffset;
    }

    public Vector3 GetWaterHeight(Vector3 worldPos)
    {
        return GetWaterHeightAtOffset(worldPos, 0);
    }

    public float GetWaterHeight(Vector3 worldPos, out Vector3 normal)
    {
        return GetWaterHeightAtOffset(worldPos, 0, out normal);
    }

    public Vector3 GetWaterHeightAtOffset(Vector3 worldPos, float deltaOffset)
    {
        Vector3 normal = GetWaveNormal(worldPos, deltaOffset);
        return worldPos + (Vector3.up * normal.x * _WaveAlt);
    }

    public float GetWaterHeightAtOffset(Vector3 worldPos, float deltaOffset, out Vector3 normal)
    {
        // Takes finite differences one unit along +X and +Z. On flat water pz-ox is (0,0,1) and
        // px-ox is (1,0,0), and their cross product is (0,1,0), straight up.
        Vector3 ox = GetWaterHeightAtOffset(worldPos, deltaOffset);
        Vector3 px = GetWaterHeightAtOffset(worldPos + Vector3.right, deltaOffset);
        Vector3 pz = GetWaterHeightAtOffset(worldPos + Vector3.forward, deltaOffset);

        normal = Vector3.Cross(pz - ox, px - ox).normalized;
        return ox.y;
    }

    /// <summary>
    /// Keeps only the fractional part of each component, so (1.25, -0.25) gives (0.25, 0.75).
    /// </summary>
    Vector2 Fractional(Vector2 vec)
    {
        return new Vector2(vec.x - Mathf.Floor(vec.x), vec.y - Mathf.Floor(vec.y));
    }

    public Color SampleColour(Vector3 worldSpaceVertPos)
    {
        return SampleColour(worldSpaceVertPos, 0);
    }

    public Color SampleColour(Vector3 worldSpaceVertPos, float deltaOffset)
    {
        Vector2 uv = worldSpaceVertPos.XZ();

        if (_PolarizeUvs > 0)
        {
            uv = PolarizeUVs(uv);
        }

        // Only the X coordinate scrolls over time, wrapped into 0..1, so an offset of 2.3 shifts
        // the UVs by (0.3, 0).
        Vector2 uvTex = uv * _InvWaveScale + Fractional((_AbsWaveOffset + deltaOffset) * new Vector2(1, 0));
        return noiseTexture.GetPixelBilinear(uvTex.x, uvTex.y);
    }

    /// <summary>
    /// Maps UVs to polar form around (0.5, 0.5): x is the radius and y the angle in turns plus
    /// spin, so with the defaults (1, 0.5) becomes (1, 1).
    /// </summary>
    Vector2 PolarizeUVs(Vector2 UVs, float zoomAmount = 1, float spinAmount = 1)
    {
        Vector2 cent = UVs * 2;
        cent.x = cent.x - 1;
        cent.y = cent.y - 1;

        Vector2 toRet;
        toRet.x = cent.magnitude - (zoomAmount - Mathf.Floor(zoomAmount));
        toRet.y = (Mathf.Atan2(cent.y, cent.x) / (2 * Mathf.PI)) + spinAmount;

        return toRet;
    }

    Vector3 GetWaveNormal(Vector3 worldSpaceVertPos, float deltaOffset)
    {
        return UnpackNormal(SampleColour(worldSpaceVertPos, deltaOffset));
    }

    Vector3 UnpackNormal(Color col)
    {
        Vector3 n = default(Vector3);
        // Green and alpha are mapped from 0..1 to -1..1, so 0.75 becomes 0.5.
        n.x = col.g * 2 - 1;
        n.z = col.a * 2 - 1;
        n.y = Mathf.Sqrt(1 - n.x * n.x - n.y * n.y);
        return n;
    }

    public class StaticTextureData
    {
        /// <summary>
        /// These fields are static, so every instance shares one cache of the most recent texture.
        /// </summary>
        static Color32[] colours;
        static int height;
        static int width;
        static Texture2D lastTexture;

        public StaticTextureData(Texture2D tex)
        {
            if (lastTexture != tex)
            {
                lastTexture = tex;
                // Reads mip level 1, so the width and height are halved to match it.
                colours = tex.GetPixels32(1);
                height = tex.height / 2;
                width = tex.width / 2;
            }
        }

        public Color32 GetPixel(int x, int y)
        {
            return colours[x + width * y];
        }

        public Color32 GetPixelBilinear(float x, float y)
        {
            // Calculate coordinates
            float xx = x * width - 0.5f;
            float yy = y * height - 0.5f;
            int x1 = Mathf.FloorToInt(xx);
            int y1 = Mathf.FloorToInt(yy);

            // Wraps the lower texel index into range. With width 64 and x = 0, xx is -0.5 and x1
            // is -1, so x1m becomes 63, x2m is 0 and the weight fx is 0.5.
            int x1m = ((x1 % width) + width) % width;
            int y1m = ((y1 % height) + height) % height;


            int x2m = (x1m + 1) % width; // We do not need to add width to this number,
            int y2m = (y1m + 1) % height; // because it will never be less than 0

            Color32 p11 = GetPixel(x1m, y1m);
            Color32 p21 = GetPixel(x2m, y1m);
            Color32 p12 = GetPixel(x1m, y2m);
            Color32 p22 = GetPixel(x2m, y2m);

            // Calculate the weights for each pixel
            float fx = xx - x1;
            float fy = yy - y1;

            p11 = Color32.Lerp(p11, p21, fx);
            p12 = Color32.Lerp(p12, p22, fx);

            return Color32.Lerp(p11, p12, fy);
        }
    }
}
