/*
 * Stand-in for the Windows service manager helper (the CSDK library's ServiceToolEx): there is
 * no service control manager here. Registrations are kept as small files in
 * ~/.local/share/CSDK/services (<name>.service: program path, display name, dependencies,
 * description, start mode); a service is started under Debian's mono-service, whose lock file
 * <name>.lock holds its process id, and stopped with SIGTERM to that process, which runs the
 * service's OnStop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace CSDK
{
    public static class ServiceToolEx
    {
        private static string Folder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CSDK", "services");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static string ServiceFile(string name) { return Path.Combine(Folder, name + ".service"); }

        private static string LockFile(string name) { return Path.Combine(Folder, name + ".lock"); }

        public static bool IsServiceExist(string name)
        {
            return File.Exists(ServiceFile(name));
        }

        public static void InstallService(string path, string name, string displayName, string depend, string description, ServiceStartMode startMode)
        {
            File.WriteAllLines(ServiceFile(name), new string[] { path, displayName, depend, description, startMode.ToString() });
        }

        public static void UninstallService(string name)
        {
            File.Delete(ServiceFile(name));
        }

        /// <summary>
        /// Starts the registered program under mono-service; null where it did not start.
        /// </summary>
        public static ServiceController StartService(string name)
        {
            if (!IsServiceExist(name)) return null;
            if (GetRunningProcess(name) != null) return new ServiceController();
            string path = File.ReadAllLines(ServiceFile(name))[0];
            File.Delete(LockFile(name));
            ProcessStartInfo psi = new ProcessStartInfo("mono-service",
                string.Format("-l:\"{0}\" -d:\"{1}\" -m:{2} \"{3}\"", LockFile(name), Path.GetDirectoryName(path), name, path));
            psi.UseShellExecute = false;
            Process.Start(psi).WaitForExit();
            for (int i = 0; i < 300; i++)
            {
                Thread.Sleep(100);
                Process process = GetRunningProcess(name);
                // 启动失败的服务在 OnStart 抛出异常后退出
                if (process != null && i >= 10)
                    return process.WaitForExit(1000) ? null : new ServiceController();
            }
            return null;
        }

        /// <summary>
        /// Sends SIGTERM (the service's OnStop) and waits until the process has ended.
        /// </summary>
        public static void StopService(string name)
        {
            Process process = GetRunningProcess(name);
            if (process != null)
            {
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                if (!process.WaitForExit(60000))
                    process.Kill();
            }
            File.Delete(LockFile(name));
        }

        private static Process GetRunningProcess(string name)
        {
            try
            {
                Process process = Process.GetProcessById(int.Parse(File.ReadAllText(LockFile(name)).Trim()));
                return process.HasExited ? null : process;
            }
            catch
            {
                return null;
            }
        }
    }
}
