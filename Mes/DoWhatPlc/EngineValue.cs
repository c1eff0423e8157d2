/*
 * Carries the state of one engine at an operation: identifiers, type, order, pallet and process
 * codes, repair status and quality mask. Integer properties default to 0 and strings to null.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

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
