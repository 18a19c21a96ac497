/*
 * Chooses how the executable runs from its command line. With no arguments it opens the setup
 * window when a user is logged in interactively, and otherwise hands control to the service host.
 * With switches it installs, removes or restarts the Windows service, or runs the tile core in a
 * console until "exit" is typed. Install and restart both go through ServiceToolEx, using the
 * service name and texts held in resources. Restart also contacts the running service over
 * TileRemoting to start tile processing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using CSDK;

namespace TeltaFen
{
    static class Program
    {
        /// <summary>
        /// Prompt shown when the console starts and again after any input other than "exit".
        /// </summary>
        private static string helpText = "请键入 exit 退出";

        /// <summary>
        /// AllocConsole gives the process a console so Console.Title, ReadLine and the dispatcher's
        /// notices have somewhere to go. Both the failure path and the normal exit of RunConsole
        /// release it with FreeConsole.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool AllocConsole();

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool FreeConsole();

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // GetCommandLineArgs puts the executable path at index 0, so a length below 2 means no
            // switches were given.
            string[] cmdArgs = Environment.GetCommandLineArgs();
            // Under Mono UserInteractive is always false; there a run hosted by mono-service (its
            // own path and options come first on the command line) is the service.
            bool monoService = cmdArgs[0].EndsWith("mono-service.exe");
            bool interactive = Environment.UserInteractive || (Type.GetType("Mono.Runtime") != null && !monoService);
            if (cmdArgs.Length < 2 || monoService)
            {
                // A service started by the service control manager runs with UserInteractive
                // false, which sends that case to RunService.
                if (interactive) RunConfig();
                else RunService();
            }
            else
            {
                //服务命令行
                foreach (string arg in cmdArgs)
                {
                    // Only arguments that begin with / or - are commands. The prefix is dropped
                    // and the rest is matched case-insensitively, so /Install and -i act the same.
                    // Several switches run in the order given.
                    if (!arg.StartsWith("/") && !arg.StartsWith("-")) continue;
                    string cmd = arg.Remove(0, 1);

                    if (String.Compare("install", cmd, true) == 0 || String.Compare("i", cmd, true) == 0 || String.Compare("start", cmd, true) == 0)
                    {
                        Start();
                    }
                    else if (String.Compare("uninstall", cmd, true) == 0 || String.Compare("u", cmd, true) == 0 || String.Compare("stop", cmd, true) == 0)
                    {
                        Stop();
                    }
                    else if (String.Compare("restart", cmd, true) == 0 || String.Compare("r", cmd, true) == 0 || String.Compare("rs", cmd, true) == 0)
                    {
                        Restart();
                    }
                    else if (String.Compare("console", cmd, true) == 0 || String.Compare("c", cmd, true) == 0)
                    {
                        // The console switch is ignored when the process is not interactive.
                        if (interactive) RunConsole();
                    }
                }
            }
        }

        /// <summary>
        /// 安装并启动服务
        /// </summary>
        public static void Start()
        {
            // Any existing registration is stopped and removed first, so the service is always
            // registered again with the current executable path and resource texts.
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
            {
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
                ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
            }
            ServiceToolEx.InstallService(System.Reflection.Assembly.GetExecutingAssembly().Location, Properties.Resources.ServiceName, Properties.Resources.ServiceDisplayName,
                Properties.Resources.ServiceDepend, Properties.Resources.ServiceDescription, ServiceStartMode.Automatic);
            ServiceToolEx.StartService(Properties.Resources.ServiceName);
        }

        /// <summary>
        /// 停止并卸载服务
        /// </summary>
        public static void Stop()
        {
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
            {
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
                ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
            }
        }

        /// <summary>
        /// 重启服务
        /// </summary>
        public static void Restart()
        {
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
            // The service is installed only when it is missing, and it is started whether or not
            // it was stopped above.
            if (!ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                ServiceToolEx.InstallService(System.Reflection.Assembly.GetExecutingAssembly().Location, Properties.Resources.ServiceName, Properties.Resources.ServiceDisplayName,
                Properties.Resources.ServiceDepend, Properties.Resources.ServiceDescription, ServiceStartMode.Automatic);
            ServiceToolEx.StartService(Properties.Resources.ServiceName);

            // If the remoting client cannot be set up, the method returns quietly. The service is
            // left started, but the processing kick below never runs.
            try
            {
                TileRemoting.InitializeClient("localhost");
            }
            catch
            {
                return;
            }

            DateTime dt = DateTime.Now;
            // Polls for up to 10 seconds, every 10 ms, until the started service exposes its
            // dispatcher under "CivTile". If the dispatcher never appears, tile processing is not
            // triggered from here.
            while (DateTime.Now - dt < TimeSpan.FromSeconds(10))
            {
                MapServerDispatcher dis = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (dis == null) Thread.Sleep(10);
                else
                {
                    dis.StartTileProcNow();
                    break;
                }
            }
        }

        /// <summary>
        /// 运行配置界面
        /// </summary>
        public static void RunConfig()
        {
            //以窗体方式运行
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormServer());
        }

        /// <summary>
        /// 运行服务
        /// </summary>
        public static void RunService()
        {
            //以服务方式运行
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[] { new TileService() };
            ServiceBase.Run(servicesToRun);
        }

        /// <summary>
        /// 运行控制台
        /// </summary>
        public static void RunConsole()
        {
            AllocConsole();
            Console.Title = "数字城市瓦片裁剪服务控制台";

            // Logging is switched on before the first notice so the welcome text and later
            // dispatcher messages reach the console.
            MapServerDispatcher.WriteLog = true;
            MapServerDispatcher.WriteNotice("欢迎使用数字城市瓦片动态裁剪服务控制台");
            MapServerDispatcher.WriteNotice(helpText);
            Console.WriteLine();

            // The core runs inside this process rather than under the service host.
            // StartTileProcNow is reached only after Start succeeds.
            TileServiceCore core = new TileServiceCore(false);
            try
            {
                core.Start();
                TileProcess.StartTileProcNow(null);
            }
            catch (Exception ex)
            {
                // On failure the core is stopped, the error stays on screen for 3 seconds, and the
                // console is released before returning.
                MapServerDispatcher.WriteError("启动失败：" + ex.Message, ex.StackTrace);
                core.Stop();
                Thread.Sleep(3000);
                FreeConsole();
                return;
            }

            while (true)
            {
                bool exit = false;
                // Input is lowercased, so EXIT also ends the loop. Any other input reprints the
                // prompt.
                // The end of the input also ends the loop.
                string cmd = (Console.ReadLine() ?? "exit").ToLower();
                switch (cmd)
                {
                    case "exit":
                        exit = true;
                        break;
                    default:
                        MapServerDispatcher.WriteNotice(helpText);
                        Console.WriteLine();
                        break;
                }

                if (exit) break;
            }

            core.Stop();
            FreeConsole();
        }
    }
}
