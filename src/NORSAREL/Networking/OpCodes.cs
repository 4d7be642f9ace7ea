namespace NORSAREL.Networking
{
    /// The first int of every message. ConnectionReady is 2: NetworkClient.OnPeerConnected sends a bare 2.
    public enum OpCodes
    {
        Test = 0,
        ExcelData = 1,
        ConnectionReady = 2,
        SetCell = 3
    }
}
