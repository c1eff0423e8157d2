// Stand-in for HslCommunication's ObmeLix.DataFormat (outside code, not served): the byte-order enum only.
namespace ObmeLix
{
    /// <summary>
    /// 多字节数据的字节顺序
    /// </summary>
    public enum DataFormat
    {
        ABCD = 0,
        BADC = 1,
        CDAB = 2,
        DCBA = 3
    }
}
