/*
 * Lets the user edit the tile service configuration. The constructor loads a TileConfig into
 * tileConfig. ReloadConfig copies it into the port, count, tile size and compression controls and
 * rebuilds the list. SaveConfig copies the controls back and writes the file. Add, modify and
 * delete change tileConfig.TileServiceConfigs in memory and then call ReloadConfig, so each list
 * item's index equals its position in that collection. Changes are written to disk only when Save
 * succeeds.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TeltaFen
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Working copy edited by every handler; the form's controls reflect it after each
        /// ReloadConfig.
        /// </summary>
        private TileConfig tileConfig;
        /// <summary>
        /// Created on first use by ReloadConfig and reused for every disabled item; Dispose
        /// releases it.
        /// </summary>
        private Font strikeoutFont;

        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        public extern static int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

        public FormConfig()
        {
            InitializeComponent();

            // Turns on double buffering for the list as well as the form, which reduces flicker
            // when the list is rebuilt.
            SetDoubleBuffered(listViewTiles);
            SetVistaTheme(listViewTiles);

            try
            {
                tileConfig = TileConfig.Load(null);
            }
            catch (Exception ex)
            {
                // A load failure is reported, and the form falls back to a fresh TileConfig so it
                // can still open; saving then writes that fresh configuration.
                MessageBox.Show(string.Format(Properties.Resources.ConfigFileError, ex.Message));
                tileConfig = new TileConfig();
            }

            ReloadConfig();
        }

        /// <summary>
        /// Gives the control the Explorer visual style through uxtheme's SetWindowTheme.
        /// </summary>
        public static void SetVistaTheme(Control control)
        {
            // Set once the native window exists (creating it before its form breaks Mono's list)
            control.HandleCreated += (s, e) => SetWindowTheme(control.Handle, "Explorer", null);
        }

        public static void SetDoubleBuffered(Control control)
        {
            // DoubleBuffered is protected on Control, so it is set through reflection with
            // NonPublic binding.
            typeof(Control).InvokeMember("DoubleBuffered",  global::System.Reflection.BindingFlags.SetProperty | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null,control, new object[] { true });
        }

        private void ReloadConfig()
        {
            textBoxPort.Text = Convert.ToString(tileConfig.Port);
            // A count of zero or less means automatic and shows as a blank box; SaveConfig turns a
            // blank box back into 0.
            if( tileConfig.Concurrent > 0 )
                textBoxConcurrent.Text = Convert.ToString(tileConfig.Concurrent);

            if (tileConfig.UseSmallTile)
                comboBoxSize.SelectedIndex = 0;
            else
                comboBoxSize.SelectedIndex = 1;

            checkBoxCompress.Checked = tileConfig.CompressLevel > 0;

            listViewTiles.Items.Clear();
            // Groups are shown only when at least one service is disabled; otherwise the list
            // stays flat.
            bool showGroups = false;
            foreach( TileServiceConfig c in tileConfig.TileServiceConfigs )
            {
                if (c.Disabled)
                {
                    showGroups = true;
                    break;
                }
            }

            listViewTiles.ShowGroups = showGroups;

            foreach (TileServiceConfig c in tileConfig.TileServiceConfigs)
            {
                // Image index 0 refers to the only image in imageListLarge.
                ListViewItem item = new ListViewItem(c.Name, 0);
                if (c.PublishOnly)
                    item.Text = c.Name + " (仅发布)";

                item.SubItems.Add(c.TilePath);

                if (c.Disabled)
                {
                    item.Group = listViewTiles.Groups["Disabled"];
                    item.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
                    item.Font = strikeoutFont ?? (strikeoutFont = new Font(this.Font, FontStyle.Strikeout));
                    showGroups = true;
                }
                else
                {
                    item.Group = listViewTiles.Groups["Enabled"];
                }

                // Items are added in collection order, so grouping changes only how the list
                // looks, not the item indices that the handlers use.
                listViewTiles.Items.Add(item);
            }
        }

        private void SaveConfig()
        {
            // Convert.ToInt32 throws FormatException for blank or non-numeric text and
            // OverflowException for values outside Int32. iSave_Click catches both, and Save below
            // is then skipped.
            tileConfig.Port = Convert.ToInt32(textBoxPort.Text);
            if (!string.IsNullOrEmpty(textBoxConcurrent.Text))
                tileConfig.Concurrent = Convert.ToInt32(textBoxConcurrent.Text);
            else
                tileConfig.Concurrent = 0;

            tileConfig.CompressLevel = checkBoxCompress.Checked ? 1 : 0;

            // Index 0 is the small-tile entry. Any other index, including -1 when nothing is
            // selected, means large tiles.
            switch (comboBoxSize.SelectedIndex)
            {
                case 0:
                    tileConfig.UseSmallTile = true;
                    break;

                default:
                    tileConfig.UseSmallTile = false;
                    break;
            }

            tileConfig.Save(null);
        }

        private void iAdd_Click(object sender, EventArgs e)
        {
            TileServiceConfig s = new TileServiceConfig();
            // The new service is added only if the user accepts an editor; if the dialog is
            // cancelled, nothing is added.
            if (!EditServiceConfig(s))
                return;

            tileConfig.TileServiceConfigs.Add(s);

            ReloadConfig();
        }

        private void iSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveConfig();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show(this, "服务端口与服务数量只能为整数。");
                return;
            }

            // Setting DialogResult closes the modal form. This runs only after the save succeeded,
            // so after an input error the form stays open for correction.
            DialogResult = DialogResult.OK;
        }

        private void iCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void iModify_Click(object sender, EventArgs e)
        {
            if (listViewTiles.SelectedIndices.Count < 1)
                return;

            // The selected index maps directly into TileServiceConfigs because ReloadConfig builds
            // the list in the same order. The dialog edits this instance in place.
            TileServiceConfig s = tileConfig.TileServiceConfigs[listViewTiles.SelectedIndices[0]];
            if (!EditServiceConfig(s))
                return;

            ReloadConfig();
        }

        private void listViewTiles_DoubleClick(object sender, EventArgs e)
        {
            iModify_Click(sender, e);
        }

        private void iDelete_Click(object sender, EventArgs e)
        {
            if (listViewTiles.SelectedIndices.Count < 1)
                return;

            if (MessageBox.Show( this, string.Format(Properties.Resources.ConfirmDeleteTileConfig, tileConfig.TileServiceConfigs[listViewTiles.SelectedIndices[0]].Name), 
                Properties.Resources.Question, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Removes the same index whose name was shown in the confirmation.
                tileConfig.TileServiceConfigs.RemoveAt(listViewTiles.SelectedIndices[0]);

                ReloadConfig();
            }
        }

        private bool EditServiceConfig(TileServiceConfig config)
        {
            // The first editor shown depends on the service's current PublishOnly flag.
            bool publish = config.PublishOnly;
            DialogResult r;
            while (true)
            {
                if (!publish)
                {
                    using (FormConfigItem f = new FormConfigItem(config))
                    {
                        // OK accepts and Cancel aborts. Any other result swaps to the other editor
                        // for the same config object, so the loop ends only on OK or Cancel.
                        r = f.ShowDialog(this);
                        if (r == DialogResult.Cancel)
                            return false;
                        if (r == DialogResult.OK)
                        {
                            // The editor that was accepted decides the mode: this one clears
                            // PublishOnly and FormConfigPublish sets it.
                            config.PublishOnly = false;
                            return true;
                        }
                    }

                    publish = true;
                }
                else
                {
                    using (FormConfigPublish f = new FormConfigPublish(config))
                    {
                        r = f.ShowDialog(this);
                        if (r == DialogResult.Cancel)
                            return false;
                        if (r == DialogResult.OK)
                        {
                            config.PublishOnly = true;
                            return true;
                        }
                    }

                    publish = false;
                }
            }
        }

    }
}
