namespace TeltaFen.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeltaFen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static System.Drawing.Bitmap BlackWhite {
            get {
                object obj = ResourceManager.GetObject("BlackWhite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static byte[] Blank_512x512 {
            get {
                object obj = ResourceManager.GetObject("Blank_512x512", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static string ButtonExit {
            get {
                return ResourceManager.GetString("ButtonExit", resourceCulture);
            }
        }
        internal static string ButtonStop {
            get {
                return ResourceManager.GetString("ButtonStop", resourceCulture);
            }
        }
        internal static string CantExportMobileOnService {
            get {
                return ResourceManager.GetString("CantExportMobileOnService", resourceCulture);
            }
        }
        internal static string CantExportMobileOnTile {
            get {
                return ResourceManager.GetString("CantExportMobileOnTile", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Config {
            get {
                object obj = ResourceManager.GetObject("Config", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ConfigFileError {
            get {
                return ResourceManager.GetString("ConfigFileError", resourceCulture);
            }
        }
        internal static string ConfirmDeleteCache {
            get {
                return ResourceManager.GetString("ConfirmDeleteCache", resourceCulture);
            }
        }
        internal static string ConfirmDeleteTileConfig {
            get {
                return ResourceManager.GetString("ConfirmDeleteTileConfig", resourceCulture);
            }
        }
        internal static string ConfirmStopService {
            get {
                return ResourceManager.GetString("ConfirmStopService", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Contrast {
            get {
                object obj = ResourceManager.GetObject("Contrast", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string crossdomain {
            get {
                return ResourceManager.GetString("crossdomain", resourceCulture);
            }
        }
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        internal static System.Drawing.Icon favicon {
            get {
                object obj = ResourceManager.GetObject("favicon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static string FinishDeleteCache {
            get {
                return ResourceManager.GetString("FinishDeleteCache", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Gradient {
            get {
                object obj = ResourceManager.GetObject("Gradient", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Grid {
            get {
                object obj = ResourceManager.GetObject("Grid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string HighResolutionNotice {
            get {
                return ResourceManager.GetString("HighResolutionNotice", resourceCulture);
            }
        }
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        internal static string InterimAdjustmentNotice {
            get {
                return ResourceManager.GetString("InterimAdjustmentNotice", resourceCulture);
            }
        }
        internal static string MapFileIsNull {
            get {
                return ResourceManager.GetString("MapFileIsNull", resourceCulture);
            }
        }
        internal static string MapFileNotExist {
            get {
                return ResourceManager.GetString("MapFileNotExist", resourceCulture);
            }
        }
        internal static string NeedUpdateCache {
            get {
                return ResourceManager.GetString("NeedUpdateCache", resourceCulture);
            }
        }
        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Reload {
            get {
                object obj = ResourceManager.GetObject("Reload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RestartAfterConfig {
            get {
                return ResourceManager.GetString("RestartAfterConfig", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Restore {
            get {
                object obj = ResourceManager.GetObject("Restore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap RestoreEdit {
            get {
                object obj = ResourceManager.GetObject("RestoreEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Selection {
            get {
                object obj = ResourceManager.GetObject("Selection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ServiceDepend {
            get {
                return ResourceManager.GetString("ServiceDepend", resourceCulture);
            }
        }
        internal static string ServiceDescription {
            get {
                return ResourceManager.GetString("ServiceDescription", resourceCulture);
            }
        }
        internal static string ServiceDisplayName {
            get {
                return ResourceManager.GetString("ServiceDisplayName", resourceCulture);
            }
        }
        internal static string ServiceName {
            get {
                return ResourceManager.GetString("ServiceName", resourceCulture);
            }
        }
        internal static string TileCacheExist {
            get {
                return ResourceManager.GetString("TileCacheExist", resourceCulture);
            }
        }
        internal static string TileCacheFinish {
            get {
                return ResourceManager.GetString("TileCacheFinish", resourceCulture);
            }
        }
        internal static string TileLastRebuild {
            get {
                return ResourceManager.GetString("TileLastRebuild", resourceCulture);
            }
        }
        internal static string TileLastRebuildDays {
            get {
                return ResourceManager.GetString("TileLastRebuildDays", resourceCulture);
            }
        }
        internal static string TileLastRebuildHours {
            get {
                return ResourceManager.GetString("TileLastRebuildHours", resourceCulture);
            }
        }
        internal static string TileLastRebuildMinutes {
            get {
                return ResourceManager.GetString("TileLastRebuildMinutes", resourceCulture);
            }
        }
        internal static string TileLastRebuildSeconds {
            get {
                return ResourceManager.GetString("TileLastRebuildSeconds", resourceCulture);
            }
        }
        internal static string TileLevel {
            get {
                return ResourceManager.GetString("TileLevel", resourceCulture);
            }
        }
        internal static string TileNameIsNull {
            get {
                return ResourceManager.GetString("TileNameIsNull", resourceCulture);
            }
        }
        internal static string TilePathIsNull {
            get {
                return ResourceManager.GetString("TilePathIsNull", resourceCulture);
            }
        }
        internal static string TilePercentageUnkown {
            get {
                return ResourceManager.GetString("TilePercentageUnkown", resourceCulture);
            }
        }
        internal static string TileReadyForUpdate {
            get {
                return ResourceManager.GetString("TileReadyForUpdate", resourceCulture);
            }
        }
        internal static string TileRebuildCycle {
            get {
                return ResourceManager.GetString("TileRebuildCycle", resourceCulture);
            }
        }
        internal static string TileRestoreBoxError {
            get {
                return ResourceManager.GetString("TileRestoreBoxError", resourceCulture);
            }
        }
        internal static string TileRestoreBoxMissing {
            get {
                return ResourceManager.GetString("TileRestoreBoxMissing", resourceCulture);
            }
        }
        internal static string TileState {
            get {
                return ResourceManager.GetString("TileState", resourceCulture);
            }
        }
        internal static string UpdateLog {
            get {
                return ResourceManager.GetString("UpdateLog", resourceCulture);
            }
        }
        internal static string wmtsGetCapabilities {
            get {
                return ResourceManager.GetString("wmtsGetCapabilities", resourceCulture);
            }
        }
        internal static string wmtsLayer {
            get {
                return ResourceManager.GetString("wmtsLayer", resourceCulture);
            }
        }
        internal static string wmtsTileMatrix {
            get {
                return ResourceManager.GetString("wmtsTileMatrix", resourceCulture);
            }
        }
        internal static string wmtsTileMatrixSet {
            get {
                return ResourceManager.GetString("wmtsTileMatrixSet", resourceCulture);
            }
        }
    }
}
