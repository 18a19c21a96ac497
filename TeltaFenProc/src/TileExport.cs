/*
 * Packages a named tile service for offline use. Tiles inside the service's bound are copied into
 * a new SQLite database, an XML metadata file is written beside it, and the folder is handed to
 * TileHelper.CompressFolder to produce the target file. Callers reserve a slot with AllocSession,
 * which rejects a second running export of the same name, then call ExportNow with the returned
 * id. GetState lets others read progress from the shared TileExportState. The static slot list is
 * guarded by locking it, and finished slots are reused rather than removed.
 */
using System;
using System.IO;
using System.Data.SQLite;
using TeltaFen;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
namespace TeltaFen
{
  public class TileExport
  {
    /// <summary>
    /// The index in this list is the session id; the shown code only replaces or appends entries,
    /// so an id keeps pointing at its slot.
    /// </summary>
    private static List<TileExportState> listStates = new List<TileExportState>();
    /// <summary>
    /// Scans every entry: a running entry with the same name throws, and the first Done entry
    /// becomes the slot, but the scan continues so that a running duplicate later in the list is
    /// still caught. E.g. with [done A, running B], exporting B throws, while exporting C reuses
    /// slot 0 and returns 0. Without a Done entry, the new state is appended and its index
    /// returned.
    /// </summary>
    public static int AllocSession(TileExportEntry entry)
    {
      TileExportState state = null;
      int sessionId = -1;
      lock (listStates)
      {
        foreach (TileExportState item in listStates)
        {
          if (!item.Done)
          {
            if (item.Name == entry.Name)
              throw new Exception("已在进行中");
            continue;
          }
          // 已有空闲位置时继续检查其后是否有同名导出在进行中
          if (sessionId >= 0)
            continue;

          state = new TileExportState();
          state.Name = entry.Name;
          state.FileName = entry.FileName;
          state.MaxLevel = entry.MaxLevel;
          sessionId = listStates.IndexOf(item);
        }

        if (sessionId < 0)
        {
          state = new TileExportState();
          state.Name = entry.Name;
          state.FileName = entry.FileName;
          state.MaxLevel = entry.MaxLevel;
          listStates.Add(state);
          sessionId = listStates.IndexOf(state);
        }
        else
          listStates[sessionId] = state;
      }

      return sessionId;
    }
    /// <summary>
    /// Done is set in finally, so a failed export still frees its slot and no longer blocks a retry
    /// under the same name.
    /// </summary>
    public static void ExportNow(int sessionId)
    {
      try
      {
        TileExport.Export(GetState(sessionId));
      }
      catch (Exception ex)
      { 
        throw ex;
      }
      finally
      {
        lock (listStates)
        {
          if (sessionId >= 0 && sessionId < listStates.Count)
            listStates[sessionId].Done = true;
        }
      }
    }
    public static TileExportState GetState(int sessionId)
    {
      lock (listStates)
      {
        return listStates[sessionId];
      }
    }
    /// <summary>
    /// Steps run in this order: old outputs are deleted, the service is looked up, the level count
    /// and bound are fixed, metadata is written, tiles are counted for progress, and all tiles are
    /// inserted in one transaction before the working folder is compressed and removed.
    /// </summary>
    public static void Export(TileExportState state)
    {
      TileConfig conf = MapServerDispatcher.Instance.GetConfig();
      string srcDir = "";
      bool hasCache = false;
      bool cacheAsFile = false;
      int lodLevel = 0;
      int highResolution = 1;
      string name = state.Name;
      string fileName = state.FileName;
      // E.g. C:\exp\city.zip gives the working folder C:\exp\city, the database
      // C:\exp\city\city.db and the metadata file C:\exp\city\city.xml.
      string dir = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
      string dbFile = Path.Combine(dir, Path.GetFileNameWithoutExtension(fileName) + ".db");
      string metaFile = Path.ChangeExtension(dbFile, ".xml");
      if (File.Exists(dbFile))
        File.Delete(dbFile);
      if (File.Exists(metaFile))
        File.Delete(metaFile);
      if (File.Exists(fileName))
        File.Delete(fileName);
      if (Directory.Exists(dir))
        Directory.Delete(dir, true);
      lock (conf)
      {
        foreach (TileServiceConfig service in conf.TileServiceConfigs)
        {
          // Service names match case-insensitively.
          if (string.Compare(service.Name, name, true) == 0)
          {
            srcDir = service.TilePath;
            lodLevel = service.TileLevel;
            cacheAsFile = service.CacheAsFile;
            // A HighResolution of 0 or less is treated as 1.
            highResolution = Math.Max(service.HighResolution, 1);
            hasCache = true;
            break;
          }
        }
      }

      if (!hasCache)
        throw new IndexOutOfRangeException(string.Format("瓦片“{0}”不存在", name));

      lodLevel = Math.Min(lodLevel, state.MaxLevel);

      CacheInfo ci = TileManager.GetCacheInfo(name);
      double tileX0;
      double tileY0;
      int tileCols;
      int tileRows;
      int levels;
      lock (ci)
      {
        tileX0 = ci.TileCacheInfo.TileOrigin.X;
        tileY0 = ci.TileCacheInfo.TileOrigin.Y;
        tileCols = ci.TileCacheInfo.TileCols;
        tileRows = ci.TileCacheInfo.TileRows;
        // levels counts LODs from the first entry up to lodLevel, exclusive; e.g. a first LevelID
        // of 0, TileLevel 18 and MaxLevel 15 give lodLevel 15 and levels 15, so LODInfos[0] to
        // [14] are exported. An empty LODInfos throws at LODInfos[0].
        levels = Math.Min(ci.TileCacheInfo.LODInfos.Count, lodLevel - ci.TileCacheInfo.LODInfos[0].LevelID);
      }
      // 获取范围
      double xmin = 0;
      double ymin = 0;
      double xmax = 0;
      double ymax = 0;

      try
      {
        // A failure to get the bound is logged and rethrown before any working folder is created.
        MapServerDispatcher.Instance.GetBound(name, ref xmin, ref xmax, ref ymin, ref ymax);
      }
      catch (Exception ex)
      {
        MapServerDispatcher.WriteError(ex.Message, ex.StackTrace);
        throw;
      }
      // 创建临时目录
      Directory.CreateDirectory(dir);
      TileExport.ExportMeta(ci
        , levels
        , highResolution
        , xmin
        , xmax
        , ymin
        , ymax
        , metaFile
        );

      // 获取总瓦片数
      int totalTiles = 0;
      // TotalTiles sums each level's grid over the bound; e.g. rows 2..4 and cols 5..6 give 3 × 2
      // = 6 tiles.
      for (int i = 0; i < levels; ++i)
      {
        LODInfo lod = ci.TileCacheInfo.LODInfos[i];
        int rowFrom, rowTo, colFrom, colTo;
        TileGrid.CalculateTileIDRange(
          tileX0
          , tileY0
          , lod.Resolution
          , tileCols
          , tileRows
          , xmin
          , xmax
          , ymin
          , ymax
          , out rowFrom
          , out rowTo
          , out colFrom
          , out colTo
          );
        totalTiles += (rowTo - rowFrom + 1) * (colTo - colFrom + 1);
      }

      state.XMin = xmin;
      state.XMax = xmax;
      state.YMin = ymin;
      state.YMax = ymax;
      state.TotalLevels = levels;
      state.TotalTiles = totalTiles;
      state.CurrentLevel = 0;
      state.CurrentTile = 0;

      // 打开数据库
      SQLiteConnection con = new SQLiteConnection();
      try
      {
        con.ConnectionString = string.Format("Data Source={0}", dbFile);
        con.Open();
      }
      catch (Exception e)
      {
        MapServerDispatcher.Instance.ReportError(string.Format("无法打开手持数据库“{0}”，错误信息：{1}", dbFile, e.Message), e.StackTrace);
        throw e;
      }

      // 创建数据库
      using (SQLiteCommand com = con.CreateCommand())
      {
        // The composite key allows one tile per level, row and column.
        com.CommandText = @"
                CREATE TABLE TileImage (
	                level int NOT NULL,
	                row int NOT NULL,
	                col int NOT NULL,
	                tileData blob,
                    PRIMARY KEY (level, row, col)
                )";
        com.ExecuteNonQuery();
      }

      using (SQLiteCommand com = con.CreateCommand())
      {
        com.CommandText = @"
                    INSERT INTO TileImage (level, row, col, tileData)
                    VALUES (@level, @row, @col, @tileData)";
        // All inserts share one transaction and are committed only after every level is copied.
        SQLiteTransaction tran = con.BeginTransaction();
        for (int i = 0; i < levels; ++i)
        {
          LODInfo lod = ci.TileCacheInfo.LODInfos[i];
          state.CurrentLevel = i;

          int rowFrom, rowTo, colFrom, colTo;
          TileGrid.CalculateTileIDRange(
            tileX0
            , tileY0
            , lod.Resolution
            , tileCols
            , tileRows
            , xmin
            , xmax
            , ymin
            , ymax
            , out rowFrom
            , out rowTo
            , out colFrom
            , out colTo
            );
          // A single-file source database is read once per level, and every non-null image stored
          // at lod.LevelID is copied without the computed row and column range; CurrentTile
          // advances for each row read.
          if (cacheAsFile)
          {
            // 查文件型瓦片库
            string connstr = string.Format("Data Source={0}", srcDir);
            SQLiteConnection srcCon = new SQLiteConnection(connstr);
            try
            {
              srcCon.Open();
              using (SQLiteCommand srcCom = srcCon.CreateCommand())
              {
                srcCom.CommandText = "SELECT ROW, COL, IMAGE FROM TILE WHERE LEVEL=@level";
                srcCom.Parameters.AddWithValue("@level", lod.LevelID);
                using (SQLiteDataReader reader = srcCom.ExecuteReader())
                {
                  while (reader.Read())
                  {
                    state.CurrentTile++;
                    if (reader[2] == DBNull.Value)
                      continue;
                    com.Parameters.Clear();
                    // The output level is the index i, not LevelID, which matches the Id written
                    // by ExportMeta; e.g. LevelID 3 at index 0 is stored as level 0.
                    com.Parameters.AddWithValue("@level", i);
                    com.Parameters.AddWithValue("@row", reader[0]);
                    com.Parameters.AddWithValue("@col", reader[1]);
                    com.Parameters.AddWithValue("@tileData", reader[2]);
                    com.ExecuteNonQuery();
                  }
                }
              }
            }
            finally
            {
              srcCon.Dispose();
            }
          }
          else
          {
            for (int row = rowFrom; row <= rowTo; ++row)
            {
              for (int col = colFrom; col <= colTo; ++col)
              {
                state.CurrentTile++;
                // Uses the source level as two decimal digits and the row and column as eight
                // lowercase hex digits; e.g. level 5, row 26, col 300 gives
                // L05\R0000001a\C0000012c.PNG. Missing files are skipped but still counted toward
                // progress.
                string rowDir = Path.Combine(srcDir, string.Format(@"L{0:D2}\R{1:x8}", lod.LevelID, row));
                string finalPath = Path.Combine(rowDir, string.Format(@"C{0:x8}.PNG", col));
                if (!File.Exists(finalPath))
                  continue;
                com.Parameters.Clear();
                com.Parameters.AddWithValue("@level", i);
                com.Parameters.AddWithValue("@row", row);
                com.Parameters.AddWithValue("@col", col);
                // Each file is read whole into memory and bound as a binary blob.
                Stream s = new FileStream(finalPath, FileMode.Open, FileAccess.Read);
                byte[] buffer;
                try
                {
                  buffer = new byte[s.Length];
                  s.Read(buffer, 0, buffer.Length);
                  com.Parameters.Add("@tileData", System.Data.DbType.Binary).Value = buffer;
                }
                finally
                {
                  if (s != null)
                    s.Dispose();
                }
                com.ExecuteNonQuery();
              }
            }
          }

        }
        tran.Commit();
      }

      con.Close();
      con.Dispose();
      // The working folder is compressed into fileName and then deleted.
      TileHelper.CompressFolder(dir, fileName);
      if (Directory.Exists(dir))
        Directory.Delete(dir, true);
    }
    /// <summary>
    /// BoundBox is written as xmin ymin xmax ymax, not in the restore box order. The
    /// high-resolution factor scales tile pixels up and resolution down by the same amount; e.g.
    /// 512-pixel tiles, factor 2 and resolution 0.5 give 1024-pixel tiles at 0.25. Levels are
    /// numbered from 0 and all share the cache's tile origin.
    /// </summary>
    public static void ExportMeta(
          CacheInfo ci
        , int levelCount
        , int highResolution
        , double xmin
        , double xmax
        , double ymin
        , double ymax
        , string fileName
      )
    {
      TileExportMetaData meta = new TileExportMetaData();
      meta.BoundBox = string.Format("{0} {1} {2} {3}", xmin, ymin, xmax, ymax);
      meta.TileWidth = ci.TileCacheInfo.TileCols * highResolution;
      meta.TileHeight = ci.TileCacheInfo.TileRows * highResolution;
      meta.HighResolution = highResolution > 1;
      for (int i = 0; i < levelCount; ++i)
      {
        LODInfo lod = ci.TileCacheInfo.LODInfos[i];
        TileExportLodInfo exportLod = new TileExportLodInfo();
        exportLod.Id = i;
        exportLod.Resolution = lod.Resolution / highResolution;
        exportLod.TopLeftCorner = string.Format("{0} {1}", ci.TileCacheInfo.TileOrigin.X, ci.TileCacheInfo.TileOrigin.Y);
        meta.LodsInfo.Add(exportLod);
      }
      meta.Save(fileName);
    }
    public static void Upload(string name, string fileName)
    {
    }
  }
}
