/*
 * Runs a LiteNetLib client as a scene singleton. Connect starts the local NetManager and dials the
 * server, and PollEvents in Update delivers the library's callbacks to the INetEventListener
 * methods on the main thread. Those callbacks update the connection state and raise the public
 * events. When the server peer connects, the client sends a ConnectionReady opcode; an incoming
 * ConnectionReady raises ConnectionReady, and every other opcode goes to DataReceived. Outgoing
 * messages are built in the single shared writer from GetWriter and are sent reliable-sequenced
 * only while Connected.
 */
using System;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;
using NORSAREL.Utils;

namespace NORSAREL.Networking
{
    public class NetworkClient : Singleton<NetworkClient>, INetEventListener
    {
        public const int InvalidPeerID = -1;

        public event Action<OpCodes, NetDataReader, int> DataReceived;
        public event Action<ConnectionState> ConnectionStateChanged;
        public event Action ConnectTimeout;
        public event Action ConnectionReady;
        
        public enum ConnectionState
        {
            Disconnected,
            Connecting,
            Connected
        }

        public NetManager Client { get; private set; }
        public NetPeer Server { get; private set; }
        public NetPeer MyNetPeer { get; private set; }
        public ConnectionState GetConnectionState { get; private set; }
        
        private const float ConnectInitTime = 2.5f;
        private const int ConnectTryLimit = 5;
        private int _connectTries;
        private string _serverIP = "localhost";
        
        public NetDataWriter _dataWriter;

        public bool IsClientReady => GetConnectionState == ConnectionState.Connected;

        private void SetConnectionState(ConnectionState state)
        {
            // Listeners see each change once, and setting the current state again is ignored.
            // Reconnecting while Connecting produces Disconnected followed by Connecting.
            if (GetConnectionState != state)
            {
                GetConnectionState = state;
                ConnectionStateChanged?.Invoke(GetConnectionState);
            }
        }
        
        protected override void Awake()
        {
            base.Awake();

            // base.Awake has already registered this object as Instance, and a second
            // NetworkClient in the scene makes Awake throw.
            if (FindObjectsOfType<NetworkClient>().Length > 1)
            {
                throw new InvalidOperationException("There's one RTManager too many");
            }

            _dataWriter = new NetDataWriter();
            
            // NAT punch-through is enabled, and UpdateTime sets the library's internal update
            // interval in milliseconds.
            Client = new NetManager(this)
            {
                NatPunchEnabled = true,
                UpdateTime = 15
            };
        }

        private void Update()
        {
            Client.PollEvents();
        }

        public void Connect()
        {
            Connect("localhost");
        }

        public void Connect(string ip)
        {
            // Connect resets the retry count here, which is why RestartSession saves the count
            // before its call and restores it afterwards.
            _connectTries = 0;
            _serverIP = ip;
            
            if (GetConnectionState == ConnectionState.Connecting || GetConnectionState == ConnectionState.Connected)
            {
                // Any active session is torn down first, so each call starts from a stopped
                // manager.
                StopSession();   
            }

            Debug.Log($"Starting Client.");
            
            // The client binds local port 6667 and connects to port 6666 on the server, sending a
            // connect payload string limited to 20 characters.
            Client.Start(6667);
            SetConnectionState(ConnectionState.Connecting);
            
            var writer = GetWriter();
            writer.Put("Hello Jim", 20);
                
            MyNetPeer = Client.Connect(ip, 6666, writer);
        }

        public void RestartSession()
        {
            if (_connectTries < ConnectTryLimit)
            {
                // With 2 earlier tries, Connect zeroes the count and it is then set to 3. After
                // five retries, ConnectTimeout fires instead.
                int tries = _connectTries + 1;
                Connect(_serverIP);
                _connectTries = tries;
            }
            else
            {
                ConnectTimeout?.Invoke();
            }
        }
        
        public void StopSession()
        {
            Client.DisconnectAll();
            Client.Stop();
            SetConnectionState(ConnectionState.Disconnected);
            
            Debug.Log("Client terminated.");
        }
        
        public void OnPeerConnected(NetPeer server)
        {
            Debug.Log($"Peer Connected: {server.Id}");
            Server = server;
            
            // The state must be Connected before Send runs, because Send drops messages in any
            // other state.
            SetConnectionState(ConnectionState.Connected);
            
            var dataWriter = GetWriter();
            
            dataWriter.Put((int)OpCodes.ConnectionReady);
            
            Send(dataWriter);
        }

        public void OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
        {
            Debug.Log($"Peer Disconnected: {peer.Id}");
            SetConnectionState(ConnectionState.Disconnected);
        }
        
        public void OnNetworkError(System.Net.IPEndPoint endPoint, System.Net.Sockets.SocketError socketError)
        {
            Debug.LogError($"Network error: {socketError}");
        }

        public void OnNetworkReceive(NetPeer peer, NetPacketReader reader, byte channelNumber, DeliveryMethod deliveryMethod)
        {
            // Every packet starts with an int opcode, and DataReceived handlers get the reader
            // positioned just after it.
            OpCodes opcode = (OpCodes) reader.GetInt();

            if(opcode == OpCodes.ConnectionReady)
            {
                ConnectionReadyPacket(reader);
            }
            else
            {
                DataReceived?.Invoke(opcode, reader, peer.Id);

            }
        }

        public void OnNetworkReceiveUnconnected(System.Net.IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
        {
            Debug.LogWarning($"Received unconnected message? (not suppose to): {messageType.ToString()}");
        }

        public void OnNetworkLatencyUpdate(NetPeer peer, int latency)
        {

        }
        
        /// <summary>
        /// This only logs the request; it is neither accepted nor rejected here.
        /// </summary>
        public void OnConnectionRequest(ConnectionRequest request)
        {
            Debug.Log($"[CLIENT] Incoming connection: {request.RemoteEndPoint}");
        }
        
        private void ConnectionReadyPacket(NetPacketReader reader)
        {
            Debug.Log("Received IsConnectionReady...");
            ConnectionReady?.Invoke();
        }

        public void Send(NetDataWriter msg) {
            // Messages sent before the connection is up are dropped without error.
            if(IsClientReady == false) {
                return;
            }

            Server.Send(msg, DeliveryMethod.ReliableSequenced);
        }

        public NetDataWriter GetWriter()
        {
            // The same writer is reset and returned each time, so a message must be sent before
            // the next GetWriter call.
            _dataWriter.Reset();
            return _dataWriter;
        }
    }
}
