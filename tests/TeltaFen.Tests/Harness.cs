/*
 * Shared helpers for the tests. They copy the built program into a new temp folder with a small
 * test map and start it under mono with piped console streams. They also poll for conditions and
 * reach the program over remoting and HTTP. ExpectedTiles and TileFile give which tiles a set of
 * levels must contain and where a folder cache keeps each one; the fixture and tests hold caches
 * and HTTP answers against them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaFen.Tests
{
    /// <summary>
    /// Copies of the built program in a folder of their own, with a map, caches and TeltaFen.config.
    /// </summary>
    public static class Harness
    {
        public static string BinDir { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        /// <summary>Shapes only in the lower left corner, so the tiles on the right are blank.</summary>
        public const string Map = "# test map\nextent 0 0 40000 20000\npolygon #3366CC 0 0 5000 0 5000 5000 0 5000\nline #FF0000 2 0 2500 5000 2500\n";

        public static string NewProgramFolder()
        {
            // A GUID in "N" form keeps each run's folder apart, so worker lookups by path find
            // only that run.
            string dir = Path.Combine(Path.GetTempPath(), "teltafen-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(BinDir))
            {
                string ext = Path.GetExtension(file);
                if (ext == ".exe" || ext == ".dll" || ext == ".config" || ext == ".so")
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            // Each test writes its own config; File.Delete does nothing when no copy came from the
            // build output.
            File.Delete(Path.Combine(dir, "TeltaFen.config"));
            File.WriteAllText(Path.Combine(dir, "city.map"), Map);
            return dir;
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is released at once for the
            // program to bind.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static TileServiceConfig Service(string dir, string name, bool cacheAsFile, int level = 3)
        {
            TileServiceConfig sc = new TileServiceConfig();
            sc.Name = name;
            sc.MapPath = Path.Combine(dir, "city.map");
            // A .civtile cache is one file, a folder cache a folder: name cityfile with
            // cacheAsFile gives cache/cityfile.civtile, name city without it gives cache/city.
            sc.TilePath = Path.Combine(dir, "cache", cacheAsFile ? name + ".civtile" : name);
            sc.CacheAsFile = cacheAsFile;
            sc.TileLevel = level;
            return sc;
        }

        public static Process Start(string dir, string args, StringBuilder output = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "TeltaFen.exe " + args);
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            // Standard input is piped so tests can type exit.
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            // Lines are appended under a lock on the builder, which readers take too; with no
            // builder they are read and dropped.
            p.OutputDataReceived += (s, e) => { if (e.Data != null && output != null) lock (output) output.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            return p;
        }

        public static bool WaitUntil(Func<bool> condition, int seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Polls every 200 ms; the condition runs at least once when seconds is positive.
            while (sw.Elapsed.TotalSeconds < seconds)
            {
                // A throwing condition counts as false, so probes may hit a program that is not up
                // yet.
                try { if (condition()) return true; } catch { }
                Thread.Sleep(200);
            }
            return false;
        }

        public static MapServerDispatcher Server()
        {
            // The client is set up once and stays up until TileRemoting.UninitializeClient.
            if (!TileRemoting.IsClientInitialized())
                TileRemoting.InitializeClient("localhost");
            return TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
        }

        /// <summary>The body of a GET; throws WebException where the connection is aborted.</summary>
        public static byte[] Get(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Each call opens its own connection, so a closed port shows up as a WebException.
            request.KeepAlive = false;
            request.Timeout = 30000;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>The tile rows and columns of every level below TileLevel that cover the map's extent.</summary>
        public static List<int[]> ExpectedTiles(int tileLevel)
        {
            CacheInfo ci = CacheInfo.Load(null);
            List<int[]> tiles = new List<int[]>();
            foreach (LODInfo lod in ci.TileCacheInfo.LODInfos)
            {
                // Keeps only level IDs below tileLevel: 3 keeps 0, 1 and 2.
                if (lod.LevelID >= tileLevel) continue;
                int rowFrom, rowTo, colFrom, colTo;
                // The box is the map's extent as xmin, xmax, ymin, ymax; rows grow downward from
                // the origin, and a box edge on a tile edge stays out of the next tile.
                TileGrid.CalculateTileIDRange(ci.TileCacheInfo.TileOrigin.X, ci.TileCacheInfo.TileOrigin.Y, lod.Resolution,
                    ci.TileCacheInfo.TileCols, ci.TileCacheInfo.TileRows, 0, 40000, 0, 20000, out rowFrom, out rowTo, out colFrom, out colTo);
                for (int r = rowFrom; r <= rowTo; r++)
                    for (int c = colFrom; c <= colTo; c++)
                        tiles.Add(new int[] { lod.LevelID, r, c });
            }
            return tiles;
        }

        public static string TileFile(string root, int level, int row, int col)
        {
            // Level as two decimal digits, row and column as eight lower-case hex digits: level 3,
            // row 10, column 20 give L03/R0000000a/C00000014.PNG.
            return Path.Combine(root, string.Format("L{0:D2}", level), string.Format("R{0:x8}", row), string.Format("C{0:x8}.PNG", col));
        }
    }
}
