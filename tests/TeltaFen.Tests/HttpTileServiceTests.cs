/*
 * Calls every HTTP route of the console run kept up by ConsoleServiceFixture and checks each
 * answer against the caches on disk. Stored reads a tile the way each cache keeps it: a file in
 * the folder cache, or the IMAGE column of the .civtile file. A blank tile reads as an empty
 * array. The tests pick drawn and blank tiles from Harness.ExpectedTiles and compare the plain
 * tile, REST and WMTS answers byte for byte. Blank tiles must come back as transparent 512 pixel
 * images; a disabled service or an unparsable path must not get a normal answer.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>Every HTTP route of the tile service, asked of the running console with a real client.</summary>
    [Collection("console service")]
    public class HttpTileServiceTests
    {
        private readonly ConsoleServiceFixture f;
        /// <summary>
        /// Prefix of the REST routes; a service name and route follow it.
        /// </summary>
        private const string Rest = "/cityinterface/Services/Peldavia_MapGISCitySvr_Tile/REST/TileREST.svc/";

        public HttpTileServiceTests(ConsoleServiceFixture fixture)
        {
            f = fixture;
        }

        private string Url(string path)
        {
            return string.Format("http://127.0.0.1:{0}{1}", f.Port, path);
        }

        private byte[] Stored(string name, int[] t)
        {
            // The file must exist, as the fixture waited for every expected tile.
            if (name == "city")
            {
                string file = Harness.TileFile(f.CachePath("city"), t[0], t[1], t[2]);
                return File.ReadAllBytes(file);
            }
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + f.CachePath("cityfile.civtile")))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = string.Format("SELECT IMAGE FROM TILE WHERE LEVEL={0} AND ROW={1} AND COL={2}", t[0], t[1], t[2]);
                    // A NULL IMAGE and a missing row both read as an empty array, so a blank tile
                    // has Length 0 in either cache.
                    return command.ExecuteScalar() as byte[] ?? new byte[0];
                }
            }
        }

        private static void AssertBlank512(byte[] body)
        {
            using (Bitmap bmp = new Bitmap(new MemoryStream(body)))
            {
                Assert.Equal(new Size(512, 512), bmp.Size);
                // Alpha 0 at an inner pixel marks an empty, transparent tile.
                Assert.Equal(0, bmp.GetPixel(100, 100).A);
            }
        }

        [Fact]
        public void TileRouteServesStoredBytesBlankAndCacheOnly()
        {
            foreach (string name in new[] { "city", "cityfile" })
            {
                List<int[]> tiles = Harness.ExpectedTiles(3);
                // The shapes lie in the lower left of the map, so each cache holds at least one
                // drawn and one blank expected tile.
                int[] drawn = tiles.First(t => Stored(name, t).Length > 0);
                int[] blank = tiles.First(t => Stored(name, t).Length == 0);
                Assert.Equal(Stored(name, drawn), Harness.Get(Url(string.Format("/civs/map/{0}/MapServer/tile/{1}/{2}/{3}", name, drawn[0], drawn[1], drawn[2]))));
                AssertBlank512(Harness.Get(Url(string.Format("/civs/map/{0}/MapServer/tile/{1}/{2}/{3}", name, blank[0], blank[1], blank[2]))));
                // Without cacheonly this address gets a blank image; with cacheonly=1 the test
                // expects an empty body for it.
                AssertBlank512(Harness.Get(Url(string.Format("/civs/map/{0}/MapServer/tile/0/1/1", name))));
                Assert.Empty(Harness.Get(Url(string.Format("/civs/map/{0}/MapServer/tile/0/1/1?cacheonly=1", name))));
                // A stored tile is still returned unchanged with cacheonly=1 and checkexpired=0.
                Assert.Equal(Stored(name, drawn), Harness.Get(Url(string.Format("/civs/map/{0}/MapServer/tile/{1}/{2}/{3}?cacheonly=1&checkexpired=0", name, drawn[0], drawn[1], drawn[2]))));
            }
        }

        [Fact]
        public void RestMetadataAndTileAgreeWithTheCache()
        {
            string json = Encoding.UTF8.GetString(Harness.Get(Url(Rest + "city/MapServer")));
            var meta = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            var tileInfo = (Dictionary<string, object>)meta["tileInfo"];
            CacheInfo ci = CacheInfo.Load(null);
            // Tile width of the default CacheInfo; the WMTS capabilities must show the same 512.
            Assert.Equal(512, Convert.ToInt32(tileInfo["cols"]));
            var origin = (Dictionary<string, object>)tileInfo["origin"];
            Assert.Equal(ci.TileCacheInfo.TileOrigin.X, Convert.ToDouble(origin["x"]));
            // One LOD entry per level of the default CacheInfo.
            Assert.Equal(ci.TileCacheInfo.LODInfos.Count, ((object[])tileInfo["lods"]).Length);
            var extent = (Dictionary<string, object>)meta["fullExtent"];
            // From the extent line of Harness.Map.
            Assert.Equal(40000, Convert.ToDouble(extent["xmax"]));

            int[] t = Harness.ExpectedTiles(3).First(x => Stored("city", x).Length > 0);
            // The REST tile route serves the same stored bytes as the plain tile route.
            Assert.Equal(Stored("city", t), Harness.Get(Url(string.Format(Rest + "city/MapServer/tile/{0}/{1}/{2}", t[0], t[1], t[2]))));
        }

        [Fact]
        public void WmtsCapabilitiesParseAndMatchGetTile()
        {
            XDocument doc = XDocument.Parse(Encoding.UTF8.GetString(Harness.Get(Url("/civs/map/cityfile/MapServer?request=GetCapabilities"))));
            XNamespace wmts = "http://www.opengis.net/wmts/1.0", ows = "http://www.opengis.net/ows/1.1";
            var matrices = doc.Descendants(wmts + "TileMatrix").ToList();
            Assert.Equal(12, matrices.Count);
            var level0 = matrices.First(m => m.Element(ows + "Identifier").Value == "0");
            Assert.Equal("512", level0.Element(wmts + "TileWidth").Value);
            List<int[]> tiles0 = Harness.ExpectedTiles(1);
            // Width and height must equal the counts of level-0 columns and rows covering the
            // map's extent, taken from ExpectedTiles(1).
            Assert.Equal(tiles0.Select(t => t[2]).Distinct().Count().ToString(), level0.Element(wmts + "MatrixWidth").Value);
            Assert.Equal(tiles0.Select(t => t[1]).Distinct().Count().ToString(), level0.Element(wmts + "MatrixHeight").Value);
            Assert.Equal("-5123200 10002100", level0.Element(wmts + "TopLeftCorner").Value);

            int[] drawn = tiles0.First(t => Stored("cityfile", t).Length > 0);
            // tilematrix, tilerow and tilecol address the same level, row and column as the tile
            // route.
            Assert.Equal(Stored("cityfile", drawn), Harness.Get(Url(string.Format(
                "/civs/map/cityfile/MapServer?request=GetTile&tilematrixset=cityfile&tilematrix={0}&tilerow={1}&tilecol={2}", drawn[0], drawn[1], drawn[2]))));
        }

        [Fact]
        public void ServiceListFaviconAndCrossDomain()
        {
            string list = Encoding.UTF8.GetString(Harness.Get(Url(Rest + "GetTileServiceList")));
            // Enabled services in config order; off is left out.
            Assert.Equal("[\"city\",\"cityfile\",\"published\"]", list);
            using (Icon icon = new Icon(new MemoryStream(Harness.Get(Url("/favicon.ico")))))
                Assert.True(icon.Width > 0);
            XDocument policy = XDocument.Parse(Encoding.UTF8.GetString(Harness.Get(Url("/crossdomain.xml"))));
            // The policy must allow any domain.
            Assert.Equal("*", policy.Root.Element("allow-access-from").Attribute("domain").Value);
        }

        [Fact]
        public void DisabledServiceAndUnparsablePathsAreAborted()
        {
            // Get throws WebException for an aborted connection and for an error status alike, so
            // each line only shows that no normal answer came back.
            Assert.Throws<WebException>(() => Harness.Get(Url("/civs/map/off/MapServer/tile/0/0/0")));
            Assert.Throws<WebException>(() => Harness.Get(Url(Rest + "off/MapServer")));
            Assert.Throws<WebException>(() => Harness.Get(Url("/")));
            // Level, row and column that are not numbers.
            Assert.Throws<WebException>(() => Harness.Get(Url("/civs/map/city/MapServer/tile/a/b/c")));
        }

        [Fact]
        public void PublishOnlyServiceIsServedFromItsCacheWithItsRestoreBox()
        {
            int[] t = f.PublishedAddress;
            // Byte for byte the tile the fixture wrote.
            Assert.Equal(f.PublishedTile, Harness.Get(Url(string.Format("/civs/map/published/MapServer/tile/{0}/{1}/{2}", t[0], t[1], t[2]))));
            // The zero-length file one column over is a blank tile.
            AssertBlank512(Harness.Get(Url(string.Format("/civs/map/published/MapServer/tile/{0}/{1}/{2}", t[0], t[1], t[2] + 1))));
            var meta = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(
                Encoding.UTF8.GetString(Harness.Get(Url(Rest + "published/MapServer"))));
            var extent = (Dictionary<string, object>)meta["initialExtent"];
            // Expected in xmin, ymin, xmax, ymax order: the restore box from the fixture's
            // conf.xml.
            Assert.Equal(new double[] { 0, 0, 40000, 20000 },
                new[] { "xmin", "ymin", "xmax", "ymax" }.Select(k => Convert.ToDouble(extent[k])).ToArray());
        }
    }
}
