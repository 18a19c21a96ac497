/*
 * Tests the tile core inside the test process, without starting the program. Each test gets a new
 * folder and a new MapServerDispatcher with four services: a plain folder cache, one stored at
 * twice the resolution, a .civtile cache and a disabled one. TileManager.Initialize reads that
 * config before any tile is asked for. Tiles are written straight into the caches, or drawn by a
 * MapServer worker on a thread of this process. The tests cover tile addressing and slicing, blank
 * and missing tiles, stored bounds, polling and export sessions, the slot lock and the preview
 * control.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>The rules the routes and the pre-caching rest on, in this process with a dispatcher of its own.</summary>
    [Collection("programs")]
    public class TileCoreTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so every test gets its own program folder.
        /// </summary>
        private readonly string dir = Harness.NewProgramFolder();
        /// <summary>
        /// The dispatcher's own config; a test's later change to it, such as UseSmallTile, reaches
        /// TileManager.
        /// </summary>
        private readonly TileConfig config;

        public TileCoreTests()
        {
            // Replaces the static dispatcher so nothing from an earlier test is reused.
            MapServerDispatcher.Instance = new MapServerDispatcher();
            config = MapServerDispatcher.Instance.GetConfig();
            config.TileServiceConfigs.Clear();
            // Off, so tiles come back at stored size until a test turns it on.
            config.UseSmallTile = false;
            config.TileServiceConfigs.Add(Harness.Service(dir, "plain", false));
            TileServiceConfig hires = Harness.Service(dir, "hires", false);
            // A stored 1024 tile then covers 2 by 2 addresses of 512.
            hires.HighResolution = 2;
            config.TileServiceConfigs.Add(hires);
            config.TileServiceConfigs.Add(Harness.Service(dir, "file", true));
            TileServiceConfig off = Harness.Service(dir, "off", false);
            off.Disabled = true;
            config.TileServiceConfigs.Add(off);
            // Must follow the config edits, as it reads the service list; tests that change
            // services call it again.
            TileManager.Initialize();
        }

        /// <summary>A stored tile of four coloured quarters: red, green / blue, yellow.</summary>
        private static byte[] Quarters(int size)
        {
            using (Bitmap bmp = new Bitmap(size, size))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                // Half the size, so the centre of any piece cut on quarter lines lies inside one
                // colour.
                int h = size / 2;
                g.FillRectangle(Brushes.Red, 0, 0, h, h);
                g.FillRectangle(Brushes.Lime, h, 0, h, h);
                g.FillRectangle(Brushes.Blue, 0, h, h, h);
                g.FillRectangle(Brushes.Yellow, h, h, h, h);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        private void Store(string name, int level, int row, int col, byte[] bytes)
        {
            // Same path rules as Harness.TileFile under dir/cache/name; level and row folders are
            // created first.
            string file = Harness.TileFile(Path.Combine(dir, "cache", name), level, row, col);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        private static Color Piece(Stream tile, out int size)
        {
            using (Bitmap bmp = new Bitmap(tile))
            {
                size = bmp.Width;
                // The centre pixel tells which quarter of a Quarters tile the piece came from.
                return bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
            }
        }

        [Fact]
        public void TileRangeHasItsOriginTopLeftWithRowsGrowingDownward()
        {
            int rowFrom, rowTo, colFrom, colTo;
            // Origin (0, 100), resolution 1 and 10-pixel tiles make 10-unit tiles: x 0..25 gives
            // columns 0..2, and y 60..100 gives rows 0..3, since y 60 is the lower edge of row 3.
            TileGrid.CalculateTileIDRange(0, 100, 1, 10, 10, 0, 25, 60, 100, out rowFrom, out rowTo, out colFrom, out colTo);
            Assert.Equal(new[] { 0, 3, 0, 2 }, new[] { rowFrom, rowTo, colFrom, colTo });
            // Resolution 2 makes 20-unit tiles: x -5..20 gives columns -1..0 (20 is an edge), and
            // y 55..65 gives rows (100-65)/20 = 1.75, so 1, through (100-55)/20 = 2.25, so 2.
            TileGrid.CalculateTileIDRange(0, 100, 2, 10, 10, -5, 20, 55, 65, out rowFrom, out rowTo, out colFrom, out colTo);
            Assert.Equal(new[] { 1, 2, -1, 0 }, new[] { rowFrom, rowTo, colFrom, colTo });
            double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
            // Row 1, column 2: x from 2 × 10 = 20 to 30, y from 100 - 10 = 90 down to 80.
            TileGrid.CalculateXYRange(0, 100, 1, 10, 10, 1, 2, ref xmin, ref xmax, ref ymin, ref ymax);
            Assert.Equal(new double[] { 20, 30, 80, 90 }, new[] { xmin, xmax, ymin, ymax });
        }

        [Fact]
        public void SmallTilesAndHighResolutionServeTheMatchingPartOfTheStoredTile()
        {
            byte[] plain = Quarters(512);
            Store("plain", 3, 10, 20, plain);
            Store("hires", 3, 10, 20, Quarters(1024));
            int size;

            using (Stream whole = TileManager.GetTile("plain", 3, 10, 20))
                Assert.Equal(plain, ((MemoryStream)whole).ToArray());
            // hires cuts its 1024 tile in two each way: row 20 = 2 × 10 + 0 and column 41 = 2 × 20
            // + 1 pick the top right quarter, green, as a 512 image.
            Assert.Equal(Color.Lime.ToArgb(), Piece(TileManager.GetTile("hires", 3, 20, 41), out size).ToArgb());
            Assert.Equal(512, size);

            config.UseSmallTile = true;
            // Small tiles halve plain's 512 tile: row 21 = 2 × 10 + 1 and column 40 = 2 × 20 + 0
            // pick the bottom left quarter, blue, at 256.
            Assert.Equal(Color.Blue.ToArgb(), Piece(TileManager.GetTile("plain", 3, 21, 40), out size).ToArgb());
            Assert.Equal(256, size);
            // Both factors make 4 by 4 pieces of 256: row 43 = 4 × 10 + 3 and column 83 = 4 × 20 +
            // 3 pick the bottom right piece, inside the yellow quarter.
            Assert.Equal(Color.Yellow.ToArgb(), Piece(TileManager.GetTile("hires", 3, 43, 83), out size).ToArgb());
            Assert.Equal(256, size);

            // the preview asks in the grid of its own tile size (stored size / high resolution)
            using (Bitmap bmp = new Bitmap(new MemoryStream(MapServerDispatcher.Instance.GetTileCache("hires", 3, 21, 40))))
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(100, 100).ToArgb());
        }

        [Fact]
        public void PreviewShowsTheTilesOfTheLevelTheWheelMovesTo()
        {
            // an origin at the map's top left corner: tile (0, 0) is in view at levels 2 and 1
            CacheInfo ci = TileManager.GetCacheInfo("plain");
            // The test edits the object GetCacheInfo returns and expects the preview to follow it
            // without a new Initialize.
            ci.TileCacheInfo.TileOrigin = new PointN(0, 20000);
            ci.TileCacheInfo.SetRestoreBox(0, 40000, 0, 20000);
            // Both are Quarters images, so only their widths, 256 at level 2 and 512 at level 1,
            // tell which level is loaded.
            Store("plain", 2, 0, 0, Quarters(256));
            Store("plain", 1, 0, 0, Quarters(512));
            using (System.Windows.Forms.Form host = new System.Windows.Forms.Form())
            {
                MapView view = new MapView();
                view.Dock = System.Windows.Forms.DockStyle.Fill;
                host.ClientSize = new Size(600, 400);
                host.Controls.Add(view);
                host.Show();
                view.Server = MapServerDispatcher.Instance;
                view.MapName = "plain";
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // The view's private tile dictionary, keyed by tile position, read by reflection.
                var cache = (System.Collections.IDictionary)typeof(MapView).GetField("_cache", flags).GetValue(view);
                // DoEvents pumps the form's messages on each poll, as no message loop runs here.
                Assert.True(Harness.WaitUntil(() => { System.Windows.Forms.Application.DoEvents(); return LoadedWidth(cache) == 256; }, 20));
                // One wheel notch of -120 sent straight to the private handler; the view must move
                // from level 2 to level 1 and load the 512 tile at the same position.
                typeof(MapView).GetMethod("MapView_MouseWheel", flags).Invoke(view, new object[] { null, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, 0, -120) });
                Assert.True(Harness.WaitUntil(() => { System.Windows.Forms.Application.DoEvents(); return LoadedWidth(cache) == 512; }, 20));
            }
        }

        private static int LoadedWidth(System.Collections.IDictionary cache)
        {
            lock (cache)
            {
                // The non-generic indexer gives null for a missing key, read as width 0.
                object item = cache[new Point(0, 0)];
                // Entries expose their image through a public field named Bitmap.
                Bitmap bitmap = item == null ? null : (Bitmap)item.GetType().GetField("Bitmap").GetValue(item);
                return bitmap == null ? 0 : bitmap.Width;
            }
        }

        [Fact]
        public void BlankAndMissingTilesAreNullAndADisabledServiceIsRefused()
        {
            // A zero-length file, a missing file and a row with NULL IMAGE must all read as null.
            Store("plain", 2, 5, 5, new byte[0]);
            Assert.Null(TileManager.GetTile("plain", 2, 5, 5));
            Assert.Null(TileManager.GetTile("plain", 2, 5, 6));
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "cache", "file.civtile")))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    // IMAGE is left NULL; the insert relies on the TILE table existing after
                    // Initialize.
                    command.CommandText = "INSERT INTO TILE (LEVEL, ROW, COL, TIME) VALUES (2, 5, 5, 0)";
                    command.ExecuteNonQuery();
                }
            }
            Assert.Null(TileManager.GetTile("file", 2, 5, 5));
            // Disabled and unknown services both throw instead of returning null.
            Assert.Throws<InvalidOperationException>(() => TileManager.GetTile("off", 2, 5, 5));
            Assert.Throws<InvalidOperationException>(() => TileManager.GetTile("nothere", 2, 5, 5));
        }

        [Fact]
        public void BoundIsMissingOrExpiredUntilUpdatedAndIsKeptInTheCache()
        {
            double xmin, xmax, ymin, ymax;
            // No bound stored yet: false even against the oldest time.
            Assert.False(TileManager.GetBound("file", DateTime.MinValue, out xmin, out xmax, out ymin, out ymax));
            TileManager.UpdateBound("file", 1, 2, 3, 4);
            // Just stored, so newer than a minute ago and valid.
            Assert.True(TileManager.GetBound("file", DateTime.Now.AddMinutes(-1), out xmin, out xmax, out ymin, out ymax));
            Assert.Equal(new double[] { 1, 2, 3, 4 }, new[] { xmin, xmax, ymin, ymax });
            // Against a time a minute ahead the same bound is expired.
            Assert.False(TileManager.GetBound("file", DateTime.Now.AddMinutes(1), out xmin, out xmax, out ymin, out ymax));
            // A null time skips the age check.
            Assert.True(TileManager.GetBound("file", null, out xmin, out xmax, out ymin, out ymax));

            TileManager.UpdateBound("plain", 5, 6, 7, 8);
            // A folder cache keeps the bound as the restore box of its conf.xml, in the order
            // given.
            Assert.Equal("5 6 7 8", CacheInfo.Load(Path.Combine(dir, "cache", "plain", "conf.xml")).TileCacheInfo.RestoreBox);
            // After reloading, the .civtile cache still has its bound.
            TileManager.Initialize();
            Assert.Equal("1 2 3 4", TileManager.GetCacheInfo("file").TileCacheInfo.RestoreBox);
        }

        [Fact]
        public void PollingPassesAServiceWhoseBoundCannotBeStoredAndStartsAgainAfterStop()
        {
            // a folder cache removed after the start: its bound cannot be stored
            TileServiceConfig gone = Harness.Service(dir, "gone", false);
            // Inserted first, so polling reaches it before the others.
            config.TileServiceConfigs.Insert(0, gone);
            foreach (TileServiceConfig sc in config.TileServiceConfigs)
                sc.TileLevel = 1;
            TileManager.Initialize();
            // Initialize has created the folder by now, as the delete needs it; the service stays
            // in the config with nowhere to store its bound.
            Directory.Delete(gone.TilePath, true);
            MapSession session;
            Thread run = StartWorker(out session);
            Func<bool> done = () =>
            {
                TilePollingState state = TilePolling.GetState("file");
                // A pass over file ends when its count reaches a total above zero; since file
                // comes after gone, reaching it shows gone was passed over.
                return state.TotalTileCount > 0 && state.CurrentTileCount == state.TotalTileCount;
            };
            try
            {
                TilePolling.Start();
                Assert.True(Harness.WaitUntil(done, 30));
                // After Stop and Abort, Start must begin a new pass that also finishes.
                TilePolling.Stop();
                TilePolling.Abort();
                TilePolling.Start();
                Assert.True(Harness.WaitUntil(done, 30));
            }
            finally
            {
                TilePolling.Stop();
                // Exit ends the worker's Run; the join waits up to 20 s.
                session.Exit.Set();
                run.Join(20000);
            }
        }

        [Fact]
        public void ExportSessionIsRefusedWhileOneOfTheSameNameRuns()
        {
            // A new name per run, so no other session shares it.
            string name = "export" + Guid.NewGuid().ToString("N");
            int finished = TileExport.AllocSession(new TileExportEntry { Name = "other" });
            int running = TileExport.AllocSession(new TileExportEntry { Name = name });
            TileExport.GetState(finished).Done = true;
            try
            {
                // Assert.Throws wants exactly Exception, not a subclass.
                Assert.Throws<Exception>(() => TileExport.AllocSession(new TileExportEntry { Name = name }));
            }
            finally
            {
                // Marked done so no session of this test is left running.
                TileExport.GetState(running).Done = true;
            }
        }

        /// <summary>A worker in this process, on a thread of its own, serving a new session.</summary>
        private static Thread StartWorker(out MapSession session)
        {
            // The session comes from the in-process dispatcher and carries this process's id as
            // its worker's.
            session = MapServerDispatcher.Instance.AllocSession();
            session.ProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;
            MapServer worker = new MapServer(session);
            // Initialize must succeed before Run starts on the thread.
            Assert.True(worker.Initialize(MapServerDispatcher.Instance));
            Thread run = new Thread(worker.Run);
            run.Start();
            return run;
        }

        [Fact]
        public void BlockedLockGivesAtMostMaxCountSlots()
        {
            BlockedLock blocked = new BlockedLock();
            // A new lock has one slot: the first Lock succeeds, and a second is refused while it
            // is held.
            Assert.True(blocked.Lock(1));
            Assert.False(blocked.Lock(10));
            blocked.MaxCount = 2;
            // With MaxCount 2 a second holder gets in; after one Unlock another Lock succeeds
            // again.
            Assert.True(blocked.Lock(1));
            blocked.Unlock();
            Assert.True(blocked.Lock(1));
        }

        [Fact]
        public void WorkerDrawsBlankAndDrawnTilesAndRedrawsOnlyExpiredOnes()
        {
            MapSession session;
            Thread run = StartWorker(out session);
            try
            {
                // tiles 0..1 x 0..1 of 100 map units each: the shapes lie in the lower left one
                string folder = Path.Combine(dir, "cache", "plain");
                string file = Path.Combine(dir, "cache", "file.civtile");
                Action<DateTime> cache = expired =>
                {
                    // The calls differ only in service, target and the flag choosing a .civtile
                    // file over a folder; tiles stored before the DateTime argument count as old.
                    session.CacheTiles("plain", 0, 4900, 10000, 14900, 64, 64, 96, false, false, true, folder, false, expired, 0, 32, 32, 0, 0, 0, 1, 1);
                    session.CacheTiles("file", 0, 4900, 10000, 14900, 64, 64, 96, false, false, true, file, true, expired, 0, 32, 32, 0, 0, 0, 1, 1);
                };
                cache(DateTime.MinValue);
                // Rows grow downward, so row 1, column 0 is the lower left tile with the shapes,
                // and row 0, column 1 is empty.
                string drawn = Harness.TileFile(folder, 0, 1, 0), blank = Harness.TileFile(folder, 0, 0, 1);
                Assert.True(new FileInfo(drawn).Length > 0);
                Assert.Equal(0, new FileInfo(blank).Length);

                File.SetLastWriteTime(drawn, DateTime.Now.AddDays(-2));
                DateTime blankTime = File.GetLastWriteTime(blank);
                using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + file))
                {
                    cn.Open();
                    using (SQLiteCommand command = cn.CreateCommand())
                    {
                        command.CommandText = "SELECT COUNT(*) FROM TILE WHERE IMAGE IS NULL";
                        // Three of the four tiles are blank, kept as rows with NULL IMAGE.
                        Assert.Equal(3L, command.ExecuteScalar());
                        // TIME 0 makes the drawn row as old as the file backdated two days.
                        command.CommandText = "UPDATE TILE SET TIME = 0 WHERE ROW = 1 AND COL = 0";
                        command.ExecuteNonQuery();
                        // Over a second passes, so a rewritten tile gets a later time than the one
                        // recorded.
                        Thread.Sleep(1100);
                        cache(DateTime.Now.AddDays(-1));
                        command.CommandText = "SELECT TIME FROM TILE WHERE ROW = 1 AND COL = 0";
                        // TIME holds ticks; the old drawn tile was redrawn within the last minute.
                        Assert.True(Convert.ToInt64(command.ExecuteScalar()) > DateTime.Now.AddMinutes(-1).Ticks);

                        // with compression on, tiles that are still fresh keep their images
                        session.CacheTiles("file", 0, 4900, 10000, 14900, 64, 64, 96, false, false, true, file, true, DateTime.Now.AddDays(-1), 1, 32, 32, 0, 0, 0, 1, 1);
                        command.CommandText = "SELECT COUNT(*) FROM TILE WHERE IMAGE IS NULL";
                        Assert.Equal(3L, command.ExecuteScalar());
                    }
                }
                // The backdated drawn file was rewritten; the blank one, written seconds ago, was
                // not.
                Assert.True(File.GetLastWriteTime(drawn) > DateTime.Now.AddMinutes(-1));
                Assert.Equal(blankTime, File.GetLastWriteTime(blank));
            }
            finally
            {
                session.Exit.Set();
                run.Join(20000);
            }
        }
    }
}
