namespace TeltaFen
{
    partial class FormTrace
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
            this.textBoxTrace = new System.Windows.Forms.TextBox();
            this.timerTrace = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // textBoxTrace
            // 
            this.textBoxTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTrace.Location = new System.Drawing.Point(12, 12);
            this.textBoxTrace.Multiline = true;
            this.textBoxTrace.Name = "textBoxTrace";
            this.textBoxTrace.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxTrace.Size = new System.Drawing.Size(651, 232);
            this.textBoxTrace.TabIndex = 0;
            this.textBoxTrace.Text = "正在跟踪... (关闭窗口退出)\r\n\r\n";
            // 
            // timerTrace
            // 
            this.timerTrace.Enabled = true;
            this.timerTrace.Tick += new System.EventHandler(this.timerTrace_Tick);
            // 
            // FormTrace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(675, 256);
            this.Controls.Add(this.textBoxTrace);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTrace";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "跟踪";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTrace_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxTrace;
        private System.Windows.Forms.Timer timerTrace;
    }
}
