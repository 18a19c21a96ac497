/*
 * Windows Forms control that previews one tile cache. It reads the cache's levels, tile size,
 * origin and home extent from a MapServerDispatcher, keeps a center point and a current level, and
 * works out which tile rows and columns cover the client area. Missing tiles are fetched on
 * background threads into a dictionary keyed by column and row, and painting reads that dictionary
 * under a lock. Dragging pans the center, the wheel steps between levels, and the home extent is
 * outlined in dashed red. Server must be set before MapName, because setting MapName loads
 * everything else.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TeltaFen
{
    public class MapView : UserControl
    {
        private MapServerDispatcher _server;
        private string _mapName;
        private TileServiceConfig _sc;
        private CacheInfo _ci;

        private Font _markFont;

        private List<LODInfo> _lods = new List<LODInfo>();
        private LODInfo _lod = null;
        private Size _tileSize = new Size();
        private PointN _origin = new PointN();
        private PointN _center = new PointN();
        /// <summary>
        /// Holds the tiles of the current view, keyed by (column, row). A null value marks a
        /// request in flight, and a CacheItem holds either the bitmap or the error from fetching
        /// it. UI and worker threads both use it, and most accesses are wrapped in lock(_cache).
        /// </summary>
        private Dictionary<Point, CacheItem> _cache = new Dictionary<Point, CacheItem>();

        private bool _showGrid = true;
        private bool _darkBkgrnd = false;
        /// <summary>
        /// Divisor applied to the stored tile size and to the label font. It is kept at 1 or more.
        /// </summary>
        private int _highResolution = 1;

        private Point _movingStart;
        private bool _movingMap = false;
        private PointN _movingStartN = new PointN();

        /// <summary>
        /// Home extent in map units. RestoreMap fits the view to it and OnPaint outlines it.
        /// </summary>
        private RectN _restore = new RectN();

        private IContainer components = null;

        public MapView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposing the control also disposes every cached bitmap.
            if (disposing) ClearCache();
            base.Dispose(disposing);
        }

        /// <summary>
        /// 网格显示
        /// </summary>
        public bool ShowGrid
        {
            get { return _showGrid; }
            set { _showGrid = value; Invalidate(); }
        }

        /// <summary>
        /// 暗色背景显示
        /// </summary>
        public bool DarkBkgrd
        {
            get { return _darkBkgrnd; }
            set { _darkBkgrnd = value; BackColor = _darkBkgrnd ? Color.Black : Color.White; }
        }

        /// <summary>
        /// Raised on every mouse move once cache info is loaded, with the cursor position in map
        /// coordinates.
        /// </summary>
        private Action<PointN> _cursorMoved;
        public event Action<PointN> CursorMoved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _cursorMoved += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _cursorMoved -= value;
            }
        }

        public MapServerDispatcher Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public string MapName
        {
            get { return _mapName; }
            set
            {
                // The setter does nothing without a server or with an empty name, so Server has to
                // be assigned first. On success it reloads the config and cache info, drops every
                // cached tile and fits the view to the home extent.
                if (_server == null) return;
                if (String.IsNullOrEmpty(value)) return;
                _mapName = value;
                _sc = _server.GetServiceConfig(value);
                _ci = _server.GetCacheInfo(value);
                _readScCi();
                ClearCache();
                RestoreMap();
            }
        }

        /// <summary>
        /// Orders levels by ascending resolution, that is from fewest map units per pixel to most.
        /// SetDispRect and the wheel handler rely on this order.
        /// </summary>
        private int _compareLod(LODInfo lod1,LODInfo lod2)
        {
            //由小到大
            if (lod2.Resolution < lod1.Resolution) return 1;
            else if (lod2.Resolution > lod1.Resolution) return -1;
            else return 0;
        }

        private void _readScCi()
        {
            double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
            // The restore box comes back as four out-parameters in xmin, xmax, ymin, ymax order.
            _ci.TileCacheInfo.GetRestoreBox(out xmin, out xmax, out ymin, out ymax);
            _restore.XMin = xmin;
            _restore.XMax = xmax;
            _restore.YMin = ymin;
            _restore.YMax = ymax;
            _highResolution = Math.Max(_sc.HighResolution, 1);
            // Tiles are drawn at TileCols by TileRows divided by _highResolution. For example,
            // TileCols 512 with HighResolution 2 gives a drawn width of 256 pixels. The grid label
            // font shrinks by the same factor.
            _tileSize.Width = _ci.TileCacheInfo.TileCols / _highResolution;
            _tileSize.Height = _ci.TileCacheInfo.TileRows / _highResolution;
            _origin.X = _ci.TileCacheInfo.TileOrigin.X;
            _origin.Y = _ci.TileCacheInfo.TileOrigin.Y;
            _lods.Clear();
            foreach (LODInfo lod in _ci.TileCacheInfo.LODInfos)
            {
                // Levels are copied into new LODInfo objects, so sorting does not reorder the
                // cache info's own list.
                LODInfo l = new LODInfo();
                l.LevelID = lod.LevelID;
                l.Scale = lod.Scale;
                l.Resolution = lod.Resolution;
                _lods.Add(l);
            }
            _lods.Sort(_compareLod);
            if (_markFont != null) _markFont.Dispose();
            _markFont = new Font(Font.FontFamily, (Font.Size * 3) / _highResolution, FontStyle.Bold);
            // This runs after _lods is sorted, because the check uses the last, coarsest level.
            TryRepairRestoreBox();
        }

        /// <summary>
        /// 复位
        /// </summary>
        public void RestoreMap()
        {
            SetDispRect(_restore);
        }

        /// <summary>
        /// 刷新地图
        /// </summary>
        public void RefreshMap()
        {
            ClearCache();
            SetDispParam(_center, _lod);
        }

        private void SetDispRect(RectN rect)
        {
            // Picks the first level whose resolution is at least the larger of the x and y units
            // per pixel needed to fit rect. With levels 1, 4 and 16 and a rect 1000 units wide in
            // a 200-pixel client, r is 5 and level 16 is chosen. If no level is coarse enough the
            // coarsest is used, and with no levels nothing happens.
            PointN center = new PointN((rect.XMin + rect.XMax) / 2, (rect.YMin + rect.YMax) / 2);
            double xr = (rect.XMax - rect.XMin) / ClientSize.Width;
            double yr = (rect.YMax - rect.YMin) / ClientSize.Height;
            double r = Math.Max(xr, yr);
            foreach (LODInfo l in _lods)
            {
                if (r <= l.Resolution)
                {
                    SetDispParam(center, l);
                    return;
                }
            }
            if (_lods.Count > 0) SetDispParam(center, _lods[_lods.Count - 1]);
        }

        /// <summary>
        /// Stores the new center and level and computes the visible extent as client pixels times
        /// resolution around the center. It then asks TileGrid which tile rows and columns that
        /// extent touches and syncs the cache with that range before repainting.
        /// </summary>
        private void SetDispParam(PointN center, LODInfo lod)
        {
            // The cache is keyed by column and row only, so another level starts it afresh.
            if (lod != _lod) ClearCache();
            _center = center;
            _lod = lod;
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            RectN rect = new RectN();
            rect.XMin = _center.X - width / 2;
            rect.XMax = rect.XMin + width;
            rect.YMin = _center.Y - height / 2;
            rect.YMax = rect.YMin + height;

            int rmin = 0, rmax = 0, cmin = 0, cmax = 0;
            TileGrid.CalculateTileIDRange(_origin.X, _origin.Y, _lod.Resolution,
                _tileSize.Width, _tileSize.Height, rect.XMin, rect.XMax, rect.YMin, rect.YMax,
                out rmin, out rmax, out cmin, out cmax);
            UpdateCache(_lod.LevelID, rmin, rmax, cmin, cmax);

            Invalidate();
        }

        /// <summary>
        /// First evicts tiles outside the new range, taking each out under the lock and disposing
        /// it outside the lock. It then adds a null placeholder for every missing tile and starts
        /// one asynchronous request per placeholder, so a tile that is already pending or loaded is
        /// never requested twice.
        /// </summary>
        private void UpdateCache(int level, int rmin, int rmax, int cmin, int cmax)
        {
            //移除无用缓存
            List<Point> locations = new List<Point>();
            lock (_cache)
            {
                foreach (Point p in _cache.Keys)
                {
                    if (p.X < cmin || p.X > cmax || p.Y < rmin || p.Y > rmax)
                    {
                        locations.Add(p);
                    }
                }
            }
            foreach (Point p in locations)
            {
                CacheItem item = null;
                lock (_cache)
                {
                    if (_cache.TryGetValue(p, out item)) _cache.Remove(p);
                }
                if (item != null) item.Dispose();
            }

            //请求瓦片
            for (int r = rmin; r <= rmax; r++)
            {
                for (int c = cmin; c <= cmax; c++)
                {
                    Point p = new Point(c, r);
                    bool request = false;
                    lock (_cache)
                    {
                        if (!_cache.ContainsKey(p))
                        {
                            _cache.Add(p, null);
                            request = true;
                        }
                    }
                    if (request)
                    {
                        RequestTileCacheCallback requestTile = new RequestTileCacheCallback(RequestTileCache);
                        // BeginInvoke runs RequestTileCache on a thread-pool thread, with the
                        // level, row and column captured at this moment.
                        requestTile.BeginInvoke(_mapName, level, r, c,null, null);
                    }
                }
            }
        }

        private delegate void ActionVoid();

        private delegate void RequestTileCacheCallback(string mapName, int level, int row, int col);

        private void RequestTileCache(string mapName, int level, int row, int col)
        {
            Point location = new Point(col, row);
            try
            {
                // A request whose level no longer matches the view is dropped without calling the
                // server. So is one whose placeholder was evicted in the meantime.
                if (level != _lod.LevelID) return;
                lock (_cache)
                {
                    if (!_cache.ContainsKey(location)) return;
                }
                byte[] bytes = _server.GetTileCache(mapName, level, row, col);
                if (bytes == null)
                {
                    // A null response is turned into an exception, so it is stored and painted
                    // like any other fetch error.
                    throw new Exception("空白");
                }
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // A copy, so the bitmap does not depend on the stream disposed below.
                    Bitmap bmp;
                    using (Bitmap decoded = new Bitmap(ms)) bmp = new Bitmap(decoded);
                    bool addFail = false;
                    lock (_cache)
                    {
                        // The key, map and level are checked again under the lock because the
                        // tile may have been evicted, or the view moved to another map or level,
                        // during the download. In that case the new bitmap is disposed instead
                        // of stored.
                        if (!_cache.ContainsKey(location) || mapName != _mapName || level != _lod.LevelID) addFail = true;
                        else _cache[location] = (CacheItem)bmp;
                    }
                    if (addFail) bmp.Dispose();
                }
            }
            catch (Exception ex)
            {
                lock (_cache)
                {
                    // An error replaces the placeholder with a CacheItem carrying the exception.
                    // The tile is then not requested again until it is evicted, and OnPaint shows
                    // its message.
                    if (_cache.ContainsKey(location) && mapName == _mapName && level == _lod.LevelID) _cache[location] = (CacheItem)ex;
                }
            }
            // Invalidate has to run on the UI thread, so it is marshalled there with Invoke.
            Invoke(new ActionVoid(Invalidate));
        }

        /// <summary>
        /// Holds either a loaded bitmap or the exception from loading it, and the explicit
        /// conversions wrap either one. Dispose frees only the bitmap.
        /// </summary>
        private class CacheItem : IDisposable
        {
            public Bitmap Bitmap;
            public Exception Exception;

            public CacheItem(Bitmap bitmap)
            {
                this.Bitmap = bitmap;
            }

            public CacheItem(Exception ex)
            {
                Exception = ex;
            }

            public static explicit operator CacheItem(Bitmap bitmap)
            {
                return new CacheItem(bitmap);
            }

            public static explicit operator CacheItem(Exception ex)
            {
                return new CacheItem(ex);
            }

            public void Dispose()
            {
                if (Bitmap != null)
                {
                    Bitmap.Dispose();
                    Bitmap = null;
                }
            }
        }

        private void ClearCache()
        {
            lock (_cache)
            {
                foreach (CacheItem item in _cache.Values)
                {
                    if (item != null) item.Dispose();
                }
                _cache.Clear();
            }
        }

        /// <summary>
        /// Converts a client pixel to map coordinates. Screen y grows downward and map y upward, so
        /// y is measured from the bottom edge. With a 200x100 client, resolution 2 and center
        /// (1000, 500), pixel (0, 0) maps to (800, 600).
        /// </summary>
        private PointN Dp2Lp(Point dp)
        {
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            PointN lp = new PointN();
            lp.X = _center.X - width / 2 + dp.X * _lod.Resolution;
            lp.Y = _center.Y - height / 2 + (size.Height - dp.Y) * _lod.Resolution;
            return lp;
        }

        /// <summary>
        /// In the rectangle version, the pixel top edge gives YMax and the height is subtracted to
        /// get YMin.
        /// </summary>
        private RectN Dp2Lp(Rectangle dp)
        {
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            RectN lp = new RectN();
            lp.XMin = _center.X - width / 2 + dp.X * _lod.Resolution;
            lp.XMax = lp.XMin + dp.Width * _lod.Resolution;
            lp.YMax = _center.Y - height / 2 + (size.Height - dp.Y) * _lod.Resolution;
            lp.YMin = lp.YMax - dp.Height * _lod.Resolution;
            return lp;
        }

        /// <summary>
        /// Inverse of Dp2Lp, rounded to whole pixels.
        /// </summary>
        private Point Lp2Dp(PointN lp)
        {
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            Point dp = new Point();
            dp.X = (int)Math.Round((lp.X - (_center.X - width / 2)) / _lod.Resolution);
            dp.Y = (int)Math.Round(size.Height - (lp.Y - (_center.Y - height / 2)) / _lod.Resolution);
            return dp;
        }

        private Rectangle Lp2Dp(RectN lp)
        {
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            Rectangle dp = new Rectangle();
            dp.X = (int)Math.Round((lp.XMin - (_center.X - width / 2)) / _lod.Resolution);
            dp.Y = (int)Math.Round(size.Height - (lp.YMax - (_center.Y - height / 2)) / _lod.Resolution);
            dp.Width = (int)Math.Round((lp.XMax - lp.XMin) / _lod.Resolution);
            dp.Height = (int)Math.Round((lp.YMax - lp.YMin) / _lod.Resolution);
            return dp;
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            if (_ci == null) return;

            // Recomputes the visible tile range the same way as SetDispParam, then draws whatever
            // the cache holds for each cell. Cells with no entry, or with a pending null
            // placeholder, are skipped.
            Size size = ClientSize;
            double width = size.Width * _lod.Resolution;
            double height = size.Height * _lod.Resolution;
            RectN rect = new RectN();
            rect.XMin = _center.X - width / 2;
            rect.XMax = rect.XMin + width;
            rect.YMin = _center.Y - height / 2;
            rect.YMax = rect.YMin + height;

            int rmin = 0, rmax = 0, cmin = 0, cmax = 0;
            TileGrid.CalculateTileIDRange(_origin.X, _origin.Y, _lod.Resolution,
                _tileSize.Width, _tileSize.Height, rect.XMin, rect.XMax, rect.YMin, rect.YMax,
                out rmin, out rmax, out cmin, out cmax);
            
            double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
            for (int r = rmin; r <= rmax; r++)
            {
                for (int c = cmin; c <= cmax; c++)
                {
                    //计算显示范围
                    TileGrid.CalculateXYRange(_origin.X, _origin.Y, _lod.Resolution
                        , _tileSize.Width, _tileSize.Height, r, c, ref xmin, ref xmax, ref ymin, ref ymax);
                    Rectangle tileRect = Lp2Dp(new RectN(xmin, xmax, ymin, ymax));
                    // The size is set to the tile size, so every drawn tile has the same
                    // dimensions whatever the rounding in Lp2Dp gives.
                    tileRect.Size = _tileSize;

                    //找到缓存
                    Point location = new Point(c, r);
                    CacheItem item = null;
                    lock (_cache)
                    {
                        _cache.TryGetValue(location, out item);
                    }
                    if (item == null) continue;

                    //绘制缓存
                    if (item.Bitmap != null)
                    {
                        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        e.Graphics.DrawImage(item.Bitmap, tileRect);
                    }
                    else if (item.Exception != null)
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Near;
                            Rectangle textRect = tileRect;
                            // Error text goes in the lower half of the tile and the grid label in the
                            // second quarter from the top, so the two do not overlap.
                            int quarter = textRect.Height / 4;
                            textRect.Y = textRect.Y + quarter * 2;
                            textRect.Height = quarter * 2;
                            e.Graphics.DrawString(item.Exception.Message, Font, Brushes.Red, textRect, sf);
                        }
                    }

                    //绘制注记
                    if (_showGrid)
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Far;
                            Rectangle textRect = tileRect;
                            int quarter = textRect.Height / 4;
                            textRect.Y = textRect.Y + quarter;
                            textRect.Height = quarter;
                            e.Graphics.DrawString(String.Format("L{0} R{1} C{2}", _lod.LevelID, r, c), _markFont, Brushes.DarkGray, textRect, sf);
                            if (_darkBkgrnd) e.Graphics.DrawRectangle(Pens.LightGreen, tileRect);
                            else e.Graphics.DrawRectangle(Pens.DarkGreen, tileRect);
                        }
                    }
                }
            }

            Rectangle restoreRect = Lp2Dp(_restore);
            // The home extent is outlined only when it overlaps the client area and is less than
            // ten times the client's width and height. The comparison uses integer division.
            if (restoreRect.IntersectsWith(ClientRectangle) && restoreRect.Width / ClientRectangle.Width < 10 && restoreRect.Height / ClientRectangle.Height < 10)
            {
                using (Pen p = new Pen(Color.Red))
                {
                    p.DashStyle = DashStyle.Dash;
                    p.DashPattern = new float[] { 1f, 4f };
                    e.Graphics.DrawRectangle(p, restoreRect);
                }
            }
        }

        private void MapView_Resize(object sender, EventArgs e)
        {
            if (_ci != null) SetDispParam(_center, _lod);
        }

        private void MapView_MouseDown(object sender, MouseEventArgs e)
        {
            _movingStart = e.Location;
            _movingStartN.X = _center.X;
            _movingStartN.Y = _center.Y;
            _movingMap = true;
        }

        private void MapView_MouseUp(object sender, MouseEventArgs e)
        {
            _movingMap = false;
        }

        private void MapView_MouseMove(object sender, MouseEventArgs e)
        {
            if (_ci == null) return;
            if (_cursorMoved != null) _cursorMoved(Dp2Lp(e.Location));
            if (!_movingMap) return;
            // Dragging moves the center opposite to the mouse, relative to where the drag began.
            // With resolution 2, dragging 10 pixels right gives move.X = -10 and moves the center
            // 20 units toward smaller x, so the map follows the cursor. The y term has the
            // opposite sign because screen y grows downward.
            Point move = _movingStart - (Size)e.Location;
            PointN center = new PointN();
            center.X = _movingStartN.X + move.X * _lod.Resolution;
            center.Y = _movingStartN.Y - move.Y * _lod.Resolution;
            SetDispParam(center, _lod);
            Invalidate();
        }

        private void MapView_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up steps to the previous, finer level and wheel down to the next, coarser one,
            // keeping the center. Past either end of the list the wheel does nothing.
            int index = _lods.IndexOf(_lod);
            if (e.Delta > 0)
            {
                index--;
            }
            else
            {
                index++;
            }

            if (index < 0 || index >= _lods.Count) return;
            SetDispParam(_center, _lods[index]);
        }

        /// <summary>
        /// Checks the home extent against the coarsest level. A box of zero size only shows a
        /// warning. A box with non-positive size, or more than 5120 pixels across at that level, is
        /// checked again with its values taken in a different arrangement.
        /// </summary>
        private void TryRepairRestoreBox()
        {
            if (_lods.Count < 1) return;
            LODInfo lod = _lods[_lods.Count - 1];
            double w = _restore.XMax - _restore.XMin;
            double h = _restore.YMax - _restore.YMin;
            double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
            if (w == 0 && h == 0)
            {
                MessageBox.Show(this,"该瓦片没有复位范围，因此无法预览，请在配置页设置复位范围。");
            }
            else if (w <= 0 || w / lod.Resolution > 5120 || h <= 0 || h / lod.Resolution > 5120)
            {
                // In this check the width is YMin - XMin and the height is YMax - XMax. If that
                // arrangement gives a box within the same limits, the user is offered a repair.
                w = _restore.YMin - _restore.XMin;
                h = _restore.YMax - _restore.XMax;
                if (w > 0 && w / lod.Resolution <= 5120 && h > 0 && h / lod.Resolution <= 5120)
                {
                    if (MessageBox.Show(this, "该瓦片复位范围异常，是否尝试修复？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _ci.TileCacheInfo.GetRestoreBox(out xmin, out xmax, out ymin, out ymax);
                        // The box is read again and sent to the server in xmin, ymin, xmax, ymax
                        // order, and the local copy is updated.
                        _server.UpdateBound(_mapName, xmin, ymin, xmax, ymax);
                        _restore.XMin = xmin;
                        _restore.XMax = xmax;
                        _restore.YMin = ymin;
                        _restore.YMax = ymax;
                        // The exception propagates out of the MapName setter, so ClearCache and
                        // RestoreMap do not run for this map.
                        throw new Exception("复位范围已修复，请立即重启瓦片服务，重启后生效。");
                    }
                }
                else
                {
                    MessageBox.Show(this, "该瓦片复位范围有异常，请用 CS 系统检查：\n- 矢量数据有无飞点；\n- 瓦片数据投影配置；\n\n注意，发布模式下，需要手动配置复位范围。");
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MapView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
            this.Name = "MapView";
            this.Size = new Size(273, 178);
            this.MouseWheel += new MouseEventHandler(this.MapView_MouseWheel);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.MouseMove += new MouseEventHandler(this.MapView_MouseMove);
            this.MouseDown += new MouseEventHandler(this.MapView_MouseDown);
            this.Resize += new EventHandler(this.MapView_Resize);
            this.MouseUp += new MouseEventHandler(this.MapView_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
