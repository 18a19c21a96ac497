/*
 * Pre-caches tiles for every enabled tile service on one background thread. Start builds a
 * progress record per service, keyed by the upper-cased service name, and launches Polling.
 * Polling first fixes each service's bounding box and per-level tile counts. It then walks levels
 * in order, checking blocks of tiles for missing or expired content and queuing CacheTile work
 * items for the blocks that need it. A shared BlockedLock caps concurrent work items: Polling
 * acquires a slot before each queue, and CacheTile releases it when it finishes. Stop sets a flag
 * that the loops poll, Abort kills the thread, and GetState exposes progress.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace TeltaFen
{
    public static class TilePolling
    {
        /// <summary>
        /// Keys are upper-cased service names, so lookups must also use `ToUpper`. Polling writes
        /// these records while GetState callers read them.
        /// </summary>
        static Dictionary<string, TilePollingState> pollingState = new Dictionary<string, TilePollingState>();
        /// <summary>
        /// Nothing in this class reads or writes this field.
        /// </summary>
        static Dictionary<string, CacheInfo> pollingCacheInfos = new Dictionary<string, CacheInfo>();
        static Thread pollingThread = null;
        /// <summary>
        /// Set by Stop and checked between services, rows and blocks. Polling therefore ends at the
        /// next check rather than immediately.
        /// </summary>
        static bool stopRequested = false;
        /// <summary>
        /// Recreated on each Start. Every successful `Lock(1)` in Polling is paired with the
        /// `Unlock` in CacheTile's `finally`.
        /// </summary>
        static BlockedLock blockedLock = null;
        private static void Check(object state)
        {

        }
        /// <summary>
        /// The config is locked while being read, because other code may hold the same object.
        /// Disabled services get no state entry, so GetState throws `KeyNotFoundException` for
        /// them.
        /// </summary>
        public static void Start()
        {
            TileConfig cfg = MapServerDispatcher.Instance.GetConfig();
            lock (cfg)
            {             
                // 停止后再次启动时重新建立各服务的状态
                lock (pollingState) pollingState.Clear();
                foreach (TileServiceConfig scf in cfg.TileServiceConfigs)
                {
                    if (scf.Disabled) continue;
                    string name = scf.Name.ToUpper();
                    pollingState.Add(name, new TilePollingState());
                    pollingState[name].PublishOnly = scf.PublishOnly;
                }
            }
            blockedLock = new BlockedLock();
            stopRequested = false;
            pollingThread = new Thread(new ThreadStart(Polling));
            pollingThread.Start();
        }

        public static void Stop()
        {
            stopRequested = true;
        }

        public static void Abort()
        {
            if (pollingThread != null && pollingThread.IsAlive) pollingThread.Abort();
        }

        /// <summary>
        /// Throws `KeyNotFoundException` if the service was disabled or Start has not run. The name
        /// is matched case-insensitively through `ToUpper`.
        /// </summary>
        public static TilePollingState GetState(string name)
        {
            lock (pollingState)
            {
                return pollingState[name.ToUpper()];
            }
        }

        /// <summary>
        /// The work runs in two passes. The first fills each service's bound, level states and
        /// total tile count. The second walks level index `i` across all services and queues the
        /// blocks that need caching.
        /// </summary>
        static void Polling()
        {
            TileConfig cfg = MapServerDispatcher.Instance.GetConfig();
            List<TileServiceConfig> cfgs = new List<TileServiceConfig>();
            int tilePort = 0;
            // Only a snapshot of the enabled configs is taken under the lock. The long caching
            // loops then run without holding the shared config.
            lock (cfg)
            {
                foreach (TileServiceConfig scf in cfg.TileServiceConfigs)
                    if (!scf.Disabled) cfgs.Add(scf);
                tilePort = cfg.Port;
            }
            foreach (TileServiceConfig scf in cfgs)
            {
                if (stopRequested) break;
                string name = scf.Name;
                TilePollingState state;
                lock (pollingState)
                {
                    state = pollingState[name.ToUpper()];
                }
                double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
                int highResolution = Math.Max(1, scf.HighResolution);
                //先得到缓存范围
                if (scf.PublishOnly)
                {
                    // Publish-only services take whatever bound the cache already has, passing
                    // `null` for the expiry, and never fall back to the dispatcher.
                    TileManager.GetBound(name, null, out xmin, out xmax, out ymin, out ymax);
                }
                else
                {
                    bool ret = TileManager.GetBound(name, scf.BoundExpired, out xmin, out xmax, out ymin, out ymax);
                    // The cached bound was missing or expired. It is fetched from the dispatcher
                    // and stored back, so later runs can reuse it.
                    if (!ret)
                    {
                        try
                        {
                            MapServerDispatcher.Instance.GetBound(name, ref xmin, ref xmax, ref ymin, ref ymax);
                            TileManager.UpdateBound(name, xmin, xmax, ymin, ymax);
                        }
                        catch (Exception e)
                        {
                            MapServerDispatcher.WriteError(e.Message, e.StackTrace);
                            // A service whose bound cannot be read is skipped here. It ends up
                            // with no `LevelStates`, which the second pass detects.
                            continue;
                        }
                    }
                }
                state.XMin = xmin;
                state.XMax = xmax;
                state.YMin = ymin;
                state.YMax = ymax;
                CacheInfo cacheInfo = TileManager.GetCacheInfo(name);
                lock (cacheInfo)
                {                     
                    // Sorting in place makes index `i` mean the same level here, in `LevelStates`,
                    // and in the second pass.
                    cacheInfo.TileCacheInfo.LODInfos.Sort();
                    double originX = cacheInfo.TileCacheInfo.TileOrigin.X, originY = cacheInfo.TileCacheInfo.TileOrigin.Y;
                    int tileCols = cacheInfo.TileCacheInfo.TileCols, tileRows = cacheInfo.TileCacheInfo.TileRows;
                    // This caps levels at those below `TileLevel`. For example, 20 LODs with first
                    // `LevelID` 3 and `TileLevel` 15 give min(20, 12) = 12 levels.
                    state.TotalLevels = Math.Min(cacheInfo.TileCacheInfo.LODInfos.Count, scf.TileLevel - cacheInfo.TileCacheInfo.LODInfos[0].LevelID);

                    for (int i = 0; i < state.TotalLevels; i++)
                    {
                        LODInfo lodInfo = cacheInfo.TileCacheInfo.LODInfos[i];
                        int rowFrom, rowTo, colFrom, colTo;
                        TileGrid.CalculateTileIDRange(originX, originY, lodInfo.Resolution, tileCols, tileRows,
                            xmin, xmax, ymin, ymax, out rowFrom, out rowTo, out colFrom, out colTo);
                        TilePollingLevelState levelState = new TilePollingLevelState();
                        levelState.LevelID = lodInfo.LevelID;
                        levelState.CurrentTileCount = 0;
                        // The range is inclusive at both ends, so rows 2..5 and columns 10..12
                        // give 4 × 3 = 12 tiles.
                        levelState.TileCount = (rowTo - rowFrom + 1) * (colTo - colFrom + 1);
                        state.TotalTileCount += levelState.TileCount;
                        state.LevelStates.Add(levelState);
                    }
                }
            }
            // Only non-publish-only services count toward the number of level passes. Publish-only
            // services are skipped again at 282.
            int totalLevel = 0;
            //检查是否有必要创建缓存
            lock (pollingState)
            {
                foreach (TilePollingState state in pollingState.Values)
                {
                    if (state.PublishOnly) continue;
                    totalLevel = Math.Max(totalLevel, state.TotalLevels);
                }
            }
            //这里采用遍历顺序需要严格注意，必须先执行下一个级别才去下一个服务的下一个级别
            for (int i = 0; i < totalLevel; i++)
            {
                if (stopRequested) return;
                foreach (TileServiceConfig scf in cfgs)
                {
                    if (stopRequested) return;
                    if (scf.PublishOnly) continue;
                    string tileRoot = scf.TilePath;
                    string name = scf.Name;
                    DateTime expired = scf.Expired;
                    int highResolution = Math.Max(1, scf.HighResolution);
                    CacheInfo cacheInfo = TileManager.GetCacheInfo(name);
                    double resolution = 0;
                    int level = 0;
                    double originX = 0, originY = 0;
                    int tileCols = 0, tileRows = 0;
                    lock (cacheInfo)
                    {
                        // A service with fewer LODs than the current pass index is skipped for
                        // this level only.
                        if (i >= cacheInfo.TileCacheInfo.LODInfos.Count) continue;
                        resolution = cacheInfo.TileCacheInfo.LODInfos[i].Resolution;
                        level = cacheInfo.TileCacheInfo.LODInfos[i].LevelID;
                        originX = cacheInfo.TileCacheInfo.TileOrigin.X;
                        originY = cacheInfo.TileCacheInfo.TileOrigin.Y;
                        tileCols = cacheInfo.TileCacheInfo.TileCols;
                        tileRows = cacheInfo.TileCacheInfo.TileRows;
                    }
                    // Levels at or beyond the configured `TileLevel` are never cached.
                    if (level >= scf.TileLevel) continue;
                    TilePollingState state;
                    lock (pollingState)
                    {
                        state = pollingState[name.ToUpper()];
                        // 未能得到范围的服务没有级别状态，不做缓存
                        if (i >= state.LevelStates.Count) continue;
                        state.CurrentLevelId = level;
                    }
                    int rowFrom, rowTo, colFrom, colTo;
                    TileGrid.CalculateTileIDRange(originX, originY, resolution, tileCols, tileRows,
                        state.XMin, state.XMax, state.YMin, state.YMax, out rowFrom, out rowTo, out colFrom, out colTo);
                    //开始该级别缓存（除非完全命中步进将按1进行）
                    if (scf.Speed < 2) scf.Speed = 1;
                    else if (scf.Speed < 5) scf.Speed = 4; else scf.Speed = 8;
                    // The block edge shrinks for high-resolution services and is clamped to 1..8
                    // tiles. For example, `Speed` 3 is normalised to 4, and with `HighResolution`
                    // 2 the step becomes 2, giving 2×2 blocks.
                    int step = Math.Min(Math.Max(scf.Speed / highResolution, 1), 8);
                    int done = 0;
                    if (scf.CacheAsFile)
                    {
                        // When `CacheAsFile` is set, freshness is counted from the SQLite database
                        // at `TilePath`. Otherwise the PNG files under that folder are checked one
                        // by one.
                        using (SQLiteConnection cn = new SQLiteConnection(string.Format("Data Source={0}", scf.TilePath)))
                        {
                            cn.Open();
                            for (int r = rowFrom; r <= rowTo; r += step)
                            {
                                if (stopRequested) return;
                                // The last block is clipped to the range. For example, with rows
                                // 10..12 and step 4, the block covers rows 10 to min(13, 12) = 12,
                                // so 3 rows.
                                int rowTo_ = Math.Min(r + step - 1, rowTo);
                                for (int c = colFrom; c <= colTo; c += step)
                                {
                                    bool hit = false;
                                    int colTo_ = Math.Min(c + step - 1, colTo);
                                    // `done` is the number of tiles in this block. It is added to
                                    // progress whether or not the block is queued.
                                    done = (rowTo_ - r + 1) * (colTo_ - c + 1);
                                    using (SQLiteCommand command = cn.CreateCommand())
                                    {
                                        command.CommandText = "SELECT COUNT(0) FROM TILE WHERE LEVEL=@level AND ROW>=@rowFrom AND ROW<=@rowTo AND COL>=@colFrom AND COL<=@colTo AND TIME>@time";
                                        command.Parameters.AddWithValue("@level", level);
                                        command.Parameters.AddWithValue("@rowFrom", r);
                                        command.Parameters.AddWithValue("@rowTo", rowTo_);
                                        command.Parameters.AddWithValue("@colFrom", c);
                                        command.Parameters.AddWithValue("@colTo", colTo_);
                                        command.Parameters.AddWithValue("@time", expired.Ticks);
                                        int hitCount = Convert.ToInt32(command.ExecuteScalar());
                                        // Only tiles newer than `expired` are counted, so fewer
                                        // matches than the block size means at least one tile is
                                        // missing or stale.
                                        if (hitCount < done) hit = true;
                                    }
                                    if (hit)
                                    {
                                        // While no slot is free, the cap is recomputed from the
                                        // live session count. For example, 10 sessions give a cap
                                        // of 7, 6 give 4, and 3 give 2. With one session or none,
                                        // the cap is left unchanged.
                                        while (!blockedLock.Lock(1))
                                        {
                                            int sc = MapServerDispatcher.Instance.SessionCount;
                                            //mono在大量线程并发时很卡，因此限制更多一点
                                            if (sc > 8)
                                                blockedLock.MaxCount = sc - 3;
                                            else if (sc > 4)
                                                blockedLock.MaxCount = sc - 2;
                                            else if (sc > 1)
                                                blockedLock.MaxCount = sc - 1;
                                            if (stopRequested) break;
                                        }
                                        // After a stop request no work item is queued, so no slot
                                        // is held without a matching `Unlock`.
                                        if (stopRequested) break;
                                        TileCacheEntry entry = new TileCacheEntry();
                                        entry.Name = name;
                                        entry.Level = level;
                                        entry.RowFrom = r;
                                        entry.ColFrom = c;
                                        entry.RowTo = rowTo_;
                                        entry.ColTo = colTo_;
                                        ThreadPool.QueueUserWorkItem(new WaitCallback(CacheTile), entry);
                                    }
                                    // Each progress record is locked while its counters change,
                                    // because readers may poll it from other threads.
                                    lock (state)
                                    {
                                        state.CurrentTileCount += done;
                                        state.LevelStates[i].CurrentTileCount += done;
                                        // `HasUpdated` records that at least one block of this
                                        // service was sent for caching.
                                        if (hit) state.HasUpdated = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int r = rowFrom; r <= rowTo; r += step)
                        {
                            if (stopRequested) return;
                            int rowTo_ = Math.Min(r + step - 1, rowTo);
                            for (int c = colFrom; c <= colTo; c += step)
                            {
                                bool hit = false;
                                int colTo_ = Math.Min(c + step - 1, colTo);
                                done = (rowTo_ - r + 1) * (colTo_ - c + 1);
                                //为防止步进跳跃造成无法预缓存，这里明细检查
                                for (int rr = r; rr <= rowTo_; rr++)
                                {
                                    for (int cc = c; cc <= colTo_; cc++)
                                    {
                                        // Each tile's path is built from the level as two decimal
                                        // digits and the row and column as eight hex digits. For
                                        // example, level 3, row 26 and column 5 give
                                        // `L03\R0000001a\C00000005.PNG`.
                                        string dir = Path.Combine(tileRoot, string.Format("L{0:D2}\\R{1:x8}", level, rr));
                                        string file = Path.Combine(dir, string.Format("C{0:x8}.PNG", cc));
                                        FileInfo info = new FileInfo(file);
                                        // A file counts as needing work if it is absent or was
                                        // last written before `expired`.
                                        if (!info.Exists || info.LastWriteTime < expired)
                                        {
                                            hit = true;
                                            break;
                                        }
                                    }
                                    if (hit) break;
                                }
                                if (hit)
                                {
                                    while (!blockedLock.Lock(1))
                                    {
                                        int sc = MapServerDispatcher.Instance.SessionCount;
                                        //mono在大量线程并发时很卡，因此限制更多一点
                                        if (sc > 8)
                                            blockedLock.MaxCount = sc - 3;
                                        else if (sc > 4)
                                            blockedLock.MaxCount = sc - 2;
                                        else if (sc > 1)
                                            blockedLock.MaxCount = sc - 1;
                                        if (stopRequested) break;
                                    }
                                    if (stopRequested) break;
                                    TileCacheEntry entry = new TileCacheEntry();
                                    entry.Name = name;
                                    entry.Level = level;
                                    entry.RowFrom = r;
                                    entry.ColFrom = c;
                                    entry.RowTo = rowTo_;
                                    entry.ColTo = colTo_;
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(CacheTile), entry);
                                }
                                lock (state)
                                {
                                    state.CurrentTileCount += done;
                                    state.LevelStates[i].CurrentTileCount += done;
                                    if (hit) state.HasUpdated = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Errors are logged rather than rethrown, so one failing
        /// block does not stop the others.
        /// </summary>
        static void CacheTile(object state)
        {
            try
            {
                TileCacheEntry entry = (TileCacheEntry)state;
                TileManager.CacheTile(entry.Name, entry.Level,
                    entry.RowFrom, entry.RowTo, entry.ColFrom, entry.ColTo);
            }
            catch (Exception e)
            {
                MapServerDispatcher.WriteError("缓存时发生错误：" + e.Message, e.StackTrace);
            }
            finally
            {
                // This releases the slot that Polling acquired before queuing this entry, and it
                // runs on both success and failure.
                blockedLock.Unlock();
            }
        }
    }
}
