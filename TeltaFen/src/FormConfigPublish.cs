/*
 * Lets the user edit a tile service's publish settings and write a restore box into the tile
 * cache's metadata. On load, ReloadConfig copies the service settings into the controls. Setting
 * the path text raises TextChanged, which runs ReloadCacheInfo. That method reads conf.xml from a
 * SQLite cache file or a cache folder into cacheInfo and fills the four box fields. The level
 * slider reads cacheInfo to show scale and rate. OK runs SaveCacheInfo before SaveConfig, so the
 * service settings change only after the box is written.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using TeltaFen.Properties;

namespace TeltaFen {
	public partial class FormConfigPublish : Form {
		/// <summary>
		/// The caller's object, kept by reference; only SaveConfig changes it, so Cancel or clip
		/// mode leaves it as it was.
		/// </summary>
		private TileServiceConfig serviceConfig;
		/// <summary>
		/// Metadata of the currently selected cache; null while the path is empty or invalid, which
		/// turns off the scale and rate display.
		/// </summary>
		private CacheInfo cacheInfo;

		public FormConfigPublish(TileServiceConfig serviceConfig) {
			InitializeComponent();

			this.serviceConfig = serviceConfig;
		}

		private void FormConfigPublish_Load(object sender, EventArgs e) {
			ReloadConfig();
		}

		//加载服务配置项
		private void ReloadConfig() {
			// The level is set before the path, so its ValueChanged handler runs while cacheInfo
			// is still null and only updates labelLevel.
			textBoxName.Text = serviceConfig.Name;
			trackBarLevel.Value = serviceConfig.TileLevel;
			checkBoxDisabled.Checked = serviceConfig.Disabled;
			// The path box is still empty here, so both CheckedChanged handlers return early and
			// cannot rewrite the stored path; the path is assigned last so its TextChanged loads
			// the metadata.
			radioButtonFile.Checked = serviceConfig.CacheAsFile;
			radioButtonFolder.Checked = !radioButtonFile.Checked;
			textBoxTile.Text = serviceConfig.TilePath;
		}

		//保存服务配置项
		private void SaveConfig() {
			serviceConfig.Name = textBoxName.Text;
			serviceConfig.TilePath = textBoxTile.Text;
			serviceConfig.TileLevel = trackBarLevel.Value;
			serviceConfig.Disabled = checkBoxDisabled.Checked;
			serviceConfig.CacheAsFile = radioButtonFile.Checked;
		}

		// 重置元数据信息
		private void ReloadCacheInfo() {
			// Cleared first so that any early return below leaves no metadata from the previous
			// path.
			cacheInfo = null;

			bool isFile = radioButtonFile.Checked;
			string tilePath = textBoxTile.Text.Trim();
			if (string.IsNullOrEmpty(tilePath)) {
				labelCacheDesc.Text = "请选择缓存所在路径。";
				labelCacheDesc.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
			}
			else {
				if (isFile) {
					try {
						//判断文件是否存在
						if (!File.Exists(tilePath)) {
							labelCacheDesc.Text = "缓存文件不存在，请重新选择。";
							labelCacheDesc.ForeColor = Color.Red;
							return;
						}

						//访问SQLLite文件
						using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0}", tilePath))) {
							connection.Open();

							//判断是否是缓存文件
							using (SQLiteCommand command = connection.CreateCommand()) {
								command.CommandText = "SELECT NAME FROM sqlite_master WHERE type='table' AND NAME = 'CONFIG'";
								command.ExecuteNonQuery();
							}

							//读取元数据文件
							using (SQLiteCommand command = connection.CreateCommand()) {
								command.CommandText = "SELECT FILECONTENT FROM 'CONFIG' WHERE FILENAME = 'conf.xml'";
								// With no conf.xml row, ExecuteScalar gives null and MemoryStream
								// throws; a missing CONFIG table makes the query throw. Both land
								// in the catch below as an invalid file.
								using (MemoryStream stream = new MemoryStream((byte[])command.ExecuteScalar())) {
									cacheInfo = CacheInfo.LoadStream(stream);
								}
							}

							//连接成功
							labelCacheDesc.Text = string.Format("缓存文件有效，元数据级数为 {0}。", cacheInfo.TileCacheInfo.LODInfos.Count);
							labelCacheDesc.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
						}
					}
					catch {
						labelCacheDesc.Text = "缓存文件无效，请重新选择。";
						labelCacheDesc.ForeColor = Color.Red;
						return;
					}
				}
				else {
					try {
						//判断目录是否存在
						if (!Directory.Exists(tilePath)) {
							labelCacheDesc.Text = "缓存文件不存在，请重新选择。";
							labelCacheDesc.ForeColor = Color.Red;
							return;
						}

						//判断是否是缓存文件
						string infoFileName = Path.Combine(tilePath, "conf.xml");
						if (!File.Exists(infoFileName)) {
							labelCacheDesc.Text = "缓存路径中没有瓦片元数据，请重新选择。";
							labelCacheDesc.ForeColor = Color.Red;
							return;
						}

						//读取文件
						cacheInfo = CacheInfo.Load(infoFileName);

						//读取成功
						labelCacheDesc.Text = string.Format("缓存有效，元数据级数为 {0}。", cacheInfo.TileCacheInfo.LODInfos.Count);
						labelCacheDesc.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
					}
					catch {
						labelCacheDesc.Text = "缓存无效，请重新选择。";
						labelCacheDesc.ForeColor = Color.Red;
						return;
					}
				}

				//文件缓存正确
				if (cacheInfo != null) {
					double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
					// The out arguments are in the order xMin, xMax, yMin, yMax, not the on-screen
					// pair order.
					cacheInfo.TileCacheInfo.GetRestoreBox(out xMin, out xMax, out yMin, out yMax);
					textBoxXMin.Text = xMin.ToString();
					textBoxXMax.Text = xMax.ToString();
					textBoxYMin.Text = yMin.ToString();
					textBoxYMax.Text = yMax.ToString();
				}
			}
		}

		//保存元数据信息
		private bool SaveCacheInfo() {
			// An empty path returns false without an error mark; iOK_Click checks the raw text
			// first, so a whitespace-only path ends up here.
			string tilePath = textBoxTile.Text.Trim();
			if (string.IsNullOrEmpty(tilePath))
				return false;

			//检验数据
			double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
			// Each field is checked in its own try, so all four can be marked in one pass instead
			// of stopping at the first bad value.
			bool error = false;
			try {
				if (string.IsNullOrEmpty(textBoxXMin.Text)) {
					errorProvider.SetError(textBoxXMin, "必须填写。");
					error = true;
				}
				else
					xMin = double.Parse(textBoxXMin.Text);
			}
			catch {
				errorProvider.SetError(textBoxXMin, "只能为数值。");
				error = true;
			}
			try {
				if (string.IsNullOrEmpty(textBoxXMax.Text)) {
					errorProvider.SetError(textBoxXMax, "必须填写。");
					error = true;
				}
				else
					xMax = double.Parse(textBoxXMax.Text);
			}
			catch {
				errorProvider.SetError(textBoxXMax, "只能为数值。");
				error = true;
			}
			try {
				if (string.IsNullOrEmpty(textBoxYMin.Text)) {
					errorProvider.SetError(textBoxYMin, "必须填写。");
					error = true;
				}
				else
					yMin = double.Parse(textBoxYMin.Text);
			}
			catch {
				errorProvider.SetError(textBoxYMin, "只能为数值。");
				error = true;
			}
			try {
				if (string.IsNullOrEmpty(textBoxYMax.Text)) {
					errorProvider.SetError(textBoxYMax, "必须填写。");
					error = true;
				}
				else
					yMax = double.Parse(textBoxYMax.Text);
			}
			catch {
				errorProvider.SetError(textBoxYMax, "只能为数值。");
				error = true;
			}
			if (error)
				return false;

			//数据正确
			bool isFile = radioButtonFile.Checked;
			if (isFile) {
				try {
					//判断文件是否存在
					if (!File.Exists(tilePath))
						return false;

					//访问SQLLite文件
					using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0}", tilePath))) {
						connection.Open();

						//读取文件
						using (SQLiteCommand command = connection.CreateCommand()) {
							// Metadata is re-read from the file rather than taken from cacheInfo,
							// so only the restore box changes on the current content.
							command.CommandText = "SELECT FILECONTENT FROM 'CONFIG' WHERE FILENAME = 'conf.xml'";
							using (MemoryStream stream = new MemoryStream((byte[])command.ExecuteScalar())) {
								cacheInfo = CacheInfo.LoadStream(stream);
							}
						}
						cacheInfo.TileCacheInfo.SetRestoreBox(xMin, xMax, yMin, yMax);

						//写入文件
						using (SQLiteCommand command = connection.CreateCommand()) {
							command.CommandText = "UPDATE 'CONFIG' SET FILECONTENT = @filecontent WHERE FILENAME = @filename";
							command.Parameters.AddWithValue("@filename", "conf.xml");
							using (MemoryStream stream = new MemoryStream()) {
								// The metadata is serialized to memory so its bytes can be bound
								// as the blob parameter.
								cacheInfo.SaveStream(stream);
								command.Parameters.AddWithValue("@filecontent", stream.ToArray());
							}
							command.ExecuteNonQuery();
						}
					}
				}
				catch {
					errorProvider.SetError(textBoxTile, "向缓存文件中写入复位范围失败，请查看是否被占用。");
					return false;
				}
			}
			else {
				try {
					//判断目录是否存在
					if (!Directory.Exists(tilePath))
						return false;

					//判断是否是缓存文件
					string infoFileName = Path.Combine(tilePath, "conf.xml");
					if (!File.Exists(infoFileName))
						return false;

					//读取并写入文件
					cacheInfo = CacheInfo.Load(infoFileName);
					cacheInfo.TileCacheInfo.SetRestoreBox(xMin, xMax, yMin, yMax);
					cacheInfo.Save(infoFileName);
				}
				catch {
					errorProvider.SetError(textBoxTile, "向缓存文件中写入复位范围失败，请查看是否被占用。");
					return false;
				}
			}

			return true;
		}

		//文件夹模式被选中
		private void radioButtonFolder_CheckedChanged(object sender, EventArgs e) {
			if (!radioButtonFolder.Checked)
				return;

			// Any change to the text raises TextChanged, so the metadata is reloaded for the new
			// path.
			textBoxTile.Text = textBoxTile.Text.Trim();

			if (string.IsNullOrEmpty(textBoxTile.Text))
				return;

			// Drops the extension, e.g. D:\tiles\a.civtile becomes D:\tiles\a.
			textBoxTile.Text = Path.ChangeExtension(textBoxTile.Text, null);
		}

		//文件模式被选中
		private void radioButtonFile_CheckedChanged(object sender, EventArgs e) {
			if (!radioButtonFile.Checked)
				return;

			textBoxTile.Text = textBoxTile.Text.Trim();
			if (string.IsNullOrEmpty(textBoxTile.Text))
				return;
			// The trailing backslash is trimmed first, so D:\tiles\a\ becomes D:\tiles\a.civtile
			// rather than getting an extension after the separator.
			textBoxTile.Text = Path.ChangeExtension(textBoxTile.Text.TrimEnd('\\'), "civtile");
		}

		//转为裁剪模式
		private void iClipMode_Click(object sender, EventArgs e) {
			// Setting DialogResult on a modal form closes it; nothing is saved on this path.
			DialogResult = DialogResult.Retry;
		}

		//选择瓦片存放路径
		private void iBrowseTile_Click(object sender, EventArgs e) {
			// An existing path seeds the dialog's starting folder and file so browsing begins at
			// the current cache.
			if (radioButtonFile.Checked) {
				if (!string.IsNullOrEmpty(textBoxTile.Text.Trim())) {
					openFileDialogForCacheFile.InitialDirectory = Path.GetDirectoryName(textBoxTile.Text);
					openFileDialogForCacheFile.FileName = Path.GetFileName(textBoxTile.Text);
				}
				if (openFileDialogForCacheFile.ShowDialog(this) != DialogResult.OK)
					return;

				textBoxTile.Text = openFileDialogForCacheFile.FileName;
			}
			else {
				if (!string.IsNullOrEmpty(textBoxTile.Text.Trim())) {
					folderBrowserDialogForCachePath.SelectedPath = textBoxTile.Text;
				}
				if (folderBrowserDialogForCachePath.ShowDialog(this) != DialogResult.OK)
					return;

				textBoxTile.Text = folderBrowserDialogForCachePath.SelectedPath;
			}
		}

		private void textBoxTile_TextChanged(object sender, EventArgs e) {
			ReloadCacheInfo();
		}

		//选择显示级数
		private void trackBarLevel_ValueChanged(object sender, EventArgs e) {
			labelLevel.Text = string.Format(Resources.TileLevel, trackBarLevel.Value);
			// Levels are 1-based and index LODInfos at Value-1; levels beyond the metadata's LOD
			// count leave scale and rate unchanged.
			if (cacheInfo != null && trackBarLevel.Value <= cacheInfo.TileCacheInfo.LODInfos.Count) {
				double scale = cacheInfo.TileCacheInfo.LODInfos[trackBarLevel.Value - 1].Scale;
				labelScale.Text = string.Format("1 : {0}", scale);
				double resolution = cacheInfo.TileCacheInfo.LODInfos[trackBarLevel.Value - 1].Resolution;
				// The rate is the reciprocal of the resolution, e.g. resolution 0.5 shows
				// 2.000000.
				labelRate.Text = string.Format("{0:F6}", 1 / resolution);
			}
		}

		//确定
		private void iOK_Click(object sender, EventArgs e) {
			// Clears marks left by a previous failed attempt.
			errorProvider.Clear();

			if (string.IsNullOrEmpty(textBoxName.Text))
				errorProvider.SetError(textBoxName, Resources.TileNameIsNull);
			else if (string.IsNullOrEmpty(textBoxTile.Text))
				errorProvider.SetError(textBoxTile, Resources.TilePathIsNull);
			else {
				// The metadata write must succeed first; on failure serviceConfig stays untouched
				// and the dialog stays open.
				if (!SaveCacheInfo())
					return;
				SaveConfig();
				DialogResult = DialogResult.OK;
			}
		}

		//一键复制范围
		private void iCopyRestoreBox_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Copied in XMIN,YMIN,XMAX,YMAX order, which differs from the field layout and matches
			// what paste expects.
			Clipboard.SetText(string.Format("{0},{1},{2},{3}", textBoxXMin.Text, textBoxYMin.Text, textBoxXMax.Text, textBoxYMax.Text));
			MessageBox.Show
			(
				this,
				"复位范围已复制到剪贴板，格式为：\n\nXMIN,YMIN,XMAX,YMAX",
				"复制成功",
				MessageBoxButtons.OK,
				MessageBoxIcon.Information
			);
		}

		//一键粘贴范围
		private void iPasteRestoreBox_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			string value = Clipboard.GetText();
			if (string.IsNullOrEmpty(value)) {
				MessageBox.Show
				(
					this,
					"剪贴板中没有内容。",
					"粘贴失败",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information
				);
			}
			else {
				// Any mix of spaces, commas, pipes and semicolons works as a separator, e.g. "1,
				// 2;3|4" gives four parts. The values are not checked as numbers here;
				// SaveCacheInfo does that on OK.
				string[] segs = value.Split(new char[] { ' ', ',', '|', ';' }, StringSplitOptions.RemoveEmptyEntries);
				if (segs.Length != 4) {
					MessageBox.Show
					(
						this,
						"剪贴板中的内容格式不正确，请按照 XMIN,YMIN,XMAX,YMAX 的格式复制和粘贴。",
						"粘贴失败",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
					);
				}
				else {
					textBoxXMin.Text = segs[0];
					textBoxYMin.Text = segs[1];
					textBoxXMax.Text = segs[2];
					textBoxYMax.Text = segs[3];
				}
			}
		}

		//交换 YMin 和 XMax
		private void iExchangeYMinXMax_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// A temporary holds XMax so the two fields can swap their text.
			string value = textBoxXMax.Text;
			textBoxXMax.Text = textBoxYMin.Text;
			textBoxYMin.Text = value;
		}
	}
}
