namespace TeltaFen
{
    partial class FormConfigItem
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelMap = new System.Windows.Forms.Label();
            this.textBoxMap = new System.Windows.Forms.TextBox();
            this.labelTile = new System.Windows.Forms.Label();
            this.textBoxTile = new System.Windows.Forms.TextBox();
            this.iBrowseMap = new System.Windows.Forms.Button();
            this.iBrowseTile = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.iPublishMode = new System.Windows.Forms.Button();
            this.checkBoxDisabled = new System.Windows.Forms.CheckBox();
            this.iCancel = new System.Windows.Forms.Button();
            this.iOK = new System.Windows.Forms.Button();
            this.iClear = new System.Windows.Forms.Button();
            this.openFileDialogForMap = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialogForCachePath = new System.Windows.Forms.FolderBrowserDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.trackBarLevel = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelDataSource = new System.Windows.Forms.Label();
            this.textBoxDataSource = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelProgress = new System.Windows.Forms.Label();
            this.labelLastRebuild = new System.Windows.Forms.Label();
            this.labelState = new System.Windows.Forms.Label();
            this.labelPercentage = new System.Windows.Forms.Label();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.labelNoticeTileName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxCycle = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxMobileService = new System.Windows.Forms.TextBox();
            this.checkBoxMobileUpload = new System.Windows.Forms.CheckBox();
            this.iMobileTest = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.iMobileSave = new System.Windows.Forms.Button();
            this.labelCanMobileSave = new System.Windows.Forms.Label();
            this.labelLevel = new System.Windows.Forms.Label();
            this.labelScale = new System.Windows.Forms.Label();
            this.labelRate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.linkMobileUploadNow = new System.Windows.Forms.LinkLabel();
            this.checkBoxHuanyuan = new System.Windows.Forms.CheckBox();
            this.checkBoxHighQuality = new System.Windows.Forms.CheckBox();
            this.checkBoxHighResolution = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonFolder = new System.Windows.Forms.RadioButton();
            this.radioButtonFile = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxSpeed = new System.Windows.Forms.ComboBox();
            this.checkBoxFixedAnnotationSize = new System.Windows.Forms.CheckBox();
            this.saveFileDialogForCacheFile = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(12, 44);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(86, 17);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "瓦片名称(&N)：";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(104, 41);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(178, 23);
            this.textBoxName.TabIndex = 4;
            // 
            // labelMap
            // 
            this.labelMap.AutoSize = true;
            this.labelMap.Location = new System.Drawing.Point(10, 15);
            this.labelMap.Name = "labelMap";
            this.labelMap.Size = new System.Drawing.Size(88, 17);
            this.labelMap.TabIndex = 0;
            this.labelMap.Text = "文档路径(&M)：";
            // 
            // textBoxMap
            // 
            this.textBoxMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMap.Location = new System.Drawing.Point(104, 12);
            this.textBoxMap.Name = "textBoxMap";
            this.textBoxMap.Size = new System.Drawing.Size(379, 23);
            this.textBoxMap.TabIndex = 1;
            // 
            // labelTile
            // 
            this.labelTile.AutoSize = true;
            this.labelTile.Location = new System.Drawing.Point(18, 73);
            this.labelTile.Name = "labelTile";
            this.labelTile.Size = new System.Drawing.Size(80, 17);
            this.labelTile.TabIndex = 6;
            this.labelTile.Text = "缓存方式(&I)：";
            // 
            // textBoxTile
            // 
            this.textBoxTile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTile.Location = new System.Drawing.Point(104, 99);
            this.textBoxTile.Name = "textBoxTile";
            this.textBoxTile.Size = new System.Drawing.Size(379, 23);
            this.textBoxTile.TabIndex = 9;
            // 
            // iBrowseMap
            // 
            this.iBrowseMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iBrowseMap.Location = new System.Drawing.Point(489, 12);
            this.iBrowseMap.Name = "iBrowseMap";
            this.iBrowseMap.Size = new System.Drawing.Size(75, 23);
            this.iBrowseMap.TabIndex = 2;
            this.iBrowseMap.Text = "浏览(&B)...";
            this.iBrowseMap.UseVisualStyleBackColor = true;
            this.iBrowseMap.Click += new System.EventHandler(this.iBrowseMap_Click);
            // 
            // iBrowseTile
            // 
            this.iBrowseTile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iBrowseTile.Location = new System.Drawing.Point(489, 99);
            this.iBrowseTile.Name = "iBrowseTile";
            this.iBrowseTile.Size = new System.Drawing.Size(75, 23);
            this.iBrowseTile.TabIndex = 10;
            this.iBrowseTile.Text = "浏览(&T)...";
            this.iBrowseTile.UseVisualStyleBackColor = true;
            this.iBrowseTile.Click += new System.EventHandler(this.iBrowseTile_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.iPublishMode);
            this.panel1.Controls.Add(this.checkBoxDisabled);
            this.panel1.Controls.Add(this.iCancel);
            this.panel1.Controls.Add(this.iOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 431);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 43);
            this.panel1.TabIndex = 48;
            // 
            // iPublishMode
            // 
            this.iPublishMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iPublishMode.Location = new System.Drawing.Point(270, 8);
            this.iPublishMode.Name = "iPublishMode";
            this.iPublishMode.Size = new System.Drawing.Size(131, 23);
            this.iPublishMode.TabIndex = 1;
            this.iPublishMode.Text = "转为发布模式(&K)";
            this.iPublishMode.UseVisualStyleBackColor = true;
            this.iPublishMode.Click += new System.EventHandler(this.iPublishMode_Click);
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
            this.iCancel.Click += new System.EventHandler(this.iCancel_Click);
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
            // iClear
            // 
            this.iClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iClear.Enabled = false;
            this.iClear.Location = new System.Drawing.Point(383, 338);
            this.iClear.Name = "iClear";
            this.iClear.Size = new System.Drawing.Size(100, 25);
            this.iClear.TabIndex = 38;
            this.iClear.Text = "立即重裁(&R)";
            this.iClear.UseVisualStyleBackColor = true;
            this.iClear.Click += new System.EventHandler(this.iClear_Click);
            // 
            // openFileDialogForMap
            // 
            this.openFileDialogForMap.DefaultExt = "map";
            this.openFileDialogForMap.Filter = "地图文档|*.map";
            this.openFileDialogForMap.Title = "选择地图文档";
            // 
            // folderBrowserDialogForCachePath
            // 
            this.folderBrowserDialogForCachePath.Description = "选择瓦片存放路径";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // trackBarLevel
            // 
            this.trackBarLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarLevel.AutoSize = false;
            this.trackBarLevel.Location = new System.Drawing.Point(147, 158);
            this.trackBarLevel.Maximum = 12;
            this.trackBarLevel.Minimum = 1;
            this.trackBarLevel.Name = "trackBarLevel";
            this.trackBarLevel.Size = new System.Drawing.Size(336, 29);
            this.trackBarLevel.TabIndex = 20;
            this.trackBarLevel.Value = 1;
            this.trackBarLevel.ValueChanged += new System.EventHandler(this.trackBarLevel_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 161);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 17);
            this.label1.TabIndex = 18;
            this.label1.Text = "预裁级数(&L)：";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(26, 291);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(72, 17);
            this.labelUserName.TabIndex = 31;
            this.labelUserName.Text = "用户名(&A)：";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserName.Location = new System.Drawing.Point(104, 288);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(157, 23);
            this.textBoxUserName.TabIndex = 32;
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(267, 291);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(59, 17);
            this.labelPassword.TabIndex = 33;
            this.labelPassword.Text = "密码(&P)：";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPassword.Location = new System.Drawing.Point(326, 288);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(157, 23);
            this.textBoxPassword.TabIndex = 34;
            // 
            // labelDataSource
            // 
            this.labelDataSource.AutoSize = true;
            this.labelDataSource.Location = new System.Drawing.Point(27, 262);
            this.labelDataSource.Name = "labelDataSource";
            this.labelDataSource.Size = new System.Drawing.Size(71, 17);
            this.labelDataSource.TabIndex = 29;
            this.labelDataSource.Text = "数据源(&S)：";
            // 
            // textBoxDataSource
            // 
            this.textBoxDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDataSource.Location = new System.Drawing.Point(104, 259);
            this.textBoxDataSource.Name = "textBoxDataSource";
            this.textBoxDataSource.Size = new System.Drawing.Size(379, 23);
            this.textBoxDataSource.TabIndex = 30;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label6.Location = new System.Drawing.Point(101, 314);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(424, 16);
            this.label6.TabIndex = 35;
            this.label6.Text = "MapGISLocal 不需要配置，多个数据源（用户名、密码）之间用英文分号 \" ; \" 隔开。";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(147, 218);
            this.progressBar.Maximum = 1000;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(336, 15);
            this.progressBar.TabIndex = 27;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(30, 216);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(68, 17);
            this.labelProgress.TabIndex = 25;
            this.labelProgress.Text = "预裁进度：";
            // 
            // labelLastRebuild
            // 
            this.labelLastRebuild.AutoSize = true;
            this.labelLastRebuild.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelLastRebuild.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelLastRebuild.Location = new System.Drawing.Point(101, 366);
            this.labelLastRebuild.Name = "labelLastRebuild";
            this.labelLastRebuild.Size = new System.Drawing.Size(85, 16);
            this.labelLastRebuild.TabIndex = 39;
            this.labelLastRebuild.Text = "上次更新：刚刚";
            this.labelLastRebuild.Visible = false;
            // 
            // labelState
            // 
            this.labelState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelState.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelState.ForeColor = System.Drawing.Color.DarkSeaGreen;
            this.labelState.Location = new System.Drawing.Point(375, 232);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(108, 18);
            this.labelState.TabIndex = 28;
            this.labelState.Text = "正在缓存第 12 级...";
            this.labelState.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelState.Visible = false;
            // 
            // labelPercentage
            // 
            this.labelPercentage.AutoSize = true;
            this.labelPercentage.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelPercentage.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelPercentage.Location = new System.Drawing.Point(101, 216);
            this.labelPercentage.Name = "labelPercentage";
            this.labelPercentage.Size = new System.Drawing.Size(32, 17);
            this.labelPercentage.TabIndex = 26;
            this.labelPercentage.Text = "未知";
            // 
            // timerStatus
            // 
            this.timerStatus.Enabled = true;
            this.timerStatus.Interval = 500;
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // labelNoticeTileName
            // 
            this.labelNoticeTileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNoticeTileName.AutoSize = true;
            this.labelNoticeTileName.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelNoticeTileName.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelNoticeTileName.Location = new System.Drawing.Point(288, 45);
            this.labelNoticeTileName.Name = "labelNoticeTileName";
            this.labelNoticeTileName.Size = new System.Drawing.Size(195, 16);
            this.labelNoticeTileName.TabIndex = 5;
            this.labelNoticeTileName.Text = "注意：不要使用中文名称，可能乱码。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 341);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 17);
            this.label2.TabIndex = 36;
            this.label2.Text = "定期重裁(&U)：";
            // 
            // comboBoxCycle
            // 
            this.comboBoxCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCycle.FormattingEnabled = true;
            this.comboBoxCycle.Items.AddRange(new object[] {
            "(禁用)",
            "每 年 1 次",
            "每 年 2 次",
            "每 季度 1 次",
            "每 月 1 次",
            "每 月 2 次",
            "每 周 1 次",
            "每 天 1 次"});
            this.comboBoxCycle.Location = new System.Drawing.Point(104, 338);
            this.comboBoxCycle.Name = "comboBoxCycle";
            this.comboBoxCycle.Size = new System.Drawing.Size(273, 25);
            this.comboBoxCycle.TabIndex = 37;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 398);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 17);
            this.label5.TabIndex = 40;
            this.label5.Text = "离线瓦片(&D)：";
            // 
            // textBoxMobileService
            // 
            this.textBoxMobileService.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMobileService.Location = new System.Drawing.Point(104, 447);
            this.textBoxMobileService.Name = "textBoxMobileService";
            this.textBoxMobileService.Size = new System.Drawing.Size(379, 23);
            this.textBoxMobileService.TabIndex = 44;
            this.textBoxMobileService.Visible = false;
            // 
            // checkBoxMobileUpload
            // 
            this.checkBoxMobileUpload.AutoSize = true;
            this.checkBoxMobileUpload.Location = new System.Drawing.Point(104, 425);
            this.checkBoxMobileUpload.Name = "checkBoxMobileUpload";
            this.checkBoxMobileUpload.Size = new System.Drawing.Size(348, 21);
            this.checkBoxMobileUpload.TabIndex = 43;
            this.checkBoxMobileUpload.Text = "预裁或定期重裁完成后自动上传至 EvvoLin 服务器(&J)：";
            this.checkBoxMobileUpload.UseVisualStyleBackColor = true;
            this.checkBoxMobileUpload.Visible = false;
            this.checkBoxMobileUpload.CheckedChanged += new System.EventHandler(this.checkBoxMobileUpload_CheckedChanged);
            // 
            // iMobileTest
            // 
            this.iMobileTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iMobileTest.Location = new System.Drawing.Point(489, 447);
            this.iMobileTest.Name = "iMobileTest";
            this.iMobileTest.Size = new System.Drawing.Size(75, 23);
            this.iMobileTest.TabIndex = 45;
            this.iMobileTest.Text = "测试(&E)";
            this.iMobileTest.UseVisualStyleBackColor = true;
            this.iMobileTest.Visible = false;
            this.iMobileTest.Click += new System.EventHandler(this.iMobileTest_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label7.Location = new System.Drawing.Point(183, 474);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(173, 16);
            this.label7.TabIndex = 47;
            this.label7.Text = "上传到服务器，供手机下载更新。";
            this.label7.Visible = false;
            // 
            // iMobileSave
            // 
            this.iMobileSave.Enabled = false;
            this.iMobileSave.Location = new System.Drawing.Point(104, 394);
            this.iMobileSave.Name = "iMobileSave";
            this.iMobileSave.Size = new System.Drawing.Size(118, 25);
            this.iMobileSave.TabIndex = 41;
            this.iMobileSave.Text = "保存到磁盘(&G)...";
            this.iMobileSave.UseVisualStyleBackColor = true;
            this.iMobileSave.Click += new System.EventHandler(this.iMobileSave_Click);
            // 
            // labelCanMobileSave
            // 
            this.labelCanMobileSave.AutoSize = true;
            this.labelCanMobileSave.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCanMobileSave.ForeColor = System.Drawing.Color.IndianRed;
            this.labelCanMobileSave.Location = new System.Drawing.Point(228, 399);
            this.labelCanMobileSave.Name = "labelCanMobileSave";
            this.labelCanMobileSave.Size = new System.Drawing.Size(118, 16);
            this.labelCanMobileSave.TabIndex = 42;
            this.labelCanMobileSave.Text = "预裁完成后才可保存。";
            this.labelCanMobileSave.Visible = false;
            // 
            // labelLevel
            // 
            this.labelLevel.AutoSize = true;
            this.labelLevel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelLevel.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelLevel.Location = new System.Drawing.Point(101, 161);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(38, 17);
            this.labelLevel.TabIndex = 19;
            this.labelLevel.Text = "12 级";
            // 
            // labelScale
            // 
            this.labelScale.AutoSize = true;
            this.labelScale.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelScale.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelScale.Location = new System.Drawing.Point(213, 189);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new System.Drawing.Size(60, 17);
            this.labelScale.TabIndex = 22;
            this.labelScale.Text = "1:100000";
            // 
            // labelRate
            // 
            this.labelRate.AutoSize = true;
            this.labelRate.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelRate.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelRate.Location = new System.Drawing.Point(345, 189);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(32, 17);
            this.labelRate.TabIndex = 24;
            this.labelRate.Text = "1.00";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label3.Location = new System.Drawing.Point(155, 190);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 16);
            this.label3.TabIndex = 21;
            this.label3.Text = "比例尺：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label9.Location = new System.Drawing.Point(279, 190);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(63, 16);
            this.label9.TabIndex = 23;
            this.label9.Text = "显示比率：";
            // 
            // linkMobileUploadNow
            // 
            this.linkMobileUploadNow.AutoSize = true;
            this.linkMobileUploadNow.Enabled = false;
            this.linkMobileUploadNow.Location = new System.Drawing.Point(101, 473);
            this.linkMobileUploadNow.Name = "linkMobileUploadNow";
            this.linkMobileUploadNow.Size = new System.Drawing.Size(76, 17);
            this.linkMobileUploadNow.TabIndex = 46;
            this.linkMobileUploadNow.TabStop = true;
            this.linkMobileUploadNow.Text = "立即上传(&M)";
            this.linkMobileUploadNow.Visible = false;
            this.linkMobileUploadNow.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMobileUploadNow_LinkClicked);
            // 
            // checkBoxHuanyuan
            // 
            this.checkBoxHuanyuan.AutoSize = true;
            this.checkBoxHuanyuan.Location = new System.Drawing.Point(104, 128);
            this.checkBoxHuanyuan.Name = "checkBoxHuanyuan";
            this.checkBoxHuanyuan.Size = new System.Drawing.Size(75, 21);
            this.checkBoxHuanyuan.TabIndex = 12;
            this.checkBoxHuanyuan.Text = "还原显示";
            this.checkBoxHuanyuan.UseVisualStyleBackColor = true;
            this.checkBoxHuanyuan.CheckedChanged += new System.EventHandler(this.checkBoxHuanyuan_CheckedChanged);
            // 
            // checkBoxHighQuality
            // 
            this.checkBoxHighQuality.AutoSize = true;
            this.checkBoxHighQuality.Location = new System.Drawing.Point(290, 128);
            this.checkBoxHighQuality.Name = "checkBoxHighQuality";
            this.checkBoxHighQuality.Size = new System.Drawing.Size(63, 21);
            this.checkBoxHighQuality.TabIndex = 14;
            this.checkBoxHighQuality.Text = "抗锯齿";
            this.checkBoxHighQuality.UseVisualStyleBackColor = true;
            this.checkBoxHighQuality.CheckedChanged += new System.EventHandler(this.checkBoxHighQuality_CheckedChanged);
            // 
            // checkBoxHighResolution
            // 
            this.checkBoxHighResolution.AutoSize = true;
            this.checkBoxHighResolution.Location = new System.Drawing.Point(359, 128);
            this.checkBoxHighResolution.Name = "checkBoxHighResolution";
            this.checkBoxHighResolution.Size = new System.Drawing.Size(75, 21);
            this.checkBoxHighResolution.TabIndex = 15;
            this.checkBoxHighResolution.Text = "高分辨率";
            this.checkBoxHighResolution.UseVisualStyleBackColor = true;
            this.checkBoxHighResolution.CheckedChanged += new System.EventHandler(this.checkBoxHighResolution_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 129);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 17);
            this.label4.TabIndex = 11;
            this.label4.Text = "效果选项(&H)：";
            // 
            // radioButtonFolder
            // 
            this.radioButtonFolder.AutoSize = true;
            this.radioButtonFolder.Checked = true;
            this.radioButtonFolder.Location = new System.Drawing.Point(104, 71);
            this.radioButtonFolder.Name = "radioButtonFolder";
            this.radioButtonFolder.Size = new System.Drawing.Size(62, 21);
            this.radioButtonFolder.TabIndex = 7;
            this.radioButtonFolder.TabStop = true;
            this.radioButtonFolder.Text = "文件夹";
            this.radioButtonFolder.UseVisualStyleBackColor = true;
            this.radioButtonFolder.CheckedChanged += new System.EventHandler(this.radioButtonFolder_CheckedChanged);
            // 
            // radioButtonFile
            // 
            this.radioButtonFile.AutoSize = true;
            this.radioButtonFile.Location = new System.Drawing.Point(172, 71);
            this.radioButtonFile.Name = "radioButtonFile";
            this.radioButtonFile.Size = new System.Drawing.Size(62, 21);
            this.radioButtonFile.TabIndex = 8;
            this.radioButtonFile.Text = "单文件";
            this.radioButtonFile.UseVisualStyleBackColor = true;
            this.radioButtonFile.CheckedChanged += new System.EventHandler(this.radioButtonFile_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 496);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(81, 17);
            this.label8.TabIndex = 16;
            this.label8.Text = "预裁速度(&J)：";
            this.label8.Visible = false;
            // 
            // comboBoxSpeed
            // 
            this.comboBoxSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpeed.Enabled = false;
            this.comboBoxSpeed.FormattingEnabled = true;
            this.comboBoxSpeed.Items.AddRange(new object[] {
            "1x - 当使用加速裁剪发生问题时, 可选择此方式",
            "16x - 适用矢量数据, 也适用第三方服务图层叠加的混合文档裁剪",
            "64x - 适用纯矢量数据裁剪, 但可能占用较多内存"});
            this.comboBoxSpeed.Location = new System.Drawing.Point(104, 493);
            this.comboBoxSpeed.Name = "comboBoxSpeed";
            this.comboBoxSpeed.Size = new System.Drawing.Size(379, 25);
            this.comboBoxSpeed.TabIndex = 17;
            this.comboBoxSpeed.Visible = false;
            // 
            // checkBoxFixedAnnotationSize
            // 
            this.checkBoxFixedAnnotationSize.AutoSize = true;
            this.checkBoxFixedAnnotationSize.Location = new System.Drawing.Point(185, 128);
            this.checkBoxFixedAnnotationSize.Name = "checkBoxFixedAnnotationSize";
            this.checkBoxFixedAnnotationSize.Size = new System.Drawing.Size(99, 21);
            this.checkBoxFixedAnnotationSize.TabIndex = 13;
            this.checkBoxFixedAnnotationSize.Text = "注记固定显示";
            this.checkBoxFixedAnnotationSize.UseVisualStyleBackColor = true;
            this.checkBoxFixedAnnotationSize.CheckedChanged += new System.EventHandler(this.checkBoxFixedAnnotationSize_CheckedChanged);
            // 
            // saveFileDialogForCacheFile
            // 
            this.saveFileDialogForCacheFile.DefaultExt = "civtile";
            this.saveFileDialogForCacheFile.Filter = "缓存文件|*.civtile";
            this.saveFileDialogForCacheFile.Title = "选择缓存文件";
            // 
            // FormConfigItem
            // 
            this.AcceptButton = this.iOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(576, 474);
            this.Controls.Add(this.comboBoxSpeed);
            this.Controls.Add(this.radioButtonFile);
            this.Controls.Add(this.radioButtonFolder);
            this.Controls.Add(this.checkBoxHighResolution);
            this.Controls.Add(this.checkBoxHighQuality);
            this.Controls.Add(this.checkBoxFixedAnnotationSize);
            this.Controls.Add(this.checkBoxHuanyuan);
            this.Controls.Add(this.linkMobileUploadNow);
            this.Controls.Add(this.iMobileSave);
            this.Controls.Add(this.checkBoxMobileUpload);
            this.Controls.Add(this.comboBoxCycle);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.trackBarLevel);
            this.Controls.Add(this.iMobileTest);
            this.Controls.Add(this.iClear);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.iBrowseTile);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.labelLastRebuild);
            this.Controls.Add(this.labelCanMobileSave);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelNoticeTileName);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelRate);
            this.Controls.Add(this.labelPercentage);
            this.Controls.Add(this.labelScale);
            this.Controls.Add(this.labelLevel);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.iBrowseMap);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxMobileService);
            this.Controls.Add(this.textBoxDataSource);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelDataSource);
            this.Controls.Add(this.textBoxTile);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxMap);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelTile);
            this.Controls.Add(this.labelMap);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(65535, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(584, 467);
            this.Name = "FormConfigItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "瓦片配置";
            this.Load += new System.EventHandler(this.FormConfigItem_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelMap;
        private System.Windows.Forms.TextBox textBoxMap;
        private System.Windows.Forms.Label labelTile;
        private System.Windows.Forms.TextBox textBoxTile;
        private System.Windows.Forms.Button iBrowseMap;
        private System.Windows.Forms.Button iBrowseTile;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button iCancel;
        private System.Windows.Forms.Button iOK;
        private System.Windows.Forms.OpenFileDialog openFileDialogForMap;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogForCachePath;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TrackBar trackBarLevel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button iClear;
        private System.Windows.Forms.TextBox textBoxDataSource;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelDataSource;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Label labelLastRebuild;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Label labelPercentage;
        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.Label labelNoticeTileName;
        private System.Windows.Forms.ComboBox comboBoxCycle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxDisabled;
        private System.Windows.Forms.CheckBox checkBoxMobileUpload;
        private System.Windows.Forms.TextBox textBoxMobileService;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button iMobileTest;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button iMobileSave;
        private System.Windows.Forms.Label labelCanMobileSave;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelRate;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.Label labelLevel;
        private System.Windows.Forms.LinkLabel linkMobileUploadNow;
        private System.Windows.Forms.CheckBox checkBoxHighResolution;
        private System.Windows.Forms.CheckBox checkBoxHighQuality;
        private System.Windows.Forms.CheckBox checkBoxHuanyuan;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButtonFolder;
        private System.Windows.Forms.RadioButton radioButtonFile;
        private System.Windows.Forms.ComboBox comboBoxSpeed;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBoxFixedAnnotationSize;
        private System.Windows.Forms.Button iPublishMode;
        private System.Windows.Forms.SaveFileDialog saveFileDialogForCacheFile;
    }
}
