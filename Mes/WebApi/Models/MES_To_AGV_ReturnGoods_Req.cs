namespace WebApi.Models
{
    /// <summary>
    /// Body for returnGoods; isEmpty is sent as a JSON number, not a boolean.
    /// </summary>
    public class MES_To_AGV_ReturnGoods_Req
    {
        /// <summary>
        /// 库位编码
        /// </summary>
        public string storageCode { get; set; }
        
        /// <summary>
        /// 物料号
        /// </summary>
        public string goodsCode { get; set; }
        
        /// <summary>
        /// 是否空托
        /// </summary>
        public int isEmpty { get; set; }
    }
}
