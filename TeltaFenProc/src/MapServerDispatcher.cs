/*
 * Publishes one remote object with an infinite lease that holds the loaded TileConfig and passes
 * cache, bound, export and polling calls to TileManager, TileExport and TilePolling. Crop
 * processes get a MapSession from AllocSession, and it becomes usable only after AddSession puts
 * it in the ready list. LockSession and UnlockSession then give each ready, unlocked session to
 * one caller at a time, using the sessions list as a monitor. The static Write methods stamp each
 * line with the time, print it in colour when WriteLog is on, and keep it for ReadTraceText while
 * a trace runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace TeltaFen
{
    /// <summary>
    /// 瓦片服务发布的唯一远程对象：配置、缓存、裁剪进程会话、导出与日志
    /// </summary>
    public class MapServerDispatcher : MarshalByRefObject
    {
        /// <summary>
        /// TileManager reaches the configuration and the session pool through this handle. It stays
        /// null until it is assigned outside this class.
        /// </summary>
        public static MapServerDispatcher Instance = null;

        /// <summary>
        /// 为 true 时日志写到控制台
        /// </summary>
        public static bool WriteLog = false;

        private static bool tracing = false;
        private static StringBuilder traceText = new StringBuilder();

        private TileConfig config;
        /// <summary>
        /// lastSessionID is incremented under the sessions lock, so IDs start at 1 and are unique
        /// within one dispatcher. allocatedSessions holds every session handed out. sessions holds
        /// only those registered through AddSession, and only those are found by LockSession and
        /// counted by SessionCount.
        /// </summary>
        private int lastSessionID = 0;
        private List<MapSession> allocatedSessions = new List<MapSession>();
        private List<MapSession> sessions = new List<MapSession>();

        public MapServerDispatcher()
        {
            config = TileConfig.Load(null);
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoted object alive for the life of the host, so .NET
            // Remoting does not drop it when the default lease ends.
            return null;
        }

        #region 配置与缓存
        public TileConfig GetConfig()
        {
            return config;
        }

        public TileServiceConfig GetServiceConfig(string name)
        {
            // Names match case-insensitively and the first match wins. A name that matches no
            // service returns null.
            lock (config)
            {
                return config.TileServiceConfigs.Find(sc => string.Compare(sc.Name, name, true) == 0);
            }
        }

        public CacheInfo GetCacheInfo(string name)
        {
            return TileManager.GetCacheInfo(name);
        }

        public TilePollingState GetPollingState(string name)
        {
            return TilePolling.GetState(name);
        }

        /// <summary>
        /// 预览用的瓦片：高清缓存按预览的网格取存储瓦片的一部分
        /// </summary>
        public byte[] GetTileCache(string name, int level, int row, int col)
        {
            TileServiceConfig sc = GetServiceConfig(name);
            // Preview splits stored tiles only by the high-resolution factor, while
            // TileManager.GetTile also splits for small tiles. A HighResolution of 0 or 1 returns
            // the stored tile whole.
            return TileManager.ReadTile(sc, level, row, col, Math.Max(sc.HighResolution, 1));
        }

        /// <summary>
        /// 由裁剪进程计算地图范围
        /// </summary>
        public void GetBound(string name, ref double xmin, ref double xmax, ref double ymin, ref double ymax)
        {
            // The session is released in finally, so an exception from the crop process still
            // frees it for other callers.
            MapSession session = LockSession();
            try
            {
                session.GetBound(name, ref xmin, ref xmax, ref ymin, ref ymax);
            }
            finally
            {
                UnlockSession(session);
            }
        }

        public void UpdateBound(string name, double xmin, double xmax, double ymin, double ymax)
        {
            TileManager.UpdateBound(name, xmin, xmax, ymin, ymax);
        }

        public void TestAlive()
        {
        }

        public void StartTileProcNow()
        {
            TileProcess.StartTileProcNow(null);
        }
        #endregion

        #region 裁剪进程会话
        public MapSession AllocSession()
        {
            lock (sessions)
            {
                // A session created here cannot be locked until the crop process hands it back
                // through AddSession.
                MapSession session = new MapSession(++lastSessionID);
                allocatedSessions.Add(session);
                return session;
            }
        }

        public void AddSession(MapSession session)
        {
            lock (sessions)
            {
                sessions.Add(session);
                // This wakes any LockSession caller waiting in Monitor.Wait, so it can take the
                // new session at once instead of after its 100 ms timeout.
                Monitor.PulseAll(sessions);
            }
        }

        /// <summary>
        /// 通知所有裁剪进程退出
        /// </summary>
        public void ClearSessions()
        {
            lock (sessions)
            {
                // Setting Exit tells each crop process holding a session to leave. Both lists are
                // emptied, so sessions must then be allocated and added again.
                foreach (MapSession session in allocatedSessions)
                    session.Exit.Set();
                allocatedSessions.Clear();
                sessions.Clear();
            }
        }

        public int SessionCount
        {
            get
            {
                lock (sessions)
                {
                    return sessions.Count;
                }
            }
        }

        /// <summary>
        /// 取得一个就绪且空闲的会话并锁定，进程已结束的会话被移除
        /// </summary>
        internal MapSession LockSession()
        {
            Stopwatch sw = Stopwatch.StartNew();
            lock (sessions)
            {
                while (true)
                {
                    // Sessions whose process has exited, or whose ID no longer resolves, are
                    // dropped on every pass, so a crashed crop process does not hold up callers.
                    sessions.RemoveAll(s => !IsProcessAlive(s.ProcessID));
                    MapSession session = sessions.Find(s => s.IsReady && !s.IsLocked());
                    if (session != null)
                    {
                        session.Lock();
                        return session;
                    }
                    // The limit is checked only after a search fails. Example: a search that fails
                    // at 59.95 s waits up to 100 ms, then one more search runs, and the exception
                    // comes only if that search also fails.
                    if (sw.ElapsedMilliseconds > 60000)
                        throw new InvalidOperationException("没有可用的裁剪进程。");
                    // Wait releases the sessions lock while it sleeps, which lets AddSession and
                    // UnlockSession run and pulse it.
                    Monitor.Wait(sessions, 100);
                }
            }
        }

        internal void UnlockSession(MapSession session)
        {
            lock (sessions)
            {
                session.Unlock();
                Monitor.PulseAll(sessions);
            }
        }

        private static bool IsProcessAlive(int processID)
        {
            try
            {
                return !Process.GetProcessById(processID).HasExited;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 裁剪进程报告
        public void ReportStatus(string message)
        {
            WriteStatus(message);
        }

        public void ReportError(string message, string stackTrace)
        {
            WriteError(message, stackTrace);
        }
        #endregion

        #region 手持导出
        public int AllocExportSession(TileExportEntry entry)
        {
            return TileExport.AllocSession(entry);
        }

        public void ExportNow(int sessionId)
        {
            TileExport.ExportNow(sessionId);
        }

        public TileExportState GetExportState(int sessionId)
        {
            return TileExport.GetState(sessionId);
        }
        #endregion

        #region 跟踪与日志
        public void StartTrace()
        {
            lock (traceText)
            {
                // Starting a trace discards earlier text. ReadTraceText then returns only the
                // lines written since this call or since the previous read.
                traceText.Length = 0;
                tracing = true;
            }
        }

        /// <summary>
        /// 上次读取以来写下的日志
        /// </summary>
        public string ReadTraceText()
        {
            lock (traceText)
            {
                string text = traceText.ToString();
                traceText.Length = 0;
                return text;
            }
        }

        public void EndTrace()
        {
            lock (traceText)
            {
                tracing = false;
                traceText.Length = 0;
            }
        }

        public static void WriteNotice(string message)
        {
            Write(ConsoleColor.White, message);
        }

        public static void WriteStatus(string message)
        {
            Write(ConsoleColor.Green, message);
        }

        public static void WriteError(string message, string stackTrace)
        {
            Write(ConsoleColor.Red, string.IsNullOrEmpty(stackTrace) ? message : message + Environment.NewLine + stackTrace);
        }

        public static void WriteRequest(string message)
        {
            Write(ConsoleColor.Cyan, "<< " + message);
        }

        public static void WriteResponse(string message)
        {
            Write(ConsoleColor.Gray, ">> " + message);
        }

        public static void WriteAbort(string message)
        {
            Write(ConsoleColor.Yellow, "!! " + message);
        }

        private static void Write(ConsoleColor color, string message)
        {
            string line = string.Format("[{0:HH:mm:ss}] {1}", DateTime.Now, message);
            if (WriteLog)
            {
                // Locking Console.Out keeps the colour change, the line and the reset together
                // when several threads log at once.
                lock (Console.Out)
                {
                    Console.ForegroundColor = color;
                    Console.WriteLine(line);
                    Console.ResetColor();
                }
            }
            // The trace buffer is filled whether or not WriteLog is on.
            lock (traceText)
            {
                if (tracing)
                    traceText.AppendLine(line);
            }
        }
        #endregion
    }
}
