/*
 * Dispatches station page messages of the form MES|command|station|value. The command and station
 * fields are picked out and routed by command prefix, either to the material-pull handler or to
 * the special-function handler.
 */
namespace MesWebFun_base
{
    /// <summary>
    /// 工位页面消息接口：MES|命令|工位号|值 → 命令的资源回复（无回复为 ""）
    /// </summary>
    public class MisWebInterface
    {
        public string WebSocket_Function(string message)
        {
            // The message needs at least three '|'-separated fields, and only fields 1 and 2 are
            // passed on.
            string[] messageArray = message.Split('|');
            return new MesWebFun_base().ProcessRequest(messageArray[1], messageArray[2]);
        }
    }

    /// <summary>
    /// 页面命令分发：AMES_* 为物料拉动，其余为特殊功能
    /// </summary>
    public class MesWebFun_base
    {
        public string ProcessRequest(string cmd, string opName)
        {
            if (cmd.StartsWith("AMES_"))
            {
                return MesWebFun_MateriallPull.MesWebFun_MateriallPull.MateriallFuctionRequstBase(cmd, opName);
            }
            return MesWebFun.MesWebFun_Special.SpecialFuctionRequstBase(cmd, opName);
        }
    }
}
