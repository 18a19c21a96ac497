/*
 * Serves map tiles and service metadata over HTTP from one static HttpListener. Start queues a
 * fixed number of asynchronous accepts. Each completed accept enters RequestHandler, which parses
 * the path and query, picks a handler by the first path segment, then queues one replacement
 * accept. Tile handlers stream cached bytes from TileManager, or a blank image when none is
 * cached. The metadata handlers combine service configuration from MapServerDispatcher, the extent
 * from TilePolling and the level table from TileManager's cache info into JSON or WMTS XML.
 * Handlers return true after writing a full response, and any exception they throw is logged by
 * RequestHandler, which then aborts the connection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Threading;

namespace TeltaFen
{
    /// <summary>
    /// Requests are handled on thread-pool callbacks, so the listener and the id counter are static
    /// and shared by every instance.
    /// </summary>
    public class TileListener
    {
        /// <summary>
        /// Number of accepts kept pending at once; a handler queues its replacement only when it
        /// finishes, so this also bounds how many requests are processed at the same time.
        /// </summary>
        private static int maxRequestHandlers = 30;
        /// <summary>
        /// Shared by all instances; RequestHandler treats null as stopped and returns at once.
        /// </summary>
        private static HttpListener listener;

        /// <summary>
        /// Incremented atomically for each queued accept. The value becomes the AsyncState that
        /// tags every log line of that request, printed as four digits, e.g. 7 as 0007.
        /// </summary>
        private static int requestHandlerID = 0;

        /// <summary>
        /// When HttpListener is unsupported, only an error is logged and nothing listens; the
        /// server argument is not read here.
        /// </summary>
        public TileListener(int port, MapServerDispatcher server)
        {
            if (!HttpListener.IsSupported)
            {
                MapServerDispatcher.WriteError(
                    "Windows XP SP2 or Server 2003 is required to use the HttpListener class.",
                    null);
            }
            else
                Start(port);
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            // The + wildcard binds the port for every host name the request may carry.
            listener.Prefixes.Add(string.Format("http://+:{0}/", port));
            listener.Start();
            // Queues maxRequestHandlers accepts up front, e.g. 30 pending BeginGetContext calls,
            // each with its own id.
            for (int i = 0; i < maxRequestHandlers; i++)
                QueueAccept();
            MapServerDispatcher.WriteStatus(string.Format("HTTP 正在监听，端口号为 {0}", port));
        }

        public void Stop()
        {
            // RequestHandler checks this field both on entry and before re-arming, so nulling it
            // after Close stops new accepts from being queued.
            listener.Stop();
            listener.Close();
            listener = null;
        }

        /// <summary>
        /// Writes the cached tile for the given service, level, row and column, or a substitute
        /// when the cache has none. It always returns true, so RequestHandler closes the response
        /// and logs the elapsed time.
        /// </summary>
        public bool RequestTileHandler(
            IAsyncResult result,
            HttpListenerContext context,
            string name,
            int level,
            int row,
            int col,
            bool cacheOnly,
            bool checkExpired,
            bool allowSmallTile)
        {
            // Logs the request with its accept id before any lookup, so failed lookups still
            // appear in the log.
            MapServerDispatcher.WriteRequest(
                string.Format("({0:D4}) 瓦片“{1}”，{2} 级 {3} 行 {4} 列", result.AsyncState, name, level, row, col));

            // A null stream means TileManager has no tile for this address. A non-null stream is
            // owned here and disposed in the finally block.
            Stream tile = TileManager.GetTile(name, level, row, col);

            // The type goes out with the headers, which the first write of the body sends.
            context.Response.ContentType = "image/png";
            try
            {
                if (tile == null)
                {
                    // With cacheonly set to a nonzero value, a missing tile is answered with an
                    // empty body instead of an image.
                    if (cacheOnly)
                    {
                        context.Response.Close();
                        return true;
                    }
                    // Sends the embedded blank image with its exact length, so a missing tile
                    // still arrives as a PNG.
                    byte[] blank_512x512 = Properties.Resources.Blank_512x512;
                    context.Response.ContentLength64 = blank_512x512.Length;
                    context.Response.OutputStream.Write(blank_512x512, 0, blank_512x512.Length);
                }
                else
                {
                    // Copies in 16 KB chunks starting from position 0, so a stream left at another
                    // position is still sent whole; a Read that returns 0 ends the copy.
                    byte[] buffer = new byte[1 << 14]; // 16KB
                    tile.Seek(0, SeekOrigin.Begin);
                    while (true)
                    {
                        int readCount = tile.Read(buffer, 0, buffer.Length);
                        if (readCount < 1)
                            break;
                        context.Response.OutputStream.Write(buffer, 0, readCount);
                    }
                }
            }
            finally
            {
                if (tile != null)
                    tile.Dispose();
            }

            // Closing the output stream completes the body; RequestHandler still calls
            // Response.Close afterwards.
            context.Response.OutputStream.Close();
            return true;
        }

        /// <summary>
        /// Returns JSON describing one service's tile size, DPI, origin, level list and extent.
        /// </summary>
        public bool RequestTileMetaHandler(IAsyncResult result, HttpListenerContext context, string name)
        {
            MapServerDispatcher.WriteRequest(
                string.Format("({0:D4}) 瓦片“{1}”的元数据", result.AsyncState, name));

            TileConfig config = MapServerDispatcher.Instance.GetConfig();
            bool useSmallTile = config.UseSmallTile;

            TileServiceConfig tileServiceConfig = MapServerDispatcher.Instance.GetServiceConfig(name);
            // A disabled service throws instead of returning false, so RequestHandler logs the
            // message and aborts the connection.
            if (tileServiceConfig.Disabled)
                throw new InvalidOperationException(string.Format("瓦片“{0}”已禁用", name));

            // The extent from TilePolling is used for both initialExtent and fullExtent below.
            TilePollingState pollingState = TilePolling.GetState(name);
            double initialExtentXMin = pollingState.XMin;
            double initialExtentYMin = pollingState.YMin;
            double initialExtentXMax = pollingState.XMax;
            double initialExtentYMax = pollingState.YMax;

            // HighResolution scales the advertised tiles. With 2, a DPI of 96 is reported as 192
            // and a level resolution of 0.5 as 0.25; values of 0 or below count as 1 and change
            // nothing.
            int multiple = Math.Max(tileServiceConfig.HighResolution, 1);

            CacheInfo cacheInfo = TileManager.GetCacheInfo(name);
            StringBuilder objRepBuilder = new StringBuilder();
            // Holds the lock on the per-service cache info while reading its tile size, origin and
            // levels, so the JSON reflects one state as seen by other code locking the same
            // object.
            lock (cacheInfo)
            {
                objRepBuilder.Append("{");
                objRepBuilder.Append("\"serviceDescription\":null,");
                objRepBuilder.Append("\"mapName\":\"MapServer\",");
                objRepBuilder.Append("\"description\":\"主要是实现地图可视化\",");
                objRepBuilder.Append("\"copyrightText\":\"示例科技地图服务部\",");
                objRepBuilder.Append("\"spatialReference\":{\"wkid\":1},");
                objRepBuilder.Append("\"units\":\"meters\",");
                objRepBuilder.Append("\"layers\":null,");
                objRepBuilder.Append("\"tileInfo\":{");
                // UseSmallTile halves the advertised tile size by integer division, e.g. 256
                // becomes 128 and 257 also becomes 128.
                if (useSmallTile)
                {
                    objRepBuilder.AppendFormat("\"rows\":{0},", cacheInfo.TileCacheInfo.TileRows / 2);
                    objRepBuilder.AppendFormat("\"cols\":{0},", cacheInfo.TileCacheInfo.TileCols / 2);
                }
                else
                {
                    objRepBuilder.AppendFormat("\"rows\":{0},", cacheInfo.TileCacheInfo.TileRows);
                    objRepBuilder.AppendFormat("\"cols\":{0},", cacheInfo.TileCacheInfo.TileCols);
                }
                objRepBuilder.AppendFormat("\"dpi\":{0},", cacheInfo.TileCacheInfo.DPI * multiple);
                objRepBuilder.Append("\"format\":\"PNG\",");
                objRepBuilder.Append("\"compressionQuality\":0,");
                objRepBuilder.AppendFormat(
                    "\"origin\":{{\"x\":{0},\"y\":{1}}},",
                    cacheInfo.TileCacheInfo.TileOrigin.X,
                    cacheInfo.TileCacheInfo.TileOrigin.Y);
                objRepBuilder.Append("\"lods\":[");
                // Levels are written in list order with a comma after every entry but the last, so
                // an empty list gives "lods":[].
                for (int i = 0; i < cacheInfo.TileCacheInfo.LODInfos.Count; i++)
                {
                    LODInfo lodInfo = cacheInfo.TileCacheInfo.LODInfos[i];
                    objRepBuilder.AppendFormat(
                        "{{\"level\":{0},\"resolution\":{1},\"scale\":{2}}}",
                        lodInfo.LevelID,
                        lodInfo.Resolution / multiple,
                        lodInfo.Scale);
                    if (i != cacheInfo.TileCacheInfo.LODInfos.Count - 1)
                        objRepBuilder.Append(",");
                }
                objRepBuilder.Append("],");
                objRepBuilder.Append("\"spatialReference\":{\"wkid\":1}");
                objRepBuilder.Append("},");
                objRepBuilder.Append("\"initialExtent\":{");
                objRepBuilder.Append("\"spatialReference\":{\"wkid\":1},");
                objRepBuilder.AppendFormat("\"xmin\":{0},", initialExtentXMin);
                objRepBuilder.AppendFormat("\"ymin\":{0},", initialExtentYMin);
                objRepBuilder.AppendFormat("\"xmax\":{0},", initialExtentXMax);
                objRepBuilder.AppendFormat("\"ymax\":{0}", initialExtentYMax);
                objRepBuilder.Append("},");
                objRepBuilder.Append("\"fullExtent\":{");
                objRepBuilder.Append("\"spatialReference\":{\"wkid\":1},");
                objRepBuilder.AppendFormat("\"xmin\":{0},", initialExtentXMin);
                objRepBuilder.AppendFormat("\"ymin\":{0},", initialExtentYMin);
                objRepBuilder.AppendFormat("\"xmax\":{0},", initialExtentXMax);
                objRepBuilder.AppendFormat("\"ymax\":{0}", initialExtentYMax);
                objRepBuilder.Append("},");
                objRepBuilder.Append("\"singleFusedMapCache\":false,");
                objRepBuilder.Append("\"documentInfo\":{");
                objRepBuilder.Append("\"Title\":null,");
                objRepBuilder.Append("\"Author\":null,");
                objRepBuilder.Append("\"Comments\":null,");
                objRepBuilder.Append("\"Subject\":null,");
                objRepBuilder.Append("\"Category\":null,");
                objRepBuilder.Append("\"Keywords\":null");
                objRepBuilder.Append("}");
                objRepBuilder.Append("}");
            }
            // The content length is the UTF-8 byte count, not the character count, because the
            // text contains Chinese characters.
            byte[] buffer = Encoding.UTF8.GetBytes(objRepBuilder.ToString());
            context.Response.ContentLength64 = buffer.Length;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentEncoding = Encoding.UTF8;
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            context.Response.OutputStream.Close();
            return true;
        }

        /// <summary>
        /// Returns a WMTS GetCapabilities XML document for one service. It fills the layer and
        /// tile-matrix templates from the resources, nests them in the tile-matrix-set template,
        /// then nests the result in the capabilities template; a disabled service throws as in the
        /// JSON handler.
        /// </summary>
        public bool RequestWmtsMetaHandler(IAsyncResult result, HttpListenerContext context, string name)
        {
            MapServerDispatcher.WriteRequest(
                string.Format("({0:D4}) 瓦片“{1}”的 OGC 元数据", result.AsyncState, name));

            TileConfig config = MapServerDispatcher.Instance.GetConfig();
            bool useSmallTile = config.UseSmallTile;

            TileServiceConfig tileServiceConfig = MapServerDispatcher.Instance.GetServiceConfig(name);
            if (tileServiceConfig.Disabled)
                throw new InvalidOperationException(string.Format("瓦片“{0}”已禁用", name));

            // Fragments are built as strings first because they are passed as arguments into the
            // outer templates.
            string layerXml = "";
            string tileMatrixSetXml = "";

            TilePollingState pollingState = TilePolling.GetState(name);
            double initialExtentXMin = pollingState.XMin;
            double initialExtentYMin = pollingState.YMin;
            double initialExtentXMax = pollingState.XMax;
            double initialExtentYMax = pollingState.YMax;

            CacheInfo cacheInfo = TileManager.GetCacheInfo(name);
            lock (cacheInfo)
            {
                // The request's host name goes into the layer template, so the layer text carries
                // the host the client addressed.
                layerXml += string.Format(Properties.Resources.wmtsLayer,
                    name,
                    initialExtentXMin,
                    initialExtentYMin,
                    initialExtentXMax,
                    initialExtentYMax,
                    context.Request.UserHostName);

                string tilematrix = "";
                int multiple = Math.Max(tileServiceConfig.HighResolution, 1);
                int minCol, maxCol, minRow, maxRow;
                foreach(LODInfo lodInfo in cacheInfo.TileCacheInfo.LODInfos)
                {
                    // For each level, computes the column and row range of the advertised tiles
                    // (small tiles, high resolution) that cover the extent; e.g. columns 3 to 10
                    // give a span of 8.
                    TileGrid.CalculateTileIDRange(cacheInfo.TileCacheInfo.TileOrigin.X, cacheInfo.TileCacheInfo.TileOrigin.Y,
                        lodInfo.Resolution / multiple, cacheInfo.TileCacheInfo.TileCols / (useSmallTile ? 2 : 1), cacheInfo.TileCacheInfo.TileRows / (useSmallTile ? 2 : 1),
                        initialExtentXMin, initialExtentXMax, initialExtentYMin, initialExtentYMax,
                        out minRow, out  maxRow, out  minCol, out  maxCol);
                    // The small-tile branch differs only in passing half the tile width and
                    // height, matching the halving in the JSON metadata.
                    if (useSmallTile)
                    {
                        // Template arguments in order are: level id, the advertised resolution
                        // divided by the fixed constant, origin x and y, tile width and height, then
                        // the row span and column span.
                        tilematrix += string.Format(Properties.Resources.wmtsTileMatrix, lodInfo.LevelID,
                        lodInfo.Resolution / multiple / 0.0002645833333333333,
                            cacheInfo.TileCacheInfo.TileOrigin.X, cacheInfo.TileCacheInfo.TileOrigin.Y,
                            cacheInfo.TileCacheInfo.TileCols / 2, cacheInfo.TileCacheInfo.TileRows / 2,
                            maxRow - minRow + 1, maxCol - minCol + 1);
                    }
                    else
                    {
                        tilematrix += string.Format(Properties.Resources.wmtsTileMatrix, lodInfo.LevelID,
                            lodInfo.Resolution / multiple / 0.0002645833333333333,
                            cacheInfo.TileCacheInfo.TileOrigin.X, cacheInfo.TileCacheInfo.TileOrigin.Y,
                            cacheInfo.TileCacheInfo.TileCols, cacheInfo.TileCacheInfo.TileRows,
                            maxRow - minRow + 1, maxCol - minCol + 1);
                    }
                }
                // All level fragments are concatenated and placed in the tile-matrix-set template
                // together with the service name.
                tileMatrixSetXml += string.Format(Properties.Resources.wmtsTileMatrixSet, name, tilematrix);
            }

            // The outer template receives the host, the service name, the layer fragment and the
            // matrix set; encoding to UTF-8 first gives the exact byte length.
            byte[] buffer = Encoding.UTF8.GetBytes(
                string.Format(Properties.Resources.wmtsGetCapabilities, context.Request.UserHostName,
                name, layerXml, tileMatrixSetXml));

            context.Response.ContentLength64 = buffer.Length;
            context.Response.ContentType = "text/xml";
            context.Response.ContentEncoding = Encoding.UTF8;
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            context.Response.OutputStream.Close();
            return true;
        }

        /// <summary>
        /// Writes a JSON array with the names of all enabled services, e.g. ["roads","imagery"], or
        /// [] when none are enabled.
        /// </summary>
        public bool RequestTileList(IAsyncResult result, HttpListenerContext context)
        {
            TileConfig config = MapServerDispatcher.Instance.GetConfig();
            List<string> tileServices = new List<string>();
            string strTileList = "";

            // Locks the shared config while enumerating its services, so only the copied names are
            // used after the lock is released.
            lock (config)
            {
                foreach (TileServiceConfig tileServiceConfig in config.TileServiceConfigs)
                {
                    if (tileServiceConfig.Disabled)
                        continue;

                    tileServices.Add(tileServiceConfig.Name);
                }
            }
            if (tileServices.Count>0)
            {
                // Puts "," between the names inside [" and "], which gives ["a","b"] for two names
                // and ["a"] for one.
                strTileList = "[\"" + string.Join("\",\"", tileServices.ToArray()) + "\"]";
            }
            else
            {
                strTileList = "[]";
            }
            byte[] buffer = Encoding.UTF8.GetBytes(strTileList);
            context.Response.ContentLength64 = buffer.Length;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentEncoding = Encoding.UTF8;
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            context.Response.OutputStream.Close();
            return true;
        }

        /// <summary>
        /// Callback for each completed accept. It parses the URL, dispatches to a handler, ends the
        /// response, and finally queues one new accept so the number pending stays constant.
        /// </summary>
        public void RequestHandler(IAsyncResult result)
        {
            // A null listener means Stop has run, so the callback ends without touching the closed
            // listener and queues nothing.
            if (listener == null || result == null)
                return;

            DateTime start = DateTime.Now;
            bool handled = false;
            HttpListenerContext context = null;
            try
            {
                // EndGetContext throws when the listener was stopped or the accept failed. That
                // path logs the error, queues a replacement accept while still listening, and
                // returns.
                context = listener.EndGetContext(result);
            }
            catch (Exception ex)
            {
                MapServerDispatcher.WriteError(ex.Message, ex.StackTrace);

                if (context != null)
                {
                    context.Response.Close();
                }
                QueueAccept();
                return;
            }

            try
            {
                // The raw URL is decoded, then split at '?' and only the first two pieces are
                // used. The path piece is decoded a second time, while the query values are used
                // as decoded once.
                string url = HttpUtility.UrlDecode(context.Request.RawUrl);
                string[] urlEx = url.Split('?');

                //解码rawUrl,截取?,获取?之前的字符串
                //分割字符串,获取sd,解析成一个String数组
                string rawUrl = HttpUtility.UrlDecode(urlEx[0]);
                // Collapsing "//" and splitting on '/' leaves an empty first element, so index 1
                // is the first path segment. For example, /civs/map/roads/MapServer/tile/3/5/7
                // gives nine elements, with civs at 1 and level, row and column at 6, 7 and 8.
                string[] rawUrls = rawUrl.Replace("//", "/").Split('/');

                //urlEx[1],获取?后的字符串
                //分割字符串,获取sd,解析成一个String数组
                //例如：{"request=GetCapabilities","username=true"}
                Dictionary<string, string> args = null;
                if (urlEx.Length > 1)
                {
                    args = new Dictionary<string, string>();
                    // Keys are lowercased so parameter names match regardless of case, while
                    // values keep their case. A pair without '=' or a repeated key throws, and the
                    // outer catch aborts the request.
                    string[] strs = urlEx[1].Split('&');
                    foreach (string str in strs)
                    {
                        if (string.IsNullOrEmpty(str)) continue;

                        string[] kv = str.Split('=');
                        args.Add(kv[0].ToLower(), kv[1]);
                    }
                }
                // Segment 1 picks the route, compared case-insensitively. Anything unmatched,
                // including the bare path /, leaves handled false and the connection is aborted.
                switch (rawUrls[1].ToLower())
                {
                    case "civs":
                        // Any path with nine or more segments is only tried as a tile address; a
                        // WMTS query on such a path is never considered.
                        if (rawUrls.Length >= 9)
                        {
                            if (string.Compare(rawUrls[2], "map", true) == 0 && string.Compare(rawUrls[4], "MapServer", true) == 0 && string.Compare(rawUrls[5], "tile", true) == 0)
                            {
                                // Query flags are integers where any nonzero value means true, and
                                // a non-numeric value throws and aborts the request.
                                // allowsmalltile defaults to true and the other two to false.
                                bool checkExpired = false;
                                if (args != null && args.ContainsKey("checkexpired"))
                                    checkExpired = (Convert.ToInt32(args["checkexpired"]) != 0);

                                bool cacheOnly = false;
                                if (args != null && args.ContainsKey("cacheonly"))
                                    cacheOnly = (Convert.ToInt32(args["cacheonly"]) != 0);

                                bool allowSmallTile = true;
                                if (args != null && args.ContainsKey("allowsmalltile"))
                                    allowSmallTile = (Convert.ToInt32(args["allowsmalltile"]) != 0);

                                string name = rawUrls[3];
                                int level = Convert.ToInt32(rawUrls[6]);
                                int row = Convert.ToInt32(rawUrls[7]);
                                int col = Convert.ToInt32(rawUrls[8]);

                                handled = RequestTileHandler(result, context, name, level, row, col, cacheOnly, checkExpired, allowSmallTile);
                            }
                        }
                        else if (rawUrls.Length >= 5
                            && args != null
                            && string.Compare(rawUrls[2], "map", true) == 0
                            && string.Compare(rawUrls[4], "MapServer", true) == 0)
                        {
                            string name = rawUrls[3];

                            switch (args["request"].ToLower())
                            {
                                case "getcapabilities":
                                    handled = RequestWmtsMetaHandler(result, context, name);
                                    break;
                                case "gettile":
                                    // For GetTile, the service name comes from tilematrixset
                                    // rather than from the path, and tilematrix is the level; the
                                    // tile is never cache-only.
                                    handled = RequestTileHandler(result, context, args["tilematrixset"], Convert.ToInt32(args["tilematrix"]), Convert.ToInt32(args["tilerow"]), Convert.ToInt32(args["tilecol"]), false, false, true);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;

                    case "cityinterface":
                        {
                            // notTileAddress is true when the path is not a tile or metadata address, that is,
                            // when it lacks the fixed Services/…/REST/TileREST.svc prefix with
                            // MapServer at index 7.
                            bool notTileAddress = !(
                                rawUrls.Length > 7
                                && string.Compare(rawUrls[2], "Services", true) == 0
                                && string.Compare(rawUrls[3], "Peldavia_MapGISCitySvr_Tile", true) == 0
                                && string.Compare(rawUrls[4], "REST", true) == 0
                                && string.Compare(rawUrls[5], "TileREST.svc", true) == 0
                                && string.Compare(rawUrls[7], "MapServer", true) == 0
                            );
                            if (!notTileAddress)
                            {
                                string name = rawUrls[6];
                                // Twelve or more segments mean a tile request, with level, row and
                                // column at 9, 10 and 11 and index 8 unchecked. Fewer segments
                                // mean the metadata request, e.g. a path ending in
                                // roads/MapServer.
                                if (rawUrls.Length > 11)
                                {
                                    int level = Convert.ToInt32(rawUrls[9]);
                                    int row = Convert.ToInt32(rawUrls[10]);
                                    int col = Convert.ToInt32(rawUrls[11]);

                                    handled = RequestTileHandler(result, context, name, level, row, col, false, false, true);
                                }
                                else
                                {
                                    // 瓦片元数据
                                    handled = RequestTileMetaHandler(result, context, name);
                                }
                            }
                            else if (rawUrls.Length > 6 && string.Compare(rawUrls[2], "Services", true) == 0
                                && string.Compare(rawUrls[3], "Peldavia_MapGISCitySvr_Tile", true) == 0
                                && string.Compare(rawUrls[4], "REST", true) == 0
                                && string.Compare(rawUrls[5], "TileREST.svc", true) == 0
                                && string.Compare(rawUrls[6], "GetTileServiceList", true) == 0)
                            {
                                handled = RequestTileList(result, context);
                            }
                        }
                        break;

                    case "favicon.ico":
                        // Only the exact path /favicon.ico matches, since it splits into exactly
                        // two elements.
                        if (rawUrls.Length == 2)
                        {
                            MapServerDispatcher.WriteRequest("favicon.ico");
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // The icon resource is serialized to memory first so the response
                                // can declare its exact length.
                                Properties.Resources.favicon.Save(ms);
                                byte[] buffer = ms.ToArray();
                                context.Response.ContentLength64 = buffer.Length;
                                context.Response.ContentType = "application/octet-stream";
                                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                                context.Response.OutputStream.Close();
                                handled = true;
                            }
                        }
                        break;

                    case "crossdomain.xml":
                        if (rawUrls.Length == 2)
                        {
                            MapServerDispatcher.WriteRequest("crossdomain.xml");
                            // Serves the embedded cross-domain policy XML, encoded as UTF-8.
                            byte[] buffer = Encoding.UTF8.GetBytes(Properties.Resources.crossdomain);
                            context.Response.ContentLength64 = buffer.Length;
                            context.Response.ContentType = "text/xml";
                            context.Response.ContentEncoding = Encoding.UTF8;
                            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                            context.Response.OutputStream.Close();
                            handled = true;
                        }
                        break;
                }

                // Abort resets the connection without sending a status, while Close finishes the
                // response normally. The log line shows the raw, undecoded URL. Mono's Abort sends
                // the headers before it closes, so the status set first tells the client.
                if (!handled)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Abort();
                    MapServerDispatcher.WriteAbort(string.Format("({0:D4}) 未能解析：{1}。", result.AsyncState, context.Request.RawUrl));
                }
                else
                {
                    context.Response.Close();
                    MapServerDispatcher.WriteResponse(string.Format("({0:D4}) 耗时 {1}", result.AsyncState, (DateTime.Now - start)));
                }

            }
            catch (Exception ex)
            {
                // Any failure in parsing or in a handler ends here. If a handler had already
                // written part of a body, the client receives a truncated, aborted response.
                MapServerDispatcher.WriteError(string.Format("({0:D4}) {1}", result.AsyncState, ex.Message), ex.StackTrace);
                try { context.Response.StatusCode = 500; } catch { }
                context.Response.Abort();
            }

            // Re-arms exactly one accept per callback that got this far, which keeps
            // maxRequestHandlers pending. It is skipped once Stop has stopped the listener or set
            // it to null.
            QueueAccept();
        }

        /// <summary>
        /// Queues one accept with its own id while the listener listens. The field is read once,
        /// as Stop may null it at any moment.
        /// </summary>
        private void QueueAccept()
        {
            HttpListener listening = listener;
            if (listening != null && listening.IsListening)
                listening.BeginGetContext(
                    RequestHandler,
                    Interlocked.Increment(ref requestHandlerID));
        }
    }
}
