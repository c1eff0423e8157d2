/*
 * Names the tags exchanged with the station, one public static string per tag. Several values
 * equal column names used by MaterialData, such as 工位号, 订单号, 到达时间 and 离开时间.
 */
namespace bizFacade
{
    public class MobyTagType
    {

        /// <summary>
        /// These are mutable statics, so an assignment anywhere changes the tag name every later
        /// reader sees.
        /// </summary>
        static public string PLCRcipe = "配方号";
        static public string OpName = "工位号";
        static public string OrderForm = "订单号";
        static public string OrderForm_MES = "订单号_MES";
        static public string EngineTypeID = "产品型号代码";
        static public string EngineID = "变速器序列号";
        static public string EngineType = "发动机型号";
        static public string EngineTypeBasicID = "机型基本代码";
        static public string EngineTypeBasic = "基本机型";
        static public string EngineIDPrinte = "变速器总成号";
        static public string PartPallet_Code = "托盘号";
        static public string EngineTypeID_MES = "产品型号代码_MES";
        static public string EngineID_MES = "变速器序列号_MES";
        static public string EngineType_MES = "发动机型号_MES";

        static public string WorkStartOutSideIn = "到达时间线外工位";
        static public string WorkStartOutSideOut = "离开时间线外工位";

        static public string WorkStartIn = "到达时间";
        static public string WorkStartOut = "离开时间";
        static public string WorkStartTime = "持续时间";

        static public string BarCode = "扫描条码";
        static public string WorkStart = "工件到位";

		static public string EngineTypeGetOverPLC = "传递机型";

		static public string PartLoad = "申请上件";
		static public string MesRead = "允许保存";
		static public string MesReadOver = "保存完成";

    }
}
