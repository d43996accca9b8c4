/*
 * Holds one static test that matches a frame's width and height against six fixed size pairs; any
 * other pair, including zero or negative sizes, gives false.
 */
namespace DorlaVo
{
	public class Common
	{
		//
		// 半D1图像 (field-sized frames): the same sizes as IPSurveillance.Utils.CheckFunction.IsHalfSize
		//
		public static bool IsHalfSize(int width, int height)
		{
			bool isHalfSize = false;
			if ((width == 720 && height == 240) ||
				(width == 720 && height == 224) ||
				(width == 720 && height == 288) ||
				(width == 640 && height == 240) ||
				(width == 704 && height == 224) ||
				(width == 704 && height == 272))
			{
				isHalfSize = true;
			}

			return isHalfSize;
		}
	}
}
