using System.Data.SqlClient;
using Lib;
using Tag;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;
using HelperNPOI;

namespace DoWhatPlc
{
    public class EngineValue
    {
        public string OpName { get; set; }
        public string EngineID { get; set; }
        public string EngineType { get; set; }
        public int EngineTypeID { get; set; }
        public int PalletCode { get; set; }
        public int ProcessCode { get; set; }
        public int PartPalletCode { get; set; }
        public string PalletInfo { get; set; }
        public int RepairPartStatusPLC { get; set; }
        public int QualityMask { get; set; }

        public string OrderForm { get; set; }

    }
}
