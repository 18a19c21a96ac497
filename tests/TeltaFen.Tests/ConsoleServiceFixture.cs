/*
 * Starts one console run of the program in a fresh folder and keeps it up for every test in the
 * "console service" collection. The constructor writes a config with four services and builds the
 * publish-only cache by hand. It then launches the program with /console and blocks until the
 * remoting dispatcher answers and both drawn caches hold every expected tile. Tests compare HTTP
 * answers with the disk through Port, CachePath and the published tile's bytes and address.
 * Dispose types exit into the console and drops the in-process remoting client that Harness.Server
 * set up.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>
    /// `mono TeltaFen.exe /console` in a folder of its own: a folder cache ("city"), a .civtile cache
    /// ("cityfile"), a publish-only folder cache made here ("published") and a disabled service ("off").
    /// </summary>
    public class ConsoleServiceFixture : IDisposable
    {
        public readonly string Dir;
        public readonly int Port;
        public readonly Process Process;
        /// <summary>
        /// PNG of 512 by 512 with only its top left 256 by 256 quarter painted red; the rest stays
        /// transparent.
        /// </summary>
        public readonly byte[] PublishedTile;
        /// <summary>
        /// Level, row and column of the first level-0 tile covering the map's extent.
        /// </summary>
        public readonly int[] PublishedAddress;
        public readonly StringBuilder Output = new StringBuilder();

        public ConsoleServiceFixture()
        {
            Dir = Harness.NewProgramFolder();
            Port = Harness.FreePort();
            TileConfig config = new TileConfig();
            config.Port = Port;
            config.Concurrent = 2;
            config.TileServiceConfigs.Add(Harness.Service(Dir, "city", false));
            config.TileServiceConfigs.Add(Harness.Service(Dir, "cityfile", true));
            // TileLevel 1, so only level-0 tiles belong to this service, while city and cityfile
            // use the default 3.
            TileServiceConfig published = Harness.Service(Dir, "published", false, 1);
            published.PublishOnly = true;
            config.TileServiceConfigs.Add(published);
            TileServiceConfig off = Harness.Service(Dir, "off", false);
            off.Disabled = true;
            config.TileServiceConfigs.Add(off);
            // NewProgramFolder deleted any copied config, so this file is the only one the program
            // finds.
            config.Save(Path.Combine(Dir, "TeltaFen.config"));

            // The published cache: restore box and one drawn tile at level 0, and a blank one beside it
            CacheInfo ci = CacheInfo.Load(null);
            // Arguments are xmin, xmax, ymin, ymax, the map's full extent; published's REST
            // metadata must report it as initialExtent.
            ci.TileCacheInfo.SetRestoreBox(0, 40000, 0, 20000);
            Directory.CreateDirectory(published.TilePath);
            ci.Save(Path.Combine(published.TilePath, "conf.xml"));
            PublishedAddress = Harness.ExpectedTiles(1)[0];
            using (Bitmap bmp = new Bitmap(512, 512))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.FillRectangle(Brushes.Red, 0, 0, 256, 256);
                bmp.Save(ms, ImageFormat.Png);
                PublishedTile = ms.ToArray();
            }
            string file = Harness.TileFile(published.TilePath, 0, PublishedAddress[1], PublishedAddress[2]);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, PublishedTile);
            // A zero-length file is how a blank tile is stored; it must be served as a transparent
            // 512 image.
            File.WriteAllBytes(Harness.TileFile(published.TilePath, 0, PublishedAddress[1], PublishedAddress[2] + 1), new byte[0]);

            Process = Harness.Start(Dir, "/console", Output);
            // Until the dispatcher listens, Harness.Server throws or returns null, and WaitUntil
            // treats both as "try again".
            Assert.True(Harness.WaitUntil(() => Harness.Server() != null, 60), "the console's dispatcher did not come up: " + Output);
            Assert.True(Harness.WaitUntil(CachesFilled, 180), "the caches did not fill");
        }

        public string CachePath(string name)
        {
            return Path.Combine(Dir, "cache", name);
        }

        private bool CachesFilled()
        {
            // Harness.Service uses TileLevel 3, so levels 0 to 2 are expected.
            var tiles = Harness.ExpectedTiles(3);
            if (!tiles.All(t => File.Exists(Harness.TileFile(CachePath("city"), t[0], t[1], t[2]))))
                return false;
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + CachePath("cityfile.civtile")))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM TILE";
                    // Blank tiles have rows too, so the cache is full with one row per expected
                    // tile; any exception here counts as not filled.
                    return Convert.ToInt32(command.ExecuteScalar()) == tiles.Count;
                }
            }
        }

        public void Dispose()
        {
            try
            {
                // A console that hasn't ended within 30 s is killed; exceptions are ignored so the
                // remoting client below is still released.
                Process.StandardInput.WriteLine("exit");
                if (!Process.WaitForExit(30000)) Process.Kill();
            }
            catch { }
            TileRemoting.UninitializeClient();
        }
    }

    /// <summary>
    /// xUnit builds one fixture for all classes tagged with this collection, so the program starts
    /// once for all of them.
    /// </summary>
    [CollectionDefinition("console service")]
    public class ConsoleServiceCollection : ICollectionFixture<ConsoleServiceFixture> { }
}
