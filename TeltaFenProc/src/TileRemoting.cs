/*
 * Connects processes on one machine through .NET Remoting over named IPC channels. The server side
 * registers a channel, creates the MapServerDispatcher singleton and publishes it under a fixed
 * URI; EndServer undoes these steps. A client registers its own listening channel once. GetServer
 * then builds a proxy for the published dispatcher and checks it with a live call.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace TeltaFen
{
    /// <summary>
    /// 本机进程间通信：服务端发布 MapServerDispatcher，客户端（窗口、裁剪进程）取得它
    /// </summary>
    public class TileRemoting
    {
        /// <summary>
        /// 调度器的 IPC 端口名
        /// </summary>
        public const string DefaultPortName = "CivTile";
        private const string ObjectUri = "MapServerDispatcher";

        private static IpcChannel clientChannel = null;
        private IpcChannel serverChannel;

        /// <summary>
        /// 注册服务端通道并发布调度器；port 为 0 时使用默认端口名
        /// </summary>
        public TileRemoting(int port)
        {
            // Port 0 gives the name CivTile and port 5 gives CivTile5; GetServer takes that same
            // name as its port argument.
            serverChannel = CreateChannel(port == 0 ? DefaultPortName : DefaultPortName + port);
            ChannelServices.RegisterChannel(serverChannel, false);
            MapServerDispatcher.Instance = new MapServerDispatcher();
            RemotingServices.Marshal(MapServerDispatcher.Instance, ObjectUri);
        }

        public void EndServer()
        {
            RemotingServices.Disconnect(MapServerDispatcher.Instance);
            MapServerDispatcher.Instance = null;
            serverChannel.StopListening(null);
            ChannelServices.UnregisterChannel(serverChannel);
        }

        /// <summary>
        /// 客户端也要监听，服务端才能回调本进程中的对象（如裁剪进程的事件处理）
        /// </summary>
        private static IpcChannel CreateChannel(string portName)
        {
            IDictionary props = new Hashtable();
            props["portName"] = portName;
            // The channel name is set to the port name because ChannelServices rejects a second
            // channel whose name is already registered.
            props["name"] = portName;
            props["authorizedGroup"] = "Everyone";
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // Full filter level lets this side deserialize object references that a caller passes
            // in, such as a client's MarshalByRefObject for callbacks; the default Low level
            // rejects them.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            return new IpcChannel(props, new BinaryClientFormatterSinkProvider(), serverProvider);
        }

        public static void InitializeClient(string host)
        {
            if (clientChannel != null) return;
            // The process ID and a 32-digit GUID make the name unique, so several clients and
            // restarts do not clash.
            clientChannel = CreateChannel(string.Format("{0}Client_{1}_{2:N}", DefaultPortName, Process.GetCurrentProcess().Id, Guid.NewGuid()));
            ChannelServices.RegisterChannel(clientChannel, false);
            // the channel's socket is removed when the process ends
            AppDomain.CurrentDomain.ProcessExit += (s, e) => UninitializeClient();
        }

        public static bool IsClientInitialized()
        {
            return clientChannel != null;
        }

        public static void UninitializeClient()
        {
            if (clientChannel == null) return;
            clientChannel.StopListening(null);
            ChannelServices.UnregisterChannel(clientChannel);
            // Clearing the field lets a later InitializeClient register a new channel.
            clientChannel = null;
        }

        /// <summary>
        /// 取得调度器；服务没有运行时返回 null
        /// </summary>
        public static MapServerDispatcher GetServer(string host, string port)
        {
            try
            {
                // Activator.GetObject only builds a proxy and does not contact the server, so
                // TestAlive makes the first real call. Any failure, such as no listener on that
                // port name, returns null.
                MapServerDispatcher server = (MapServerDispatcher)Activator.GetObject(typeof(MapServerDispatcher),
                    string.Format("ipc://{0}/{1}", port, ObjectUri));
                server.TestAlive();
                return server;
            }
            catch
            {
                return null;
            }
        }
    }
}
