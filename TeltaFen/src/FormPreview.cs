/*
 * Shows a preview window where the user picks one of the dispatcher's enabled tile services and
 * views it in a MapView. The constructor fills the map list from the shared config and selects the
 * requested map. Each selection passes the name to the view and shows that service's settings in
 * the status bar. Toolbar buttons toggle the grid and dark background, refresh or restore the
 * view, or raise ConfigEvent.
 */
using System;
using System.Windows.Forms;

namespace TeltaFen {
    public partial class FormPreview : Form {
        public FormPreview(MapServerDispatcher server, string mapName) {
            InitializeComponent();

            mapView.Server = server;
            cbxMapName.Text = mapName;

            TileConfig config = server.GetConfig();
            // Stays -1 when mapName is disabled or not in the config, so no item gets selected.
            int index = -1;
            // Holds the config object's lock while its service list is enumerated.
            lock (config) {
                foreach (TileServiceConfig conf in config.TileServiceConfigs) {
                    if (!conf.Disabled) {
                        int i = cbxMapName.Items.Add(conf.Name);
                        if (conf.Name == mapName)
                            index = i;
                    }
                }
            }

            // Setting SelectedIndex raises SelectedIndexChanged, which passes the map name to the
            // view and fills the status labels.
            if (index >= 0)
                cbxMapName.SelectedIndex = index;
            iShowGrid.Checked = mapView.ShowGrid;
        }

        #region 行为
        private void cbxMapName_SelectedIndexChanged(object sender, EventArgs e) {
            mapView.MapName = cbxMapName.Text;

            TileServiceConfig conf = mapView.Server.GetServiceConfig(mapView.MapName);
            labelHuanyuan.Text = $"还原显示：{(conf.Huanyuan ? "是" : "否")}";
            labelHighqulity.Text = $"抗锯齿：{(conf.HighQuality ? "是" : "否")}";
            // Counts as high resolution only above 1: a value of 2 shows 是, while 1 shows 否.
            labelHighResolution.Text = $"高清：{(conf.HighResolution > 1 ? "是" : "否")}";
            labelFixAnno.Text = $"注记尺寸固定：{(conf.FixedAnnotationSize ? "是" : "否")}";
            labelStorage.Text = $"存储模式：{(conf.CacheAsFile ? "单文件" : "目录")}";
        }

        private void iShowGrid_CheckedChanged(object sender, EventArgs e) {
            mapView.ShowGrid = iShowGrid.Checked;
        }

        private void mapView_CursorMoved(PointN obj) {
            labelCursorPostion.Text = $"{obj.X:F3}, {obj.Y:F3}";
        }

        private void iDarkBkgrd_CheckedChanged(object sender, EventArgs e) {
            mapView.DarkBkgrd = iDarkBkgrd.Checked;
        }
        public event EventHandler ConfigEvent;
        private void iConfig_Click(object sender, EventArgs e) {
            // Passes the click on to ConfigEvent's handlers, with the button as sender.
            ConfigEvent(sender, e);
        }

        private void iRefresh_Click(object sender, EventArgs e) {
            mapView.RefreshMap();
        }

        private void iRestore_Click(object sender, EventArgs e) {
            mapView.RestoreMap();
        }

        private void iEditRestore_Click(object sender, EventArgs e) {

        }

        private void iRebuildPart_Click(object sender, EventArgs e) {

        }
        #endregion
    }
}
