/*
 * Hooks into the PLC link form's tag-change callback, logs each change to the console, and passes
 * the event arguments on to whatever handler is stored in the static
 * D_OPCTagData_TagDataOnChangeMIS.
 */
using DoWhatPlc;
using MesWork;
using OpcData;
using System;

namespace MesDataFunction
{
    public class MesWorkPlc : PlcLinkForm
    {
        //低周期委托
        public static Action<CustomeEvetnArgs> D_OPCTagData_TagDataOnChangeMIS;
        #region 业务执行模块
        /// <summary>
        /// 前端的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OPCTagData_TagDataOnChangeMIS(object sender, CustomeEvetnArgs e)
        {
          
            Console.WriteLine($"【【{e.TagName}【【{e.TagValueBefore}->{e.TagValue}【【{e.TagKeepTime}");


            // When no handler is assigned, the change is only logged.
            if(D_OPCTagData_TagDataOnChangeMIS!=null)
            D_OPCTagData_TagDataOnChangeMIS.Invoke(e);
        }
        #endregion

        #region Plc服务状态
        /// <summary>
        /// PLC service state events are received but ignored.
        /// </summary>
        public override void PlcStateEvent(object sender, PlcStateEvetnArgs eState)
        {
        }



        #endregion
    }
}
