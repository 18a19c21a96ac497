/*
 * Shows a modal progress dialog while a tile export for mobile devices runs in the local tile
 * service. On Load, SaveForMobile starts on a pool thread; it connects through TileRemoting,
 * allocates an export session and calls ExportNow. A timer then polls that session's state and
 * updates the bar and label. The dialog closes itself with OK when the export reports done, or
 * with Abort after storing the failure in exception.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TeltaFen
{
    public class FormMobileSaving : Form
    {
        private ProgressBar progressBar;
        private Label labelPercent;
        private System.Windows.Forms.Timer timerCheckState;

        /// <summary>
        /// Export request filled in by the constructor and passed to the service unchanged.
        /// </summary>
        TileExportEntry entry = new TileExportEntry();
        /// <summary>
        /// Holds -1 until AllocExportSession returns; the timer ignores ticks until then.
        /// </summary>
        int sessionId = -1;

        /// <summary>
        /// Set before the dialog closes with Abort, so a caller can read the cause after ShowDialog
        /// returns.
        /// </summary>
        public Exception exception = null;

        private System.ComponentModel.IContainer components = null;

        public FormMobileSaving(string name, string fileName, int maxLevel)
        {
            InitializeComponent();

            entry.Name = name;
            entry.FileName = fileName;
            entry.MaxLevel = maxLevel;
        }

        private void FormMobileSaving_Load(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(SaveForMobile, entry);
            timerCheckState.Enabled = true;
        }

        private void SaveForMobile(object state)
        {
            try
            {
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");
                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if(server==null)
                    throw new Exception("服务异常终止");
                sessionId = server.AllocExportSession(entry);
                // While ExportNow is called here, the timer reads progress for the same session
                // through GetExportState.
                server.ExportNow(sessionId);
            }
            catch (Exception ex)
            {
                exception = ex;
                // Runs on a pool thread, so the dialog is closed on its own thread.
                this.BeginInvoke((MethodInvoker)delegate
                {
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                });
                return;
            }
        }

        private void timerCheckState_Tick(object sender, EventArgs e)
        {
            if (sessionId < 0)
                return;
            try
            {
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");
                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (server == null)
                    throw new Exception("服务异常终止");
                TileExportState state = server.GetExportState(sessionId);

                // Fraction done for the label; e.g. 50 of 200 tiles gives 0.25, shown as 25
                // percent, and a total of zero gives 0.
                double percent = state.TotalTiles > 0 ? (double)state.CurrentTile / state.TotalTiles : 0;

                progressBar.Maximum = state.TotalTiles;
                // Clamped so a current count above the total cannot exceed the bar's maximum.
                progressBar.Value = Math.Min(state.CurrentTile, state.TotalTiles);

                if (state.Done)
                {
                    this.labelPercent.Text = "完成";
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else if(state.TotalTiles !=0 && state.CurrentTile == state.TotalTiles )
                {
                    this.labelPercent.Text = "正在压缩...";
                }
                else
                {
                    this.labelPercent.Text = string.Format("{0:P0}", percent);
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
        }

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
            this.components = new System.ComponentModel.Container();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelPercent = new System.Windows.Forms.Label();
            this.timerCheckState = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(381, 14);
            this.progressBar.TabIndex = 0;
            // 
            // labelPercent
            // 
            this.labelPercent.Location = new System.Drawing.Point(12, 29);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(381, 12);
            this.labelPercent.TabIndex = 1;
            this.labelPercent.Text = "0%";
            this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerCheckState
            // 
            this.timerCheckState.Tick += new System.EventHandler(this.timerCheckState_Tick);
            // 
            // FormMobileSaving
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(405, 52);
            this.ControlBox = false;
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormMobileSaving";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在保存，请稍候...";
            this.Load += new System.EventHandler(this.FormMobileSaving_Load);
            this.ResumeLayout(false);

        }
    }
}
