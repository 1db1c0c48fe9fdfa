/*
 * Resizes a Unity Texture2D in place. Each public scaling method copies the pixels into static
 * fields, fills a new pixel array by Lanczos or bilinear resampling, then reinitializes the
 * texture at the new size and uploads the result. The resamplers read only those shared fields, so
 * one scale must finish before another starts. A separate helper writes a texture to disk as JPEG.
 */
using UnityEngine;

using System.IO;
using System.Threading.Tasks;


public class TextureScaler
{

	public static void ScaleHighQuality(Texture2D texture, int newWidth, int newHeight)
    {
        Debug.Log("TextureScale.ScaleHighQuality. Scale to: " + newWidth.ToString() + "x" + newHeight.ToString() );

        sourcePixels = texture.GetPixels();
        newPixels = new Color[newWidth * newHeight];
        sourceWidth = texture.width;
        sourceHeight = texture.height;
        targetWidth = newWidth;

		// With size 3 the kernel covers offsets -2 to +3 on each axis, giving 36 source samples
		// per output pixel.
		int lanczosSize = 3;

		// Scale is source size over target size, so halving 512 to 256 gives 2 and output x=10
		// centres on source x=20.
		float scaleX = (float)texture.width / newWidth;
		float scaleY = (float)texture.height / newHeight;

		LanczosScale(lanczosSize, scaleX, scaleY, newWidth, newHeight);

        // The texture is resized only after newPixels is complete, because sourcePixels was read
        // at the old size. Apply(true, false) rebuilds mipmaps and keeps the texture readable.
        texture.Reinitialize(newWidth, newHeight);
        texture.SetPixels(newPixels);
        texture.Apply(true, false);
    }
	private static void LanczosScale(int lanczosSize, float scaleX, float scaleY, int newWidth, int newHeight)
    {
        RowResampler resampler = new RowResampler();
        resampler.scaleY = scaleY;
        resampler.scaleX = scaleX;
        resampler.lanczosSize  = lanczosSize;
        resampler.newWidth = newWidth;

        // Each output row goes to ResampleRow on a worker thread. The rows write disjoint slices
        // of newPixels, and sourcePixels is only read.
        Parallel.For(0, newHeight, resampler.ResampleRow);
    }
	public static void SaveTextureAsJpg5(Texture2D texture, string path, int quality = 100)
    {
        byte[] bytes = texture.EncodeToJPG(quality);

        File.WriteAllBytes(path, bytes);
        Debug.Log("Texture saved to " + path);
    }
    public TextureScaler() {}

	public static void ScaleWithLinearRows(Texture2D texture, int newWidth, int newHeight)
    {
        Debug.Log("TextureScale.Scale. Scale to: " + newWidth.ToString() + "x" + newHeight.ToString() );

        sourcePixels = texture.GetPixels();
        newPixels = new Color[newWidth * newHeight];
        // The ratio is (width-1)/newWidth. Scaling width 5 to 8 gives 0.5, so the last column x=7
        // maps to 3.5 and its right neighbour is column 4, still inside the row.
        ratioX = 1f / (newWidth / (float)(texture.width - 1));
        ratioY = 1f / (newHeight / (float)(texture.height - 1));
        sourceWidth = texture.width;
        targetWidth = newWidth;

		BilinearScale(0, newHeight);

        texture.Reinitialize(newWidth, newHeight);
        texture.SetPixels(newPixels);
        texture.Apply(true, false);
    }
	private static float Lanczos(float x, int size)
    {
		// Computes sinc(x)·sinc(x/size): it is 1 at zero and 0 at or beyond the window edge.
		if (x == 0f)
			return 1f;
		else if (Mathf.Abs(x) >= size)
			return 0f;
		x *= 3.1415927f;
		return size * Mathf.Sin(x) * Mathf.Sin(x / size) / (x * x);
    }

    private static Color ColorLerpUnclamped(Color from, Color to, float amount)
    {
        return new Color(from.r + (to.r - from.r) * amount,
		from.g + (to.g - from.g) * amount,
		from.b + (to.b - from.b) * amount,
		from.a + (to.a - from.a) * amount);
    }

	private static void BilinearScale(int start, int end)
	{
		for (int y = start; y < end; y++)
		{
			// The vertical fraction y*ratioY - sourceRow blends this row with the next, after each
			// row is blended horizontally by columnFraction.
			int sourceRow = (int)Mathf.Floor(y * ratioY);
			int rowOffset = sourceRow * sourceWidth;
			int nextRowOffset = (sourceRow + 1) * sourceWidth;
			int targetOffset = y * targetWidth;

			for (int x = 0; x < targetWidth; x++)
			{
				int sourceColumn = (int)Mathf.Floor(x * ratioX);
				float columnFraction = x * ratioX - sourceColumn;
				newPixels[targetOffset + x] = ColorLerpUnclamped(ColorLerpUnclamped(sourcePixels[rowOffset + sourceColumn], sourcePixels[rowOffset + sourceColumn + 1], columnFraction), ColorLerpUnclamped(sourcePixels[nextRowOffset + sourceColumn], sourcePixels[nextRowOffset + sourceColumn + 1], columnFraction), y * ratioY - sourceRow);
			}
		}
	}

	private sealed class RowResampler
    {
        public float scaleY;
        public float scaleX;
        public int lanczosSize;
        public int newWidth;
        internal void ResampleRow(int y)
        {
			// The integer part picks the anchor row and the fraction shifts the kernel. Sample
			// indices are clamped, so edge pixels are repeated outside the texture.
			float sourceY = y * scaleY;
            int rowIndex = (int)sourceY;
            float rowFraction = sourceY - rowIndex;
			for (int x = 0; x < newWidth; x++)
			{
				float sourceX = x * scaleX;
				int columnIndex = (int)sourceX;
				float columnFraction = sourceX - columnIndex;
				Color sum = new Color(0f, 0f, 0f, 0f);
				float weightSum = 0f;
				for (int row = -lanczosSize + 1; row <= lanczosSize; row++)
				{
					int sampleRow = Mathf.Clamp(rowIndex + row, 0, TextureScaler.sourceHeight - 1);
					float rowWeight = TextureScaler.Lanczos(row - rowFraction, lanczosSize);
					for (int column = -lanczosSize + 1; column <= lanczosSize; column++)
					{
						int sampleColumn = Mathf.Clamp(columnIndex + column, 0, TextureScaler.sourceWidth - 1);
						float weight = TextureScaler.Lanczos(column - columnFraction, lanczosSize) * rowWeight;
						weightSum += weight;
						sum += TextureScaler.sourcePixels[sampleRow * TextureScaler.sourceWidth + sampleColumn] * weight;
					}
				}
				// Lanczos weights can be negative and do not sum to exactly 1, so dividing by
				// weightSum normalizes the sum.
				TextureScaler.newPixels[y * newWidth + x] = sum / weightSum;
			}
		}
	}

    /// <summary>
    /// These fields are filled by ScaleHighQuality or ScaleWithLinearRows before resampling, and
    /// are read by the resamplers.
    /// </summary>
    private static Color[] sourcePixels;
    private static Color[] newPixels;
    private static int sourceWidth;
    private static int sourceHeight;
    private static float ratioX;
    private static float ratioY;
    private static int targetWidth;


}
