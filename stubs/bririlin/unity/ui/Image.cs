// Stand-in for the framework's image: a blank placeholder of a size.
namespace bririlin.unity.ui
{
	public class Image
	{
		public readonly int width_;
		public readonly int height_;

		public Image(int width, int height)
		{
			width_ = width;
			height_ = height;
		}
	}
}
