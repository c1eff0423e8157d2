using System;
using AgvWms;
using WebApi.Helpers;
using WebApi.Models;
using WebApiCall;
using Xunit;

namespace Mes.Tests
{
    public class AgvTests
    {
        private static readonly Lazy<WmsServer> Wms = new Lazy<WmsServer>(() =>
        {
            var wms = new WmsServer("127.0.0.1:9602");
            wms.Start();
            return wms;
        });

        private static object[] Log(string request) => Line.Row("SELECT 接口地址, 接口类型, 响应内容 FROM 接口_IOT接口交互日志 WHERE 请求内容 = '" + request + "' ORDER BY AID DESC");

        [Fact]
        public void CallAndReturnGoods_ReachTheWms_AndAreLogged()
        {
            WmsServer wms = Wms.Value;
            string storage = "S-" + DateTime.Now.Ticks;
            Assert.True(AGVWebApiCall.MES_To_AGV_CallGoods(storage, "G-1"));
            Assert.True(AGVWebApiCall.MES_To_AGV_ReturnGoods(storage, "G-2", 0));

            string call = "{\"storageCode\":\"" + storage + "\",\"goodsCode\":\"G-1\"}";
            string back = "{\"storageCode\":\"" + storage + "\",\"goodsCode\":\"G-2\",\"isEmpty\":0}";
            Assert.Contains("/wms/apiForThirdPartySys/callGoods " + call, wms.Requests);
            Assert.Contains("/wms/apiForThirdPartySys/returnGoods " + back, wms.Requests);
            Assert.Equal(new object[] { "http://127.0.0.1:9602/wms/apiForThirdPartySys/callGoods", 2, "{\"code\":200,\"msg\":\"叫料任务已下达\",\"data\":null}" }, Log(call));
            Assert.Equal("{\"code\":200,\"msg\":\"退料任务已下达\",\"data\":null}", Log(back)[2]);
        }

        [Fact]
        public void EmptyGoodsCode_IsRefusedByTheWms()
        {
            Assert.NotNull(Wms.Value);
            Assert.False(AGVWebApiCall.MES_To_AGV_CallGoods("S-E", ""));
        }

        [Fact]
        public void ValidateRequired_NamesTheEmptyProperty()
        {
            Assert.False(ValidationHelper.ValidateRequired(new MES_To_AGV_CallGoods_Req { storageCode = "S-1", goodsCode = "" }, out string message));
            Assert.Equal("【goodsCode不能为空】", message);
            Assert.True(ValidationHelper.ValidateRequired(new MES_To_AGV_CallGoods_Req { storageCode = "S-1", goodsCode = "G" }, out _));
        }
    }
}
