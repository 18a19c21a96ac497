namespace TeltaFen {
	partial class FormConfigPublish {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.iClipMode = new System.Windows.Forms.Button();
			this.checkBoxDisabled = new System.Windows.Forms.CheckBox();
			this.iCancel = new System.Windows.Forms.Button();
			this.iOK = new System.Windows.Forms.Button();
			this.radioButtonFile = new System.Windows.Forms.RadioButton();
			this.radioButtonFolder = new System.Windows.Forms.RadioButton();
			this.iBrowseTile = new System.Windows.Forms.Button();
			this.labelNoticeTileName = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.textBoxTile = new System.Windows.Forms.TextBox();
			this.labelTile = new System.Windows.Forms.Label();
			this.labelDataSource = new System.Windows.Forms.Label();
			this.labelRestoreBoxDesc = new System.Windows.Forms.Label();
			this.trackBarLevel = new System.Windows.Forms.TrackBar();
			this.label9 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelRate = new System.Windows.Forms.Label();
			this.labelScale = new System.Windows.Forms.Label();
			this.labelLevel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelCacheDesc = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.folderBrowserDialogForCachePath = new System.Windows.Forms.FolderBrowserDialog();
			this.openFileDialogForCacheFile = new System.Windows.Forms.OpenFileDialog();
			this.textBoxXMin = new System.Windows.Forms.TextBox();
			this.labelXMin = new System.Windows.Forms.Label();
			this.textBoxYMin = new System.Windows.Forms.TextBox();
			this.labelYMin = new System.Windows.Forms.Label();
			this.textBoxXMax = new System.Windows.Forms.TextBox();
			this.textBoxYMax = new System.Windows.Forms.TextBox();
			this.labelXMax = new System.Windows.Forms.Label();
			this.labelYMax = new System.Windows.Forms.Label();
			this.iPasteRestoreBox = new System.Windows.Forms.LinkLabel();
			this.iCopyRestoreBox = new System.Windows.Forms.LinkLabel();
			this.iExchangeYMinXMax = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.iClipMode);
			this.panel1.Controls.Add(this.checkBoxDisabled);
			this.panel1.Controls.Add(this.iCancel);
			this.panel1.Controls.Add(this.iOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 333);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(576, 43);
			this.panel1.TabIndex = 23;
			// 
			// iClipMode
			// 
			this.iClipMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.iClipMode.Location = new System.Drawing.Point(271, 8);
			this.iClipMode.Name = "iClipMode";
			this.iClipMode.Size = new System.Drawing.Size(131, 23);
			this.iClipMode.TabIndex = 1;
			this.iClipMode.Text = "转为裁剪模式(&K)";
			this.iClipMode.UseVisualStyleBackColor = true;
			this.iClipMode.Click += new System.EventHandler(this.iClipMode_Click);
			// 
			// checkBoxDisabled
			// 
			this.checkBoxDisabled.AutoSize = true;
			this.checkBoxDisabled.Location = new System.Drawing.Point(13, 10);
			this.checkBoxDisabled.Name = "checkBoxDisabled";
			this.checkBoxDisabled.Size = new System.Drawing.Size(125, 21);
			this.checkBoxDisabled.TabIndex = 0;
			this.checkBoxDisabled.Text = "禁用此瓦片服务(&F)";
			this.checkBoxDisabled.UseVisualStyleBackColor = true;
			// 
			// iCancel
			// 
			this.iCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.iCancel.Location = new System.Drawing.Point(489, 8);
			this.iCancel.Name = "iCancel";
			this.iCancel.Size = new System.Drawing.Size(75, 23);
			this.iCancel.TabIndex = 3;
			this.iCancel.Text = "取消(&C)";
			this.iCancel.UseVisualStyleBackColor = true;
			// 
			// iOK
			// 
			this.iOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.iOK.Location = new System.Drawing.Point(408, 8);
			this.iOK.Name = "iOK";
			this.iOK.Size = new System.Drawing.Size(75, 23);
			this.iOK.TabIndex = 2;
			this.iOK.Text = "确定(&O)";
			this.iOK.UseVisualStyleBackColor = true;
			this.iOK.Click += new System.EventHandler(this.iOK_Click);
			// 
			// radioButtonFile
			// 
			this.radioButtonFile.AutoSize = true;
			this.radioButtonFile.Location = new System.Drawing.Point(172, 42);
			this.radioButtonFile.Name = "radioButtonFile";
			this.radioButtonFile.Size = new System.Drawing.Size(62, 21);
			this.radioButtonFile.TabIndex = 5;
			this.radioButtonFile.Text = "单文件";
			this.radioButtonFile.UseVisualStyleBackColor = true;
			this.radioButtonFile.CheckedChanged += new System.EventHandler(this.radioButtonFile_CheckedChanged);
			// 
			// radioButtonFolder
			// 
			this.radioButtonFolder.AutoSize = true;
			this.radioButtonFolder.Checked = true;
			this.radioButtonFolder.Location = new System.Drawing.Point(104, 42);
			this.radioButtonFolder.Name = "radioButtonFolder";
			this.radioButtonFolder.Size = new System.Drawing.Size(62, 21);
			this.radioButtonFolder.TabIndex = 4;
			this.radioButtonFolder.TabStop = true;
			this.radioButtonFolder.Text = "文件夹";
			this.radioButtonFolder.UseVisualStyleBackColor = true;
			this.radioButtonFolder.CheckedChanged += new System.EventHandler(this.radioButtonFolder_CheckedChanged);
			// 
			// iBrowseTile
			// 
			this.iBrowseTile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.iBrowseTile.Location = new System.Drawing.Point(489, 70);
			this.iBrowseTile.Name = "iBrowseTile";
			this.iBrowseTile.Size = new System.Drawing.Size(75, 23);
			this.iBrowseTile.TabIndex = 7;
			this.iBrowseTile.Text = "浏览(&T)...";
			this.iBrowseTile.UseVisualStyleBackColor = true;
			this.iBrowseTile.Click += new System.EventHandler(this.iBrowseTile_Click);
			// 
			// labelNoticeTileName
			// 
			this.labelNoticeTileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelNoticeTileName.AutoSize = true;
			this.labelNoticeTileName.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelNoticeTileName.ForeColor = System.Drawing.SystemColors.GrayText;
			this.labelNoticeTileName.Location = new System.Drawing.Point(288, 16);
			this.labelNoticeTileName.Name = "labelNoticeTileName";
			this.labelNoticeTileName.Size = new System.Drawing.Size(195, 16);
			this.labelNoticeTileName.TabIndex = 2;
			this.labelNoticeTileName.Text = "注意：不要使用中文名称，可能乱码。";
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(86, 17);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "瓦片名称(&N)：";
			// 
			// textBoxName
			// 
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxName.Location = new System.Drawing.Point(104, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(178, 23);
			this.textBoxName.TabIndex = 1;
			// 
			// textBoxTile
			// 
			this.textBoxTile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTile.Location = new System.Drawing.Point(104, 70);
			this.textBoxTile.Name = "textBoxTile";
			this.textBoxTile.Size = new System.Drawing.Size(379, 23);
			this.textBoxTile.TabIndex = 6;
			this.textBoxTile.TextChanged += new System.EventHandler(this.textBoxTile_TextChanged);
			// 
			// labelTile
			// 
			this.labelTile.AutoSize = true;
			this.labelTile.Location = new System.Drawing.Point(18, 44);
			this.labelTile.Name = "labelTile";
			this.labelTile.Size = new System.Drawing.Size(80, 17);
			this.labelTile.TabIndex = 3;
			this.labelTile.Text = "缓存方式(&I)：";
			// 
			// labelDataSource
			// 
			this.labelDataSource.AutoSize = true;
			this.labelDataSource.Location = new System.Drawing.Point(14, 198);
			this.labelDataSource.Name = "labelDataSource";
			this.labelDataSource.Size = new System.Drawing.Size(84, 17);
			this.labelDataSource.TabIndex = 16;
			this.labelDataSource.Text = "复位范围(&R)：";
			// 
			// labelRestoreBoxDesc
			// 
			this.labelRestoreBoxDesc.AutoSize = true;
			this.labelRestoreBoxDesc.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelRestoreBoxDesc.ForeColor = System.Drawing.SystemColors.GrayText;
			this.labelRestoreBoxDesc.Location = new System.Drawing.Point(101, 273);
			this.labelRestoreBoxDesc.Name = "labelRestoreBoxDesc";
			this.labelRestoreBoxDesc.Size = new System.Drawing.Size(422, 32);
			this.labelRestoreBoxDesc.TabIndex = 22;
			this.labelRestoreBoxDesc.Text = "如不清楚复位范围，请从 OMS 上复制过来，配置不正确可能导致 BS 无法浏览地图。\r\n此配置不会改变 BS 的整体复位范围，如需改变，请在 OMS 上更改。";
			// 
			// trackBarLevel
			// 
			this.trackBarLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarLevel.AutoSize = false;
			this.trackBarLevel.Location = new System.Drawing.Point(147, 128);
			this.trackBarLevel.Maximum = 12;
			this.trackBarLevel.Minimum = 1;
			this.trackBarLevel.Name = "trackBarLevel";
			this.trackBarLevel.Size = new System.Drawing.Size(336, 29);
			this.trackBarLevel.TabIndex = 11;
			this.trackBarLevel.Value = 1;
			this.trackBarLevel.ValueChanged += new System.EventHandler(this.trackBarLevel_ValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.label9.ForeColor = System.Drawing.SystemColors.GrayText;
			this.label9.Location = new System.Drawing.Point(279, 160);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(63, 16);
			this.label9.TabIndex = 14;
			this.label9.Text = "显示比率：";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.label3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.label3.Location = new System.Drawing.Point(155, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "比例尺：";
			// 
			// labelRate
			// 
			this.labelRate.AutoSize = true;
			this.labelRate.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelRate.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelRate.Location = new System.Drawing.Point(345, 159);
			this.labelRate.Name = "labelRate";
			this.labelRate.Size = new System.Drawing.Size(32, 17);
			this.labelRate.TabIndex = 15;
			this.labelRate.Text = "1.00";
			// 
			// labelScale
			// 
			this.labelScale.AutoSize = true;
			this.labelScale.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelScale.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelScale.Location = new System.Drawing.Point(213, 159);
			this.labelScale.Name = "labelScale";
			this.labelScale.Size = new System.Drawing.Size(60, 17);
			this.labelScale.TabIndex = 13;
			this.labelScale.Text = "1:100000";
			// 
			// labelLevel
			// 
			this.labelLevel.AutoSize = true;
			this.labelLevel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelLevel.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelLevel.Location = new System.Drawing.Point(101, 131);
			this.labelLevel.Name = "labelLevel";
			this.labelLevel.Size = new System.Drawing.Size(38, 17);
			this.labelLevel.TabIndex = 10;
			this.labelLevel.Text = "12 级";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 131);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 17);
			this.label2.TabIndex = 9;
			this.label2.Text = "发布级数(&L)：";
			// 
			// labelCacheDesc
			// 
			this.labelCacheDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelCacheDesc.AutoSize = true;
			this.labelCacheDesc.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelCacheDesc.ForeColor = System.Drawing.SystemColors.GrayText;
			this.labelCacheDesc.Location = new System.Drawing.Point(101, 96);
			this.labelCacheDesc.Name = "labelCacheDesc";
			this.labelCacheDesc.Size = new System.Drawing.Size(118, 16);
			this.labelCacheDesc.TabIndex = 8;
			this.labelCacheDesc.Text = "请选择缓存所在路径。";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// folderBrowserDialogForCachePath
			// 
			this.folderBrowserDialogForCachePath.Description = "选择瓦片存放路径";
			// 
			// openFileDialogForCacheFile
			// 
			this.openFileDialogForCacheFile.DefaultExt = "civtile";
			this.openFileDialogForCacheFile.Filter = "缓存文件|*.civtile";
			this.openFileDialogForCacheFile.Title = "选择缓存文件";
			// 
			// textBoxXMin
			// 
			this.textBoxXMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxXMin.Location = new System.Drawing.Point(65, 0);
			this.textBoxXMin.Name = "textBoxXMin";
			this.textBoxXMin.Size = new System.Drawing.Size(123, 23);
			this.textBoxXMin.TabIndex = 1;
			// 
			// labelXMin
			// 
			this.labelXMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelXMin.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelXMin.Location = new System.Drawing.Point(1, 0);
			this.labelXMin.Name = "labelXMin";
			this.labelXMin.Size = new System.Drawing.Size(58, 22);
			this.labelXMin.TabIndex = 0;
			this.labelXMin.Text = "XMIN：";
			this.labelXMin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxYMin
			// 
			this.textBoxYMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxYMin.Location = new System.Drawing.Point(65, 0);
			this.textBoxYMin.Name = "textBoxYMin";
			this.textBoxYMin.Size = new System.Drawing.Size(121, 23);
			this.textBoxYMin.TabIndex = 1;
			// 
			// labelYMin
			// 
			this.labelYMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelYMin.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelYMin.Location = new System.Drawing.Point(1, 0);
			this.labelYMin.Name = "labelYMin";
			this.labelYMin.Size = new System.Drawing.Size(58, 22);
			this.labelYMin.TabIndex = 0;
			this.labelYMin.Text = "YMIN：";
			this.labelYMin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxXMax
			// 
			this.textBoxXMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxXMax.Location = new System.Drawing.Point(65, 29);
			this.textBoxXMax.Name = "textBoxXMax";
			this.textBoxXMax.Size = new System.Drawing.Size(123, 23);
			this.textBoxXMax.TabIndex = 3;
			// 
			// textBoxYMax
			// 
			this.textBoxYMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxYMax.Location = new System.Drawing.Point(65, 29);
			this.textBoxYMax.Name = "textBoxYMax";
			this.textBoxYMax.Size = new System.Drawing.Size(121, 23);
			this.textBoxYMax.TabIndex = 3;
			// 
			// labelXMax
			// 
			this.labelXMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelXMax.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelXMax.Location = new System.Drawing.Point(1, 29);
			this.labelXMax.Name = "labelXMax";
			this.labelXMax.Size = new System.Drawing.Size(58, 22);
			this.labelXMax.TabIndex = 2;
			this.labelXMax.Text = "XMAX：";
			this.labelXMax.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelYMax
			// 
			this.labelYMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelYMax.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelYMax.Location = new System.Drawing.Point(1, 29);
			this.labelYMax.Name = "labelYMax";
			this.labelYMax.Size = new System.Drawing.Size(58, 22);
			this.labelYMax.TabIndex = 2;
			this.labelYMax.Text = "YMAX：";
			this.labelYMax.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// iPasteRestoreBox
			// 
			this.iPasteRestoreBox.AutoSize = true;
			this.iPasteRestoreBox.Location = new System.Drawing.Point(181, 198);
			this.iPasteRestoreBox.Name = "iPasteRestoreBox";
			this.iPasteRestoreBox.Size = new System.Drawing.Size(47, 17);
			this.iPasteRestoreBox.TabIndex = 18;
			this.iPasteRestoreBox.TabStop = true;
			this.iPasteRestoreBox.Text = "粘贴(&P)";
			this.iPasteRestoreBox.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iPasteRestoreBox_LinkClicked);
			// 
			// iCopyRestoreBox
			// 
			this.iCopyRestoreBox.AutoSize = true;
			this.iCopyRestoreBox.Location = new System.Drawing.Point(104, 198);
			this.iCopyRestoreBox.Name = "iCopyRestoreBox";
			this.iCopyRestoreBox.Size = new System.Drawing.Size(71, 17);
			this.iCopyRestoreBox.TabIndex = 17;
			this.iCopyRestoreBox.TabStop = true;
			this.iCopyRestoreBox.Text = "一键复制(&Y)";
			this.iCopyRestoreBox.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iCopyRestoreBox_LinkClicked);
			// 
			// iExchangeYMinXMax
			// 
			this.iExchangeYMinXMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.iExchangeYMinXMax.AutoSize = true;
			this.iExchangeYMinXMax.Location = new System.Drawing.Point(299, 198);
			this.iExchangeYMinXMax.Name = "iExchangeYMinXMax";
			this.iExchangeYMinXMax.Size = new System.Drawing.Size(52, 17);
			this.iExchangeYMinXMax.TabIndex = 19;
			this.iExchangeYMinXMax.TabStop = true;
			this.iExchangeYMinXMax.Text = "交换(&M)";
			this.iExchangeYMinXMax.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iExchangeYMinXMax_LinkClicked);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(346, 198);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(141, 17);
			this.label1.TabIndex = 20;
			this.label1.Text = " XMAX 和 YMIN 的数值";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(104, 218);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.textBoxXMin);
			this.splitContainer1.Panel1.Controls.Add(this.textBoxXMax);
			this.splitContainer1.Panel1.Controls.Add(this.labelXMin);
			this.splitContainer1.Panel1.Controls.Add(this.labelXMax);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.textBoxYMin);
			this.splitContainer1.Panel2.Controls.Add(this.textBoxYMax);
			this.splitContainer1.Panel2.Controls.Add(this.labelYMin);
			this.splitContainer1.Panel2.Controls.Add(this.labelYMax);
			this.splitContainer1.Size = new System.Drawing.Size(379, 52);
			this.splitContainer1.SplitterDistance = 189;
			this.splitContainer1.TabIndex = 21;
			// 
			// FormConfigPublish
			// 
			this.AcceptButton = this.iOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.iCancel;
			this.ClientSize = new System.Drawing.Size(576, 376);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.iExchangeYMinXMax);
			this.Controls.Add(this.iCopyRestoreBox);
			this.Controls.Add(this.iPasteRestoreBox);
			this.Controls.Add(this.trackBarLevel);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelRate);
			this.Controls.Add(this.labelScale);
			this.Controls.Add(this.labelLevel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelDataSource);
			this.Controls.Add(this.radioButtonFile);
			this.Controls.Add(this.radioButtonFolder);
			this.Controls.Add(this.iBrowseTile);
			this.Controls.Add(this.labelCacheDesc);
			this.Controls.Add(this.labelRestoreBoxDesc);
			this.Controls.Add(this.labelNoticeTileName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.textBoxTile);
			this.Controls.Add(this.labelTile);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("微软雅黑", 9F);
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConfigPublish";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "瓦片配置 - 发布模式";
			this.Load += new System.EventHandler(this.FormConfigPublish_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button iClipMode;
		private System.Windows.Forms.CheckBox checkBoxDisabled;
		private System.Windows.Forms.Button iCancel;
		private System.Windows.Forms.Button iOK;
		private System.Windows.Forms.RadioButton radioButtonFile;
		private System.Windows.Forms.RadioButton radioButtonFolder;
		private System.Windows.Forms.Button iBrowseTile;
		private System.Windows.Forms.Label labelNoticeTileName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxTile;
		private System.Windows.Forms.Label labelTile;
		private System.Windows.Forms.Label labelDataSource;
		private System.Windows.Forms.Label labelRestoreBoxDesc;
		private System.Windows.Forms.TrackBar trackBarLevel;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelRate;
		private System.Windows.Forms.Label labelScale;
		private System.Windows.Forms.Label labelLevel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelCacheDesc;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogForCachePath;
		private System.Windows.Forms.OpenFileDialog openFileDialogForCacheFile;
		private System.Windows.Forms.Label labelXMin;
		private System.Windows.Forms.TextBox textBoxXMin;
		private System.Windows.Forms.LinkLabel iPasteRestoreBox;
		private System.Windows.Forms.Label labelYMax;
		private System.Windows.Forms.Label labelYMin;
		private System.Windows.Forms.Label labelXMax;
		private System.Windows.Forms.TextBox textBoxYMax;
		private System.Windows.Forms.TextBox textBoxYMin;
		private System.Windows.Forms.TextBox textBoxXMax;
		private System.Windows.Forms.LinkLabel iCopyRestoreBox;
		private System.Windows.Forms.LinkLabel iExchangeYMinXMax;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.SplitContainer splitContainer1;
	}
}
