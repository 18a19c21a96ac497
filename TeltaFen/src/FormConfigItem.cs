/*
 * Edits one tile-service configuration in a dialog. The constructor copies the passed
 * TileServiceConfig into the controls, and OK checks the map path, name and tile path before
 * SaveConfig writes the controls back and sets the result to OK. A 500 ms timer asks a tile server
 * on localhost, over remoting, for this service's progress and tile scheme. While the server
 * answers, its scheme replaces the locally loaded one, and the scale and rate labels under the
 * level slider read whichever scheme is current. On an existing entry, changing a rendering option
 * can set the config's pending-update flag at once, and the timer also writes the rebuild time
 * directly into the shared config, so neither change waits for OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Security.Authentication;
using System.Drawing;

namespace TeltaFen
{
    public partial class FormConfigItem : Form
    {
        /// <summary>
        /// Shared with the caller and edited in place. SaveConfig fills it only from the OK path,
        /// but PendingUpdate and Expired are set directly by other handlers, so those two stay
        /// changed even after Cancel.
        /// </summary>
        private TileServiceConfig serviceConfig;

        /// <summary>
        /// Expiry time proposed for a new entry. It starts at form creation and is reset to now, or
        /// pulled back to the oldest existing .png, by iBrowseTile_Click. It reaches
        /// serviceConfig.Expired only through LoadLastRebuildTime, and only while the config has no
        /// Name.
        /// </summary>
        private System.DateTime expired = DateTime.Now;
        /// <summary>
        /// Starts true so the checkbox handlers ignore the changes ReloadConfig makes from the
        /// constructor. FormConfigItem_Load clears it only when a map path was loaded, that is,
        /// when an existing entry is being edited.
        /// </summary>
        private bool createMode = true;

        /// <summary>
        /// 瓦片方案相关信息
        /// </summary>
        private CacheInfo cacheInfo;


        /// <summary>
        /// Scheme fetched from the server by the timer, at most once per connection. While it is
        /// non-null, cacheInfo points at it; a failed tick resets it so the local scheme is loaded
        /// again.
        /// </summary>
        private CacheInfo cacheInfoRemote;

        /// <summary>
        /// InitializeComponent must run first so the controls exist. ReloadConfig then fills them,
        /// which fires their change handlers while createMode is still true and cacheInfo still
        /// null, so no prompts appear and the slider handler only updates the level text.
        /// </summary>
        public FormConfigItem(TileServiceConfig serviceConfig)
        {
            InitializeComponent();
            this.serviceConfig = serviceConfig;
            ReloadConfig();
        }

        private void ReloadConfig()
        {
            textBoxName.Text = serviceConfig.Name;
            textBoxMap.Text = serviceConfig.MapPath;
            textBoxTile.Text = serviceConfig.TilePath;
            // The slider accepts only 1 to 12, so a TileLevel outside that range makes this setter
            // throw.
            trackBarLevel.Value = serviceConfig.TileLevel;
            textBoxDataSource.Text = serviceConfig.DataSource;
            textBoxUserName.Text = serviceConfig.UserName;
            textBoxPassword.Text = serviceConfig.Password;
            checkBoxDisabled.Checked = serviceConfig.Disabled;
            checkBoxMobileUpload.Checked = serviceConfig.PublishForMobile;
            textBoxMobileService.Text = serviceConfig.PublishForMobileUrl;

            checkBoxHuanyuan.Checked = serviceConfig.Huanyuan;
            checkBoxFixedAnnotationSize.Checked = serviceConfig.FixedAnnotationSize;
            checkBoxHighQuality.Checked = serviceConfig.HighQuality;
            // Any HighResolution above 1 shows as checked, and SaveConfig writes back 2 or 0, so a
            // stored 1 loads unchecked and is saved as 0.
            checkBoxHighResolution.Checked = (serviceConfig.HighResolution > 1);
            // The tile path is already set above, so checking the file button here runs
            // radioButtonFile_CheckedChanged and rewrites that path with a .civtile extension;
            // D:\tiles\city becomes D:\tiles\city.civtile.
            radioButtonFile.Checked = serviceConfig.CacheAsFile;
            radioButtonFolder.Checked = !radioButtonFile.Checked;
            // Maps stored days to the eight preset entries, with index 0 meaning off. Any other
            // count, for example 60, goes into the combo text through the TileRebuildCycle format
            // instead of selecting an entry.
            switch (serviceConfig.CycleDays)
            {
                case 0:
                    comboBoxCycle.SelectedIndex = 0;
                    break;
                case 365:
                    comboBoxCycle.SelectedIndex = 1;
                    break;
                case 183:
                    comboBoxCycle.SelectedIndex = 2;
                    break;
                case 91:
                    comboBoxCycle.SelectedIndex = 3;
                    break;
                case 30:
                    comboBoxCycle.SelectedIndex = 4;
                    break;
                case 15:
                    comboBoxCycle.SelectedIndex = 5;
                    break;
                case 7:
                    comboBoxCycle.SelectedIndex = 6;
                    break;
                case 1:
                    comboBoxCycle.SelectedIndex = 7;
                    break;
                default:
                    comboBoxCycle.Text = string.Format(TeltaFen.Properties.Resources.TileRebuildCycle, serviceConfig.CycleDays);
                    break;
            }
            // Groups stored speeds into three entries: 2 to 4 select index 1, 5 to 8 select index
            // 2, and anything else, including 0 and values above 8, selects index 0. SaveConfig
            // writes 1, 4 or 8, so a stored 3 comes back as 4.
            switch (serviceConfig.Speed)
            {
                case 2:
                case 3:
                case 4:
                    comboBoxSpeed.SelectedIndex = 1;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    comboBoxSpeed.SelectedIndex = 2;
                    break;
                default:
                    comboBoxSpeed.SelectedIndex = 0;
                    break;
            }
        }

        private void SaveConfig()
        {
            serviceConfig.Name = textBoxName.Text;
            serviceConfig.MapPath = textBoxMap.Text;
            serviceConfig.TilePath = textBoxTile.Text;
            serviceConfig.TileLevel = trackBarLevel.Value;
            serviceConfig.DataSource = textBoxDataSource.Text;
            serviceConfig.UserName = textBoxUserName.Text;
            serviceConfig.Password = textBoxPassword.Text;
            serviceConfig.Disabled = checkBoxDisabled.Checked;
            serviceConfig.PublishForMobile = checkBoxMobileUpload.Checked;
            serviceConfig.PublishForMobileUrl = textBoxMobileService.Text;

            serviceConfig.Huanyuan = checkBoxHuanyuan.Checked;
            serviceConfig.FixedAnnotationSize = checkBoxFixedAnnotationSize.Checked;
            serviceConfig.HighQuality = checkBoxHighQuality.Checked;
            serviceConfig.HighResolution = checkBoxHighResolution.Checked ? 2 : 0;
            serviceConfig.CacheAsFile = radioButtonFile.Checked;
            // Inverse of the mapping in ReloadConfig; for example, index 3 gives 91 days.
            switch (comboBoxCycle.SelectedIndex) {
                case 0:
                    serviceConfig.CycleDays = 0;
                    break;
                case 1:
                    serviceConfig.CycleDays = 365;
                    break;
                case 2:
                    serviceConfig.CycleDays = 183;
                    break;
                case 3:
                    serviceConfig.CycleDays = 91;
                    break;
                case 4:
                    serviceConfig.CycleDays = 30;
                    break;
                case 5:
                    serviceConfig.CycleDays = 15;
                    break;
                case 6:
                    serviceConfig.CycleDays = 7;
                    break;
                case 7:
                    serviceConfig.CycleDays = 1;
                    break;
                default:
                    // 非预设的周期（显示为“每 N 天”）保持不变
                    break;
            }
            // The speed box is disabled and hidden, so its index is whatever ReloadConfig chose.
            // The default branch turns an index of -1 into the middle value 4.
            switch (comboBoxSpeed.SelectedIndex) {
                case 0:
                    serviceConfig.Speed = 1;
                    break;
                case 1:
                    serviceConfig.Speed = 4;
                    break;
                case 2:
                    serviceConfig.Speed = 8;
                    break;
                default:
                    serviceConfig.Speed = 4;
                    break;
            }
        }

        /// <summary>
        /// Runs after the constructor has filled the controls. A non-empty map path marks an
        /// existing entry: its map can no longer be changed, and its option checkboxes now prompt
        /// on change. The slider labels are computed against the local scheme until the timer
        /// fetches the server's.
        /// </summary>
        private void FormConfigItem_Load(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(textBoxMap.Text))
            {
                textBoxMap.ReadOnly = true;
                iBrowseMap.Enabled = false;
                createMode = false;
            }
            labelLevel.Text = string.Format(TeltaFen.Properties.Resources.TileLevel, trackBarLevel.Value);
            cacheInfo = CacheInfo.Load(null);
            trackBarLevel_ValueChanged(null, null);
        }

        /// <summary>
        /// Called on every timer tick. With a Name set, it shows the coarsest unit of time since
        /// Expired: 30 days or more shows the date, otherwise whole days, hours or minutes,
        /// otherwise the seconds text. For example, 2 h 40 min elapsed gives the hours text with 2.
        /// A future Expired gives negative parts and ends in the seconds text.
        /// </summary>
        private void LoadLastRebuildTime()
        {
            DateTime timeLastRebuild = serviceConfig.Expired;
            if (serviceConfig.Name != null)
            {
                TimeSpan elapsed = DateTime.Now - serviceConfig.Expired;
                if (elapsed.Days >= 30)
                    labelLastRebuild.Text = String.Format(TeltaFen.Properties.Resources.TileLastRebuild, timeLastRebuild.ToShortDateString());
                else if (elapsed.Days >= 1)
                    labelLastRebuild.Text = String.Format(TeltaFen.Properties.Resources.TileLastRebuildDays, elapsed.Days);
                else if (elapsed.Hours >= 1)
                    labelLastRebuild.Text = String.Format(TeltaFen.Properties.Resources.TileLastRebuildHours, elapsed.Hours);
                else if (elapsed.Minutes >= 1)
                    labelLastRebuild.Text = String.Format(TeltaFen.Properties.Resources.TileLastRebuildMinutes, elapsed.Minutes);
                else
                    labelLastRebuild.Text = TeltaFen.Properties.Resources.TileLastRebuildSeconds;

                // Appending the ready-for-update text on every tick keeps the label in step with
                // the flag that iClear_Click and the option handlers set.
                if (serviceConfig.PendingUpdate)
                    labelLastRebuild.Text += TeltaFen.Properties.Resources.TileReadyForUpdate;

                labelLastRebuild.Visible = true;
                // Re-evaluated every tick, so once PendingUpdate is set the rebuild button stays
                // disabled. A label hidden by those handlers reappears on the next tick with the
                // suffix.
                iClear.Enabled = !serviceConfig.PendingUpdate;
            }
            else
            {
                // A config without a Name keeps receiving the expired field on every tick until a
                // name is saved.
                serviceConfig.Expired = expired;
            }
        }

        /// <summary>
        /// Returns the last backslash-separated segment without its final extension:
        /// D:\maps\city.map gives city, a\b.tar.gz gives b.tar, and D:\maps\ gives an empty string.
        /// A path with no backslash, even city.map, also gives an empty string, as does null or
        /// empty input.
        /// </summary>
        public static string GetFileNameFromPath( string path )
        {
            if ( string.IsNullOrEmpty( path ) )
            {
                return "";
            }
            else
            {
                int index = path.LastIndexOf( '\\' );
                // cannot find
                if ( index < 0 )
                {
                    return "";
                }
                string last = path.Substring( index + 1 );

                index = last.LastIndexOf( '.' );
                if ( index < 0 ) return last;
                return last.Remove( index );
            }
        }

        /// <summary>
        /// Seeds the dialog with the current map path. After OK it also fills an empty tile name
        /// from the file name, so D:\maps\city.map gives city. Cancelling leaves both fields
        /// unchanged.
        /// </summary>
        private void iBrowseMap_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(textBoxMap.Text.Trim()))
            {
                openFileDialogForMap.InitialDirectory = Path.GetDirectoryName(textBoxMap.Text);
                openFileDialogForMap.FileName = Path.GetFileName(textBoxMap.Text);
            }
            if (openFileDialogForMap.ShowDialog(this) != DialogResult.OK)
                return;
            textBoxMap.Text = openFileDialogForMap.FileName;
            if (String.IsNullOrEmpty(textBoxName.Text.Trim()))
                textBoxName.Text = Path.GetFileNameWithoutExtension(textBoxMap.Text);
            errorProvider.Clear();
        }

        private void iBrowseTile_Click(object sender, EventArgs e)
        {
            // File mode picks a single .civtile file; folder mode builds a subfolder named after
            // the tile.
            if (radioButtonFile.Checked) {
                if (!String.IsNullOrEmpty(textBoxTile.Text.Trim()))
                {
                    saveFileDialogForCacheFile.InitialDirectory = Path.GetDirectoryName(textBoxTile.Text);
                    saveFileDialogForCacheFile.FileName = Path.GetFileName(textBoxTile.Text);
                }
                // When no earlier path seeded the dialog, the tile name becomes the default file
                // name, so city becomes city.civtile.
                if (String.IsNullOrEmpty(saveFileDialogForCacheFile.FileName) && !String.IsNullOrEmpty(textBoxName.Text))
                {
                    saveFileDialogForCacheFile.FileName = Path.ChangeExtension(textBoxName.Text, ".civtile");
                }
                if (saveFileDialogForCacheFile.ShowDialog(this) != DialogResult.OK)
                    return;
                textBoxTile.Text = saveFileDialogForCacheFile.FileName;
                errorProvider.Clear();
            }
            else { 
                if (!String.IsNullOrEmpty(textBoxTile.Text.Trim()))
                {
                    folderBrowserDialogForCachePath.SelectedPath = textBoxTile.Text;
                }
                if (folderBrowserDialogForCachePath.ShowDialog(this) != DialogResult.OK)
                    return;
                // The folder is the chosen parent plus the tile name, so the name must be entered
                // before browsing; choosing D:\tiles with the name city gives D:\tiles\city.
                string result = Path.Combine(folderBrowserDialogForCachePath.SelectedPath, textBoxName.Text);
                // Picking the path already saved for this entry changes nothing, including
                // expired.
                if (String.Compare(result, serviceConfig.TilePath) == 0)
                    return;
                if (Directory.Exists(result))
                {
                    // Existing .png tiles anywhere below the folder mean an earlier cache is
                    // present. Yes resets expired to now, No pulls expired back to the oldest
                    // tile's write time, and Cancel or closing the box leaves the path unchanged.
                    string[] filenames = Directory.GetFiles(result, "*.png", SearchOption.AllDirectories);
                    if (filenames.Length > 0)
                    {
                        switch (MessageBox.Show(this, TeltaFen.Properties.Resources.TileCacheExist, 
                            TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNoCancel, 
                            MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                expired = DateTime.Now;
                                break;
                            case DialogResult.No:
                                foreach (string filename in filenames)
                                {
                                    FileInfo fio = new FileInfo(filename);
                                    if (fio.LastWriteTime < expired)
                                        expired = fio.LastWriteTime;
                                }
                                break;
                            default:
                                return;
                        }
                    }
                }
                else
                {
                    // A new folder holds no tiles, so the expiry restarts at now.
                    expired = DateTime.Now;
                }
                textBoxTile.Text = result;
                errorProvider.Clear();
            }
        }

        /// <summary>
        /// Checks, in order, that the map path is set, the map file exists, the name is set and the
        /// tile path is set, and marks only the first failure. The OK button has no DialogResult of
        /// its own, so a failure keeps the dialog open; only success writes the controls back and
        /// sets the result to OK.
        /// </summary>
        private void iOK_Click(object sender, EventArgs e)
        {
            if ( String.IsNullOrEmpty( textBoxMap.Text ) )
            {
                errorProvider.SetError( textBoxMap, TeltaFen.Properties.Resources.MapFileIsNull );
            }
            else if ( !File.Exists( textBoxMap.Text ) )
            {
                errorProvider.SetError( textBoxMap, TeltaFen.Properties.Resources.MapFileNotExist );
            }
            else if ( String.IsNullOrEmpty( textBoxName.Text ) )
            {
                errorProvider.SetError( textBoxName, TeltaFen.Properties.Resources.TileNameIsNull );
            }
            else if ( String.IsNullOrEmpty( textBoxTile.Text ) )
            {
                errorProvider.SetError( textBoxTile, TeltaFen.Properties.Resources.TilePathIsNull );
            }
            else
            {
                SaveConfig();
                DialogResult = DialogResult.OK;
            }
        }

        private void iCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Slider level n reads LODInfos[n - 1], so the current scheme needs as many levels as the
        /// slider maximum of 12. The rate is 1 / resolution, so a resolution of 0.25 shows
        /// 4.000000. With no scheme, only the level text changes.
        /// </summary>
        private void trackBarLevel_ValueChanged(object sender, EventArgs e)
        {
            labelLevel.Text = String.Format(TeltaFen.Properties.Resources.TileLevel, trackBarLevel.Value);
            if (cacheInfo != null)
            {
                double scale = cacheInfo.TileCacheInfo.LODInfos[trackBarLevel.Value - 1].Scale;
                labelScale.Text = String.Format("1 : {0}", scale);
                double resolution = cacheInfo.TileCacheInfo.LODInfos[trackBarLevel.Value - 1].Resolution;
                labelRate.Text = String.Format("{0:F6}", 1 / resolution);
            }
        }

        /// <summary>
        /// After confirmation it only sets PendingUpdate on the shared config and updates the
        /// controls. The next timer tick shows the label again with the ready-for-update suffix.
        /// </summary>
        private void iClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, TeltaFen.Properties.Resources.ConfirmDeleteCache, TeltaFen.Properties.Resources.Question, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            try
            {
                serviceConfig.PendingUpdate = true;
                MessageBox.Show(this, TeltaFen.Properties.Resources.FinishDeleteCache, TeltaFen.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                iClear.Enabled = false;
                labelLastRebuild.Visible = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, err.Message, TeltaFen.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 定时器的 Tick，用来同步状态信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerStatus_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms while the form is open and refreshes the rebuild label first,
            // whether or not the server answers.
            LoadLastRebuildTime();
            try
            {
                // The remoting client is set up once, on first use. A null server is turned into
                // an exception so it takes the same path as a failed connection.
                if (!TileRemoting.IsClientInitialized())
                    TileRemoting.InitializeClient("localhost");
                MapServerDispatcher server = TileRemoting.GetServer("localhost", TileRemoting.DefaultPortName);
                if (server == null)
                    throw new Exception();
                // Progress is looked up by the saved Name, so a rename that has not been saved
                // still reads the old entry's state.
                TilePollingState p = server.GetPollingState(serviceConfig.Name);
                progressBar.Enabled = true;
                // Equal counts mean the run is finished; saving and uploading are allowed only
                // then.
                if (p.CurrentTileCount == p.TotalTileCount)
                {
                    labelPercentage.Text = TeltaFen.Properties.Resources.TileCacheFinish;
                    progressBar.Value = (int)Math.Round(p.CurrentTileCount * 1000.0 / p.TotalTileCount);
                    labelState.Visible = false;

                    iMobileSave.Enabled = true;
                    labelCanMobileSave.Visible = true;
                    labelCanMobileSave.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
                    labelCanMobileSave.Text = TeltaFen.Properties.Resources.InterimAdjustmentNotice;
                    linkMobileUploadNow.Enabled = true;
                }
                else
                {
                    // The bar runs from 0 to 1000, so tile counts are scaled per mille; 250 of
                    // 1000 tiles gives a bar value of 250 and a culture-formatted label of about
                    // 25%.
                    labelPercentage.Text = String.Format("{0:P0}", (double)p.CurrentTileCount / p.TotalTileCount);
                    // The server's level id counts from 0, while the label counts from 1.
                    labelState.Text = String.Format(TeltaFen.Properties.Resources.TileState, p.CurrentLevelId + 1);
                    progressBar.Value = (int)Math.Round(p.CurrentTileCount * 1000.0 / p.TotalTileCount);
                    labelState.Visible = true;

                    iMobileSave.Enabled = false;
                    labelCanMobileSave.Visible = true;
                    labelCanMobileSave.ForeColor = Color.IndianRed;
                    labelCanMobileSave.Text = TeltaFen.Properties.Resources.CantExportMobileOnTile;
                    linkMobileUploadNow.Enabled = false;
                }
                // Fetched once per connection so ticks do not reload the scheme each time; the
                // slider labels are then recomputed from it.
                if (cacheInfoRemote == null)
                {
                    cacheInfoRemote = server.GetCacheInfo( serviceConfig.Name );
                    cacheInfo = cacheInfoRemote;
                    trackBarLevel_ValueChanged(null, null);
                }
            }
            catch
            {
                // Any failure, including an unreachable server, shows unknown progress and blocks
                // saving. If the server's scheme was in use, the local one is loaded back so the
                // slider labels stay filled.
                labelPercentage.Text = TeltaFen.Properties.Resources.TilePercentageUnkown;
                progressBar.Value = 0;
                progressBar.Enabled = false;
                labelState.Visible = false;

                iMobileSave.Enabled = false;
                labelCanMobileSave.Visible = true;
                labelCanMobileSave.ForeColor = Color.IndianRed;
                labelCanMobileSave.Text = TeltaFen.Properties.Resources.CantExportMobileOnService;
                linkMobileUploadNow.Enabled = false;
                if ( cacheInfoRemote != null )
                {
                    cacheInfoRemote = null;
                    cacheInfo = CacheInfo.Load(null);
                    trackBarLevel_ValueChanged(null, null);
                }
            }
        }

        private void checkBoxMobileUpload_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the tiles up to the slider's level as a zip through FormMobileSaving, starting the
        /// file dialog in the tile path. A result other than OK shows the message and stack trace
        /// that form exposes; OK opens Explorer with the new file selected.
        /// </summary>
        private void iMobileSave_Click( object sender, EventArgs e )
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "手持瓦片数据(*.zip)|*.zip";
                dialog.InitialDirectory = textBoxTile.Text;
                dialog.FileName = "MobileTiles.zip";
                if ( dialog.ShowDialog() != DialogResult.OK) return;
                using (FormMobileSaving savingForm = new FormMobileSaving( serviceConfig.Name, dialog.FileName, trackBarLevel.Value ))
                {
                    if (savingForm.ShowDialog() != DialogResult.OK)
                    {

                        MessageBox.Show(savingForm.exception.Message + "\r\n" + savingForm.exception.StackTrace);
                    }
                    else ExploreFile(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Explorer's /select switch highlights the file in its folder. Quotes are removed from the
        /// path so the single pair added here delimits it: C:\out\MobileTiles.zip becomes
        /// /select,"C:\out\MobileTiles.zip".
        /// </summary>
        private static void ExploreFile(string filePath)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "explorer";
            p.StartInfo.Arguments = "/select,\"" + filePath.Replace("\"", "") + "\"";
            p.Start();
        }

        private void linkMobileUploadNow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void iMobileTest_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ignored while loading. A change from the saved value prompts only when no update is
        /// pending yet. No reverts the box, which re-enters this handler but stops at the equality
        /// check; Yes sets PendingUpdate at once. If an update is already pending, the change is
        /// taken without asking. The next two handlers follow the same pattern.
        /// </summary>
        private void checkBoxHuanyuan_CheckedChanged(object sender, EventArgs e)
        {
            if(createMode) return;
            if (checkBoxHuanyuan.Checked != serviceConfig.Huanyuan)
            {
                if (!serviceConfig.PendingUpdate) { 
                    if (MessageBox.Show( this, TeltaFen.Properties.Resources.NeedUpdateCache,
                        TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes) {
                        checkBoxHuanyuan.Checked = serviceConfig.Huanyuan;
                    }
                    else
                    {
                        serviceConfig.PendingUpdate = true;
                        MessageBox.Show(this, TeltaFen.Properties.Resources.FinishDeleteCache, TeltaFen.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        iClear.Enabled = false;
                        labelLastRebuild.Visible = false;
                    }
                }
            }
        }

        private void checkBoxFixedAnnotationSize_CheckedChanged(object sender, EventArgs e)
        {
            if (createMode) return;
            if (checkBoxFixedAnnotationSize.Checked != serviceConfig.FixedAnnotationSize)
            {
                if (!serviceConfig.PendingUpdate) { 
                    if (MessageBox.Show( this, TeltaFen.Properties.Resources.NeedUpdateCache,
                        TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes) {
                        checkBoxFixedAnnotationSize.Checked = serviceConfig.FixedAnnotationSize;
                    }
                    else
                    {
                        serviceConfig.PendingUpdate = true;
                        MessageBox.Show(this, TeltaFen.Properties.Resources.FinishDeleteCache, TeltaFen.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        iClear.Enabled = false;
                        labelLastRebuild.Visible = false;
                    }
                }
            }
        }

        private void checkBoxHighQuality_CheckedChanged(object sender, EventArgs e)
        {
            if (createMode) return;
            if (checkBoxHighQuality.Checked != serviceConfig.HighQuality)
            {
                if (!serviceConfig.PendingUpdate) { 
                    if (MessageBox.Show( this, TeltaFen.Properties.Resources.NeedUpdateCache,
                        TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes) {
                        checkBoxHighQuality.Checked = serviceConfig.HighQuality;
                    }
                    else
                    {
                        serviceConfig.PendingUpdate = true;
                        MessageBox.Show(this, TeltaFen.Properties.Resources.FinishDeleteCache, TeltaFen.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        iClear.Enabled = false;
                        labelLastRebuild.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only turning the option on prompts: first the high-resolution notice, then, if no update
        /// is pending, the update confirmation. A No at either step reverts the box. Turning it off
        /// is accepted silently and leaves PendingUpdate as it is.
        /// </summary>
        private void checkBoxHighResolution_CheckedChanged(object sender, EventArgs e)
        {
            if (createMode) return;
            if (checkBoxHighResolution.Checked != (serviceConfig.HighResolution > 1))
            {
                if (checkBoxHighResolution.Checked) {
                    if (MessageBox.Show(this, TeltaFen.Properties.Resources.HighResolutionNotice,
                        TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        checkBoxHighResolution.Checked = serviceConfig.HighResolution > 1;
                    }
                    else if (!serviceConfig.PendingUpdate) {
                        if (MessageBox.Show(this, TeltaFen.Properties.Resources.NeedUpdateCache, 
                            TeltaFen.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            checkBoxHighResolution.Checked = serviceConfig.HighResolution > 1;
                            return;
                        }
                        serviceConfig.PendingUpdate = true;
                        MessageBox.Show(this, TeltaFen.Properties.Resources.FinishDeleteCache, TeltaFen.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        iClear.Enabled = false;
                        labelLastRebuild.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both radio handlers also fire for the button being unchecked, so each acts only on the
        /// one now checked. Folder mode drops the extension, so D:\tiles\city.civtile becomes
        /// D:\tiles\city.
        /// </summary>
        private void radioButtonFolder_CheckedChanged(object sender, EventArgs e)
        {
            if(!radioButtonFolder.Checked)
                return;
            textBoxTile.Text = textBoxTile.Text.Trim();
            if (String.IsNullOrEmpty(textBoxTile.Text))
                return;
            textBoxTile.Text = Path.ChangeExtension(textBoxTile.Text, null);
        }

        /// <summary>
        /// File mode strips a trailing backslash and adds .civtile, so D:\tiles\city\ becomes
        /// D:\tiles\city.civtile.
        /// </summary>
        private void radioButtonFile_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonFile.Checked)
                return;
            textBoxTile.Text = textBoxTile.Text.Trim();
            if (String.IsNullOrEmpty(textBoxTile.Text))
                return;
            textBoxTile.Text = Path.ChangeExtension(textBoxTile.Text.TrimEnd('\\'), "civtile");
        }

        /// <summary>
        /// Sets the result to Retry without validating or calling SaveConfig, so edits in the
        /// controls are not written back.
        /// </summary>
        private void iPublishMode_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Retry;
        }
    }
}
