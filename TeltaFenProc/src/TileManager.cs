/*
 * Keeps one CacheInfo for each enabled tile service, keyed by the upper-cased name, and reads and
 * writes tiles either as PNG files in a folder tree or as rows in a SQLite file. Initialize must
 * run after MapServerDispatcher.Instance is set and before any lookup. Reads map a published tile
 * onto part of a stored tile. CacheTile turns a block of tile numbers into a map extent and pixel
 * size and hands it to a locked crop session.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TeltaFen
{
    /// <summary>
    /// 瓦片缓存：目录（conf.xml 与 L../R../C...PNG）或 .civtile 单文件（TILE 与 CONFIG 表）
    /// </summary>
    public static class TileManager
    {
        private static Dictionary<string, CacheInfo> cacheInfos = new Dictionary<string, CacheInfo>();

        /// <summary>
        /// 打开每个启用的服务的缓存，新缓存使用默认瓦片方案；有缓存打不开时启动失败
        /// </summary>
        public static void Initialize()
        {
            TileConfig config = MapServerDispatcher.Instance.GetConfig();
            lock (cacheInfos)
            {
                // The dictionary is cleared before the caches are reopened. If one cache fails,
                // the exception stops the loop and only the caches opened before it remain.
                cacheInfos.Clear();
                lock (config)
                {
                    foreach (TileServiceConfig sc in config.TileServiceConfigs)
                    {
                        if (sc.Disabled) continue;
                        try
                        {
                            cacheInfos[sc.Name.ToUpper()] = OpenCache(sc);
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format("瓦片“{0}”的缓存无法打开：{1}", sc.Name, e.Message), e);
                        }
                    }
                }
            }
        }

        private static CacheInfo OpenCache(TileServiceConfig sc)
        {
            CacheInfo ci;
            if (sc.CacheAsFile)
            {
                // Opening a missing SQLite file creates it, so a publish-only service checks for
                // the file first instead of serving a new empty cache.
                if (sc.PublishOnly && !File.Exists(sc.TilePath))
                    throw new FileNotFoundException("缓存文件不存在", sc.TilePath);
                using (SQLiteConnection cn = new SQLiteConnection(string.Format("Data Source={0}", sc.TilePath)))
                {
                    cn.Open();
                    using (SQLiteCommand command = cn.CreateCommand())
                    {
                        // Creating the tables only when absent gives a new file its schema without
                        // touching an existing one. Tiles are keyed by level, row and column.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS TILE (LEVEL INTEGER NOT NULL, ROW INTEGER NOT NULL, COL INTEGER NOT NULL, TIME INTEGER NOT NULL, IMAGE BLOB, PRIMARY KEY (LEVEL, ROW, COL));" +
                            "CREATE TABLE IF NOT EXISTS CONFIG (FILENAME TEXT PRIMARY KEY, FILECONTENT BLOB)";
                        command.ExecuteNonQuery();
                        command.CommandText = "SELECT FILECONTENT FROM CONFIG WHERE FILENAME = 'conf.xml'";
                        byte[] content = command.ExecuteScalar() as byte[];
                        // A file without a stored conf.xml falls through to the default scheme
                        // below, which is then saved into the file.
                        if (content != null)
                            return CacheInfo.LoadStream(new MemoryStream(content));
                    }
                }
            }
            else
            {
                string infoFileName = Path.Combine(sc.TilePath, "conf.xml");
                // A folder without conf.xml is created and given the default scheme. For a
                // publish-only service the path goes to Load even when the file is missing.
                if (File.Exists(infoFileName) || sc.PublishOnly)
                    return CacheInfo.Load(infoFileName);
                Directory.CreateDirectory(sc.TilePath);
            }
            ci = CacheInfo.Load(null);
            SaveCacheInfo(sc, ci);
            return ci;
        }

        private static void SaveCacheInfo(TileServiceConfig sc, CacheInfo ci)
        {
            if (!sc.CacheAsFile)
            {
                ci.Save(Path.Combine(sc.TilePath, "conf.xml"));
                return;
            }
            using (SQLiteConnection cn = new SQLiteConnection(string.Format("Data Source={0}", sc.TilePath)))
            using (MemoryStream stream = new MemoryStream())
            {
                cn.Open();
                ci.SaveStream(stream);
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    // REPLACE INTO overwrites the row with the same FILENAME primary key, so the
                    // file holds only one scheme.
                    command.CommandText = "REPLACE INTO CONFIG (FILENAME, FILECONTENT) VALUES (@filename, @filecontent)";
                    command.Parameters.AddWithValue("@filename", "conf.xml");
                    command.Parameters.AddWithValue("@filecontent", stream.ToArray());
                    command.ExecuteNonQuery();
                }
            }
        }

        public static CacheInfo GetCacheInfo(string name)
        {
            lock (cacheInfos)
            {
                // A name that is disabled, unknown or not yet initialized throws
                // KeyNotFoundException.
                return cacheInfos[name.ToUpper()];
            }
        }

        /// <summary>
        /// 缓存范围（复位范围）；没有范围，或范围早于 expired 时返回 false
        /// </summary>
        public static bool GetBound(string name, DateTime? expired, out double xmin, out double xmax, out double ymin, out double ymax)
        {
            CacheInfo ci = GetCacheInfo(name);
            lock (ci)
            {
                if (!ci.TileCacheInfo.GetRestoreBox(out xmin, out xmax, out ymin, out ymax))
                    return false;
                // A null expired accepts any stored box. Otherwise the box is rejected when
                // IsExpired reports true for that time.
                return expired == null || !ci.TileCacheInfo.IsExpired(expired.Value);
            }
        }

        public static void UpdateBound(string name, double xmin, double xmax, double ymin, double ymax)
        {
            CacheInfo ci = GetCacheInfo(name);
            lock (ci)
            {
                // The box is changed and saved under the cache info lock, so concurrent updates to
                // one service are written one after another.
                ci.TileCacheInfo.SetRestoreBox(xmin, xmax, ymin, ymax);
                SaveCacheInfo(MapServerDispatcher.Instance.GetServiceConfig(name), ci);
            }
        }

        /// <summary>
        /// 按发布的元数据取瓦片：小瓦片与高清时，返回存储瓦片中对应的部分；没有瓦片或为空白瓦片时返回 null
        /// </summary>
        public static Stream GetTile(string name, int level, int row, int col)
        {
            TileServiceConfig sc = MapServerDispatcher.Instance.GetServiceConfig(name);
            if (sc == null || sc.Disabled)
                throw new InvalidOperationException(string.Format("瓦片“{0}”不存在或已禁用", name));
            // Example: HighResolution 2 with small tiles gives split 4, so each stored tile serves
            // 4 by 4 published tiles. HighResolution 0 or 1 without small tiles gives split 1.
            int split = Math.Max(sc.HighResolution, 1) * (MapServerDispatcher.Instance.GetConfig().UseSmallTile ? 2 : 1);
            byte[] tile = ReadTile(sc, level, row, col, split);
            return tile == null ? null : new MemoryStream(tile);
        }

        /// <summary>
        /// 存储的瓦片每边分为 split 份，返回第 row 行 col 列的一份
        /// </summary>
        internal static byte[] ReadTile(TileServiceConfig sc, int level, int row, int col, int split)
        {
            // Floor on doubles keeps negative numbers on the correct stored tile. Row -1 with
            // split 2 gives stored row -1, where integer division would give 0. Example: split 4,
            // row 9, col 6 give stored row 2, col 1, and for a 1024-pixel tile a 256-pixel piece
            // at x 512, y 256.
            int storedRow = (int)Math.Floor((double)row / split), storedCol = (int)Math.Floor((double)col / split);
            byte[] stored = ReadStoredTile(sc, level, storedRow, storedCol);
            // A zero-length stored image is treated like a missing one and yields null.
            if (stored == null || stored.Length == 0)
                return null;
            if (split == 1)
                return stored;
            using (Bitmap image = new Bitmap(new MemoryStream(stored)))
            using (MemoryStream stream = new MemoryStream())
            {
                int width = image.Width / split, height = image.Height / split;
                Rectangle part = new Rectangle((col - storedCol * split) * width, (row - storedRow * split) * height, width, height);
                using (Bitmap piece = image.Clone(part, PixelFormat.Format32bppArgb))
                    piece.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static byte[] ReadStoredTile(TileServiceConfig sc, int level, int row, int col)
        {
            if (!sc.CacheAsFile)
            {
                // Example: level 3, row 26, col 255 map to L03/R0000001a/C000000ff.PNG. The level
                // is written in decimal, and the row and column as eight hex digits.
                string file = Path.Combine(sc.TilePath, string.Format("L{0:D2}", level), string.Format("R{0:x8}", row), string.Format("C{0:x8}.PNG", col));
                return File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            using (SQLiteConnection cn = new SQLiteConnection(string.Format("Data Source={0}", sc.TilePath)))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "SELECT IMAGE FROM TILE WHERE LEVEL=@level AND ROW=@row AND COL=@col";
                    command.Parameters.AddWithValue("@level", level);
                    command.Parameters.AddWithValue("@row", row);
                    command.Parameters.AddWithValue("@col", col);
                    return command.ExecuteScalar() as byte[];
                }
            }
        }

        /// <summary>
        /// 把一块瓦片交给空闲的裁剪进程绘制并保存
        /// </summary>
        public static void CacheTile(string name, int level, int rowFrom, int rowTo, int colFrom, int colTo)
        {
            int compressLevel = MapServerDispatcher.Instance.GetConfig().CompressLevel;
            TileServiceConfig sc = MapServerDispatcher.Instance.GetServiceConfig(name);
            int highResolution = Math.Max(sc.HighResolution, 1);
            CacheInfo ci = GetCacheInfo(name);
            double resolution, originX, originY;
            int tileCols, tileRows, dpi;
            lock (ci)
            {
                // The grid values are copied under the lock, so the long drawing call below runs
                // without holding it.
                resolution = ci.TileCacheInfo.FindLod(level).Resolution;
                originX = ci.TileCacheInfo.TileOrigin.X;
                originY = ci.TileCacheInfo.TileOrigin.Y;
                tileCols = ci.TileCacheInfo.TileCols;
                tileRows = ci.TileCacheInfo.TileRows;
                dpi = ci.TileCacheInfo.DPI;
            }
            double xmin = 0, xmax = 0, ymin = 0, ymax = 0, unused = 0;
            // The first call takes the top-left corner from the first tile and the second takes
            // the bottom-right corner from the last. The variable unused only receives the outputs
            // that are not needed.
            TileGrid.CalculateXYRange(originX, originY, resolution, tileCols, tileRows, rowFrom, colFrom, ref xmin, ref unused, ref unused, ref ymax);
            TileGrid.CalculateXYRange(originX, originY, resolution, tileCols, tileRows, rowTo, colTo, ref unused, ref xmax, ref ymin, ref unused);
            int tileWidth = tileCols * highResolution, tileHeight = tileRows * highResolution;

            MapSession session = MapServerDispatcher.Instance.LockSession();
            try
            {
                // Example: tileCols 256, HighResolution 2 and columns 0 to 3 give a
                // 2048-pixel-wide image, and a dpi of 96 becomes 192, so the same extent is drawn
                // at twice the detail. LockSession may wait about 60 s and then throw.
                session.CacheTiles(sc.Name, xmin, ymin, xmax, ymax, (colTo - colFrom + 1) * tileWidth, (rowTo - rowFrom + 1) * tileHeight,
                    dpi * highResolution, sc.Huanyuan, sc.FixedAnnotationSize, sc.HighQuality, sc.TilePath, sc.CacheAsFile, sc.Expired,
                    compressLevel, tileWidth, tileHeight, level, rowFrom, colFrom, rowTo, colTo);
            }
            finally
            {
                MapServerDispatcher.Instance.UnlockSession(session);
            }
        }
    }
}
