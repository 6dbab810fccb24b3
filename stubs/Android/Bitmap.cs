// Stand-in for Android's android.graphics.Bitmap: an image of a width and height (the stand-in
// keeps no pixels, as the engine's textures keep none).
namespace android.graphics
{
	public class Bitmap
	{
		private readonly int _width;
		private readonly int _height;

		internal Bitmap(int width, int height)
		{
			_width = width;
			_height = height;
		}

		public int getWidth()
		{
			return _width;
		}

		public int getHeight()
		{
			return _height;
		}

		public static Bitmap createScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			return new Bitmap(dstWidth, dstHeight);
		}
	}
}
