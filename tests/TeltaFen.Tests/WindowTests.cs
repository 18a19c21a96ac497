/*
 * Drives the program's Windows Forms windows without user input. The Ui helpers read private
 * controls and call private event handlers by reflection, so each test fills in fields, "clicks"
 * by calling a handler, and then checks labels, list rows, error texts and DialogResult. The
 * service tests share the running console through the "console service" collection fixture and
 * pump the message loop while tiles render. The configuration tests write TeltaFen.config next to
 * the binaries, a folder's conf.xml and a CONFIG row in a SQLite tile file, then load each one
 * back to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TeltaFen.Tests
{
    /// <summary>
    /// Finds private instance members by their exact name. If the name is wrong, GetField or
    /// GetMethod returns null and the call fails with a NullReferenceException, not a clear
    /// assertion.
    /// </summary>
    internal static class Ui
    {
        public static T Field<T>(object form, string name)
        {
            // The cast is checked only when it runs, so asking for a base type such as Control
            // works for any control field.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Call(object form, string name, params object[] args)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        public static void Click(object form, string handler)
        {
            // Handlers take (sender, e); the sender is passed as null, so only handlers that never
            // read their sender can be clicked this way.
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>Runs the action, closing each message box it shows; the number closed.</summary>
        public static int CloseMessageBoxes(Action action)
        {
            int closed = 0;
            // A Windows Forms timer ticks on the UI thread only while messages are pumped. A modal
            // message box runs its own loop inside action, so the tick can close the box and let
            // action return.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // Boxes are matched by the class name MessageBoxForm. ToList copies the list
                    // first because closing a form changes OpenForms while it is being enumerated.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        open.Close();
                        closed++;
                    }
                };
                timer.Start();
                // The action runs synchronously, and the timer is disposed right after it, so
                // boxes shown later stay open.
                action();
            }
            return closed;
        }
    }

    /// <summary>The control panel and the preview against the running console (under Xvfb).</summary>
    [Collection("console service")]
    public class ServiceWindowTests
    {
        /// <summary>
        /// The same fixture instance is shared by every test in the collection, so the console
        /// service is not restarted between tests.
        /// </summary>
        private readonly ConsoleServiceFixture f;

        public ServiceWindowTests(ConsoleServiceFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ControlPanelShowsARowPerEnabledServiceFromThePollingState()
        {
            using (FormServer form = new FormServer())
            {
                form.Show();
                // The status tick is raised twice by hand instead of waiting on the timer; the
                // ready label and the rows are expected after the second tick.
                Ui.Click(form, "timerStatus_Tick");
                Ui.Click(form, "timerStatus_Tick");
                Assert.True(Ui.Field<Label>(form, "labelReady").Visible);
                var rows = Ui.Field<ListView>(form, "listViewState").Items.Cast<ListViewItem>()
                    .Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.SubItems[2].Text).ToArray();
                // P1 formatting depends on the current culture (for example "100.0 %" or
                // "100.0%"), so the expected percentage is built the same way.
                string done = string.Format("{0:P1}", 1.0);
                Assert.Equal(new[] { "city|第 3 级|" + done, "cityfile|第 3 级|" + done, "published (仅发布)|第 1 级|" + done }, rows);

                // a second preview replaces the first; the trace window stays open
                ListView list = Ui.Field<ListView>(form, "listViewState");
                // The first row, city, is focused before the console and the previews are opened.
                list.FocusedItem = list.Items[0];
                Ui.Click(form, "iConsole_Click");
                Ui.Click(form, "iPreview_Click");
                FormPreview first = Ui.Field<FormPreview>(form, "_formPreview");
                Ui.Click(form, "iPreview_Click");
                // Opening a second preview must dispose the first one, while the trace window
                // opened before it stays alive.
                Assert.True(first.IsDisposed);
                Assert.False(Ui.Field<FormPreview>(form, "_formPreview").IsDisposed);
                Assert.False(Ui.Field<FormTrace>(form, "_formTrace").IsDisposed);
                // Both windows are closed here because the using block disposes only the control
                // panel.
                Ui.Field<FormPreview>(form, "_formPreview").Close();
                Ui.Field<FormTrace>(form, "_formTrace").Close();
            }
        }

        [Fact]
        public void PreviewDrawsTheTilesOfTheService()
        {
            using (FormPreview form = new FormPreview(Harness.Server(), "city"))
            {
                form.Show();
                Control view = Ui.Field<Control>(form, "mapView");
                // The view's private tile cache is read by reflection; a tile counts as loaded
                // once any entry has a non-null public Bitmap field.
                var cache = (System.Collections.IDictionary)view.GetType().GetField("_cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                Stopwatch sw = Stopwatch.StartNew();
                Func<bool> loaded = () => { lock (cache) return cache.Values.Cast<object>().Any(i => i != null && i.GetType().GetField("Bitmap").GetValue(i) != null); };
                // Messages are pumped for up to 20 seconds so tile loading and painting can go on
                // while the test waits.
                while (!loaded() && sw.ElapsedMilliseconds < 20000)
                    Application.DoEvents();
                Assert.True(loaded());
                using (Bitmap shot = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(shot, new Rectangle(0, 0, view.Width, view.Height));
                    bool blue = false;
                    // Every second pixel in both directions is scanned, a quarter of the image, so
                    // the polygon must be at least two pixels wide in each direction to be found.
                    // ToArgb compares alpha as well, so only opaque 0x3366CC matches.
                    for (int x = 0; x < shot.Width && !blue; x += 2)
                        for (int y = 0; y < shot.Height && !blue; y += 2)
                            blue = shot.GetPixel(x, y).ToArgb() == Color.FromArgb(0x33, 0x66, 0xCC).ToArgb();
                    Assert.True(blue, "the map's blue polygon is not in the preview");
                }
                Assert.Equal("存储模式：目录", Ui.Field<ToolStripStatusLabel>(form, "labelStorage").Text);
            }
        }
    }

    /// <summary>The configuration dialogs' own code: checks, edits and saves.</summary>
    public class ConfigurationWindowTests
    {
        [Fact]
        public void ServiceDialogChecksItsFieldsThenSavesThemAndTheConfigIsWritten()
        {
            // Deleting the config makes FormConfig start from its defaults (port 8080). It also
            // lets the test prove that a rejected save writes no file.
            File.Delete(Path.Combine(Harness.BinDir, "TeltaFen.config"));
            // The test relies on city.map being in this folder and missing.map not being there.
            string dir = Harness.NewProgramFolder();
            TileServiceConfig sc = new TileServiceConfig();
            using (FormConfigItem item = new FormConfigItem(sc))
            {
                ErrorProvider errors = Ui.Field<ErrorProvider>(item, "errorProvider");
                TextBox map = Ui.Field<TextBox>(item, "textBoxMap"), name = Ui.Field<TextBox>(item, "textBoxName"), tile = Ui.Field<TextBox>(item, "textBoxTile");
                // Each OK reports only the first failing check, in this order: map unset, map not
                // found, name empty, cache path empty.
                Ui.Click(item, "iOK_Click");
                Assert.Equal("请选择地图文档。", errors.GetError(map));
                map.Text = Path.Combine(dir, "missing.map");
                Ui.Click(item, "iOK_Click");
                Assert.Equal("地图文档不存在。", errors.GetError(map));
                map.Text = Path.Combine(dir, "city.map");
                Ui.Click(item, "iOK_Click");
                Assert.Equal("请输入瓦片名称。", errors.GetError(name));
                name.Text = "roads";
                Ui.Click(item, "iOK_Click");
                Assert.Equal("请选择缓存路径。", errors.GetError(tile));
                tile.Text = Path.Combine(dir, "cache", "roads");
                Ui.Field<TrackBar>(item, "trackBarLevel").Value = 5;
                Ui.Field<CheckBox>(item, "checkBoxHighResolution").Checked = true;
                Ui.Field<CheckBox>(item, "checkBoxMobileUpload").Checked = true;
                Ui.Field<TextBox>(item, "textBoxMobileService").Text = "http://localhost:9000/";
                Ui.Click(item, "iOK_Click");
                Assert.Equal(DialogResult.OK, item.DialogResult);
                // Running the load handler again refreshes the scale label from the level set to
                // 5.
                Ui.Call(item, "FormConfigItem_Load", null, EventArgs.Empty);
                Assert.Equal("1 : 64000", Ui.Field<Label>(item, "labelScale").Text);
            }
            Assert.Equal("roads", sc.Name);
            Assert.Equal(5, sc.TileLevel);
            // The checked high-resolution box is stored as 2, not as a boolean.
            Assert.Equal(2, sc.HighResolution);
            Assert.True(sc.PublishForMobile);
            Assert.Equal("http://localhost:9000/", sc.PublishForMobileUrl);

            using (FormConfig form = new FormConfig())
            {
                Assert.Equal("8080", Ui.Field<TextBox>(form, "textBoxPort").Text);
                Ui.Field<TileConfig>(form, "tileConfig").TileServiceConfigs.Add(sc);
                // ReloadConfig fills the tile list from tileConfig, so the service added above
                // shows up as its first row.
                Ui.Call(form, "ReloadConfig");
                Assert.Equal("roads", Ui.Field<ListView>(form, "listViewTiles").Items[0].Text);
                // a port that is not a number is reported and nothing is saved
                Ui.Field<TextBox>(form, "textBoxPort").Text = "80a";
                // Exactly one message box must appear for the port "80a". The dialog must not
                // return OK, and no config file may appear.
                Assert.Equal(1, Ui.CloseMessageBoxes(() => Ui.Click(form, "iSave_Click")));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.False(File.Exists(Path.Combine(Harness.BinDir, "TeltaFen.config")));
                Ui.Field<TextBox>(form, "textBoxPort").Text = "9090";
                Ui.Field<CheckBox>(form, "checkBoxCompress").Checked = true;
                // Index 0 of the size box is saved as UseSmallTile true, and the checked compress
                // box as CompressLevel 1.
                Ui.Field<ComboBox>(form, "comboBoxSize").SelectedIndex = 0;
                Ui.Click(form, "iSave_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // Load(null) reads the file the save above wrote; port, compression, tile size and the
            // single service must all survive.
            TileConfig saved = TileConfig.Load(null);
            Assert.Equal(9090, saved.Port);
            Assert.Equal(1, saved.CompressLevel);
            Assert.True(saved.UseSmallTile);
            Assert.Equal("roads", saved.TileServiceConfigs.Single().Name);
            Assert.Equal(sc.MapPath, saved.TileServiceConfigs.Single().MapPath);
        }

        [Fact]
        public void PublishDialogReadsAndWritesTheRestoreBoxOfFolderAndFileCaches()
        {
            string dir = Harness.NewProgramFolder();
            // One restore box is written to both stores, so each dialog run starts from the same
            // values.
            CacheInfo ci = CacheInfo.Load(null);
            ci.TileCacheInfo.SetRestoreBox(10, 40000, 20, 20000);
            Directory.CreateDirectory(Path.Combine(dir, "folder"));
            ci.Save(Path.Combine(dir, "folder", "conf.xml"));
            string file = Path.Combine(dir, "file.civtile");
            // A file cache is a SQLite database whose CONFIG table holds conf.xml as a blob keyed
            // by file name.
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + file))
            using (MemoryStream ms = new MemoryStream())
            {
                cn.Open();
                ci.SaveStream(ms);
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE CONFIG (FILENAME TEXT PRIMARY KEY, FILECONTENT BLOB); INSERT INTO CONFIG VALUES ('conf.xml', @c)";
                    command.Parameters.AddWithValue("@c", ms.ToArray());
                    command.ExecuteNonQuery();
                }
            }

            // The same dialog steps run first against the folder cache and then against the file
            // cache; each must save to its own store.
            foreach (bool asFile in new[] { false, true })
            {
                TileServiceConfig sc = new TileServiceConfig();
                sc.Name = "old";
                sc.CacheAsFile = asFile;
                sc.TilePath = asFile ? file : Path.Combine(dir, "folder");
                using (FormConfigPublish form = new FormConfigPublish(sc))
                {
                    Ui.Call(form, "FormConfigPublish_Load", null, EventArgs.Empty);
                    Assert.Equal("10", Ui.Field<TextBox>(form, "textBoxXMin").Text);
                    Assert.Equal("20", Ui.Field<TextBox>(form, "textBoxYMin").Text);
                    // Non-numeric text in a coordinate box is flagged by the error provider, and
                    // OK does not close the dialog.
                    Ui.Field<TextBox>(form, "textBoxXMax").Text = "abc";
                    Ui.Click(form, "iOK_Click");
                    Assert.Equal("只能为数值。", Ui.Field<ErrorProvider>(form, "errorProvider").GetError(Ui.Field<TextBox>(form, "textBoxXMax")));
                    Ui.Field<TextBox>(form, "textBoxXMax").Text = "30000";
                    Ui.Call(form, "iExchangeYMinXMax_LinkClicked", null, null);
                    Ui.Click(form, "iOK_Click");
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    // The clip-mode button ends the dialog with Retry instead of OK.
                    Ui.Click(form, "iClipMode_Click");
                    Assert.Equal(DialogResult.Retry, form.DialogResult);
                }
            }
            // Both stores are reloaded; each must hold the same edited restore box.
            Assert.Equal("10 20 30000 20000", CacheInfo.Load(Path.Combine(dir, "folder", "conf.xml")).TileCacheInfo.RestoreBox);
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + file))
            {
                cn.Open();
                using (SQLiteCommand command = cn.CreateCommand())
                {
                    command.CommandText = "SELECT FILECONTENT FROM CONFIG WHERE FILENAME = 'conf.xml'";
                    Assert.Equal("10 20 30000 20000", CacheInfo.LoadStream(new MemoryStream((byte[])command.ExecuteScalar())).TileCacheInfo.RestoreBox);
                }
            }
        }
    }
}
