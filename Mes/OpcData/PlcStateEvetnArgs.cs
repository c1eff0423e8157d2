namespace OpcData
{
    /// <summary>
    /// PLC 连接状态变化
    /// </summary>
    public class PlcStateEvetnArgs : System.EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
