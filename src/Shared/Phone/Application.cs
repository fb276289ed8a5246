/*
 * Converts a width on a 1080-wide design to screen points, dropping the fraction. On a 375-point
 * screen, GetRealWidth(50) = (int)(50 × 375 / 1080) = (int)17.36 = 17.
 */
using UIKit;

namespace Shared
{
    public static class Application
    {
        /// <summary>
        /// 设计稿的宽度
        /// </summary>
        const int DesignWidth = 1080;

        /// <summary>
        /// 设计稿上的宽度换算成屏幕上的宽度
        /// </summary>
        public static int GetRealWidth(int width)
        {
            return (int)(width * UIScreen.MainScreen.Bounds.Width / DesignWidth);
        }
    }
}
