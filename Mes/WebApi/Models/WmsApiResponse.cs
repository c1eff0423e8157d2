/*
 * Target for AGV service replies; a code of 200 counts as success.
 */
namespace WebApi.Models
{   
    public class WmsApiResponse
    {
        public int code { get; set; }
        
        public string msg { get; set; }
        
        public object data { get; set; }
    }
}
