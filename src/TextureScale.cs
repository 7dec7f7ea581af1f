using UnityEngine;

/// <summary>
/// Scales a texture's pixels in place.
/// </summary>
public class TextureScale
{
	public delegate void Scaled(bool success);

	/// <summary>
	/// Each new pixel mixes the four source pixels around the place it maps to.
	/// </summary>
	public static void Bilinear(Texture2D texture, int width, int height, Scaled callback)
	{
		Color[] source = texture.GetPixels();
		int sourceW = texture.width;
		int sourceH = texture.height;
		Color[] target = new Color[width * height];

		float ratioX = width > 1 ? (sourceW - 1.0f) / (width - 1) : 0.0f;
		float ratioY = height > 1 ? (sourceH - 1.0f) / (height - 1) : 0.0f;

		for (int y = 0; y < height; y++)
		{
			int y0 = Mathf.FloorToInt(y * ratioY);
			int y1 = y0 + 1 < sourceH ? y0 + 1 : y0;
			float ty = y * ratioY - y0;

			for (int x = 0; x < width; x++)
			{
				int x0 = Mathf.FloorToInt(x * ratioX);
				int x1 = x0 + 1 < sourceW ? x0 + 1 : x0;
				float tx = x * ratioX - x0;

				Color bottom = Color.Lerp(source[y0 * sourceW + x0], source[y0 * sourceW + x1], tx);
				Color top = Color.Lerp(source[y1 * sourceW + x0], source[y1 * sourceW + x1], tx);
				target[y * width + x] = Color.Lerp(bottom, top, ty);
			}
		}

		texture.Resize(width, height);
		texture.SetPixels(target);
		texture.Apply();

		callback(true);
	}
}
