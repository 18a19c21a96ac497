/*
 * Holds a tile cache configuration as plain public fields that XmlSerializer reads and writes, so
 * the configuration can be saved and loaded without GIS libraries. CacheInfo is the root. It owns
 * a TileCacheInfo with the spatial reference, tile origin and size, DPI, levels of detail and
 * restore box, and a TileImageInfo with the image format and antialiasing. Load falls back to an
 * embedded default configuration when no file is available. SetRestoreBox stamps UpdateTime, which
 * IsExpired later compares against.
 */
using System;
using System.IO;

namespace TeltaFen
{
  public class PointN : MarshalByRefObject
  {
    public double X = 0;
    public double Y = 0;

    public PointN() { }
    public PointN(double x, double y)
    {
      X = x;
      Y = y;
    }
  }
  public class RectN : MarshalByRefObject
  {
    public double XMin = 0;
    public double YMin = 0;
    public double XMax = 0;
    public double YMax = 0;

    public RectN() { }
    public RectN(double xmin, double ymin, double xmax, double ymax)
    {
      XMin = xmin;
      YMin = ymin;
      XMax = xmax;
      YMax = ymax;
    }
  }
  /// <summary>
  /// Classes below are provided for persisting the configuration file only, 
  /// to remove dependence on GIS dlls
  /// </summary>
  public class ProjectedCoordinateSystem : MarshalByRefObject
  {
    public ProjectedCoordinateSystem() { }
    /// <summary> 
    /// Well-known text
    /// </summary>
    public string WKT = "";
    public double XOrigin = -5123200;
    public double YOrigin = -10002100;
    public double XYScale = 450265407.001579;
    public double ZOrigin = -100000;
    public double ZScale = 10000;
    public double MOrigin = -100000;
    public double MScale = 10000;
    public double XYTolerance = 0.001;
    public double ZTolerance = 0.0002;
    public double MTolerance = 0.0002;
    public bool HighPrecision = true;
    public int WKID = 2384;
  }
  public class LODInfo : MarshalByRefObject, IComparable<LODInfo>
  {
    public int LevelID = 0;
    public double Scale = 0;
    public double Resolution = 0;

    public LODInfo() { }
    public LODInfo(int levelID, int scale, double resolution)
    {
      LevelID = levelID;
      Scale = scale;
      Resolution = resolution;
    }

    #region IComparable<LODInfo> Members

    /// <summary>
    /// Orders entries by LevelID alone, so sorting LODInfos puts them in level order; a null
    /// argument throws because other is dereferenced.
    /// </summary>
    public int CompareTo(LODInfo other)
    {
      return LevelID.CompareTo(other.LevelID);
    }

    #endregion
  }
  public class TileCacheInfo : MarshalByRefObject
  {
    public ProjectedCoordinateSystem SpatialReference = new ProjectedCoordinateSystem();
    public PointN TileOrigin = new PointN(-5123200, 10002100);
    public int TileCols = 512;
    public int TileRows = 512;
    public int DPI = 96;
    public System.Collections.Generic.List<LODInfo> LODInfos = new System.Collections.Generic.List<LODInfo>();
    [System.Xml.Serialization.XmlAttribute]
    public string RestoreBoxOrder = "XMIN,XMAX,YMIN,YMAX";
    public string RestoreBox = "";
    /// <summary>
    /// 缓存更新时间，以便实现瓦片更新时清除缓存
    /// </summary>
    public DateTime UpdateTime = DateTime.Now;
    public TileCacheInfo() { }
    /// <summary>
    /// Linear scan that returns the first entry whose LevelID matches, or null when none does; the
    /// list need not be sorted.
    /// </summary>
    public LODInfo FindLod(int levelID)
    {
      foreach (LODInfo lod in LODInfos)
      {
        if (lod.LevelID == levelID)
          return lod;
      }
      return null;
    }
    /// <summary>
    /// An UpdateTime earlier than expiredDate means expired; an equal time does not.
    /// </summary>
    public bool IsExpired(DateTime expiredDate)
    {
      return this.UpdateTime < expiredDate;
    }
    public bool GetRestoreBox(out double xmin, out double xmax, out double ymin, out double ymax)
    {
      return ParseRestoreBox(RestoreBox, out xmin, out xmax, out ymin, out ymax);
    }
    /// <summary>
    /// Stamping UpdateTime here lets IsExpired treat a changed restore box as a change to the
    /// cache.
    /// </summary>
    public void SetRestoreBox(double xmin, double xmax, double ymin, double ymax)
    {
      UpdateTime = DateTime.Now;
      RestoreBox = FormatRestoreBox(xmin, xmax, ymin, ymax);
    }

