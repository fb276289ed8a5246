/*
 * Joins an image's relative path to the app's base folder; for a rooted path, Path.Combine returns
 * that path unchanged.
 */
using System;
using System.IO;

namespace Shared.IO
{
    public static class FileUtils
    {
        /// <summary>
        /// 应用旁边的图片文件的完整路径
        /// </summary>
        public static string GetImageFilePath(string imagePath)
        {
            return Path.Combine(AppContext.BaseDirectory, imagePath);
        }
    }
}
