namespace TeltaFen
{
    partial class FormConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing && strikeoutFont != null)
                strikeoutFont.Dispose();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("已启用", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("已禁用", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfig));
            this.listViewTiles = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnPath = new System.Windows.Forms.ColumnHeader();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.iAdd = new System.Windows.Forms.Button();
            this.iModify = new System.Windows.Forms.Button();
            this.iDelete = new System.Windows.Forms.Button();
            this.iCancel = new System.Windows.Forms.Button();
            this.iSave = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxConcurrent = new System.Windows.Forms.TextBox();
            this.labelConcurrent = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.comboBoxSize = new System.Windows.Forms.ComboBox();
            this.checkBoxCompress = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewTiles
            // 
            this.listViewTiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewTiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnPath});
            this.listViewTiles.FullRowSelect = true;
            listViewGroup1.Header = "已启用";
            listViewGroup1.Name = "Enabled";
            listViewGroup2.Header = "已禁用";
            listViewGroup2.Name = "Disabled";
            this.listViewTiles.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.listViewTiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewTiles.LargeImageList = this.imageListLarge;
            this.listViewTiles.Location = new System.Drawing.Point(12, 12);
            this.listViewTiles.MultiSelect = false;
            this.listViewTiles.Name = "listViewTiles";
            this.listViewTiles.Size = new System.Drawing.Size(552, 176);
            this.listViewTiles.TabIndex = 0;
            this.listViewTiles.UseCompatibleStateImageBehavior = false;
            this.listViewTiles.View = System.Windows.Forms.View.Details;
            this.listViewTiles.DoubleClick += new System.EventHandler(this.listViewTiles_DoubleClick);
            // 
            // columnName
            // 
            this.columnName.Text = "名称";
            this.columnName.Width = 137;
            // 
            // columnPath
            // 
            this.columnPath.Text = "存放路径";
            this.columnPath.Width = 384;
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "Doc.png");
            // 
            // iAdd
            // 
            this.iAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iAdd.Location = new System.Drawing.Point(570, 12);
            this.iAdd.Name = "iAdd";
            this.iAdd.Size = new System.Drawing.Size(75, 23);
            this.iAdd.TabIndex = 1;
            this.iAdd.Text = "添加(&A)...";
            this.iAdd.UseVisualStyleBackColor = true;
            this.iAdd.Click += new System.EventHandler(this.iAdd_Click);
            // 
            // iModify
            // 
            this.iModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iModify.Location = new System.Drawing.Point(570, 41);
            this.iModify.Name = "iModify";
            this.iModify.Size = new System.Drawing.Size(75, 23);
            this.iModify.TabIndex = 2;
            this.iModify.Text = "修改(&M)...";
            this.iModify.UseVisualStyleBackColor = true;
            this.iModify.Click += new System.EventHandler(this.iModify_Click);
            // 
            // iDelete
            // 
            this.iDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iDelete.Location = new System.Drawing.Point(570, 70);
            this.iDelete.Name = "iDelete";
            this.iDelete.Size = new System.Drawing.Size(75, 23);
            this.iDelete.TabIndex = 3;
            this.iDelete.Text = "删除(&D)";
            this.iDelete.UseVisualStyleBackColor = true;
            this.iDelete.Click += new System.EventHandler(this.iDelete_Click);
            // 
            // iCancel
            // 
            this.iCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancel.Location = new System.Drawing.Point(570, 6);
            this.iCancel.Name = "iCancel";
            this.iCancel.Size = new System.Drawing.Size(75, 23);
            this.iCancel.TabIndex = 1;
            this.iCancel.Text = "取消(&C)";
            this.iCancel.UseVisualStyleBackColor = true;
            this.iCancel.Click += new System.EventHandler(this.iCancel_Click);
            // 
            // iSave
            // 
            this.iSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iSave.Location = new System.Drawing.Point(489, 6);
            this.iSave.Name = "iSave";
            this.iSave.Size = new System.Drawing.Size(75, 23);
            this.iSave.TabIndex = 0;
            this.iSave.Text = "保存(&S)";
            this.iSave.UseVisualStyleBackColor = true;
            this.iSave.Click += new System.EventHandler(this.iSave_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.iCancel);
            this.panel1.Controls.Add(this.iSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 270);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(657, 41);
            this.panel1.TabIndex = 8;
            // 
            // labelPort
            // 
            this.labelPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(9, 206);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(83, 17);
            this.labelPort.TabIndex = 4;
            this.labelPort.Text = "服务端口(&P)：";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxPort.Location = new System.Drawing.Point(98, 203);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(79, 23);
            this.textBoxPort.TabIndex = 5;
            // 
            // textBoxConcurrent
            // 
            this.textBoxConcurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxConcurrent.Location = new System.Drawing.Point(284, 203);
            this.textBoxConcurrent.Name = "textBoxConcurrent";
            this.textBoxConcurrent.Size = new System.Drawing.Size(79, 23);
            this.textBoxConcurrent.TabIndex = 7;
            // 
            // labelConcurrent
            // 
            this.labelConcurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelConcurrent.AutoSize = true;
            this.labelConcurrent.Location = new System.Drawing.Point(195, 206);
            this.labelConcurrent.Name = "labelConcurrent";
            this.labelConcurrent.Size = new System.Drawing.Size(83, 17);
            this.labelConcurrent.TabIndex = 6;
            this.labelConcurrent.Text = "服务数量(&T)：";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label1.Location = new System.Drawing.Point(369, 206);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 17);
            this.label1.TabIndex = 6;
            this.label1.Text = "（不填表示自动控制）";
            // 
            // labelSize
            // 
            this.labelSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSize.AutoSize = true;
            this.labelSize.Location = new System.Drawing.Point(9, 235);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(83, 17);
            this.labelSize.TabIndex = 9;
            this.labelSize.Text = "瓦片尺寸(&Z)：";
            // 
            // comboBoxSize
            // 
            this.comboBoxSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSize.FormattingEnabled = true;
            this.comboBoxSize.Items.AddRange(new object[] {
            "小（动态绘制效果好）",
            "大（整体速度快）"});
            this.comboBoxSize.Location = new System.Drawing.Point(98, 232);
            this.comboBoxSize.Name = "comboBoxSize";
            this.comboBoxSize.Size = new System.Drawing.Size(180, 25);
            this.comboBoxSize.TabIndex = 10;
            // 
            // checkBoxCompress
            // 
            this.checkBoxCompress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxCompress.AutoSize = true;
            this.checkBoxCompress.Location = new System.Drawing.Point(295, 234);
            this.checkBoxCompress.Name = "checkBoxCompress";
            this.checkBoxCompress.Size = new System.Drawing.Size(135, 21);
            this.checkBoxCompress.TabIndex = 11;
            this.checkBoxCompress.Text = "对瓦片进行无损压缩";
            this.checkBoxCompress.UseVisualStyleBackColor = true;
            // 
            // FormConfig
            // 
            this.AcceptButton = this.iSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(657, 311);
            this.Controls.Add(this.checkBoxCompress);
            this.Controls.Add(this.comboBoxSize);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelConcurrent);
            this.Controls.Add(this.textBoxConcurrent);
            this.Controls.Add(this.labelSize);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.iDelete);
            this.Controls.Add(this.iModify);
            this.Controls.Add(this.iAdd);
            this.Controls.Add(this.listViewTiles);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(576, 309);
            this.Name = "FormConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "配置";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView listViewTiles;
        private System.Windows.Forms.Button iAdd;
        private System.Windows.Forms.Button iModify;
        private System.Windows.Forms.Button iDelete;
        private System.Windows.Forms.Button iCancel;
        private System.Windows.Forms.Button iSave;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnPath;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.TextBox textBoxConcurrent;
        private System.Windows.Forms.Label labelConcurrent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.ComboBox comboBoxSize;
        private System.Windows.Forms.ImageList imageListLarge;
        private System.Windows.Forms.CheckBox checkBoxCompress;
    }
}
