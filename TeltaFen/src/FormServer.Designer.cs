namespace TeltaFen
{
    partial class FormServer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelReady = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelStoped = new System.Windows.Forms.Label();
            this.labelStoping = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.iStart = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.iStop = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.iBackgrd = new System.Windows.Forms.Button();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.listViewState = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnLevel = new System.Windows.Forms.ColumnHeader();
            this.columnPercentage = new System.Windows.Forms.ColumnHeader();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.iConfig = new System.Windows.Forms.Button();
            this.iConsole = new System.Windows.Forms.Button();
            this.iViewUpdateLog = new System.Windows.Forms.LinkLabel();
            this.iPreview = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelReady
            // 
            this.labelReady.AutoSize = true;
            this.labelReady.ForeColor = System.Drawing.Color.ForestGreen;
            this.labelReady.Location = new System.Drawing.Point(89, 0);
            this.labelReady.Name = "labelReady";
            this.labelReady.Size = new System.Drawing.Size(65, 17);
            this.labelReady.TabIndex = 1;
            this.labelReady.Text = "正在运行...";
            this.labelReady.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.labelStoped);
            this.flowLayoutPanel1.Controls.Add(this.labelReady);
            this.flowLayoutPanel1.Controls.Add(this.labelStoping);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 35);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(228, 17);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // labelStoped
            // 
            this.labelStoped.AutoSize = true;
            this.labelStoped.ForeColor = System.Drawing.Color.DarkRed;
            this.labelStoped.Location = new System.Drawing.Point(3, 0);
            this.labelStoped.Name = "labelStoped";
            this.labelStoped.Size = new System.Drawing.Size(80, 17);
            this.labelStoped.TabIndex = 0;
            this.labelStoped.Text = "服务未运行。";
            this.labelStoped.Visible = false;
            // 
            // labelStoping
            // 
            this.labelStoping.AutoSize = true;
            this.labelStoping.ForeColor = System.Drawing.Color.ForestGreen;
            this.labelStoping.Location = new System.Drawing.Point(160, 0);
            this.labelStoping.Name = "labelStoping";
            this.labelStoping.Size = new System.Drawing.Size(65, 17);
            this.labelStoping.TabIndex = 2;
            this.labelStoping.Text = "正在停止...";
            this.labelStoping.Visible = false;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelTitle.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelTitle.Location = new System.Drawing.Point(8, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(242, 21);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "MapGIS 动态瓦片裁剪服务 V3.3";
            // 
            // iStart
            // 
            this.iStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iStart.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.iStart.Location = new System.Drawing.Point(3, 3);
            this.iStart.Name = "iStart";
            this.iStart.Size = new System.Drawing.Size(75, 23);
            this.iStart.TabIndex = 0;
            this.iStart.Text = "启动(&S)";
            this.iStart.UseVisualStyleBackColor = true;
            this.iStart.Click += new System.EventHandler(this.iStart_Click);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.iStop);
            this.flowLayoutPanel2.Controls.Add(this.iStart);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(312, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(162, 29);
            this.flowLayoutPanel2.TabIndex = 0;
            // 
            // iStop
            // 
            this.iStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iStop.Location = new System.Drawing.Point(84, 3);
            this.iStop.Name = "iStop";
            this.iStop.Size = new System.Drawing.Size(75, 23);
            this.iStop.TabIndex = 1;
            this.iStop.Text = "退出(&Q)";
            this.iStop.UseVisualStyleBackColor = true;
            this.iStop.Click += new System.EventHandler(this.iStop_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.flowLayoutPanel2);
            this.panel1.Controls.Add(this.iBackgrd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 234);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(481, 39);
            this.panel1.TabIndex = 4;
            // 
            // iBackgrd
            // 
            this.iBackgrd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iBackgrd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iBackgrd.Location = new System.Drawing.Point(204, 6);
            this.iBackgrd.Name = "iBackgrd";
            this.iBackgrd.Size = new System.Drawing.Size(102, 23);
            this.iBackgrd.TabIndex = 3;
            this.iBackgrd.Text = "后台运行(&B)";
            this.iBackgrd.UseVisualStyleBackColor = true;
            this.iBackgrd.Visible = false;
            this.iBackgrd.Click += new System.EventHandler(this.iBackgrd_Click);
            // 
            // timerStatus
            // 
            this.timerStatus.Interval = 500;
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // listViewState
            // 
            this.listViewState.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnLevel,
            this.columnPercentage});
            this.listViewState.FullRowSelect = true;
            this.listViewState.HideSelection = false;
            this.listViewState.Location = new System.Drawing.Point(3, 3);
            this.listViewState.Name = "listViewState";
            this.listViewState.Size = new System.Drawing.Size(451, 137);
            this.listViewState.TabIndex = 0;
            this.listViewState.UseCompatibleStateImageBehavior = false;
            this.listViewState.View = System.Windows.Forms.View.Details;
            this.listViewState.Visible = false;
            this.listViewState.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewState_MouseDoubleClick);
            // 
            // columnName
            // 
            this.columnName.Text = "名称";
            this.columnName.Width = 236;
            // 
            // columnLevel
            // 
            this.columnLevel.Text = "当前级数";
            this.columnLevel.Width = 93;
            // 
            // columnPercentage
            // 
            this.columnPercentage.Text = "本级进度";
            this.columnPercentage.Width = 98;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel3.Controls.Add(this.listViewState);
            this.flowLayoutPanel3.Controls.Add(this.iConfig);
            this.flowLayoutPanel3.Controls.Add(this.iConsole);
            this.flowLayoutPanel3.Controls.Add(this.iPreview);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(12, 55);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(457, 171);
            this.flowLayoutPanel3.TabIndex = 3;
            // 
            // iConfig
            // 
            this.iConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iConfig.Location = new System.Drawing.Point(3, 146);
            this.iConfig.Name = "iConfig";
            this.iConfig.Size = new System.Drawing.Size(75, 23);
            this.iConfig.TabIndex = 3;
            this.iConfig.Text = "配置(&G)";
            this.iConfig.UseVisualStyleBackColor = true;
            this.iConfig.Click += new System.EventHandler(this.iConfig_Click);
            // 
            // iConsole
            // 
            this.iConsole.Location = new System.Drawing.Point(84, 146);
            this.iConsole.Name = "iConsole";
            this.iConsole.Size = new System.Drawing.Size(75, 23);
            this.iConsole.TabIndex = 4;
            this.iConsole.Text = "跟踪(&L)";
            this.iConsole.UseVisualStyleBackColor = true;
            this.iConsole.Visible = false;
            this.iConsole.Click += new System.EventHandler(this.iConsole_Click);
            // 
            // iViewUpdateLog
            // 
            this.iViewUpdateLog.AutoSize = true;
            this.iViewUpdateLog.LinkColor = System.Drawing.Color.Blue;
            this.iViewUpdateLog.Location = new System.Drawing.Point(256, 13);
            this.iViewUpdateLog.Name = "iViewUpdateLog";
            this.iViewUpdateLog.Size = new System.Drawing.Size(88, 17);
            this.iViewUpdateLog.TabIndex = 1;
            this.iViewUpdateLog.TabStop = true;
            this.iViewUpdateLog.Text = "[查看版本日志]";
            this.iViewUpdateLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iViewUpdateLog_LinkClicked);
            // 
            // iPreview
            // 
            this.iPreview.Location = new System.Drawing.Point(165, 146);
            this.iPreview.Name = "iPreview";
            this.iPreview.Size = new System.Drawing.Size(75, 23);
            this.iPreview.TabIndex = 5;
            this.iPreview.Text = "预览(&P)";
            this.iPreview.UseVisualStyleBackColor = true;
            this.iPreview.Visible = false;
            this.iPreview.Click += new System.EventHandler(this.iPreview_Click);
            // 
            // FormServer
            // 
            this.AcceptButton = this.iStart;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.iBackgrd;
            this.ClientSize = new System.Drawing.Size(481, 273);
            this.Controls.Add(this.iViewUpdateLog);
            this.Controls.Add(this.flowLayoutPanel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.flowLayoutPanel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(487, 234);
            this.Name = "FormServer";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "服务控制";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelReady;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button iStart;
        private System.Windows.Forms.Label labelStoped;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button iStop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.ListView listViewState;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnPercentage;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label labelStoping;
        private System.Windows.Forms.Button iConfig;
        private System.Windows.Forms.ColumnHeader columnLevel;
        private System.Windows.Forms.Button iBackgrd;
        private System.Windows.Forms.Button iConsole;
        private System.Windows.Forms.LinkLabel iViewUpdateLog;
        private System.Windows.Forms.Button iPreview;
    }
}
