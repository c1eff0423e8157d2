/*
 * Response header carrying a status code and a message, both held as strings.
 */
namespace WebApi.Models
{
    public class msgResHeader
    {
        public  string code { get; set; }
        public  string message { get; set; }
    }
    
}
