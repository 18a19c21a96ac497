/*
 * Hosts the tile server as a Windows service: it starts TileServiceCore when the service control
 * manager starts the service and stops it on stop.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Security.Principal;

namespace TeltaFen
{
    public class TileService : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created with the service object, so OnStart and OnStop act on the same core.
        /// </summary>
        private TileServiceCore core = new TileServiceCore();

        public TileService()
        {
            InitializeComponent();
        }

        // 当服务启动时，STA 线程将调用此方法。
        // 将启动服务的操作代码放在此方法中。
        protected override void OnStart(string[] args)
        {
            core.Start();
            // A null dispatcher instance after Start is treated as a failed IPC channel
            // registration. Throwing here makes the service start fail.
            if(MapServerDispatcher.Instance==null)
                throw new Exception("服务器 IPC 通道无法注册。");
        }

        // 当服务停止时，STA 线程从 SCM 中将退出。
        // 将终止服务的操作代码放在此方法中。
        protected override void OnStop()
        {
            // Stops the same core that OnStart started.
            core.Stop();
        }

        #region Component Designer generated code
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        { 
            components = new System.ComponentModel.Container();
            // 
            // TileService
            // 
            this.ServiceName = "Service1";
 
        }
        #endregion
    }
}
