/*
 * Sets up the MES server before its window opens. Main runs Start to completion first, and Start
 * blocks on the MQTT client's StartAsync task. Only after that does Main enter the MesWorkPlc
 * form's message loop.
 */
using System;
using System.Windows.Forms;
using bizFacade;
using MesDataFunction;
using MesServerWork;
using MisDataSaveDate;
using Newtonsoft.Json;

namespace MesServer
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Start();
            Application.Run(new MesWorkPlc());
        }

        /// <summary>
        /// 加载基础数据，连接 MQTT，PLC 变量变化按 PLC|变量号|工位号|CustomeEvetnArgs 分发给工位程序
        /// </summary>
        public static void Start()
        {
            LoadTagTypeCodeID.Load(BaseDataSystemMES.dt_TagTypeDataType());
            MIS_BASE.InitHashtableTagID();
            MIS_BASE.BasicDataTagValue = BaseDataSystemMES.dt_Signal();
            FuntionMesRead.GetAlarmInit();
            MesWorkMqtt.Mqtt.StartAsync().Wait();
            // For example, TagID 12 and OpName OP10 give "PLC|12|OP10|{...}", with the JSON of the
            // whole event as the last field.
            MesWorkPlc.D_OPCTagData_TagDataOnChangeMIS = e => MIS_BASE.FunWork("PLC|" + e.TagID + "|" + e.OpName + "|" + JsonConvert.SerializeObject(e));
        }
    }
}
