namespace WebApi.Models
{
    /// <summary>
    /// Lowercase names are the JSON keys as serialized, so renaming changes the wire format.
    /// </summary>
    public class AGV_To_MES_AgvPass_Req
    {
        /// <summary>
        /// AGV状态: 0-空闲、1-运行中、2-故障
        /// </summary>
        public string agvStatus { get; set; }
    }

}
