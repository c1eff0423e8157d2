/*
 * Sends call-goods and return-goods commands from MES to an AGV/WMS HTTP service and reports the
 * outcome as a bool. Each public method blocks on a private async worker. The worker builds the
 * URL from the AGVIPPort setting and serializes the request model. It then saves the request
 * through LogHelper to get a log id, posts it, and saves the reply or error text under that id.
 * Success needs both a 2xx status and a JSON body whose code is 200; failures are logged and
 * become false rather than exceptions.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Configuration;
using WebApi.Helpers;
using WebApi.Models;
using Newtonsoft.Json;
using MyLog4Net;

namespace WebApiCall
{
    public class AGVWebApiCall
    {
        /// <summary>
        /// Created once in the static constructor and reused for every request of both kinds, so
        /// its settings apply to all of them.
        /// </summary>
        private static readonly HttpClient httpClient;

        static AGVWebApiCall()
        {
            httpClient = new HttpClient();
            // A post that gets no reply within 20 seconds throws, and the worker's catch turns
            // that into false.
            httpClient.Timeout = System.TimeSpan.FromSeconds(20);
        }

        /// <summary>
        /// 叫料 - 同步调用入口
        /// </summary>
        public static bool MES_To_AGV_CallGoods(string storageCode, string goodsCode)
        {
            try
            {
                // 同步调用异步方法
                var task = MES_To_AGV_CallGoods_Async(storageCode, goodsCode);
                // Wait blocks the caller until the worker ends. The worker catches its own
                // exceptions and returns false, so this catch sees only what escapes it. Those
                // exceptions arrive wrapped in AggregateException, and the wrapper's Message is
                // what gets logged.
                task.Wait();
                return task.Result;
            }
            catch (System.Exception ex)
            {
                string errorMsg = string.Format(
                    "叫料同步调用异常 - 库位: {0}, 物料号: {1}, 异常: {2}",
                    storageCode, goodsCode, ex.Message);
                LogHelper.ShowMsg(errorMsg);
                System.Console.WriteLine($"错误: {System.Reflection.MethodBase.GetCurrentMethod().Name} - {errorMsg}");
                return false;
            }
        }

        /// <summary>
        /// 叫料 - 异步核心实现
        /// </summary>
        private static async Task<bool> MES_To_AGV_CallGoods_Async(string storageCode, string goodsCode)
        {
            // Stays -1 until the request row is saved; the catch uses it to tell whether a row
            // exists to attach the error to.
            int AID = -1;
            try
            {
                // The setting holds host and port without a scheme; the fixed path below is
                // appended to it.
                string WMSIPPort = ConfigurationManager.AppSettings["AGVIPPort"];
                string url = "http://" + WMSIPPort + "/wms/apiForThirdPartySys/callGoods";

                // 构建请求数据
                MES_To_AGV_CallGoods_Req requestData = new MES_To_AGV_CallGoods_Req
                {
                    storageCode = storageCode,
                    goodsCode = goodsCode
                };

                // Default Newtonsoft settings keep the declared property names, so the body
                // carries storageCode and goodsCode as written.
                string JSON = JsonConvert.SerializeObject(requestData);
                LogHelper.ShowMsg("发起叫料请求 - 库位: " + storageCode + ", 物料号: " + goodsCode + " -> Send【" + url + "】" + JSON);

                // 保存请求日志
                AID = LogHelper.SaveWebApiReqLogo(url, JSON);

                // 发送HTTP请求
                StringContent content = new StringContent(JSON, System.Text.Encoding.UTF8, "application/json");
                // The request row is saved just before this post, so a timeout or refused
                // connection still leaves a logged request, which the catch completes with the
                // error text.
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                // The body is read whatever the status, so failed replies can be logged and stored
                // too.
                string responseContent = await response.Content.ReadAsStringAsync();

                LogHelper.ShowMsg("叫料响应 - 库位: " + storageCode + ", 物料号: " + goodsCode + " -> Response【" + url + "】" + responseContent);

                if (response.IsSuccessStatusCode)
                {
                    // 解析响应数据
                    var wmsResponse = JsonConvert.DeserializeObject<WmsApiResponse>(responseContent);

                    // A 2xx status alone is not success. An empty body deserializes to null and
                    // takes the failure branch; a body that is not valid JSON throws and reaches
                    // the catch.
                    if (wmsResponse != null && wmsResponse.code == 200)
                    {
                        LogHelper.ShowMsg("叫料成功 - 库位: " + storageCode + ", 物料号: " + goodsCode + ", 响应消息: " + wmsResponse.msg);
                        // Stores the re-serialized model rather than the raw text, so any reply
                        // fields other than code, msg and data are dropped.
                        LogHelper.SaveWebApiResLogo(AID, JsonConvert.SerializeObject(wmsResponse));
                        return true;
                    }
                    else
                    {
                        LogHelper.ShowMsg("叫料失败 - 库位: " + storageCode + ", 物料号: " + goodsCode + ", 错误信息: " +
                                         (wmsResponse?.msg ?? "未知错误"));
                        // A null reply is stored as the JSON text null.
                        LogHelper.SaveWebApiResLogo(AID, JsonConvert.SerializeObject(wmsResponse));
                        return false;
                    }
                }
                else
                {
                    string errorMsg = string.Format("叫料HTTP请求失败 - 库位: {0}, 物料号: {1}, 状态码: {2}, 响应: {3}",
                        storageCode, goodsCode, response.StatusCode, responseContent);
                    LogHelper.ShowMsg(errorMsg);
                    // For a non-2xx status, the stored response is this message, which includes
                    // the status name and the raw body.
                    LogHelper.SaveWebApiResLogo(AID, errorMsg);
                    return false;
                }
            }
            catch (System.Exception err)
            {
                string errorMsg = "叫料异常 - 库位: " + storageCode + ", 物料号: " + goodsCode + ", 异常详情: " + err.Message;
                LogHelper.ShowMsg(errorMsg);
                System.Console.WriteLine($"错误: {System.Reflection.MethodBase.GetCurrentMethod().Name} - {errorMsg}");

                // Skips the response save when the request save returned -1 or the exception came
                // before it. The branches above pass AID without this check.
                if (AID > 0)
                {
                    LogHelper.SaveWebApiResLogo(AID, errorMsg);
                }

                return false;
            }
        }

        /// <summary>
        /// 退料调用 - 同步调用入口
        /// </summary>
        public static bool MES_To_AGV_ReturnGoods(string storageCode, string goodsCode, int isEmpty)
        {
            try
            {
                // 同步调用异步方法
                var task = MES_To_AGV_ReturnGoods_Async(storageCode, goodsCode, isEmpty);
                // Same blocking pattern as the call-goods entry point, with escaping exceptions
                // wrapped in AggregateException.
                task.Wait();
                return task.Result;
            }
            catch (System.Exception ex)
            {
                // 0 maps to the first label and every other value to the second. The label only
                // feeds log text; the raw number is what gets sent.
                string emptyTypeDesc = isEmpty == 0 ? "空托" : "余料";
                string errorMsg = string.Format(
                    "退料同步调用异常 - 库位: {0}, 物料号: {1}, 类型: {2}({3}), 异常: {4}",
                    storageCode, goodsCode, emptyTypeDesc, isEmpty, ex.Message);
                LogHelper.ShowMsg(errorMsg);
                System.Console.WriteLine($"错误: {System.Reflection.MethodBase.GetCurrentMethod().Name} - {errorMsg}");
                return false;
            }
        }

        /// <summary>
        /// 退料调用 - 异步核心实现
        /// </summary>
        private static async Task<bool> MES_To_AGV_ReturnGoods_Async(string storageCode, string goodsCode, int isEmpty)
        {
            int AID = -1;
            try
            {
                string emptyTypeDesc = isEmpty == 0 ? "空托" : "余料";
                string WMSIPPort = ConfigurationManager.AppSettings["AGVIPPort"];
                // Same host setting as call-goods; only the path differs.
                string url = "http://" + WMSIPPort + "/wms/apiForThirdPartySys/returnGoods";
                

                // 构建请求数据
                MES_To_AGV_ReturnGoods_Req requestData = new MES_To_AGV_ReturnGoods_Req
                {
                    storageCode = storageCode,
                    goodsCode = goodsCode,
                    isEmpty = isEmpty
                };
                

                // isEmpty is an int, so it is serialized as a JSON number, not a string.
                string JSON = JsonConvert.SerializeObject(requestData);
                LogHelper.ShowMsg("发起退料请求 - 库位: " + storageCode + ", 物料号: " + goodsCode +
                                 ", 类型: " + emptyTypeDesc + "(" + isEmpty + ") -> Send【" + url + "】" + JSON);

                // 保存请求日志
                AID = LogHelper.SaveWebApiReqLogo(url, JSON);

                // 发送HTTP请求
                StringContent content = new StringContent(JSON, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                LogHelper.ShowMsg("退料响应 - 库位: " + storageCode + ", 物料号: " + goodsCode +
                                 ", 类型: " + emptyTypeDesc + "(" + isEmpty + ") -> Response【" + url + "】" + responseContent);

                if (response.IsSuccessStatusCode)
                {
                    // 解析响应数据
                    var wmsResponse = JsonConvert.DeserializeObject<WmsApiResponse>(responseContent);

                    // Same success rule as call-goods: the body's code must be 200, and a null
                    // body fails.
                    if (wmsResponse != null && wmsResponse.code == 200)
                    {
                        LogHelper.ShowMsg("退料成功 - 库位: " + storageCode + ", 物料号: " + goodsCode +
                                         ", 类型: " + emptyTypeDesc + "(" + isEmpty + "), 响应消息: " + wmsResponse.msg);
                        LogHelper.SaveWebApiResLogo(AID, JsonConvert.SerializeObject(wmsResponse));
                        return true;
                    }
                    else
                    {
                        LogHelper.ShowMsg("退料失败 - 库位: " + storageCode + ", 物料号: " + goodsCode +
                                         ", 类型: " + emptyTypeDesc + "(" + isEmpty + "), 错误信息: " + (wmsResponse?.msg ?? "未知错误"));
                        LogHelper.SaveWebApiResLogo(AID, JsonConvert.SerializeObject(wmsResponse));
                        return false;
                    }
                }
                else
                {
                    // StatusCode formats as its enum name, so a 404 reply is written as NotFound.
                    string errorMsg = string.Format("退料HTTP请求失败 - 库位: {0}, 物料号: {1}, 类型: {2}({3}), 状态码: {4}, 响应: {5}",
                        storageCode, goodsCode, emptyTypeDesc, isEmpty, response.StatusCode, responseContent);
                    LogHelper.ShowMsg(errorMsg);
                    LogHelper.SaveWebApiResLogo(AID, errorMsg);
                    return false;
                }
            }
            catch (System.Exception err)
            {
                // Recomputed because the label from the try block is out of scope here.
                string emptyTypeDesc = isEmpty == 0 ? "空托" : "余料";
                string errorMsg = string.Format("退料异常 - 库位: {0}, 物料号: {1}, 类型: {2}({3}), 异常详情: {4}",
                    storageCode, goodsCode, emptyTypeDesc, isEmpty, err.Message);
                LogHelper.ShowMsg(errorMsg);
                System.Console.WriteLine($"错误: {System.Reflection.MethodBase.GetCurrentMethod().Name} - {errorMsg}");

                // Same guard as call-goods: no response row is written without a saved request id.
                if (AID > 0)
                {
                    LogHelper.SaveWebApiResLogo(AID, errorMsg);
                }

                return false;
            }
        }


    }
}
