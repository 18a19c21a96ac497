/*
 * Drives the control panel from a 500 ms timer. While no service is known, each tick tries to
 * reach the local remoting object; once it is reached, the service is flagged as running, pinged
 * every tick, and one row per enabled layer is refreshed. The flags _isRunning and _isStoping
 * decide which status label shows and which buttons are enabled. The button handlers set these
 * flags and repaint before making blocking service calls. Start and configure install, start or
 * restart the Windows service, then poll until the remoting object answers and tell it to begin
 * tile processing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data.SQLite;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.IO;
using CSDK;

namespace TeltaFen
{
    #region FormServer
    public partial class FormServer : Form
    {
        #region Variables
        /// <summary>
        /// True only while a stop or restart started from this window is in progress; the status
        /// tick then shows the stopping label instead of the ready one.
        /// </summary>
        private Boolean _isStoping = false;
        /// <summary>
        /// Set once the remoting object was reached and cleared when a ping fails; it switches the
        /// tick between pinging and looking for the service.
        /// </summary>
        private Boolean _isRunning = false;
        private FormTrace _formTrace = null;
        private FormPreview _formPreview = null;
        /// <summary>
        /// Remote object found by the last successful lookup; the ping and the list refresh both go
        /// through it.
        /// </summary>
        private MapServerDispatcher _server = null;
        #endregion

        #region Constructors
        public FormServer()
        {
            InitializeComponent();
            // Both calls must run before the list is filled; SetVistaTheme themes the list once
            // its native window is created.
            SetDoubleBuffered(listViewState);
            SetVistaTheme(listViewState);
            timerStatus.Enabled = true;
        }
        #endregion

        #region SetWindowTheme
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        public extern static Int32 SetWindowTheme(IntPtr hWnd, String subAppName, String subIdList);
        public static void SetVistaTheme(Control control)
        {
            // The theme is set once the native window exists; creating it here, before its form,
            // leaves Mono's list without its header and hidden after it is shown.
            control.HandleCreated += (s, e) => SetWindowTheme(control.Handle, "Explorer", null);
        }
        #endregion

        #region SetDoubleBuffered
        public static void SetDoubleBuffered(Control control)
        {
            // DoubleBuffered is a protected property of Control, so it can only be set from
            // outside through reflection with NonPublic.
            typeof(Control).InvokeMember("DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic,
                null, control, new object[] { true });
        }
        #endregion

        #region 更新状态
        private void timerStatus_Tick(object sender, EventArgs e)
        {
            if (_isRunning)
            {
                try
                {
                    // Any failure of the ping or the refresh drops into the catch, which resets
                    // the window to the stopped layout.
                    _server.TestAlive();
                    UpdateList();
                }
                catch
                {
                    listViewState.Visible = false;
                    iConsole.Visible = false;
                    iPreview.Visible = false;
                    labelReady.Visible = false;
                    labelStoped.Visible = true;
                    labelStoping.Visible = false;
                    iStart.Enabled = true;
                    iStop.Enabled = true;
                    _isStoping = false;
                    _isRunning = false;
                    if (Environment.Version.MinorRevision < 5466)
                    {
                        // .net< 2.0.5466 may loss communication channel
                        // use this trick to bypass it.
                        Application.Restart();
                    }
                }
            }
            else
            {
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");

                _server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);

                // Service not reachable yet: returning here skips the visibility updates below, so
                // the window keeps its current layout until a later tick.
                if (_server == null) return;

                if (_isStoping)
                {
                    labelReady.Visible = false;
                    labelStoped.Visible = false;
                    labelStoping.Visible = true;
                    iStart.Enabled = false;
                    iStop.Enabled = false;
                    iBackgrd.Visible = false;
                }
                else
                {
                    labelReady.Visible = true;
                    labelStoped.Visible = false;
                    labelStoping.Visible = false;
                    iStart.Enabled = false;
                    iStop.Enabled = true;
                    iBackgrd.Visible = true;
                }
                _isRunning = true;
            }
            // Shared by both branches, so the list and the trace and preview buttons appear only
            // while the service is considered running.
            iBackgrd.Visible = _isRunning;
            iStop.Text = _isRunning ? Properties.Resources.ButtonStop : Properties.Resources.ButtonExit;
            listViewState.Visible = _isRunning;
            iConsole.Visible = _isRunning;
            iPreview.Visible = _isRunning;
        }

        private void UpdateList()
        {
            if (_server == null) return;

            TileConfig config = _server.GetConfig();
            List<string> names = new List<string>();
            // Only the names of enabled layers are gathered under the lock; all remote calls and
            // list updates happen after it is released.
            lock (config)
            {
                foreach (var serviceConfig in config.TileServiceConfigs)
                    if (!serviceConfig.Disabled)
                        names.Add(serviceConfig.Name);
            }
            listViewState.SuspendLayout();
            // Rows are rebuilt only when the count changes; otherwise existing rows are matched by
            // key, and a name with no row is skipped.
            if (listViewState.Items.Count != names.Count)
            {
                listViewState.Items.Clear();
                foreach (var name in names)
                {
                    // Key, text and image key are all the layer name; Items[name] below and the
                    // preview's ImageKey rely on this.
                    ListViewItem item = listViewState.Items.Add(name, name, name);
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                }
            }
            foreach (var name in names)
            {
                if (listViewState.Items.ContainsKey(name))
                {
                    // Update State
                    ListViewItem item = listViewState.Items[name];
                    TilePollingState pstate = null;
                    int level = 0;
                    int total = 0;
                    int current = 0;
                    try
                    {
                        pstate = _server.GetPollingState(name);
                        level = pstate.CurrentLevelId;
                        var ls = pstate.FindLevel(level);
                        current = ls.CurrentTileCount;
                        total = ls.TileCount;
                    }
                    catch
                    {
                        // A layer whose state cannot be read keeps its old row text for this tick.
                        continue;
                    }
                    
                    if (!pstate.PublishOnly)
                    {
                        item.Text = name;
                        // Levels are zero-based, so for example level 0 with 250 of 1000 tiles
                        // reads as level 1 at 25.0%.
                        item.SubItems[1].Text = string.Format("第 {0} 级", level + 1);
                        // Double division means a zero total gives a non-numeric percentage
                        // instead of an exception.
                        item.SubItems[2].Text = string.Format("{0:P1}", (double)current / total);
                    }
                    else
                    {
                        item.Text = name + " (仅发布)";
                        item.SubItems[1].Text = string.Format("第 {0} 级", pstate.TotalLevels);
                        // Publish-only layers always show the total level count and 100.0%.
                        item.SubItems[2].Text = string.Format("{0:P1}", 1);
                    }
                    
                }
            }
            listViewState.ResumeLayout(true);
        }
        #endregion
        #region 启动服务
        private void iStart_Click(object sender, EventArgs e)
        {
            if (!ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
            {
                // The service executable is expected in the same folder as the running program.
                var fn = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "TeltaFen.exe");
                ServiceToolEx.InstallService(fn, Properties.Resources.ServiceName, Properties.Resources.ServiceDisplayName, Properties.Resources.ServiceDepend, Properties.Resources.ServiceDescription, ServiceStartMode.Automatic);
            }
            ServiceController controller = ServiceToolEx.StartService(Properties.Resources.ServiceName);
            // If the start fails, the service is removed, reinstalled from the same path and
            // started once more; a second failure leaves the click without effect.
            if (controller == null)
            {
                if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                    ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
                var fn = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "TeltaFen.exe");
                ServiceToolEx.InstallService(fn, Properties.Resources.ServiceName, Properties.Resources.ServiceDisplayName, Properties.Resources.ServiceDepend, Properties.Resources.ServiceDescription, ServiceStartMode.Automatic);
                controller = ServiceToolEx.StartService(Properties.Resources.ServiceName);
                if (controller == null) return;
            }
            controller.Dispose();
            if (!TileRemoting.IsClientInitialized())
                TileRemoting.InitializeClient("localhost");
            // Blocks the UI thread, retrying every 10 ms until the remoting object answers, then
            // asks it to start tile processing right away; after a minute without an answer it
            // reports that the service did not start.
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (server == null)
                {
                    if (sw.ElapsedMilliseconds > 60000)
                    {
                        MessageBox.Show(this, "服务未启动。");
                        return;
                    }
                    Thread.Sleep(10);
                    continue;
                }
                server.StartTileProcNow();
                break;
            }
        }
        #endregion

        #region 停止服务
        private void iStop_Click(object sender, EventArgs e)
        {
            if (TileRemoting.IsClientInitialized())
                TileRemoting.UninitializeClient();

            if (_isRunning)
            {
                if (MessageBox.Show(this, Properties.Resources.ConfirmStopService, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                labelReady.Visible = false;
                labelStoped.Visible = false;
                labelStoping.Visible = true;
                iStart.Enabled = false;
                iStop.Enabled = false;
                iBackgrd.Visible = false;
                // The flag and the Refresh make the stopping label paint before the blocking stop
                // and uninstall calls.
                _isStoping = true;
                this.Refresh();
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
                // Stopping also removes the service, so the next start goes through the install
                // branch of iStart_Click.
                ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
                _isStoping = false;

                if (Environment.Version.MinorRevision < 5466)
                {
                    // .net< 2.0.5466 may loss communication channel
                    // use this trick to bypass it.
                    Application.Exit();
                }
            }
            else
            {
                // When no service is running, this button acts as Exit and closes the control
                // panel.
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }
        #endregion

        #region 配置服务
        private void iConfig_Click(object sender, EventArgs e)
        {
            using (FormConfig formConfig = new FormConfig())
            {
                if (formConfig.ShowDialog(this) != DialogResult.OK)
                    return;

                // A restart is offered only if the service is installed and running, and only
                // after the configuration dialog was confirmed.
                if (!ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName)) return;
                if (!_isRunning) return;
                if (MessageBox.Show(this, Properties.Resources.RestartAfterConfig, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                labelReady.Visible = false;
                labelStoped.Visible = false;
                labelStoping.Visible = true;
                iStart.Enabled = false;
                iStop.Enabled = false;
                iBackgrd.Visible = false;
                _isStoping = true;
                this.Refresh();

                if (Environment.Version.MinorRevision < 5466)
                {
                    // On older runtimes, starts another copy of this program with the /restart
                    // argument and then restarts this one, in place of the direct stop and start
                    // below.
                    Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location, "/restart");
                    Application.Restart();
                }
                else
                {
                    ServiceToolEx.StopService(Properties.Resources.ServiceName);
                    ServiceController controller = ServiceToolEx.StartService(Properties.Resources.ServiceName);

                    // Waits in the same way as iStart_Click, then restarts tile processing; a
                    // service that did not start again is not waited for.
                    Stopwatch sw = Stopwatch.StartNew();
                    while (controller != null && sw.ElapsedMilliseconds <= 60000)
                    {
                        MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                        if (server == null)
                        {
                            Thread.Sleep(10);
                            continue;
                        }
                        server.StartTileProcNow();
                        break;
                    }
                    if (controller != null)
                    {
                        controller.Dispose();
                        // The next tick looks the service up again and shows it ready; without
                        // it, the failing ping shows the stopped layout.
                        _isRunning = false;
                    }
                    _isStoping = false;
                }
            }
        }
        #endregion

        #region 在后台运行
        private void iBackgrd_Click(object sender, EventArgs e)
        {
            // Closes only this window; the service is left running.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region 控制台窗口
        private void iConsole_Click(object sender, EventArgs e)
        {
            try
            {
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");

                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (server == null) throw new Exception("服务未启动。");
                // A second click while the trace window is open closes it, so the button works as
                // a toggle.
                if (_formTrace != null)
                {
                    _formTrace.Close();
                    return;
                }
                _formTrace = new FormTrace(server);
                
                _formTrace.FormClosed += new FormClosedEventHandler(formTrace_FormClosed);
                _formTrace.Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        void formTrace_FormClosed(object sender, FormClosedEventArgs e)
        {
            _formTrace.Dispose();
            // Clearing the field lets the next click open a fresh trace window.
            _formTrace = null;
        }
        #endregion

        #region 瓦片预览窗口
        private void iPreview_Click(object sender, EventArgs e)
        {
            // The preview needs a selected layer; with no focused row, the click does nothing.
            if (listViewState.FocusedItem == null)
                return;

            try
            {
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");

                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (server == null) throw new Exception("服务未启动。");
                // A preview already open is closed; its close handler clears the field.
                if (_formPreview != null)
                    _formPreview.Close();

                // The row's image key holds the layer name, as set in UpdateList.
                _formPreview = new FormPreview(server, listViewState.FocusedItem.ImageKey);
                _formPreview.FormClosed += new FormClosedEventHandler(formPreview_FormClosed);
                // A configuration request from the preview runs the same handler as the Config
                // button, including the optional service restart.
                _formPreview.ConfigEvent += new EventHandler(iConfig_Click);
                _formPreview.Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void formPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            _formPreview.Dispose();
            // The field is reset so that it no longer refers to the disposed window.
            _formPreview = null;
        }
        #endregion

        private void listViewState_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking a row opens the same preview as the Preview button.
            iPreview_Click(sender, e);
        }

        #region 版本日志
        private void iViewUpdateLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The update log text comes from the program's resources.
            MessageBox.Show(this, Properties.Resources.UpdateLog, "版本更新日志");
        }
        #endregion
    }
    #endregion
}