    /// <summary>
    /// Expects four space-separated numbers in xmin xmax ymin ymax order, as RestoreBoxOrder
    /// states; e.g. "1 3 2 4" gives xmin 1, xmax 3, ymin 2, ymax 4. Repeated spaces are ignored and
    /// any other token count returns false. A null text or an unparsable token is caught and
    /// returns false, and outputs parsed before the failing token keep their values.
    /// </summary>
    public static bool ParseRestoreBox(string text, out double xmin, out double xmax, out double ymin, out double ymax)
    {
      xmin = xmax = ymin = ymax = 0;
      try
      {
        string[] tokens = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length != 4)
          return false;
        xmin = Double.Parse(tokens[0]);
        xmax = Double.Parse(tokens[1]);
        ymin = Double.Parse(tokens[2]);
        ymax = Double.Parse(tokens[3]);
        return true;
      }
      catch
      {
        return false;
      }
    }
    /// <summary>
    /// Formats with the current culture, as Double.Parse in ParseRestoreBox parses with it, so the
    /// text reads back correctly only under the same decimal separator.
    /// </summary>
    public static string FormatRestoreBox(double xmin, double xmax, double ymin, double ymax)
    {
      return string.Format("{0} {1} {2} {3}", xmin, xmax, ymin, ymax);
    }
  }
  public class TileImageInfo : MarshalByRefObject
  {
    public TileImageInfo() { }
    public string CacheTileFormat = "PNG24";
    public bool Antialiasing = true;
  }
  public class CacheInfo : MarshalByRefObject
  {
    public TileCacheInfo TileCacheInfo = new TileCacheInfo();
    public TileImageInfo TileImageInfo = new TileImageInfo();

    /// <summary>
    /// FileMode.Create replaces any existing file at xmlPath.
    /// </summary>
    public void Save(string xmlPath)
    {
      using (FileStream s = new FileStream(xmlPath, FileMode.Create))
      {
        System.Xml.Serialization.XmlSerializer serializer =
          new System.Xml.Serialization.XmlSerializer(typeof(CacheInfo));
        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(s))
        {
          serializer.Serialize(sw, this);
        }
      }
    }
    /// <summary>
    /// Disposing the StreamWriter also closes the caller's stream, so the stream cannot be used
    /// after this returns.
    /// </summary>
    public void SaveStream(System.IO.Stream stream)
    {
      System.Xml.Serialization.XmlSerializer serializer =
        new System.Xml.Serialization.XmlSerializer(typeof(CacheInfo));
      using (System.IO.StreamWriter sw = new System.IO.StreamWriter(stream))
      {
        serializer.Serialize(sw, this);
      }
    }

    public static CacheInfo Load(string xmlPath)
    {
      // With no path or a missing file, the embedded default configuration resource is
      // deserialized instead of failing.
      if (string.IsNullOrEmpty(xmlPath) || !File.Exists(xmlPath))
      {
        System.Xml.Serialization.XmlSerializer serializer1 =
          new System.Xml.Serialization.XmlSerializer(typeof(CacheInfo));
        return (CacheInfo)serializer1.Deserialize(new StringReader(TeltaFen.Properties.Resources.conf));
      }
      using (FileStream s = new FileStream(xmlPath, FileMode.Open, FileAccess.Read))
      {
        System.Xml.Serialization.XmlSerializer serializer =
          new System.Xml.Serialization.XmlSerializer(typeof(CacheInfo));
        return (CacheInfo)serializer.Deserialize(s);
      }
    }
    public static CacheInfo LoadStream(System.IO.Stream stream)
    {
      System.Xml.Serialization.XmlSerializer serializer =
        new System.Xml.Serialization.XmlSerializer(typeof(CacheInfo));
      return (CacheInfo)serializer.Deserialize(stream);
    }
  }
}
