// Stand-in for Android's android.graphics.BitmapFactory: decodes a PNG (the form the engine's
// EncodeToPNG gives) into a Bitmap of its size; null when the bytes are not a PNG, as Android does.
namespace android.graphics
{
	public class BitmapFactory
	{
		private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static Bitmap decodeByteArray(byte[] data, int offset, int length)
		{
			// signature, then the IHDR chunk: length, "IHDR", width, height (big-endian)
			if (data == null || length < 24 || offset < 0 || offset + length > data.Length)
			{
				return null;
			}
			for (int i = 0; i < PngSignature.Length; i++)
			{
				if (data[offset + i] != PngSignature[i])
				{
					return null;
				}
			}
			if (data[offset + 12] != 'I' || data[offset + 13] != 'H' || data[offset + 14] != 'D' || data[offset + 15] != 'R')
			{
				return null;
			}
			int width = bigEndian(data, offset + 16);
			int height = bigEndian(data, offset + 20);
			if (width <= 0 || height <= 0)
			{
				return null;
			}
			return new Bitmap(width, height);
		}

		private static int bigEndian(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}
	}
}
