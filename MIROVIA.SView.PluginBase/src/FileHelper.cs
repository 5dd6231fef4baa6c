using System.IO;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 文件和目录的辅助方法
    /// </summary>
    public static class FileHelper
    {
        public static bool IsExistDirectory(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public static bool IsExistFile(string filePath)
        {
            return File.Exists(filePath);
        }

        public static void CreateDir(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);
        }
    }
}
