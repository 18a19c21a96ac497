/*
 * Holds the tile service settings as public fields that XmlSerializer writes and reads as a whole,
 * with one TileServiceConfig for each published tile service. Both classes derive from
 * MarshalByRefObject and have an infinite lease, so remote callers work on the objects held by the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TeltaFen
{
    /// <summary>
    /// 瓦片服务的总配置，保存在 TeltaFen.exe 旁的 TeltaFen.config 中
    /// </summary>
    public class TileConfig : MarshalByRefObject
    {
        public int Port = 8080;
        /// <summary>
        /// 裁剪进程数，0 表示每个处理器一个
        /// </summary>
        public int Concurrent = 0;
        public bool UseSmallTile = false;
        public int CompressLevel = 0;
        public List<TileServiceConfig> TileServiceConfigs = new List<TileServiceConfig>();

        private static string DefaultPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(TileConfig).Assembly.Location), "TeltaFen.config"); }
        }

        public static TileConfig Load(string path)
        {
            // Only the default path falls back to defaults when the file is missing. An explicit
            // path that does not exist makes FileMode.Open throw FileNotFoundException.
            if (path == null)
            {
                path = DefaultPath;
                if (!File.Exists(path))
                    return new TileConfig();
            }
            using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (TileConfig)new XmlSerializer(typeof(TileConfig)).Deserialize(s);
            }
        }

        public void Save(string path)
        {
            // FileMode.Create truncates an existing file, so the XML written here fully replaces
            // the old content. A null path writes to the default location.
            using (FileStream s = new FileStream(path ?? DefaultPath, FileMode.Create))
            {
                new XmlSerializer(typeof(TileConfig)).Serialize(s, this);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// 一个瓦片服务的配置
    /// </summary>
    public class TileServiceConfig : MarshalByRefObject
    {
        /// <summary>
        /// The dispatcher compares names case-insensitively and TileManager upper-cases them as
        /// cache keys, so names that differ only in case refer to the same service.
        /// </summary>
        public string Name = null;
        public string MapPath = "";
        /// <summary>
        /// 缓存目录，或 .civtile 缓存文件
        /// </summary>
        public string TilePath = "";
        /// <summary>
        /// 缓存的级数
        /// </summary>
        public int TileLevel = 10;
        public string DataSource = "";
        public string UserName = "";
        public string Password = "";
        public bool Disabled = false;
        /// <summary>
        /// 仅发布已有缓存，不裁剪
        /// </summary>
        public bool PublishOnly = false;
        public bool PublishForMobile = false;
        public string PublishForMobileUrl = "";
        /// <summary>
        /// 还原显示
        /// </summary>
        public bool Huanyuan = false;
        public bool FixedAnnotationSize = false;
        public bool HighQuality = true;
        /// <summary>
        /// 高清倍数，1 及以下为普通
        /// </summary>
        public int HighResolution = 0;
        /// <summary>
        /// When true, TilePath is a SQLite file holding both tiles and scheme. When false, it is a
        /// folder with conf.xml and subfolders for level, row and column.
        /// </summary>
        public bool CacheAsFile = false;
        /// <summary>
        /// 重建周期（天），0 为不重建
        /// </summary>
        public int CycleDays = 0;
        public int Speed = 4;
        /// <summary>
        /// 早于此时间的瓦片需要重建
        /// </summary>
        public DateTime Expired = DateTime.MinValue;
        /// <summary>
        /// 早于此时间的缓存范围需要重新计算
        /// </summary>
        public DateTime BoundExpired = DateTime.MinValue;
        /// <summary>
        /// 等待服务重新发布
        /// </summary>
        public bool PendingUpdate = false;

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
