// Stand-in for the Unity engine: legacy networking against an in-memory master server in this process (no sockets). Plain .NET, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }

    public struct NetworkPlayer
    {
        readonly int m_Index;
        internal NetworkPlayer(int index, int port) { m_Index = index; this.port = port; }

        /// <summary>
        /// Always the loopback address here, unlike Unity, which gives the player's real IP
        /// address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
        public int port { get; }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.m_Index == b.m_Index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.m_Index != b.m_Index; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p == this; }
        public override int GetHashCode() { return m_Index; }
        public override string ToString() { return m_Index.ToString(); }
    }

    public sealed class HostData
    {
        public string gameType;
        public string gameName;
        public int connectedPlayers;
        public int port;
    }

    // The master server's host list lives in this process: hosts registered here are the only ones listed.
    public static class MasterServer
    {
        static readonly List<HostData> s_Hosts = new List<HostData>();
        static readonly List<HostData> s_Received = new List<HostData>();
        internal static HostData s_Own;

        public static void ClearHostList() { s_Received.Clear(); }

        // Answered at once.
        public static void RequestHostList(string gameTypeName)
        {
            s_Received.Clear();
            s_Received.AddRange(s_Hosts.FindAll(h => h.gameType == gameTypeName));
        }

        public static HostData[] PollHostList() { return s_Received.ToArray(); }

        internal static bool IsListed(HostData host) { return s_Hosts.Contains(host); }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
            if (!Network.isServer) return;
            UnregisterHost();
            s_Own = new HostData { gameType = gameTypeName, gameName = gameName, connectedPlayers = Network.connections.Length + 1, port = Network.player.port };
            s_Hosts.Add(s_Own);
        }

        public static void UnregisterHost()
        {
            s_Hosts.Remove(s_Own);
            s_Own = null;
        }
    }

    public static class Network
    {
        static bool s_Server, s_Client;
        static NetworkPlayer s_Player = new NetworkPlayer(0, 0);
        static HostData s_JoinedHost;
        static readonly List<NetworkPlayer> s_Connections = new List<NetworkPlayer>();
        static int s_NextIndex = 1;

        public static bool isServer { get { return s_Server; } }
        public static bool isClient { get { return s_Client; } }
        public static NetworkPlayer player { get { return s_Player; } }
        public static NetworkPlayer[] connections { get { return s_Connections.ToArray(); } }

        /// <summary>
        /// Always false here, unlike Unity, which checks the machine's addresses.
        /// </summary>
        public static bool HavePublicAddress() { return false; }

        /// <summary>
        /// Ignores connections and useNat and never fails, unlike Unity, where server setup can
        /// return an error.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            s_Server = true;
            s_Player = new NetworkPlayer(0, listenPort);
            return NetworkConnectionError.NoError;
        }

        // Joins a host registered with the in-memory master server: the client gets OnConnectedToServer and,
        // when that host is this process's server, the server side gets OnPlayerConnected(player).
        public static NetworkConnectionError Connect(HostData host)
        {
            if (host == null || !MasterServer.IsListed(host)) return NetworkConnectionError.ConnectionFailed;
            s_Client = true;
            s_JoinedHost = host;
            host.connectedPlayers++;
            // Sent before Connect returns, unlike Unity, where OnConnectedToServer arrives later
            // once the connection completes.
            SendToAll("OnConnectedToServer", null);
            if (host == MasterServer.s_Own)
            {
                int index = s_NextIndex++;
                NetworkPlayer joined = new NetworkPlayer(index, host.port + index);
                s_Connections.Add(joined);
                SendToAll("OnPlayerConnected", joined);
            }
            return NetworkConnectionError.NoError;
        }

        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            // The notification flag is ignored and no message is sent, unlike Unity, which
            // notifies the disconnected player when the flag is true.
            if (s_Connections.Remove(target) && MasterServer.s_Own != null) MasterServer.s_Own.connectedPlayers--;
        }

        public static void Disconnect()
        {
            if (s_JoinedHost != null) s_JoinedHost.connectedPlayers--;
            s_JoinedHost = null;
            s_Server = s_Client = false;
            s_Connections.Clear();
        }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            // Ignores group and creates the copy only locally, unlike Unity, which creates it on
            // every connected peer.
            return Object.Instantiate(prefab, position, rotation);
        }

        static void SendToAll(string message, object value)
        {
            HashSet<GameObject> seen = new HashSet<GameObject>();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!seen.Add(b.gameObject)) continue;
                if (value == null) b.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
                else b.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
