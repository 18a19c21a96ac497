/*
 * Holds small helpers for temporary storage, zip packing and passing data-source logins to the map
 * drawing component.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace TeltaFen
{
    public static class TileHelper
    {
        /// <summary>
        /// 临时目录，其中的 TeltaFen 子目录存放绘制和压缩中的图片
        /// </summary>
        public static string GetTempFolder()
        {
            string temp = Path.GetTempPath();
            // CreateDirectory does nothing when the folder already exists. The returned path is
            // the temp root, not the subfolder.
            Directory.CreateDirectory(Path.Combine(temp, "TeltaFen"));
            return temp;
        }

        /// <summary>
        /// 把目录中的文件压缩为 zip 文件
        /// </summary>
        public static void CompressFolder(string folder, string zipFileName)
        {
            // ZipFile.CreateFromDirectory throws when the target exists, so any earlier archive is
            // deleted first.
            if (File.Exists(zipFileName))
                File.Delete(zipFileName);
            ZipFile.CreateFromDirectory(folder, zipFileName);
        }

        /// <summary>
        /// 把数据源的登录信息交给地图绘制组件
        /// </summary>
        public static void AppendLoginInfo(string dataSource, string userName, string password)
        {
            TilePainter.AppendLoginInfo(dataSource, userName, password);
        }
    }
}
