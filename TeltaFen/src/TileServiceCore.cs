/*
 * Runs the tile service. Start brings up the remoting server and client, tile manager and HTTP
 * listener in order. Stop tears them down. In service mode, a timer polls the configuration file
 * every 10 seconds. When a service needs republishing, the timer updates its expiry times, saves
 * the file and launches a new instance of the executable with /restart. Stop pauses the timer and
 * Start resumes it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.IO;

namespace TeltaFen
{
    public class TileServiceCore
    {
        private TileListener listener;

        private TileRemoting remoting;

        /// <summary>
        /// Set by the parameterless constructor, and by the other one only when serviceMode is
        /// true. Otherwise it stays null, and Start and Stop skip it.
        /// </summary>
        private Timer timerCheck;

        public TileServiceCore()
        {
            TileProcess.Initialize();

            // 10秒检查一次配置
            timerCheck = new Timer(CheckConfig, null, 10000, 10000);
        }

        public TileServiceCore(bool serviceMode)
        {
            TileProcess.Initialize();

            if (serviceMode)
                // 10秒检查一次配置
                timerCheck = new Timer(CheckConfig, null, 10000, 10000);
        }

        public void CheckConfig(object state)
        {
            try
            {
                string ownPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // The configuration is the file next to the executable with the extension .config;
                // without it the check does nothing.
                string extPath = Path.ChangeExtension(ownPath, "config");
                if (!File.Exists(extPath))
                    return;

                TileConfig tileConfig = TileConfig.Load(extPath);

                bool isChanged = false;

                foreach ( TileServiceConfig ts in tileConfig.TileServiceConfigs )
                {
                    // A pending update resets both expiry stamps to now and clears the flag. The
                    // continue skips the cycle check for that entry on this tick.
                    if (ts.PendingUpdate)
                    {
                        // 更新发布时间

                        ts.Expired = DateTime.Now;
                        ts.BoundExpired = ts.Expired;
                        ts.PendingUpdate = false;
                        isChanged = true;
                        continue;
                    }
                    else if ( ts.CycleDays > 0 && DateTime.Now - ts.Expired > TimeSpan.FromDays( ts.CycleDays) )
                    {
                        // 周期发布

                        ts.Expired = DateTime.Now;
                        isChanged = true;
                    }
                }

                if (isChanged)
                {
                    // 保存配置，并重启自己

                    tileConfig.Save( extPath );

                    ProcessStartInfo psi = new ProcessStartInfo( System.Reflection.Assembly.GetExecutingAssembly().Location);
                    psi.UseShellExecute = false;
                    psi.Arguments = "/restart";
                    // The new process receives /restart and this process keeps running.
                    Process.Start(psi);
                }
            }
            catch
            {
            }
        }

        public void Start()
        {
            // Re-arms the timer that Stop paused.
            if (timerCheck != null)
                timerCheck.Change(10000, 10000);
            try
            {
                remoting = new TileRemoting(0);
                TileRemoting.InitializeClient("localhost");
                MapServerDispatcher dispatcher = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);

                TileManager.Initialize();

                // The listener port comes from the dispatcher's configuration.
                TileConfig tileConfig = MapServerDispatcher.Instance.GetConfig();
   
                listener = new TileListener(tileConfig.Port, dispatcher);

                // 用懒惰加载方式初始化所有的发布配置
                TileProcess.DelayStartTileProc();
            }
            catch (Exception ex)
            {
                MapServerDispatcher.WriteError(ex.Message, ex.StackTrace);
                MapServerDispatcher.WriteNotice("如果服务已经启动，则请先停止服务，再启动控制台。");
                // Startup errors are logged with a hint and then rethrown to the caller.
                throw;
            }

            finally
            {
                Console.WriteLine();
                Console.WriteLine();
            }
        }

        public void Stop()
        {
            // Each teardown step below runs even if an earlier one fails: the listener and session
            // steps swallow their own exceptions.
            TileProcess.Uninitialize();

            // 停止期间不再检查配置，再次启动时恢复
            if (timerCheck != null)
                timerCheck.Change(Timeout.Infinite, Timeout.Infinite);

            TilePolling.Stop();

            TilePolling.Abort();

            try
            {
                if (listener != null)
                {
                    listener.Stop();
                }
            }
            catch
            {
            }

            try
            {
                MapServerDispatcher.Instance.ClearSessions();
            }
            catch
            {
            }

            if (remoting != null)
            {
                remoting.EndServer();
                // Cleared so that a second Stop does not end the server again.
                remoting = null;
            }

            TileProcess.CleanAllTileProc();
        }
    }
}
