/*
 * Collects named string constants on DoWhat, and each constant's value is exactly its own name,
 * such as ReadPLC_Cmd holding "ReadPLC_Cmd".
 */
using System.Data.SqlClient;
using Lib;
using Tag;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;
using System.Reflection;// 反射

using HelperNPOI;
namespace DoWhatPlc
{
    public class DoWhat
    {
        /// <summary>
        /// Being const, these values are compiled into every assembly that uses them, so changing a
        /// value requires rebuilding each of those assemblies. All twenty values differ from one
        /// another, so no two compare equal as text.
        /// </summary>
        public const string ReadPLC_TagID = "ReadPLC_TagID";
        public const string WritePLC_TagID = "WritePLC_TagID";
        public const string ReadPLC_TagTypeCodeID = "ReadPLC_TagTypeCodeID";
        public const string WritePLC_TagTypeCodeID = "WritePLC_TagTypeCodeID";
        public const string ReadPLC_Cmd = "ReadPLC_Cmd";
        public const string WritePLC_Cmd = "WritePLC_Cmd";
        public const string ReadPLC_GroupData = "ReadPLC_GroupData";
        public const string ReadPLC_GroupMonitor = "ReadPLC_GroupMonitor";
        public const string ReadPLC_IpTag = "ReadPLC_IpTag";
        public const string ReadPLC_IpMonitorTag = "ReadPLC_IpMonitorTag";
        public const string ReadQualityDataList = "ReadQualityDataList";
        public const string ReadByteData_Op = "ReadByteData_Op";
        public const string ReadByteData_Ip = "ReadByteData_Ip";
        public const string WritePLC_Bytes_Op = "WritePLC_Bytes_Op";
        public const string WritePLC_Bytes_Ip = "WritePLC_Bytes_Ip";
        public const string IpAllTag = "IpAllTag";
        public const string IpMonitorTag = "IpMonitorTag";
        public const string RegionRead = "RegionRead";
        public const string ReadBytes = "ReadBytes";
        public const string WriteBytes = "WriteBytes";


    }
}
