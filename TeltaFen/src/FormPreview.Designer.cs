namespace TeltaFen {
    partial class FormPreview {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cbxMapName = new System.Windows.Forms.ToolStripComboBox();
            this.iConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.iShowGrid = new System.Windows.Forms.ToolStripButton();
            this.iDarkBkgrd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.iRefresh = new System.Windows.Forms.ToolStripButton();
            this.iRestore = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.iRebuildPart = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labelCursorPostion = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelHuanyuan = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelHighqulity = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelHighResolution = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelFixAnno = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelStorage = new System.Windows.Forms.ToolStripStatusLabel();
            this.mapView = new MapView();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cbxMapName,
            this.iConfig,
            this.toolStripSeparator1,
            this.iShowGrid,
            this.iDarkBkgrd,
            this.toolStripSeparator3,
            this.iRefresh,
            this.iRestore,
            this.toolStripSeparator2,
            this.iRebuildPart});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(797, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel1.Text = "当前地图";
            // 
            // cbxMapName
            // 
            this.cbxMapName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMapName.Name = "cbxMapName";
            this.cbxMapName.Size = new System.Drawing.Size(121, 25);
            this.cbxMapName.SelectedIndexChanged += new System.EventHandler(this.cbxMapName_SelectedIndexChanged);
            // 
            // iConfig
            // 
            this.iConfig.Image = global::TeltaFen.Properties.Resources.Config;
            this.iConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iConfig.Name = "iConfig";
            this.iConfig.Size = new System.Drawing.Size(51, 22);
            this.iConfig.Text = "配置";
            this.iConfig.Click += new System.EventHandler(this.iConfig_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // iShowGrid
            // 
            this.iShowGrid.CheckOnClick = true;
            this.iShowGrid.Image = global::TeltaFen.Properties.Resources.Grid;
            this.iShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iShowGrid.Name = "iShowGrid";
            this.iShowGrid.Size = new System.Drawing.Size(75, 22);
            this.iShowGrid.Text = "显示网格";
            this.iShowGrid.CheckedChanged += new System.EventHandler(this.iShowGrid_CheckedChanged);
            // 
            // iDarkBkgrd
            // 
            this.iDarkBkgrd.CheckOnClick = true;
            this.iDarkBkgrd.Image = global::TeltaFen.Properties.Resources.BlackWhite;
            this.iDarkBkgrd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iDarkBkgrd.Name = "iDarkBkgrd";
            this.iDarkBkgrd.Size = new System.Drawing.Size(75, 22);
            this.iDarkBkgrd.Text = "黑白底色";
            this.iDarkBkgrd.CheckedChanged += new System.EventHandler(this.iDarkBkgrd_CheckedChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // iRefresh
            // 
            this.iRefresh.Image = global::TeltaFen.Properties.Resources.Reload;
            this.iRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRefresh.Name = "iRefresh";
            this.iRefresh.Size = new System.Drawing.Size(75, 22);
            this.iRefresh.Text = "刷新地图";
            this.iRefresh.Click += new System.EventHandler(this.iRefresh_Click);
            // 
            // iRestore
            // 
            this.iRestore.Image = global::TeltaFen.Properties.Resources.Restore;
            this.iRestore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRestore.Name = "iRestore";
            this.iRestore.Size = new System.Drawing.Size(75, 22);
            this.iRestore.Text = "复位地图";
            this.iRestore.Click += new System.EventHandler(this.iRestore_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // iRebuildPart
            // 
            this.iRebuildPart.Enabled = false;
            this.iRebuildPart.Image = global::TeltaFen.Properties.Resources.Selection;
            this.iRebuildPart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRebuildPart.Name = "iRebuildPart";
            this.iRebuildPart.Size = new System.Drawing.Size(99, 22);
            this.iRebuildPart.Text = "局部缓存重建";
            this.iRebuildPart.Click += new System.EventHandler(this.iRebuildPart_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelCursorPostion,
            this.labelHuanyuan,
            this.labelHighqulity,
            this.labelHighResolution,
            this.labelFixAnno,
            this.labelStorage});
            this.statusStrip1.Location = new System.Drawing.Point(0, 458);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(797, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // labelCursorPostion
            // 
            this.labelCursorPostion.AutoSize = false;
            this.labelCursorPostion.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelCursorPostion.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelCursorPostion.Name = "labelCursorPostion";
            this.labelCursorPostion.Size = new System.Drawing.Size(150, 17);
            this.labelCursorPostion.Text = "准备就绪";
            this.labelCursorPostion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHuanyuan
            // 
            this.labelHuanyuan.AutoSize = false;
            this.labelHuanyuan.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelHuanyuan.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelHuanyuan.Name = "labelHuanyuan";
            this.labelHuanyuan.Size = new System.Drawing.Size(100, 17);
            this.labelHuanyuan.Text = "还原显示：是/否";
            this.labelHuanyuan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHighqulity
            // 
            this.labelHighqulity.AutoSize = false;
            this.labelHighqulity.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelHighqulity.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelHighqulity.Name = "labelHighqulity";
            this.labelHighqulity.Size = new System.Drawing.Size(85, 17);
            this.labelHighqulity.Text = "抗锯齿：是/否";
            this.labelHighqulity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHighResolution
            // 
            this.labelHighResolution.AutoSize = false;
            this.labelHighResolution.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelHighResolution.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelHighResolution.Name = "labelHighResolution";
            this.labelHighResolution.Size = new System.Drawing.Size(70, 17);
            this.labelHighResolution.Text = "高清：是/否";
            this.labelHighResolution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFixAnno
            // 
            this.labelFixAnno.AutoSize = false;
            this.labelFixAnno.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelFixAnno.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelFixAnno.Name = "labelFixAnno";
            this.labelFixAnno.Size = new System.Drawing.Size(120, 17);
            this.labelFixAnno.Text = "注记尺寸固定：是/否";
            this.labelFixAnno.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStorage
            // 
            this.labelStorage.AutoSize = false;
            this.labelStorage.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.labelStorage.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.labelStorage.Name = "labelStorage";
            this.labelStorage.Size = new System.Drawing.Size(110, 17);
            this.labelStorage.Text = "存储模式：单文件";
            this.labelStorage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mapView
            // 
            this.mapView.BackColor = System.Drawing.Color.White;
            this.mapView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mapView.DarkBkgrd = false;
            this.mapView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapView.Location = new System.Drawing.Point(0, 25);
            this.mapView.MapName = null;
            this.mapView.Name = "mapView";
            this.mapView.Server = null;
            this.mapView.ShowGrid = true;
            this.mapView.Size = new System.Drawing.Size(797, 433);
            this.mapView.TabIndex = 3;
            this.mapView.CursorMoved += new System.Action<PointN>(this.mapView_CursorMoved);
            // 
            // FormPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(797, 480);
            this.Controls.Add(this.mapView);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FormPreview";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "预览工具";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton iRestore;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labelCursorPostion;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton iRebuildPart;
        private System.Windows.Forms.ToolStripButton iRefresh;
        private System.Windows.Forms.ToolStripComboBox cbxMapName;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private MapView mapView;
        private System.Windows.Forms.ToolStripButton iShowGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripStatusLabel labelStorage;
        private System.Windows.Forms.ToolStripStatusLabel labelHighResolution;
        private System.Windows.Forms.ToolStripStatusLabel labelFixAnno;
        private System.Windows.Forms.ToolStripStatusLabel labelHighqulity;
        private System.Windows.Forms.ToolStripButton iDarkBkgrd;
        private System.Windows.Forms.ToolStripStatusLabel labelHuanyuan;
        private System.Windows.Forms.ToolStripButton iConfig;
    }
}
