// A small working replacement for Lidgren.Network over UDP on loopback, written from what the game calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
    public enum NetIncomingMessageType
    {
        Error = 0, StatusChanged = 1, UnconnectedData = 2, ConnectionApproval = 4, Data = 8,
        Receipt = 16, VerboseDebugMessage = 128, DebugMessage = 256, WarningMessage = 512, ErrorMessage = 1024
    }

    public enum NetConnectionStatus
    {
        /// <summary>
        /// Lidgren's own enum has further handshake states between InitiatedConnect and Connected,
        /// so its numeric values differ; this stub moves from InitiatedConnect straight to
        /// Connected.
        /// </summary>
        None, InitiatedConnect, Connected, Disconnecting, Disconnected
    }

    public enum NetDeliveryMethod
    {
        Unknown = 0, Unreliable = 1, UnreliableSequenced = 2, ReliableUnordered = 34, ReliableSequenced = 35, ReliableOrdered = 67
    }

    public class NetPeerConfiguration
    {
        public NetPeerConfiguration(string appIdentifier)
        {
            AppIdentifier = appIdentifier;
        }

        public string AppIdentifier { get; private set; }
        public float ConnectionTimeout = 25f;
        public float PingInterval = 4f;
        public int Port;
        /// <summary>
        /// Defaults to loopback, where Lidgren defaults to IPAddress.Any, so an unchanged
        /// configuration here only reaches the same machine.
        /// </summary>
        public IPAddress LocalAddress = IPAddress.Loopback;
    }

    public class NetOutgoingMessage
    {
        internal readonly MemoryStream Stream = new MemoryStream();
        private readonly BinaryWriter writer;

        internal NetOutgoingMessage()
        {
            writer = new BinaryWriter(Stream);
        }

        public void Write(byte source) { writer.Write(source); }
        public void Write(bool source) { writer.Write(source); }
        public void Write(int source) { writer.Write(source); }
        public void Write(double source) { writer.Write(source); }
        public void Write(string source) { writer.Write(source ?? string.Empty); }
    }

    public class NetIncomingMessage
    {
        private readonly BinaryReader reader;

        internal NetIncomingMessage(NetIncomingMessageType type, NetConnection sender, byte[] data)
        {
            MessageType = type;
            SenderConnection = sender;
            reader = new BinaryReader(new MemoryStream(data, false));
        }

        public NetIncomingMessageType MessageType { get; private set; }
        public NetConnection SenderConnection { get; private set; }
        public byte ReadByte() { return reader.ReadByte(); }
        public bool ReadBoolean() { return reader.ReadBoolean(); }
        public int ReadInt32() { return reader.ReadInt32(); }
        public double ReadDouble() { return reader.ReadDouble(); }
        public string ReadString() { return reader.ReadString(); }
    }

    public class NetConnection
    {
        internal double LastHeard;
        internal double LastSent;

        internal NetConnection(NetPeer peer, IPEndPoint remote, NetConnectionStatus status)
        {
            Peer = peer;
            RemoteEndPoint = remote;
            Status = status;
            LastHeard = NetPeer.Now;
        }

        public NetPeer Peer { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }
        public NetConnectionStatus Status { get; internal set; }

        public void Disconnect(string reason)
        {
            Peer.Drop(this, reason, true);
        }
    }

    public class NetPeer
    {
        private const byte KindConnect = 1, KindAccept = 2, KindData = 3, KindDisconnect = 4, KindPing = 5;
        private readonly ConcurrentQueue<NetIncomingMessage> incoming = new ConcurrentQueue<NetIncomingMessage>();
        private readonly Dictionary<IPEndPoint, NetConnection> table = new Dictionary<IPEndPoint, NetConnection>();
        private readonly object sync = new object();
        private static readonly byte[] Empty = new byte[0];
        private Socket socket;
        private Thread thread;
        private volatile bool running;
        protected bool AcceptIncoming;

        public NetPeer(NetPeerConfiguration config)
        {
            Configuration = config;
        }

        internal static double Now { get { return Environment.TickCount64 / 1000.0; } }

        public NetPeerConfiguration Configuration { get; private set; }
        public int Port { get; private set; }
        public int ConnectionsCount { get { return Connections.Count; } }

        public List<NetConnection> Connections
        {
            get
            {
                List<NetConnection> list = new List<NetConnection>();
                lock (sync)
                {
                    foreach (NetConnection c in table.Values)
                    {
                        if (c.Status == NetConnectionStatus.Connected)
                        {
                            list.Add(c);
                        }
                    }
                }
                return list;
            }
        }

        public void Start()
        {
            if (running)
            {
                return;
            }
            IPAddress local = Configuration.LocalAddress;
            socket = new Socket(local.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(local, Configuration.Port));
            socket.ReceiveTimeout = 50;
            Port = ((IPEndPoint)socket.LocalEndPoint).Port;
            running = true;
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Shutdown(string reason)
        {
            if (!running)
            {
                return;
            }
            lock (sync)
            {
                foreach (NetConnection c in new List<NetConnection>(table.Values))
                {
                    Drop(c, reason, true);
                }
            }
            running = false;
            thread.Join(1000);
            socket.Close();
        }

        public NetConnection Connect(string host, int port)
        {
            if (!running)
            {
                throw new InvalidOperationException("Must call Start() first");
            }
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                foreach (IPAddress a in Dns.GetHostAddresses(host))
                {
                    if (a.AddressFamily == socket.AddressFamily)
                    {
                        address = a;
                        break;
                    }
                }
            }
            NetConnection conn = new NetConnection(this, new IPEndPoint(address, port), NetConnectionStatus.InitiatedConnect);
            lock (sync)
            {
                table[conn.RemoteEndPoint] = conn;
                Send(conn, KindConnect, Encode(Configuration.AppIdentifier));
            }
            return conn;
        }

        public NetIncomingMessage ReadMessage()
        {
            NetIncomingMessage msg;
            return incoming.TryDequeue(out msg) ? msg : null;
        }

        /// <summary>
        /// Empty in this stub; Lidgren returns the message to its pool for reuse.
        /// </summary>
        public void Recycle(NetIncomingMessage msg)
        {
        }

        public NetOutgoingMessage CreateMessage()
        {
            return new NetOutgoingMessage();
        }

        /// <summary>
        /// The delivery method is ignored: each message goes out as one UDP datagram with no
        /// resend, ordering or sequencing, unlike Lidgren's reliable methods. A recipient that is
        /// null or not connected drops the message without any result.
        /// </summary>
        public void SendMessage(NetOutgoingMessage msg, NetConnection recipient, NetDeliveryMethod method)
        {
            if (recipient != null && recipient.Status == NetConnectionStatus.Connected)
            {
                Send(recipient, KindData, msg.Stream.ToArray());
            }
        }

        internal void Drop(NetConnection conn, string reason, bool notifyRemote)
        {
            lock (sync)
            {
                if (conn.Status == NetConnectionStatus.Disconnected)
                {
                    return;
                }
                conn.Status = NetConnectionStatus.Disconnected;
                NetConnection known;
                if (table.TryGetValue(conn.RemoteEndPoint, out known) && known == conn)
                {
                    table.Remove(conn.RemoteEndPoint);
                }
                if (notifyRemote)
                {
                    Send(conn, KindDisconnect, Encode(reason));
                }
                QueueStatus(conn, reason);
            }
        }

        private void QueueStatus(NetConnection conn, string reason)
        {
            byte[] text = Encode(reason);
            byte[] data = new byte[text.Length + 1];
            data[0] = (byte)conn.Status;
            Buffer.BlockCopy(text, 0, data, 1, text.Length);
            incoming.Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, conn, data));
        }

        private static byte[] Encode(string text)
        {
            MemoryStream ms = new MemoryStream();
            new BinaryWriter(ms).Write(text ?? string.Empty);
            return ms.ToArray();
        }

        private static string Decode(byte[] buffer, int length)
        {
            return new BinaryReader(new MemoryStream(buffer, 1, length - 1)).ReadString();
        }

        private void Send(NetConnection conn, byte kind, byte[] payload)
        {
            byte[] packet = new byte[payload.Length + 1];
            packet[0] = kind;
            Buffer.BlockCopy(payload, 0, packet, 1, payload.Length);
            conn.LastSent = Now;
            try
            {
                socket.SendTo(packet, conn.RemoteEndPoint);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Run()
        {
            byte[] buffer = new byte[65536];
            IPAddress any = socket.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any;
            while (running)
            {
                EndPoint from = new IPEndPoint(any, 0);
                int length = 0;
                try
                {
                    length = socket.ReceiveFrom(buffer, ref from);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (sync)
                {
                    if (!running)
                    {
                        return;
                    }
                    if (length > 0)
                    {
                        Handle((IPEndPoint)from, buffer, length);
                    }
                    Heartbeat();
                }
            }
        }

        private void Handle(IPEndPoint from, byte[] buffer, int length)
        {
            byte kind = buffer[0];
            NetConnection conn;
            if (!table.TryGetValue(from, out conn))
            {
                if (kind != KindConnect || !AcceptIncoming || Decode(buffer, length) != Configuration.AppIdentifier)
                {
                    return;
                }
                conn = new NetConnection(this, from, NetConnectionStatus.Connected);
                table[from] = conn;
                Send(conn, KindAccept, Empty);
                QueueStatus(conn, "Connected");
                return;
            }
            conn.LastHeard = Now;
            if (kind == KindAccept && conn.Status == NetConnectionStatus.InitiatedConnect)
            {
                conn.Status = NetConnectionStatus.Connected;
                QueueStatus(conn, "Connected");
            }
            else if (kind == KindData && conn.Status == NetConnectionStatus.Connected)
            {
                byte[] data = new byte[length - 1];
                Buffer.BlockCopy(buffer, 1, data, 0, data.Length);
                incoming.Enqueue(new NetIncomingMessage(NetIncomingMessageType.Data, conn, data));
            }
            else if (kind == KindDisconnect)
            {
                Drop(conn, Decode(buffer, length), false);
            }
        }

        private void Heartbeat()
        {
            double now = Now;
            foreach (NetConnection c in new List<NetConnection>(table.Values))
            {
                if (now - c.LastHeard > Configuration.ConnectionTimeout)
                {
                    Drop(c, "Connection timed out", true);
                }
                else if (c.Status == NetConnectionStatus.Connected && now - c.LastSent >= Configuration.PingInterval)
                {
                    Send(c, KindPing, Empty);
                }
            }
        }
    }

    public class NetClient : NetPeer
    {
        public NetClient(NetPeerConfiguration config) : base(config)
        {
        }
    }

    public class NetServer : NetPeer
    {
        public NetServer(NetPeerConfiguration config) : base(config)
        {
            AcceptIncoming = true;
        }
    }
}
