/*
 * Runs TeltaFen.exe from a fresh folder as a user would, once as a console and once installed as a
 * service, and watches it from outside. Write saves each run's config and returns a service-list
 * URL; that URL is the probe that the HTTP side is up. Workers are found by scanning /proc for
 * command lines naming TeltaFenProc.exe in that folder. The tests check that a start brings up one
 * worker and that ending a run leaves no worker and no open port. They also check that a failed
 * start ends the console by itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>The command-line runs of TeltaFen.exe, as a user starts them.</summary>
    [Collection("programs")]
    public class ProgramTests
    {
        private static bool Alive(int pid)
        {
            // A process exists while its /proc entry does, which ties these tests to Linux.
            return Directory.Exists("/proc/" + pid);
        }

        private static int[] Workers(string dir)
        {
            // Entries that vanish or can't be read during the scan are skipped instead of failing
            // it.
            return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(n => n.All(char.IsDigit))
                .Where(n => { try { return File.ReadAllText("/proc/" + n + "/cmdline").Contains(Path.Combine(dir, "TeltaFenProc.exe")); } catch { return false; } })
                .Select(int.Parse).ToArray();
        }

        private static string Write(string dir, Action<TileConfig> edit)
        {
            TileConfig config = new TileConfig();
            // A new free port per config, so runs don't collide with the fixture's console.
            config.Port = Harness.FreePort();
            config.Concurrent = 1;
            edit(config);
            config.Save(Path.Combine(dir, "TeltaFen.config"));
            // This route answers once the HTTP side is up and throws once its port is closed.
            return string.Format("http://127.0.0.1:{0}/cityinterface/Services/Peldavia_MapGISCitySvr_Tile/REST/TileREST.svc/GetTileServiceList", config.Port);
        }

        [Fact]
        public void ConsoleRunsTheCoreUntilExitAndLeavesNoWorker()
        {
            string dir = Harness.NewProgramFolder();
            string list = Write(dir, c => c.TileServiceConfigs.Add(Harness.Service(dir, "city", false, 1)));
            StringBuilder output = new StringBuilder();
            // /c is started here and must behave like /console.
            Process console = Harness.Start(dir, "/c", output);
            try
            {
                Assert.True(Harness.WaitUntil(() => Workers(dir).Length == 1 && Harness.Get(list).Length > 0, 60));
                Assert.True(Harness.WaitUntil(() => { lock (output) return output.ToString().Contains("启动成功"); }, 60));
                // The worker's pid is taken before exit, to check later that it ended with the
                // console.
                int worker = Workers(dir)[0];
                // An unknown line first, then Exit in mixed case, which must still end the
                // console.
                console.StandardInput.WriteLine("hello");
                console.StandardInput.WriteLine("Exit");
                Assert.True(console.WaitForExit(30000));
                Assert.False(Alive(worker));
                Assert.Throws<WebException>(() => Harness.Get(list));
            }
            finally
            {
                if (!console.HasExited) console.Kill();
            }
            lock (output)
                Assert.Equal(2, Regex.Matches(output.ToString(), "请键入 exit 退出").Count);

            // a publish-only service whose cache file is missing fails the start: the console ends by itself
            Write(dir, c =>
            {
                c.TileServiceConfigs.Add(Harness.Service(dir, "city", false, 1));
                // cacheAsFile, but no .civtile file is ever created, so its cache cannot be
                // opened.
                TileServiceConfig gone = Harness.Service(dir, "gone", true);
                gone.PublishOnly = true;
                c.TileServiceConfigs.Add(gone);
            });
            StringBuilder failed = new StringBuilder();
            // Same folder, new config; exit is never typed this time.
            console = Harness.Start(dir, "/console", failed);
            Assert.True(console.WaitForExit(30000));
            Assert.Empty(Workers(dir));
            lock (failed)
                Assert.Contains("启动失败：瓦片“gone”的缓存无法打开", failed.ToString());
        }

        [Fact]
        public void InstalledServiceRepublishesOnPendingUpdateOrCycleAndUninstalls()
        {
            string dir = Harness.NewProgramFolder();
            // Three days back, so a date later than old plus one day shows an update made during
            // the run.
            DateTime old = DateTime.Now.AddDays(-3);
            string list = Write(dir, c =>
            {
                foreach (string name in new[] { "pending", "cycle", "steady" })
                {
                    TileServiceConfig sc = Harness.Service(dir, name, false, 1);
                    sc.Expired = sc.BoundExpired = old;
                    sc.PendingUpdate = name == "pending";
                    sc.CycleDays = name == "cycle" ? 1 : 0;
                    c.TileServiceConfigs.Add(sc);
                }
            });
            // Holds the pid of the running service process; a changed pid tells a restart from the
            // first start.
            string lockFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CSDK", "services", "TeltaFen.lock");
            // Waits up to two minutes for /install and /uninstall to return.
            Func<string, Process> run = args => { Process p = Harness.Start(dir, args); p.WaitForExit(120000); return p; };
            try
            {
                run("/install");
                Assert.True(Harness.WaitUntil(() => Harness.Get(list).Length > 0, 30));
                int first = int.Parse(File.ReadAllText(lockFile).Trim());

                // CheckConfig (every 10 s) republishes and restarts the service with /restart
                Assert.True(Harness.WaitUntil(() => int.Parse(File.ReadAllText(lockFile).Trim()) != first && Harness.Get(list).Length > 0, 60));
                Assert.False(Alive(first));
                TileConfig config = TileConfig.Load(Path.Combine(dir, "TeltaFen.config"));
                // Same order as written: pending, cycle, steady.
                TileServiceConfig pending = config.TileServiceConfigs[0], cycle = config.TileServiceConfigs[1], steady = config.TileServiceConfigs[2];
                Assert.False(pending.PendingUpdate);
                // The flag is cleared and both dates moved forward together.
                Assert.True(pending.Expired > old.AddDays(1) && pending.BoundExpired == pending.Expired);
                // CycleDays 1 with a three-day-old Expired makes it due: only Expired moves, the
                // bound date stays.
                Assert.True(cycle.Expired > old.AddDays(1) && cycle.BoundExpired < old.AddDays(1));
                // Neither pending nor cyclic, so its date is untouched.
                Assert.True(steady.Expired < old.AddDays(1));
                Assert.True(Harness.WaitUntil(() => Workers(dir).Length == 1, 30));
            }
            finally
            {
                // Runs even when an assertion failed, so no service stays installed.
                run("/uninstall");
            }
            Assert.False(File.Exists(lockFile));
            Assert.Throws<WebException>(() => Harness.Get(list));
            // Workers get 10 s to end after the uninstall.
            Assert.True(Harness.WaitUntil(() => Workers(dir).Length == 0, 10));
        }
    }
}
