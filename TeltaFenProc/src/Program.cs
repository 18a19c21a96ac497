/*
 * Runs one crop process that connects to the dispatcher published by the tile service, takes a
 * MapSession, records its own process ID on it and hands it to MapServer to run. A machine-wide
 * named semaphore lets only one crop process connect and initialize at a time. Each public
 * MapSession method forwards to its event and throws InvalidOperationException when no handler is
 * attached.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Runtime.Remoting;

namespace TeltaFen
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Arguments of the form host:NAME and port:NAME override the defaults. The prefixes are
      // case-sensitive, and a later argument overrides an earlier one.
      string[] args = Environment.GetCommandLineArgs();
      string host = "localhost";
      string port = TileRemoting.DefaultPortName;
      foreach (string arg in args)
      {
        if (arg.StartsWith("host:"))
        {
          host = arg.Substring("host:".Length);
        }
        else if (arg.StartsWith("port:"))
        {
          port = arg.Substring("port:".Length);
        }
      }

      // With an initial and maximum count of 1, the named semaphore acts as a cross-process mutex.
      // A second crop process waits here until the first has finished connecting and initializing.
      Semaphore sem = new Semaphore(1, 1, "GarnebexMapGISLocalConnecting");
      sem.WaitOne();
      try
      {
        TileRemoting.InitializeClient(host);
        MapServerDispatcher server = TileRemoting.GetServer(host, port);
        if (server == null)
          throw new InvalidOperationException("请运行 TeltaFen.exe 来启动瓦片服务。");


        // MapSession derives from MarshalByRefObject, so the result is a proxy. Setting ProcessID
        // below therefore changes the service-side object that LockSession checks for liveness.
        MapSession mapSession = server.AllocSession();
        if (mapSession == null)
        {
          sem.Release();
          return;
        }
        mapSession.ProcessID = Process.GetCurrentProcess().Id;
        MapServer mapServer = new MapServer(mapSession);
        // Each early return releases the semaphore first, so the next waiting crop process is not
        // blocked.
        if (!mapServer.Initialize(server))
        {
          sem.Release();
          return;
        }
        sem.Release();
        // Setting sem to null marks it as released, so an exception from Run does not make the
        // catch block release it again past its maximum count of 1.
        sem = null;
        mapServer.Run();
      }
      catch (Exception ex)
      {
        if (sem != null)
          sem.Release();
        Console.WriteLine(ex.Message);
      }
    }
  }
  public delegate void TestAlive();
  /// <summary>
  /// Draw and Cache take the extent as xmin, ymin, xmax, ymax, but GetBound uses xmin, xmax, ymin,
  /// ymax, and callers must follow each order.
  /// </summary>
  public delegate byte[] Draw(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality);
  public delegate void Save(byte[] buffer, string tilePath, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo);
  public delegate void Cache(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality, string tilePath, bool cacheAsFile, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo);
  public delegate void Compress(string[] fileNames, int compressLevel);
  public delegate void GetBound(string name, ref double xmin, ref double xmax, ref double ymin, ref double ymax);
  public class MapSession : MarshalByRefObject
  {
    public event TestAlive EventTestAlive;
    public event Draw EventDraw;
    public event GetBound EventGetBound;
    public event Compress EventCompress;
    public event Save EventSave;
    public event Cache EventCache;
    /// <summary>
    /// ClearSessions sets this to tell the crop process owning the session to exit. A
    /// ManualResetEvent stays set once it is set.
    /// </summary>
    public System.Threading.ManualResetEvent Exit = new System.Threading.ManualResetEvent(false);

    /// <summary>
    /// The dispatcher changes the count only under its sessions lock. A session counts as locked
    /// while the count is above 0.
    /// </summary>
    public bool IsLocked()
    {
      return lockCount > 0;
    }
    public void Lock()
    {
      lockCount++;
    }
    public void Unlock()
    {
      lockCount--;
    }
    public void TestAlive()
    {
      if (EventTestAlive == null)
        throw new InvalidOperationException("TestAlive 未实现");

      EventTestAlive();
    }
    public byte[] DrawTile(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality)
    {
      if (EventDraw == null)
        throw new InvalidOperationException("EventDraw 未实现");

      return EventDraw(name, xmin, ymin, xmax, ymax, pcx, pcy, dpi, huanyuan, fixedAnnotationSize, highQuality);
    }
    public void SaveTiles(byte[] buffer, string tilePath, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo)
    {
      if (EventSave == null)
        throw new InvalidOperationException("EventSave 未实现");
      EventSave(buffer, tilePath, expired, compressLevel, tileWidth, tileHeight, level, rowFrom, colFrom, rowTo, colTo);
    }
    public void CacheTiles(string name, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi, bool huanyuan, bool fixedAnnotationSize, bool highQuality, string tilePath, bool cacheAsFile, DateTime expired, int compressLevel, int tileWidth, int tileHeight, int level, int rowFrom, int colFrom, int rowTo, int colTo)
    {

      if (EventCache == null)
        throw new InvalidOperationException("EventCache 未实现");
      EventCache(name, xmin, ymin, xmax, ymax, pcx, pcy, dpi, huanyuan, fixedAnnotationSize, highQuality, tilePath, cacheAsFile, expired, compressLevel, tileWidth, tileHeight, level, rowFrom, colFrom, rowTo, colTo);
    }
    public void CompressTile(string[] fileNames, int compressLevel)
    {
      if (EventCompress == null)
        throw new InvalidOperationException("EventCompress 未实现");
      EventCompress(fileNames, compressLevel);
    }
    public void GetBound(string name, ref double xmin, ref double xmax, ref double ymin, ref double ymax)
    {
      if (EventGetBound == null)
        throw new InvalidOperationException("GetBound 未实现");
      EventGetBound(name, ref xmin, ref xmax, ref ymin, ref ymax);
    }
    public override object InitializeLifetimeService()
    {
      return null;
    }
    private int sessionID;
    private int processID;
    private int lockCount = 0;
    /// <summary>
    /// A new session starts not ready, and LockSession skips it until IsReady is set to true.
    /// </summary>
    private bool isReady = false;
    private DateTime startTime;
    public MapSession(int sessionID)
    {
      this.sessionID = sessionID;
    }
    public int ID
    {
      get
      {
        return sessionID;
      }
    }
    public int ProcessID
    {
      get
      {
        return processID;
      }
      set
      {
        processID = value;
      }
    }
    public bool IsReady
    {
      get
      {
        return isReady;
      }
      set
      {
        isReady = value;
      }
    }
    public DateTime StartTime
    {
      get
      {
        return startTime;
      }
      set
      {
        startTime = value;
      }
    }
  }
}
