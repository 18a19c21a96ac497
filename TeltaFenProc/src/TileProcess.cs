/*
 * Starts worker processes that run this same assembly and connect back to the local IPC port, and
 * keeps their process IDs so they can be ended later. A started flag, guarded by the ID list's
 * lock, makes a second start a no-op until CleanAllTileProc or Initialize resets it.
 * DelayStartTileProc runs the start once, five seconds later, on a timer thread. Uninitialize
 * disposes that timer, which cancels a start that has not fired yet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace TeltaFen
{
    /// <summary>
    /// 裁剪进程（TeltaFenProc.exe）的启动与清理
    /// </summary>
    public static class TileProcess
    {
        private static List<int> processIDs = new List<int>();
        /// <summary>
        /// Kept in a field so the one-shot timer stays referenced until it fires.
        /// </summary>
        private static Timer delayTimer = null;
        private static bool started = false;

        public static void Initialize()
        {
            lock (processIDs)
            {
                processIDs.Clear();
                started = false;
            }
        }

        /// <summary>
        /// 稍后自动启动裁剪进程
        /// </summary>
        public static void DelayStartTileProc()
        {
            delayTimer = new Timer(StartTileProcNow, null, 5000, Timeout.Infinite);
        }

        /// <summary>
        /// 立即启动裁剪进程与预缓存；已启动时不重复启动
        /// </summary>
        public static void StartTileProcNow(object state)
        {
            lock (processIDs)
            {
                if (started) return;
                started = true;
                int count = MapServerDispatcher.Instance.GetConfig().Concurrent;
                // A Concurrent value of zero or less means one worker per processor, e.g. 8 on an
                // eight-core machine.
                if (count <= 0) count = Environment.ProcessorCount;
                string fileName = typeof(TileProcess).Assembly.Location;
                for (int i = 0; i < count; i++)
                {
                    ProcessStartInfo psi = new ProcessStartInfo(fileName, string.Format("host:localhost port:{0}", TileRemoting.DefaultPortName));
                    psi.UseShellExecute = false;
                    processIDs.Add(Process.Start(psi).Id);
                }
                MapServerDispatcher.WriteStatus(string.Format("已启动 {0} 个裁剪进程", count));
            }
            // Runs outside the lock, and only on the call that set started, since every other call
            // returned above.
            TilePolling.Start();
        }

        public static void Uninitialize()
        {
            if (delayTimer != null)
            {
                delayTimer.Dispose();
                delayTimer = null;
            }
        }

        /// <summary>
        /// 结束启动过的裁剪进程
        /// </summary>
        public static void CleanAllTileProc()
        {
            lock (processIDs)
            {
                foreach (int id in processIDs)
                {
                    try
                    {
                        Process process = Process.GetProcessById(id);
                        // Each worker gets up to three seconds to end by itself before it is
                        // killed. A process that has already gone makes GetProcessById throw, and
                        // that is ignored.
                        if (!process.WaitForExit(3000))
                            process.Kill();
                    }
                    catch
                    {
                    }
                }
                processIDs.Clear();
                // Resetting the flag lets a later StartTileProcNow launch a fresh set of workers.
                started = false;
            }
        }
    }
}
