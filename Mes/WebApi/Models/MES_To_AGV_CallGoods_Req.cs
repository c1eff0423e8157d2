namespace WebApi.Models
{
    /// <summary>
    /// Body for callGoods; property names are the exact JSON keys sent.
    /// </summary>
    public class MES_To_AGV_CallGoods_Req
    {
        /// <summary>
        /// 库位编码
        /// </summary>
        public string storageCode { get; set; }
        
        /// <summary>
        /// 物料号
        /// </summary>
        public string goodsCode { get; set; }
        
    }
}
