/*
 * Runs map tile rendering in a worker process: painters are opened per configured tile service,
 * and session events ask for one rendered image, cut a large rendered image into a grid of PNG
 * tiles, report a map's bounds, or compress tiles through the native optipng library. The drawing
 * handlers do not draw on their own thread. They fill the shared tilePaintParam, raise
 * tilePaintParamReady under a lock, and spin until the loop in Run sets tilePaintDone, then read
 * back the PNG the painter wrote to a temporary file. Tiles go either into an L/R/C directory tree
 * or into a TILE table of a SQLite file; tiles stored at or after the expiry time are kept, and
 * tiles whose pixels are all transparent are stored without image data. Initialize must come
 * before Run, and Run loops until the session's exit handle fires, after which WaitForExit allows
 * ten seconds for the loop to end before killing the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Data.SQLite;

namespace TeltaFen
{
    /// <summary>
    /// A remoting object (MarshalByRefObject) holding one session and the painters opened for it;
    /// every drawing request from the handlers passes to the loop in Run through the tilePaintParam
    /// fields at the end of the class.
    /// </summary>
    public class MapServer : MarshalByRefObject
    {
        /// <summary>
        /// Set by Initialize; Run and session_EventCache report through it, so they need Initialize
        /// to have run.
        /// </summary>
        private MapServerDispatcher dispatcher;
        /// <summary>
        /// Either passed to the constructor or, when null there, allocated from the dispatcher
        /// inside Initialize.
        /// </summary>
        private MapSession session;

        /// <summary>
        /// Native entry points of optipng.dll, bound by EntryPoint name; string arguments are
        /// marshalled as ANSI C strings (LPStr).
        /// </summary>
        [DllImport(@"optipng.dll", EntryPoint = "sdk_opng_init")]
        private static extern void OptipngInitialize();

        /// <summary>
        /// argc must match the length of argv; the constructor passes 3 for its three strings.
        /// </summary>
        [DllImport(@"optipng.dll", EntryPoint = "sdk_opng_parse_args")]
        private static extern void OptipngParse(int argc, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] argv);

        /// <summary>
        /// Receives the files to optimise as one comma-joined string built by
        /// session_EventCompress.
        /// </summary>
        [DllImport(@"optipng.dll", EntryPoint = "sdk_opng_process_files_s")]
        private static extern int OptipngProcess([MarshalAs(UnmanagedType.LPStr)] string args);

        [DllImport(@"optipng.dll", EntryPoint = "sdk_opng_finish")]
        private static extern void OptipngFinish();

        public MapServer(MapSession session)
        {
            this.session = session;

            // Options are parsed once per instance: -o1 selects optipng optimisation level 1 and
            // -quiet suppresses its console output.
            OptipngParse(3, new string[] { "optipng", "-o1", "-quiet" });
        }

        ~MapServer()
        {
        }

        /// <summary>
        /// Returns false when no session can be allocated or when opening a painter throws; a login
        /// failure on one data source is only reported and does not stop start-up.
        /// </summary>
        public bool Initialize(MapServerDispatcher dispatcher)
        {
            if (session == null)
            {
                session = dispatcher.AllocSession();
                if (session == null)
                    return false;
                // Only a session allocated here gets this process's PID; a session passed to the
                // constructor keeps whatever ProcessID it already had.
                session.ProcessID = Process.GetCurrentProcess().Id;
            }

            try
            {
                #region Constructor
                //设置日志，报告启动状态
                this.dispatcher = dispatcher;
                dispatcher.ReportStatus(string.Format("- 进程 [{0}] 正在启动, PID 为 {1}", session.ID, session.ProcessID));
                //事件绑定
                session.EventDraw += new Draw(session_EventDraw);
                session.EventSave += new Save(session_EventSave);
                session.EventTestAlive += new TestAlive(session_EventTestAlive);
                session.EventGetBound += new GetBound(session_EventGetBound);
                session.EventCompress += new Compress(session_EventCompress);
                session.EventCache += new Cache(session_EventCache);
                //初始化瓦片对象              
                painters = new Dictionary<string, TilePainter>();
                TileConfig config = dispatcher.GetConfig();
                foreach (TileServiceConfig tscItem in config.TileServiceConfigs)
                {
                    // Disabled and publish-only services get no painter, so requests naming them
                    // fail with KeyNotFoundException from the dictionary.
                    if (tscItem.Disabled || tscItem.PublishOnly)
                        continue;
                    // Keys are upper-cased, so service names differing only in case collide and
                    // the first one listed wins; handlers upper-case incoming names to match.
                    if (painters.ContainsKey(tscItem.Name.ToUpper()))
                        continue;
                    // DataSource, UserName and Password are parallel semicolon lists matched by
                    // position: "db1;db2", "u1;u2", "p1;p2" logs u1/p1 in to db1 and u2/p2 in to
                    // db2.
                    string[] dataSources = tscItem.DataSource.Split(';');
                    string[] userNames = tscItem.UserName.Split(';');
                    string[] passwords = tscItem.Password.Split(';');
                    for (int i = 0; i < dataSources.Length; ++i)
                    {
                        // Blank entries, such as the one after a trailing semicolon, are skipped
                        // together with the user name and password at the same position.
                        if (string.IsNullOrEmpty(dataSources[i].Trim()))
                            continue;
                        try
                        {
                            // A user or password list shorter than the source list throws
                            // IndexOutOfRangeException here, which the catch reports like any
                            // other login failure before going on to the next source.
                            TileHelper.AppendLoginInfo(dataSources[i].Trim(), userNames[i].Trim(), passwords[i].Trim());
                        }
                        catch (Exception e)
                        {
                            dispatcher.ReportError(string.Format("进程 [{0}] 无法登录数据源“{1}”, 错误: ", session.ID, dataSources[i].Trim()) + e.Message, e.StackTrace);
                        }
                    }
                    // The painter is opened after every login for the service has been tried; an
                    // exception from Open reaches the outer catch and makes Initialize return
                    // false.
                    TilePainter painter = new TilePainter();
                    painter.Open(tscItem.MapPath);
                    painters.Add(tscItem.Name.ToUpper(), painter);
                }
                #endregion     
                return true;
            }
            //异常处理
            catch (Exception e)
            {
                dispatcher.ReportError(string.Format("进程 [{0}] 加载瓦片时发生异常, 错误: ", session.ID) + e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread started by Run. Once the handle is signalled it sets
        /// pendingExit so Run's loop stops, then polls until Run's finally block clears the flag;
        /// if that takes more than 10,000 ms the whole process is killed.
        /// </summary>
        public void WaitForExit(WaitHandle waitHandle)
        {
            // An exception from the wait, such as on a closed or abandoned handle, is swallowed
            // and treated like the exit signal.
            try { waitHandle.WaitOne(); } catch { }
            pendingExit = true;
            Stopwatch sw = Stopwatch.StartNew();
            while (pendingExit)
            {
                Thread.Sleep(1); 
                // A painter call that never returns keeps Run from reaching its finally block, so
                // this check is what ends the process in that case.
                if (sw.ElapsedMilliseconds > 10000) 
                    Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Blocks the calling thread as the only drawing loop of this server: it polls
        /// tilePaintParamReady every millisecond, executes the one request in tilePaintParam, keeps
        /// any exception instead of throwing it, and signals completion. It returns when
        /// pendingExit is set or an exception escapes the loop.
        /// </summary>
        public void Run()
        {
            try
            {
                // 监听主线程意外状况，以便提前退出
                Action<WaitHandle> action = WaitForExit;
                // Delegate BeginInvoke (a .NET Framework feature) starts WaitForExit on a
                // thread-pool thread, so the exit watch runs alongside this loop.
                action.BeginInvoke(session.Exit, null, null);

                session.StartTime = DateTime.Now;
                session.IsReady = true;
                dispatcher.ReportStatus(string.Format("- 进程 [{0}] 启动成功, 正在监听...", this.session.ID));
                dispatcher.AddSession(session);

                while (true)
                {
                    if (pendingExit) break;

                    // A handler raises this flag only after filling every field of tilePaintParam,
                    // so the loop never starts on a half-written request.
                    if (!tilePaintParamReady)
                    {
                        Thread.Sleep(1);
                        continue;
                    }

                    try
                    {
                        // The handlers in this class post only File requests; the Bitmap and Bytes
                        // branches leave their result in tilePaintParam and turn a null result
                        // into an exception so the caller gets an error rather than an empty
                        // result.
                        switch (tilePaintParam.Type)
                        {
                            case TilePaintType.Bitmap:
                                {
                                    stopWatchSum.Start();
                                    tilePaintParam.Bitmap = painters[tilePaintParam.Name].DrawTileBitmap(
                                    tilePaintParam.XMin, tilePaintParam.YMin, tilePaintParam.XMax, tilePaintParam.YMax,
                                    tilePaintParam.PixelWidth, tilePaintParam.PixelHeight, tilePaintParam.DPI, tilePaintParam.Huanyuan,
                                    tilePaintParam.FixedAnnotationSize, tilePaintParam.HighQuality);
                                    if (tilePaintParam.Bitmap == null)
                                        throw new Exception("DrawTileBitmap() 返回为空");
                                    break;
                                }
                            case TilePaintType.Bytes:
                                {
                                    tilePaintParam.TilePaintBuffer = painters[tilePaintParam.Name].DrawTile(
                                    tilePaintParam.XMin, tilePaintParam.YMin, tilePaintParam.XMax, tilePaintParam.YMax,
                                    tilePaintParam.PixelWidth, tilePaintParam.PixelHeight, tilePaintParam.DPI, tilePaintParam.Huanyuan,
                                    tilePaintParam.FixedAnnotationSize, tilePaintParam.HighQuality);
                                    if (tilePaintParam.TilePaintBuffer == null)
                                        throw new Exception("DrawTile() 返回为空");
                                    break;
                                }
                            case TilePaintType.File:
                                {
                                    // DrawFile writes the PNG to tilePaintParam.FileName, which
                                    // the waiting handler reads once tilePaintDone is set.
                                    painters[tilePaintParam.Name].DrawFile(
                                    tilePaintParam.FileName,
                                    tilePaintParam.XMin, tilePaintParam.YMin, tilePaintParam.XMax, tilePaintParam.YMax,
                                    tilePaintParam.PixelWidth, tilePaintParam.PixelHeight, tilePaintParam.DPI, tilePaintParam.Huanyuan,
                                    tilePaintParam.FixedAnnotationSize, tilePaintParam.HighQuality);
                                    break;
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        // Kept for the waiting handler to rethrow; the loop itself goes on to the
                        // next request.
                        TileWorkException = e;
                    }
                    // Setting done and clearing ready in one locked step releases the waiting
                    // handler and stops this loop from taking the same request again.
                    lock (this)
                    {
                        tilePaintDone = true;
                        tilePaintParamReady = false;
                    }
                }
            }
            catch { return; }
            finally
            {
                // WaitForExit waits for this flag to clear, so reaching here, by exit request or
                // by exception, lets it return instead of killing the process.
                this.pendingExit = false;
            }
        }

        /// <summary>
        /// Set while session_EventDraw waits for its drawing; a second call during that time throws
        /// at once.
        /// </summary>
        private bool isBusy = false;
        /// <summary>
        /// Set by WaitForExit to stop Run's loop, then cleared by Run's finally block to tell
        /// WaitForExit the loop has ended.
        /// </summary>
        private bool pendingExit = false;

        /// <summary>
        /// Renders one extent of the named service and returns the PNG bytes. The drawing goes to
        /// Run's loop as a File request aimed at a fresh temporary PNG, which is read back whole
        /// and deleted; if no file appears and no exception was recorded, null is returned. A
        /// drawing exception is rethrown only after cleanup and after isBusy is cleared, so the
        /// next call is accepted.
        /// </summary>
        public byte[] session_EventDraw(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality)
        {
            if (isBusy)
            {
                throw new Exception("session_EventDraw 发生重入错误");
            }



            // Guid format "N" gives 32 hex digits without hyphens, so each call gets its own file
            // in the TeltaFen subfolder of TileHelper's temp folder.
            string tempPath = Path.Combine(TileHelper.GetTempFolder(), @"TeltaFen/Drawing_" + Guid.NewGuid().ToString("N") + ".png");

            // Result fields and the stored exception are cleared before posting so values left
            // from an earlier request cannot be returned for this one.
            isBusy = true;
            tilePaintParam.Name = name.ToUpper();
            tilePaintParam.XMin = xmin;
            tilePaintParam.YMin = ymin;
            tilePaintParam.XMax = xmax;
            tilePaintParam.YMax = ymax;
            tilePaintParam.PixelWidth = pcx;
            tilePaintParam.PixelHeight = pcy;
            tilePaintParam.DPI = dpi;
            tilePaintParam.Huanyuan = huanyuan;
            tilePaintParam.FixedAnnotationSize = fixedAnnotationSize;
            tilePaintParam.HighQuality = highQuality;
            tilePaintParam.TilePaintBuffer = null;
            tilePaintParam.Bitmap = null;
            tilePaintParam.FileName = tempPath;
            tilePaintParam.Type = TilePaintType.File;
            TileWorkException = null;
            lock (this)
            {
                tilePaintDone = false;
                tilePaintParamReady = true;
            }
            // Spins with 1 ms sleeps until Run's loop reports completion; there is no timeout, so
            // the call waits as long as the drawing takes.
            while (true)
            {
                if (tilePaintDone) break;
                Thread.Sleep(1);
            }

            byte[] buffer = null;
            if (File.Exists(tempPath))
            {
                using (FileStream stream = new FileStream(tempPath, FileMode.Open, FileAccess.Read))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                }
                File.Delete(tempPath);
            }

            isBusy = false;
            if (TileWorkException != null)
                throw TileWorkException;
            return buffer;
        }

        /// <summary>
        /// Cuts an already rendered mosaic, supplied as encoded image bytes, into tileWidth by
        /// tileHeight tiles for rows rowFrom..rowTo and columns colFrom..colTo inclusive, with the
        /// mosaic's top-left pixel in tile (rowFrom, colFrom). Each tile is written as a file under
        /// tilePath, and the saved non-blank tiles are passed together to optipng when
        /// compressLevel is above zero.
        /// </summary>
        public void session_EventSave(byte[] buffer, string tilePath, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo)
        {
            // The memory stream stays open until after the bitmap is disposed, because a GDI+
            // bitmap loaded from a stream needs that stream for its whole lifetime.
            MemoryStream sourceStream = new MemoryStream(buffer);
            Bitmap sourceImage = (Bitmap)Bitmap.FromStream(sourceStream);
            // The whole mosaic is locked once, read-only in its own pixel format, and unlocked
            // only after every tile is cut, so each row copy reads straight from sourceData.Scan0.
            BitmapData sourceData = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), ImageLockMode.ReadOnly, sourceImage.PixelFormat);

            List<string> cacheFiles = new List<string>();
            for (int r = rowFrom; r <= rowTo; r++)
            {
                // D2 pads the level to two decimal digits and x8 writes eight lowercase hex
                // digits: level 5, row 26 gives L05/R0000001a, and column 255 below gives
                // C000000ff.PNG.
                string tileDir = Path.Combine(tilePath, String.Format("L{0:D2}/R{1:x8}", level, r));
                try
                {
                    // A row whose directory cannot be created is reported and skipped as a whole.
                    if (!Directory.Exists(tileDir))
                        Directory.CreateDirectory(tileDir);
                }
                catch (Exception e)
                {
                    MapServerDispatcher.WriteError(e.Message, e.StackTrace);
                    continue;
                }
                for (int c = colFrom; c <= colTo; c++)
                {
                    string tilefile = Path.Combine(tileDir, String.Format("C{0:x8}.PNG", c));
                    FileInfo fi = new FileInfo(tilefile);
                    // A tile is redrawn only when its file is missing or was last written before
                    // expired; an existing zero-byte blank tile counts as present too.
                    if (fi.Exists && fi.LastWriteTime >= expired)
                        continue;
                    try
                    {
                        // The source rectangle is offset by the distance from rowFrom/colFrom:
                        // with 256-pixel tiles, colFrom 10 and c 12 give Left 512, and rowFrom 3
                        // and r 4 give Top 256.
                        using (Bitmap tileImage = new Bitmap(tileWidth, tileHeight, PixelFormat.Format32bppArgb))
                        {
                            //复制拼接图像为瓦片图像
                            Rectangle rectSource = new Rectangle((c - colFrom) * tileWidth, (r - rowFrom) * tileHeight, tileWidth, tileHeight);
                            Rectangle rectTarget = new Rectangle(0, 0, tileWidth, tileHeight);
                            BitmapData tileData = tileImage.LockBits(rectTarget,
                                ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                            // The buffer holds tileHeight rows of the tile's own stride; a
                            // 256-pixel-wide 32-bit tile has a 1024-byte stride, so 256 rows take
                            // 262,144 bytes.
                            byte[] tileBuffer = new byte[tileHeight * tileData.Stride];
                            //从原始图像复制行数据为Byte[]数组
                            int iPixelSize = Image.GetPixelFormatSize(sourceImage.PixelFormat) / 8;
                            for (int i = 0; i < tileHeight; i++)
                            {
                                // Each row starts at Scan0 plus Left times the bytes per pixel
                                // plus the row index times the mosaic stride: with 4-byte pixels,
                                // Left 512 and Top 256, row i starts 2048 + (256 + i) × stride
                                // bytes in, and one tile stride of bytes is copied.
                                System.IntPtr pSource = new IntPtr(sourceData.Scan0.ToInt64() + rectSource.Left * iPixelSize +
                                    (rectSource.Top + i) * sourceData.Stride);
                                Marshal.Copy(pSource, tileBuffer, i * tileData.Stride, tileData.Stride);
                            }
                            //判断瓦片是否为白色
                            bool isWhite = true;
                            // Only the last byte of each pixel is read, stepping by the mosaic's
                            // bytes per pixel; 32-bit ARGB data is laid out in memory as B, G, R,
                            // A, so that byte is alpha and the tile counts as blank only when
                            // every pixel is fully transparent.
                            for (int i = iPixelSize - 1; i < tileBuffer.Length; i += iPixelSize)
                            {
                                if (tileBuffer[i] != 0)
                                {
                                    isWhite = false;
                                    break;
                                }
                            }
                            if (isWhite)
                            {
                                tileImage.UnlockBits(tileData);
                                // FileMode.Create creates or truncates the file, leaving a
                                // zero-byte tile as the blank marker; it is not added to
                                // cacheFiles, so optipng never receives it.
                                using (FileStream file = new FileStream(tilefile, FileMode.Create, FileAccess.Write))
                                {
                                }
                                continue;
                            }
                            //复制Byte[]数组为目标瓦片图像
                            Marshal.Copy(tileBuffer, 0, tileData.Scan0, tileBuffer.Length);
                            // Unlocking writes the copied bytes into the tile bitmap, and Save
                            // runs after it because the bitmap is locked until this call.
                            tileImage.UnlockBits(tileData);
                            //压缩瓦片
                            tileImage.Save(tilefile);
                            cacheFiles.Add(tilefile);
                        }
                    }
                    catch (Exception e)
                    {
                        MapServerDispatcher.WriteError(e.Message, e.StackTrace);
                        continue;
                    }
                }
            }
            // The mosaic is released before compression, which runs last, on the finished tile
            // files in a single call.
            sourceImage.UnlockBits(sourceData);
            sourceImage.Dispose();
            sourceStream.Dispose();
            if (compressLevel > 0)
                session_EventCompress(cacheFiles.ToArray(), compressLevel);
        }

        /// <summary>
        /// Renders the mosaic itself through Run's loop, then cuts it into tiles as
        /// session_EventSave does. With cacheAsFile set, tilePath names a SQLite database whose
        /// TILE table holds per level, row and column the write time in ticks and the PNG bytes;
        /// otherwise tiles go into the same L/R/C directory tree. A drawing failure is rethrown
        /// before anything is written; per-tile failures are reported and skipped.
        /// </summary>
        public void session_EventCache(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality,
            string tilePath, bool cacheAsFile, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo)
        {
            string tempPath = Path.Combine(TileHelper.GetTempFolder(), @"TeltaFen/Drawing_" + Guid.NewGuid().ToString("N") + ".png");
            #region 调用 draw 绘制
            // Posts the drawing the same way as session_EventDraw: fields first, then the locked
            // flag change, then a wait with no timeout.
            tilePaintParam.Name = name.ToUpper();
            tilePaintParam.XMin = xmin;
            tilePaintParam.YMin = ymin;
            tilePaintParam.XMax = xmax;
            tilePaintParam.YMax = ymax;
            tilePaintParam.PixelWidth = pcx;
            tilePaintParam.PixelHeight = pcy;
            tilePaintParam.DPI = dpi;
            tilePaintParam.Huanyuan = huanyuan;
            tilePaintParam.FixedAnnotationSize = fixedAnnotationSize;
            tilePaintParam.HighQuality = highQuality;
            tilePaintParam.TilePaintBuffer = null;
            tilePaintParam.Bitmap = null;
            tilePaintParam.FileName = tempPath;
            tilePaintParam.Type = TilePaintType.File;
            TileWorkException = null;
            lock (this)
            {
                tilePaintDone = false;
                tilePaintParamReady = true;
            }
            while (true)
            {
                if (tilePaintDone) break;
                Thread.Sleep(1);
            }
            // A drawing failure reaches the caller here, before any tile or database work starts.
            if (TileWorkException != null)
                throw TileWorkException;

            Bitmap sourceImage;
            using (FileStream stream = new FileStream(tempPath, FileMode.Open, FileAccess.Read))
            {
                sourceImage = new Bitmap(stream);
            }
            File.Delete(tempPath);
            #endregion
            isBusy = false;

            // Both branches below read rows from sourceData.Scan0 and unlock and dispose the
            // mosaic when done.
            BitmapData sourceData = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), ImageLockMode.ReadOnly, sourceImage.PixelFormat);
            if (cacheAsFile)
            {
                #region 缓存为文件
                try
                {
                    // "Data Source=" is the System.Data.SQLite connection-string key, so tilePath
                    // is a database file path in this branch.
                    using (SQLiteConnection conn = new SQLiteConnection(String.Format(@"Data Source={0}", tilePath)))
                    {
                        conn.Open();

                        // Holds each tile's stored TIME, indexed by offset from rowFrom/colFrom,
                        // with null where the table has no row: rows 3..5 and columns 10..13 give
                        // a 3 by 4 array, and a stored ROW 4, COL 12 lands at [1, 2].
                        DateTime?[,] dateSet = new DateTime?[rowTo - rowFrom + 1, colTo - colFrom + 1];
                        using (SQLiteCommand query = conn.CreateCommand())
                        {
                            query.CommandText = "SELECT ROW, COL, TIME FROM TILE WHERE LEVEL=@level AND ROW>=@rowFrom AND ROW<=@rowTo AND COL>=@colFrom AND COL<=@colTo";
                            query.Parameters.AddWithValue("@level", level);
                            query.Parameters.AddWithValue("@rowFrom", rowFrom);
                            query.Parameters.AddWithValue("@rowTo", rowTo);
                            query.Parameters.AddWithValue("@colFrom", colFrom);
                            query.Parameters.AddWithValue("@colTo", colTo);
                            using (SQLiteDataReader dr = query.ExecuteReader())
                            {
                                // TIME is a 64-bit tick count, the same DateTime.Now.Ticks value
                                // every insert below stores.
                                while (dr.Read())
                                    dateSet[Convert.ToInt32(dr[0]) - rowFrom, Convert.ToInt32(dr[1]) - colFrom] = new DateTime(dr.GetInt64(2));
                            }
                        }

                        // Tells the second pass what to write per tile: null for a tile left
                        // unchanged, an empty string for a blank tile, or the path of a compressed
                        // temporary PNG.
                        string[,] tempFileNames = new string[rowTo - rowFrom + 1, colTo - colFrom + 1];

                        for (int r = rowFrom; r <= rowTo; r++)
                        {
                            for (int c = colFrom; c <= colTo; c++)
                            {
                                DateTime? dt = dateSet[r - rowFrom, c - colFrom];
                                // As with the file dates in the directory branch, a tile is
                                // redrawn only when it has no row or its stored time is older than
                                // expired.
                                if (dt != null && dt >= expired) continue;
                                bool update = (dt != null);
                                try
                                {
                                    using (Bitmap tileImage = new Bitmap(tileWidth, tileHeight, sourceImage.PixelFormat))
                                    {
                                        //复制拼接图像为瓦片图像
                                        Rectangle rectSource = new Rectangle((c - colFrom) * tileWidth, (r - rowFrom) * tileHeight, tileWidth, tileHeight);
                                        Rectangle rectTarget = new Rectangle(0, 0, tileWidth, tileHeight);
                                        // The tile bitmap has the mosaic's pixel format but is
                                        // locked as 32-bit ARGB, so the buffer layout and stride
                                        // below are those of the 32-bit view.
                                        BitmapData tileData = tileImage.LockBits(rectTarget,
                                            ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                                        byte[] tileBuffer = new byte[tileHeight * tileData.Stride];
                                        //从原始图像复制行数据为Byte[]数组
                                        int iPixelSize = Image.GetPixelFormatSize(sourceImage.PixelFormat) / 8;
                                        for (int i = 0; i < tileHeight; i++)
                                        {
                                            System.IntPtr pSource = new IntPtr(sourceData.Scan0.ToInt64() + rectSource.Left * iPixelSize +
                                                (rectSource.Top + i) * sourceData.Stride);
                                            Marshal.Copy(pSource, tileBuffer, i * tileData.Stride, tileData.Stride);
                                        }
                                        //判断瓦片是否为白色
                                        bool isWhite = true;
                                        for (int i = iPixelSize - 1; i < tileBuffer.Length; i += iPixelSize)
                                        {
                                            if (tileBuffer[i] != 0)
                                            {
                                                isWhite = false;
                                                break;
                                            }
                                        }
                                        // A blank tile is stored as a row with LEVEL, ROW, COL and
                                        // TIME only; with compression it waits for the second pass
                                        // so it is written together with the compressed tiles.
                                        if (isWhite)
                                        {
                                            tileImage.UnlockBits(tileData);
                                            if (compressLevel > 0)
                                            {
                                                // 空白瓦片在压缩后统一写入（无图像）
                                                tempFileNames[r - rowFrom, c - colFrom] = "";
                                                continue;
                                            }
                                            // REPLACE INTO is SQLite's insert-or-replace: a row
                                            // conflicting on a unique key is deleted and the new
                                            // one inserted, so an earlier IMAGE for the tile does
                                            // not carry over.
                                            using (SQLiteCommand insert = conn.CreateCommand())
                                            {
                                                insert.CommandText =
                                                    "REPLACE INTO TILE (LEVEL, ROW, COL, TIME) VALUES (@level, @row, @col, @time)";
                                                insert.Parameters.AddWithValue("@level", level);
                                                insert.Parameters.AddWithValue("@row", r);
                                                insert.Parameters.AddWithValue("@col", c);
                                                insert.Parameters.AddWithValue("@time", DateTime.Now.Ticks);
                                                insert.ExecuteNonQuery();
                                            }
                                        }
                                        else
                                        {
                                            //复制Byte[]数组为目标瓦片图像
                                            Marshal.Copy(tileBuffer, 0, tileData.Scan0, tileBuffer.Length);
                                            tileImage.UnlockBits(tileData);
                                            // Each non-blank tile gets its own temporary PNG and
                                            // its own optipng call right away; its database write
                                            // waits for the second pass.
                                            if (compressLevel > 0)
                                            {
                                                string tempfile = Path.Combine(TileHelper.GetTempFolder(), @"TeltaFen/Compressing_" + Guid.NewGuid().ToString("N") + ".png");
                                                //压缩瓦片
                                                tileImage.Save(tempfile);
                                                session_EventCompress(new string[] { tempfile }, compressLevel);
                                                tempFileNames[r - rowFrom, c - colFrom] = tempfile;
                                            }
                                            else
                                            {
                                                // Without compression the PNG is encoded in memory
                                                // and written at once, outside any transaction.
                                                byte[] buffer;
                                                using (MemoryStream stream = new MemoryStream())
                                                {
                                                    tileImage.Save(stream, ImageFormat.Png);
                                                    buffer = stream.ToArray();
                                                }
                                                using (SQLiteCommand insert = conn.CreateCommand())
                                                {
                                                    insert.CommandText =
                                                        "REPLACE INTO TILE (LEVEL, ROW, COL, TIME, IMAGE) VALUES (@level, @row, @col, @time, @image)";
                                                    insert.Parameters.AddWithValue("@level", level);
                                                    insert.Parameters.AddWithValue("@row", r);
                                                    insert.Parameters.AddWithValue("@col", c);
                                                    insert.Parameters.AddWithValue("@time", DateTime.Now.Ticks);
                                                    insert.Parameters.AddWithValue("@image", buffer);
                                                    insert.ExecuteNonQuery();
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    dispatcher.ReportError(e.Message, e.StackTrace);
                                    continue;
                                }
                            }
                        }

                        // All blank and compressed tiles are written in one transaction, committed
                        // even when some tiles failed; each failure is reported and that tile
                        // skipped.
                        if (compressLevel > 0)
                        {
                            using (SQLiteTransaction tx = conn.BeginTransaction())
                            {
                                for (int r = rowFrom; r <= rowTo; r++)
                                {
                                    for (int c = colFrom; c <= colTo; c++)
                                    {
                                        try
                                        {
                                            string tempFileName = tempFileNames[r - rowFrom, c - colFrom];
                                            // 未过期而跳过或绘制失败的瓦片保持原样
                                            if (tempFileName == null)
                                                continue;
                                            if (tempFileName.Length == 0)
                                            {
                                                using (SQLiteCommand insert = conn.CreateCommand())
                                                {
                                                    insert.CommandText =
                                                        "REPLACE INTO TILE (LEVEL, ROW, COL, TIME) VALUES (@level, @row, @col, @time)";
                                                    insert.Parameters.AddWithValue("@level", level);
                                                    insert.Parameters.AddWithValue("@row", r);
                                                    insert.Parameters.AddWithValue("@col", c);
                                                    insert.Parameters.AddWithValue("@time", DateTime.Now.Ticks);
                                                    insert.ExecuteNonQuery();
                                                }
                                                continue;
                                            }

                                            byte[] buffer;
                                            using (FileStream stream = new FileStream(tempFileName, FileMode.Open, FileAccess.Read))
                                            {
                                                buffer = new byte[stream.Length];
                                                stream.Read(buffer, 0, buffer.Length);
                                            }
                                            // The temporary file is deleted once its bytes are in
                                            // memory, before the insert runs.
                                            File.Delete(tempFileName);

                                            using (SQLiteCommand insert = conn.CreateCommand())
                                            {
                                                insert.CommandText =
                                                    "REPLACE INTO TILE (LEVEL, ROW, COL, TIME, IMAGE) VALUES (@level, @row, @col, @time, @image)";
                                                insert.Parameters.AddWithValue("@level", level);
                                                insert.Parameters.AddWithValue("@row", r);
                                                insert.Parameters.AddWithValue("@col", c);
                                                insert.Parameters.AddWithValue("@time", DateTime.Now.Ticks);
                                                insert.Parameters.AddWithValue("@image", buffer);
                                                insert.ExecuteNonQuery();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            dispatcher.ReportError(e.Message, e.StackTrace);
                                            continue;
                                        }
                                    }
                                }
                                tx.Commit();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure opening the database or querying TILE ends this branch; the mosaic
                    // is still unlocked and disposed below.
                    dispatcher.ReportError(e.Message, e.StackTrace);
                }

                #endregion

                sourceImage.UnlockBits(sourceData);
                sourceImage.Dispose();
            }
            else
            {
                #region 缓存为目录
                // Same cutting, blank marker and expiry rule as session_EventSave, except that the
                // tile bitmap takes the mosaic's pixel format and errors go to the dispatcher's
                // report.
                List<string> cacheFiles = new List<string>();
                for (int r = rowFrom; r <= rowTo; r++)
                {
                    string tileDir = Path.Combine(tilePath, String.Format("L{0:D2}/R{1:x8}", level, r));
                    try
                    {
                        if (!Directory.Exists(tileDir))
                            Directory.CreateDirectory(tileDir);
                    }
                    catch (Exception e)
                    {
                        MapServerDispatcher.WriteError(e.Message, e.StackTrace);
                        continue;
                    }
                    for (int c = colFrom; c <= colTo; c++)
                    {
                        string tilefile = Path.Combine(tileDir, String.Format("C{0:x8}.PNG", c));
                        FileInfo fi = new FileInfo(tilefile);
                        if (fi.Exists && fi.LastWriteTime >= expired)
                            continue;
                        try
                        {
                            using (Bitmap tileImage = new Bitmap(tileWidth, tileHeight, sourceImage.PixelFormat))
                            {
                                //复制拼接图像为瓦片图像
                                Rectangle rectSource = new Rectangle((c - colFrom) * tileWidth, (r - rowFrom) * tileHeight, tileWidth, tileHeight);
                                Rectangle rectTarget = new Rectangle(0, 0, tileWidth, tileHeight);
                                BitmapData tileData = tileImage.LockBits(rectTarget,
                                    ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                                byte[] tileBuffer = new byte[tileHeight * tileData.Stride];
                                //从原始图像复制行数据为Byte[]数组
                                int iPixelSize = Image.GetPixelFormatSize(sourceImage.PixelFormat) / 8;
                                for (int i = 0; i < tileHeight; i++)
                                {
                                    System.IntPtr pSource = new IntPtr(sourceData.Scan0.ToInt64() + rectSource.Left * iPixelSize +
                                        (rectSource.Top + i) * sourceData.Stride);
                                    Marshal.Copy(pSource, tileBuffer, i * tileData.Stride, tileData.Stride);
                                }
                                //判断瓦片是否为白色
                                bool isWhite = true;
                                for (int i = iPixelSize - 1; i < tileBuffer.Length; i += iPixelSize)
                                {
                                    if (tileBuffer[i] != 0)
                                    {
                                        isWhite = false;
                                        break;
                                    }
                                }
                                if (isWhite)
                                {
                                    tileImage.UnlockBits(tileData);
                                    using (FileStream file = new FileStream(tilefile, FileMode.Create, FileAccess.Write))
                                    {
                                    }
                                    continue;
                                }
                                //复制Byte[]数组为目标瓦片图像
                                Marshal.Copy(tileBuffer, 0, tileData.Scan0, tileBuffer.Length);
                                tileImage.UnlockBits(tileData);
                                //压缩瓦片
                                tileImage.Save(tilefile);
                                cacheFiles.Add(tilefile);
                            }
                        }
                        catch (Exception e)
                        {
                            dispatcher.ReportError(e.Message, e.StackTrace);
                            continue;
                        }
                    }
                }

                #endregion

                sourceImage.UnlockBits(sourceData);
                sourceImage.Dispose();
                if (compressLevel > 0)
                    session_EventCompress(cacheFiles.ToArray(), compressLevel);
            }
        }

        public void session_EventGetBound(string name, ref double xmin, ref double xmax, ref double ymin, ref double ymax)
        {
            // The event orders its bounds xmin, xmax, ymin, ymax while the painter takes xmin,
            // ymin, xmax, ymax; the arguments are matched by name, so each value reaches its own
            // parameter. An unknown name throws KeyNotFoundException to the caller.
            painters[name.ToUpper()].GetBound(ref xmin, ref ymin, ref xmax, ref ymax);
        }

        public void session_EventCompress(string[] fileNames, int compressLevel)
        {
            // The file names are joined with commas into one string for the native call;
            // compressLevel is not passed on, so the options parsed in the constructor govern
            // every call.
            OptipngProcess(string.Join(",", fileNames));
        }

        /// <summary>
        /// Returns at once; completing the call is its only effect.
        /// </summary>
        public void session_EventTestAlive()
        {

        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps this remoting object alive indefinitely instead of letting it be
            // disconnected when its lease runs out.
            return null;
        }

        /// <summary>
        /// Keyed by upper-cased service name; filled in Initialize and read by Run and
        /// session_EventGetBound.
        /// </summary>
        private Dictionary<string, TilePainter> painters = null;
        Stopwatch stopWatchSum = new Stopwatch();


        /// <summary>
        /// The single request slot shared by the handlers and Run's loop: handlers fill the input
        /// fields, and the loop fills the result fields or writes the file; only one request is
        /// held at a time.
        /// </summary>
        private TilePaintParam tilePaintParam = new TilePaintParam();
        /// <summary>
        /// ready is set by a handler and cleared by the loop, done is cleared by a handler and set
        /// by the loop, each pair changed together under lock(this).
        /// </summary>
        private bool tilePaintParamReady = false;
        private bool tilePaintDone = false;
        /// <summary>
        /// The exception from the last request, or null; handlers clear it before posting and
        /// rethrow it after the wait.
        /// </summary>
        private Exception TileWorkException = null;


    }
}
