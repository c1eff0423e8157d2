// Stand-in for the BarCodeServer SOAP web service (a plant server that can't be had here), in place of the
// Visual Studio web-reference proxy MesWebFun_MateriallPull.BarCodeServer_Pro.BarCodeSever. Only the members
// that MesWebFun_MateriallPull calls. It knows no documents: every query answers an empty table and every
// verification answers failure, so the callers take their "not found" / "-1@" paths.
using System.Data;

namespace MesWebFun_MateriallPull.BarCodeServer_Pro
{
    public class BarCodeSever
    {
        private const string NoServer = "-1@条码服务器不可用(stand-in)";

        private static DataSet Empty() => new DataSet { Tables = { new DataTable() } };

        public DataSet Web_MaterialPull_DocumentNum_Select(string documentNum, string workCenter) => Empty();

        public string Web_MaterialPull_DocumentNum_VerifyOK(string ID, string OrderNum, string FacName, string WorkCenter, string OpName,
            string Document_Num, string MaterialNum, string ReceiveFlag, string Type, string CreateDocument_Num) => NoServer;

        public DataSet Select_DocumentReceptCord_Result(string document_Num, string createDocument_Num) => Empty();

        public DataSet Web_DirectUpload_Document_Select(string document_Num, string workCenter) => Empty();

        public string Web_DirectUpload_Document_VerifyOK(string ID, string OrderNum, string FacName, string WorkCenter, string PM_OpName,
            string Document_Num, string MaterialNum, string ReceiveFlag, string CreateDocument_Num) => NoServer;
    }
}
