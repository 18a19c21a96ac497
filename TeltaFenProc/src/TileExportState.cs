using System;
using System.Data.SQLite;
using System.Runtime.Remoting;
using System.Xml.Serialization;

namespace TeltaFen
{
    public  class TileExportState : MarshalByRefObject
    {
        /// <summary>
        /// 缓存服务名字
        /// </summary>
        public String Name = null;
        /// <summary>
        /// 导出文件名
        /// </summary>
        public string FileName = null;
        /// <summary>
        /// 导出时最大的Level
        /// </summary>
        public int MaxLevel = 0;
        /// <summary>
        /// 导出的瓦片数量
        /// </summary>
        public int CurrentTile = 0;
        /// <summary>
        /// 需要导出的所有瓦片
        /// </summary>
        public int TotalTiles = 0;

        public int CurrentLevel = 0;

        public int TotalLevels = 0;

        public double XMin = 0;
        public double YMin = 0;
        public double XMax = 0;
        public double YMax = 0;

        public bool Done = false;
    }
    public class TileExportEntry : MarshalByRefObject
    {
        /// <summary>
        /// 缓存服务名字
        /// </summary>
        public String Name;
        /// <summary>
        /// 导出文件名
        /// </summary>
        public String FileName;
        /// <summary>
        /// 导出的最大层级
        /// </summary>
        public int MaxLevel;
    }
}
