// Stand-in for the TextureScale helper script: resizes a texture in place with point (nearest) sampling.
using UnityEngine;

public static class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] src = tex.GetPixels();
        int w = tex.width, h = tex.height;
        var dst = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
        {
            int sy = y * h / newHeight;
            for (int x = 0; x < newWidth; x++)
                dst[y * newWidth + x] = src[sy * w + x * w / newWidth];
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }
}
