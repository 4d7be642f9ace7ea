namespace NORSAREL.Networking
{
    /// The first int of every message.
    public enum OpCodes
    {
        Test = 0,
        ExcelData = 1,
        ConnectionReady = 2,
        SetCell = 3
    }
}
