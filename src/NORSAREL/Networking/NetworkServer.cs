/*
 * Runs a LiteNetLib UDP server inside a Unity singleton. StartServer builds the manager and
 * listens on a fixed port. Update polls it each frame so the listener callbacks below run on the
 * main thread, and StopServer disconnects every peer. Accepted peers are kept in NetPeers by id,
 * and the SendMessage overloads use that table to reach all peers or one. Each incoming packet
 * starts with an int opcode: ConnectionReady sets ClientReady, and every other opcode goes to
 * DataReceived. To send, callers take the shared writer from GetWriter, fill it and pass it to
 * SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NORSAREL.Utils;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace NORSAREL.Networking {
public class NetworkServer : Singleton<NetworkServer>, INetEventListener, INetLogger {
    private NetManager _netManager;
    /// <summary>
    /// Keyed by LiteNetLib peer id. A peer is added when its request is accepted and removed when
    /// it disconnects, and StartServer clears the whole table.
    /// </summary>
    public Dictionary<int, NetPeer> NetPeers = new Dictionary<int, NetPeer>();

    /// <summary>
    /// One writer is shared by all sends and is only created in StartServer, so GetWriter throws
    /// until the server has started.
    /// </summary>
    private NetDataWriter _dataWriter;
    public event Action<OpCodes, NetDataReader, int> DataReceived;

    public bool ServerReady { get; private set; }
    /// <summary>
    /// Set when any peer sends ConnectionReady and cleared when any peer disconnects or the server
    /// stops, so with several peers it follows the latest of those events.
    /// </summary>
    public bool ClientReady { get; private set; }

    public bool ConnectionReady => ServerReady && ClientReady;

    protected override void Awake() {
        base.Awake();
    }

    private void Update() {
        // Queued network events are dispatched from here, so no callback fires before StartServer
        // or while this component is not updating.
        _netManager?.PollEvents();
    }

    private void OnDestroy() {
        // The logger is detached first, so LiteNetLib's shutdown messages are not routed to this
        // object while it is being destroyed.
        NetDebug.Logger = null;
        StopServer();
        _dataWriter = null;
        _netManager = null;
    }

    public void StartServer() {
        NetDebug.Logger = this;

        NetPeers.Clear();
        _dataWriter = new NetDataWriter();
        _netManager = new NetManager(this) {
            UpdateTime = 15
        };
        _netManager.NatPunchEnabled = true;

        Debug.Log("Network manager starting.");
        _netManager.Start(6666);

        ServerReady = true;
    }

    public void StopServer() {
        _netManager?.DisconnectAll();
        _netManager?.Stop();

        ServerReady = false;
        ClientReady = false;
    }

    public string GetIP() {
        var ip = NetUtils.GetLocalIp(LocalAddrType.IPv4);
        Debug.Log("Getting IP: " + ip);
        return ip;
    }

    public void OnConnectionRequest(ConnectionRequest request) {
        Debug.Log("Incoming connection: " + request.RemoteEndPoint);
        // Reads the string the client sent with its request, capped at 20 characters, only to log
        // it; every request is then accepted.
        string data = request.Data.GetString(20);

        Debug.Log($"Peer connection message: {data}");

        NetPeer netPeer = request.Accept();

        NetPeers.Add(netPeer.Id, netPeer);

        Debug.Log($"Accepted Peer connection: {netPeer.Id}");
    }

    public void OnNetworkError(IPEndPoint endPoint, SocketError socketError) {
        Debug.LogError($"Server error: {socketError}");
    }

    public void OnNetworkLatencyUpdate(NetPeer peer, int latency) {
    }

    public void OnNetworkReceive(NetPeer netPeer, NetPacketReader reader, byte channelNumber, DeliveryMethod deliveryMethod) {
        // The first int of every packet is the opcode, and the reader is left just past it for
        // whatever handles the rest.
        OpCodes msgOpCode = (OpCodes)reader.GetInt();

        switch (msgOpCode) {
            case OpCodes.ConnectionReady:
                ConnectionReadyPacket(reader);
                break;
            default:
                // Subscribers get the reader positioned after the opcode plus the sender's peer
                // id, which can be passed to SendMessage to reply to that peer.
                DataReceived?.Invoke(msgOpCode, reader, netPeer.Id);
                break;
        }
    }

    private void ConnectionReadyPacket(NetPacketReader reader) {
        Debug.Log("Received ConnectionReady from client.");
        ClientReady = true;
    }

    public void OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType) {
        Debug.LogWarning($"Received unconnected? {messageType}");
    }

    public void OnPeerConnected(NetPeer netPeer) {
        Debug.Log($"Peer connected: {netPeer.Id}");
    }

    public void OnPeerDisconnected(NetPeer netPeer, DisconnectInfo disconnectInfo) {
        Debug.Log($"Peer disconnected {netPeer}, info: {disconnectInfo.Reason}");
        NetPeers.Remove(netPeer.Id);
        ClientReady = false;
    }

    /// <summary>
    /// Prints LiteNetlib messages to unity console.
    /// </summary>
    public void WriteNet(NetLogLevel level, string str, params object[] args) {
        // The log level is ignored, and every message goes out as a plain Debug.Log.
        Log(str, args);
    }

    public void Log(string msg, params object[] args) {
        // Formatting only when arguments exist keeps a message that contains braces from being
        // parsed as a format string.
        if (args.Length > 0)
            Debug.Log(string.Format(msg, args));
        else
            Debug.Log(msg);
    }

    public void SendMessage(NetDataWriter dataWriter) {
        foreach (KeyValuePair<int, NetPeer> peer in NetPeers) {
            // The same writer contents go to every peer in NetPeers; with no peers nothing is
            // sent.
            peer.Value.Send(dataWriter, DeliveryMethod.ReliableSequenced);
        }
    }

    public void SendMessage(NetDataWriter dataWriter, int netPeerID) {
        if (NetPeers.ContainsKey(netPeerID)) {
            NetPeers[netPeerID].Send(dataWriter, DeliveryMethod.ReliableSequenced);
        } else {
            Debug.LogError($"Net Peer ID does not exist: {netPeerID}");
        }
    }

    public void SendMessage(NetDataWriter dataWriter, string playfabID) {
    }
    
    public NetDataWriter GetWriter() {
        // Reset discards the previous contents, so whatever was written after an earlier call must
        // be sent before calling this again.
        _dataWriter.Reset();
        return _dataWriter;
    }
}
}
