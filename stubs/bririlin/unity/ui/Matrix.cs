// Stand-in for the framework's drawing matrix (the renderer draws nothing, so it holds nothing).
namespace bririlin.unity.ui
{
	public class Matrix
	{
		public static Matrix ScaleTemporary(float sx, float sy, float cx, float cy)
		{
			return new Matrix();
		}
	}
}
