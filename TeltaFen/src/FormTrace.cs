/*
 * Shows the service's trace output live: the constructor turns tracing on, a timer pulls new text
 * each tick into a rolling line buffer, and closing the window stops the timer and ends tracing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TeltaFen
{
    public partial class FormTrace : Form
    {
        private MapServerDispatcher server;
        private List<string> log = new List<string>();
        /// <summary>
        /// Once the buffer holds this many lines, each new line drops the oldest, so a full buffer
        /// getting 3 lines loses its first 3.
        /// </summary>
        private int maxRows = 4000;

        public FormTrace(MapServerDispatcher server)
        {
            this.server = server;
            this.server.StartTrace();
            InitializeComponent();
        }

        private void timerTrace_Tick(object sender, EventArgs e)
        {
            try
            {
                string text = this.server.ReadTraceText();

                // Nothing new arrived, so the text box is left as it is.
                if (string.IsNullOrEmpty(text)) return;

                StringReader reader = new StringReader(text);
                String line = reader.ReadLine();

                while (line != null)
                {
                    if (log.Count >= maxRows) log.RemoveAt(0);
                    log.Add(line);

                    line = reader.ReadLine();
                }
                
                StringBuilder builder = new StringBuilder();
                foreach (string logLine in log)
                    builder.AppendLine(logLine);

                textBoxTrace.SuspendLayout();
                // The whole buffer is rewritten every tick, and the caret moves to the end so the
                // newest line stays in view.
                textBoxTrace.Text = builder.ToString();
                textBoxTrace.SelectionStart = textBoxTrace.Text.Length;
                textBoxTrace.ScrollToCaret();
                textBoxTrace.ResumeLayout();
            }
            catch
            {
                // Any read failure closes the window, which triggers the closing handler.
                this.Close();
            }
        }

        private void FormTrace_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timerTrace.Enabled = false;
            try
            {
                // Errors are swallowed so that the window can always close.
                this.server.EndTrace();
            }
            catch { }
        }
    }
}
