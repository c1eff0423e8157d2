// Stand-in for the WMS that drives the AGVs (a server that commands other machines, not had here): a small
// HTTP server on loopback answering POST /wms/apiForThirdPartySys/callGoods and /returnGoods with
// {"code":200,"msg":...} when storageCode and goodsCode are given, {"code":400,...} when one is missing,
// and keeping every request it was asked. AGVIPPort in the configs points at it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AgvWms
{
    public class WmsServer
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Every request asked, as "path body".</summary>
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

        public WmsServer(string address)
        {
            listener.Prefixes.Add("http://" + address + "/wms/apiForThirdPartySys/");
        }

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1:9700";
            new WmsServer(address).Start();
            Console.WriteLine("AgvWms listening on http://" + address + "/wms/apiForThirdPartySys/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    Answer(context);
                }
            }) { IsBackground = true, Name = "AgvWms" }.Start();
        }

        public void Stop() => listener.Stop();

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Requests.Enqueue(path + " " + body);
            object answer;
            if (context.Request.HttpMethod != "POST" || !(path.EndsWith("/callGoods") || path.EndsWith("/returnGoods")))
            {
                context.Response.StatusCode = 404;
                answer = new { code = 404, msg = "no such interface" };
            }
            else
            {
                JObject request = JObject.Parse(body);
                bool complete = !string.IsNullOrEmpty((string)request["storageCode"]) && !string.IsNullOrEmpty((string)request["goodsCode"]);
                answer = complete
                    ? new { code = 200, msg = (path.EndsWith("/callGoods") ? "叫料" : "退料") + "任务已下达" }
                    : new { code = 400, msg = "storageCode 与 goodsCode 不能为空" };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
