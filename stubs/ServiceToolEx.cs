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
                // a service whose OnStart throws ends within a moment of starting
                if (i >= 20 && GetRunningProcess(name) != null)
                    return new ServiceController();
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
                // not a child of this process: its end shows in /proc
                for (int i = 0; i < 600 && Directory.Exists("/proc/" + process.Id); i++)
                    Thread.Sleep(100);
                if (Directory.Exists("/proc/" + process.Id))
                    process.Kill();
            }
            File.Delete(LockFile(name));
        }

        private static Process GetRunningProcess(string name)
        {
            try
            {
                int id = int.Parse(File.ReadAllText(LockFile(name)).Trim());
                return Directory.Exists("/proc/" + id) ? Process.GetProcessById(id) : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
