/*
 * Integration tests that run against the console service provided by a shared fixture. They check
 * what real worker processes and the dispatcher leave behind: the per-tile file cache and the
 * SQLite .civtile cache, the polling state read over remoting, the trace log and the zipped mobile
 * export. Being in one xUnit collection keeps these tests from running in parallel with others in
 * that collection that use the same service.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>Pre-caching by real worker processes, the trace and the mobile export, asked of the running console.</summary>
    [Collection("console service")]
    public class CachingTests
    {
        private readonly ConsoleServiceFixture f;

        public CachingTests(ConsoleServiceFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void WorkersFillBothCachesLevelByLevelWithBlankTiles()
        {
            // Each expected tile is an array of level, row and column; with 3, the levels come out
            // as 0, 1 and 2.
            var tiles = Harness.ExpectedTiles(3);
            var files = tiles.Select(t => new FileInfo(Harness.TileFile(f.CachePath("city"), t[0], t[1], t[2]))).ToList();
            // A blank tile is a zero-length file, while a drawn one is a 512-by-512 image.
            Assert.Contains(files, fi => fi.Length == 0);
            FileInfo drawn = files.First(fi => fi.Length > 0);
            using (Bitmap bmp = new Bitmap(drawn.FullName))
                Assert.Equal(new Size(512, 512), bmp.Size);
            Assert.Equal(new[] { 0, 1, 2 }, tiles.Select(t => t[0]).Distinct().ToArray());

            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + f.CachePath("cityfile.civtile")))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM TILE WHERE IMAGE IS NULL";
                    // Blank tiles are stored as NULL images in the database, so their count must
                    // match the zero-length files.
                    Assert.Equal(files.Count(fi => fi.Length == 0), Convert.ToInt32(command.ExecuteScalar()));
                    command.CommandText = "SELECT FILECONTENT FROM CONFIG WHERE FILENAME = 'conf.xml'";
                    CacheInfo ci = CacheInfo.LoadStream(new MemoryStream((byte[])command.ExecuteScalar()));
                    // The restore box is read from conf.xml, which is stored in the CONFIG table
                    // of the database cache.
                    Assert.Equal("0 40000 0 20000", ci.TileCacheInfo.RestoreBox);
                }
            }

            TilePollingState state = Harness.Server().GetPollingState("city");
            Assert.Equal(tiles.Count, state.TotalTileCount);
            // Once caching has finished, the current count equals the total and the current level
            // is the last one, 2.
            Assert.Equal(state.TotalTileCount, state.CurrentTileCount);
            Assert.Equal(2, state.CurrentLevelId);
            Assert.Equal(tiles.Count(t => t[0] == 2), state.FindLevel(2).TileCount);
        }

        [Fact]
        public void TraceReadsTheLogWrittenSinceTheLastRead()
        {
            MapServerDispatcher server = Harness.Server();
            server.StartTrace();
            try
            {
                Harness.Get(string.Format("http://127.0.0.1:{0}/civs/map/city/MapServer/tile/0/1/2", f.Port));
                string text = server.ReadTraceText();
                Assert.Contains("瓦片“city”，0 级 1 行 2 列", text);
                // Each read returns only the text logged since the previous read, so the same line
                // does not appear twice.
                Assert.DoesNotContain("瓦片“city”，0 级 1 行 2 列", server.ReadTraceText());
            }
            finally
            {
                // Ending the trace in finally keeps a failed assertion from leaving tracing on for
                // later tests.
                server.EndTrace();
            }
        }

        [Fact]
        public void ExportZipsTheTileImageDatabaseAndItsMetadata()
        {
            MapServerDispatcher server = Harness.Server();
            string zip = Path.Combine(f.Dir, "export", "MobileTiles.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            TileExportEntry entry = new TileExportEntry();
            entry.Name = "city";
            entry.FileName = zip;
            entry.MaxLevel = 3;
            int session = server.AllocExportSession(entry);
            server.ExportNow(session);
            // Done is checked straight after ExportNow, so the export is expected to have finished
            // by the time it returns.
            Assert.True(server.GetExportState(session).Done);

            string dir = Path.Combine(f.Dir, "export", "unzipped");
            ZipFile.ExtractToDirectory(zip, dir);
            XDocument meta = XDocument.Load(Path.Combine(dir, "MobileTiles.xml"));
            Assert.Equal("LocalTileServer", meta.Root.Name.LocalName);
            // Three lodinfo elements match the three levels, 0 to 2, of the expected tiles.
            Assert.Equal(3, meta.Root.Element("lodsinfo").Elements("lodinfo").Count());
            var tiles = Harness.ExpectedTiles(3);
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "MobileTiles.db")))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM TileImage";
                    // Every expected tile is a row in TileImage, blank ones included.
                    Assert.Equal(tiles.Count, Convert.ToInt32(command.ExecuteScalar()));
                    int[] t = tiles.First(x => new FileInfo(Harness.TileFile(f.CachePath("city"), x[0], x[1], x[2])).Length > 0);
                    command.CommandText = string.Format("SELECT tileData FROM TileImage WHERE level={0} AND row={1} AND col={2}", t[0], t[1], t[2]);
                    // A drawn tile's bytes in the export must equal the cached file byte for byte.
                    Assert.Equal(File.ReadAllBytes(Harness.TileFile(f.CachePath("city"), t[0], t[1], t[2])), (byte[])command.ExecuteScalar());
                }
            }
        }
    }
}
