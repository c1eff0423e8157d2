/*
 * Links station PLC signals, a web monitor and the MES database for an assembly line. Static
 * handlers such as Barcode, WebSubmit, MesReadOver and EngineTypeGetOver_PLC_Work take a station
 * name and a tag value. They query or update the database through bizFacade and set PLC handshake
 * tags through the Read_/Write_ wrappers. They report progress as "MES|command|station|value"
 * strings, which asyncSendMessage publishes to MQTT and passes to the web interface. Each wrapper
 * turns a tag-type name into a numeric code through hashtable_TagType and then calls PlcLinkForm;
 * the per-station tables built by InitHashtableTagID feed the handlers and GetHashtableList, while
 * FunWork hands raw messages to per-station plug-in assemblies loaded by reflection.
 */
using DoWhatPlc;
using MesWebFun_base;
using MesWork;
using MesWorkMqtt;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MesServerWork
{
    /// <summary>
    /// Nearly all state is static, so every station and every thread shares the same lookup tables,
    /// locks and web interface object. Only the machine-plan delegate and its timer belong to an
    /// instance.
    /// </summary>
    public class MIS_BASE
    {
        /// <summary>
        /// Callback with the same parameter list as MachinePlan; InitMachinePlan stores an instance
        /// of it in machinePlan_Invoke.
        /// </summary>
        public delegate void MachinePlan_Invoke(string OpName, string MachineType, string PlanID);
        public delegate void DemoHandler(object sender, CustomeEvetnArgs e);
        /// <summary>
        /// Serializes the three asyncSendMessage variants, so only one outgoing message is built
        /// and sent at a time across all stations, including the blocking web call inside
        /// asyncSendMessage.
        /// </summary>
        private static readonly object locker = new object();
        public static DataTable BasicDataTagValue;
        public static DataTable BasicDataTagValueUpDown;
        /// <summary>
        /// Read once, when the type is first used, from the MqttTargetTopic application setting.
        /// Each message goes to this prefix plus "/" plus the station name. If the key is absent
        /// the value is null, and string concatenation treats null as empty, so the topic becomes
        /// "/OP10" for a station named OP10.
        /// </summary>
        public static string MqttTargetTopic = ConfigurationManager.AppSettings["MqttTargetTopic"];
        /// <summary>
        /// Keyed by the MesDll name taken from hashtable_MesDll, with the loaded Assembly as the
        /// value. FunWork uses this table as its own lock object while filling it, so any other
        /// code that adds entries should lock on it too.
        /// </summary>
        public static Hashtable Hashtable_assembly = new Hashtable();
        /// <summary>
        /// Holds one FunctionMES instance per MesDll name, created next to the assembly load in
        /// FunWork and only read or written while the Hashtable_assembly lock is held.
        /// </summary>
        private static Hashtable hashtable_FunctionMES = new Hashtable();//MesDll与其FunctionMES

        /// <summary>
        /// 消息分发：第3段为工位号，由 hashtable_MesDll 取该工位的程序集（从程序目录加载一次，存于 Hashtable_assembly），
        /// 每个程序集一个 MesServerFunctions.FunctionMES，调用 FunWork
        /// </summary>
        public static void FunWork(string message)
        {
            // MessageText.GetCmdStringList splits the raw message into segments; FunWork accepts
            // only a list of exactly four, with the station name in the third.
            List<string> cmdSplit = MessageText.GetCmdStringList(message);
            // Both failure cases come out as "": a segment count other than four, or a station map
            // not yet built by InitHashtable_MesServerCode. An unknown station also gives "",
            // because the Hashtable returns null and Convert.ToString(null) yields an empty
            // string. All three drop the message with a console line.
            string mesDll = cmdSplit.Count == 4 && hashtable_MesDll != null ? Convert.ToString(hashtable_MesDll[cmdSplit[2]]) : "";
            if (mesDll == "")
            {
                Console.WriteLine("未知工位，丢弃消息：" + message);
                return;
            }
            object functionMES;
            // Loading and instance creation happen inside this lock, so two first messages for the
            // same plug-in arriving together load the assembly and create FunctionMES once. Later
            // messages only read the cached instance.
            lock (Hashtable_assembly)
            {
                if (!Hashtable_assembly.ContainsKey(mesDll))
                {
                    // The file is looked up as "<MesDll>.dll" in the application base directory.
                    // If LoadFrom throws (missing or invalid file), the exception leaves FunWork
                    // and nothing is cached for that name, so the next message tries again.
                    Hashtable_assembly[mesDll] = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mesDll + ".dll"));
                    // The plug-in must contain a public type with the full name
                    // MesServerFunctions.FunctionMES and a parameterless constructor.
                    // Assembly.CreateInstance returns null when the type is not found, and the
                    // GetType call below then throws.
                    hashtable_FunctionMES[mesDll] = ((System.Reflection.Assembly)Hashtable_assembly[mesDll]).CreateInstance("MesServerFunctions.FunctionMES");
                }
                functionMES = hashtable_FunctionMES[mesDll];
            }
            // The call runs outside the lock, so plug-in work for different stations, or several
            // messages for one station, can overlap. Each plug-in must therefore guard its own
            // state. Exceptions thrown inside the plug-in arrive wrapped in
            // TargetInvocationException and are not caught here.
            functionMES.GetType().GetMethod("FunWork").Invoke(functionMES, new object[] { message });
        }
        /// <summary>
        /// Station name to the integer "save data through the monitoring system" setting, filled by
        /// InitHashtableTagID and handed unchanged to QualityDataSaveList and HashtableList.
        /// </summary>
        public static Hashtable hashtable_tagTable_OpName_SaveData = null;
        public static Hashtable hashtable_tagTable_TagID_TagOrderBy;//存放工位号变量号和变量排序列
        public static Hashtable hashtable_tagTable_TagID_TagItemOrderBy;//存放工位号变量号和变量排序列
        public static Hashtable hashtable_tagTable_TagID_TagProperty;//存放变量号的变量特点
        /// <summary>
        /// Despite its name it maps an integer engine type code to the text ID column. It is filled
        /// in InitHashtable_QualityData_GoodBad with int keys, so lookups must use a boxed int and
        /// not a string.
        /// </summary>
        public static Hashtable hashtable_EngineTypeID =null;//存放发动机机型代码和发动机型号的hashTable
        /// <summary>
        /// Station name to the integer on/off-line type, filled in InitHashtableTagID.
        /// </summary>
        public static Hashtable hashtableOpName_OpType = null;
        public static Hashtable hashtableOpName_LedID;//工位号对应的大屏幕代码hashTable
        public static Hashtable hashtableOpName_LedID_Port;//工位号对应的大屏幕显示产量端口hashTable
        public static Hashtable hashtableOpName_AndonID;//工位号对应的andon大屏幕hashTable
        public static Hashtable hashtableOpName_AndonID_Port;//工位号对应的andon大屏幕端口hashTable
        public static Hashtable hashtableOpName_IsPrinter;
        public static Hashtable hashtableOpName_IsPrinter_Port;
        public static Hashtable hashtableOpName_TargetTime;
        public static Hashtable hashtableOpName_LineType;
        public static Hashtable hashtableOpName_IsHaveComputer;
        /// <summary>
        /// The TagID tables from here on are keyed by TagID as a string
        /// (dt.Rows[i]["TagID"].ToString()). A Hashtable compares keys by object equality, so a
        /// lookup with an int TagID misses every entry.
        /// </summary>
        public static Hashtable hashtableTagID_TagName = null;//存放变量号和变量名的HashTable
        public static Hashtable hashtableTagID_OpName = null;//存放变量号和工位号的HashTable
        public static Hashtable hashtableTagID_OpNameFrom = null;//存放变量号和检测工位号的HashTable
        private static Hashtable hashtableTagID_OpName_Name = null;//存放变量号和变量名的HashTable
        public static Hashtable hashtableTagID_ShaftID = null;//存放变量号和测量位置的HashTable
        public static Hashtable hashtableTagID_ItemVale = null;//存放变量号和测量项目的HashTable
        public static Hashtable hashtable_tagTable_TagID_TagTypeID_All;
        /// <summary>
        /// The m_ station tables are created fresh by InitHashtableTagID; the status ones further
        /// down are seeded per station with 0 or with one shared startup timestamp.
        /// </summary>
        public static Hashtable m_MachineStatus_OpName = null;
        public static Hashtable m_WorkStart_OpName = null;//存放工位号和工位开始开关量的HashTable
        public static Hashtable m_WorkStart_OpName_Time = null;//存放工位号和工位开始时间的HashTable
        public static Hashtable m_WorkStart_OpName_PartMoveDirection;//零件行进方向
        public static Hashtable m_EngineTrace_OpName = null;
        public static Hashtable m_EngineTrace_OpName_Time = null;
        public static Hashtable m_QualityMask_OpName = null;
        public static Hashtable m_EngineNumberType_OpName = null;
        public static Hashtable m_EngineNumber_OpName = null;
        public static Hashtable m_OrderForm_OpName = null;
        public static Hashtable m_OperatorCode_OpName = null;
        /// <summary>
        /// Nested map built in InitHashtable_QualityData_GoodBad: station name to a Hashtable whose
        /// keys are integer source TagIDs, each holding a Hashtable of the integer TagIDs belonging
        /// to that source.
        /// </summary>
        public static Hashtable hashtable_QualityData_GoodBad_MIS_OpName = null;
        /// <summary>
        /// Integer TagID to its column position text, from the B5A tag query in
        /// InitHashtable_QualityData_GoodBad.
        /// </summary>
        public static Hashtable hashtable_QualityData_GoodBad_Index = null;
        public static Hashtable hashtable_MesServerCode = null; //工位号与MesServerCode
        /// <summary>
        /// FunWork depends on this table; it stays null until InitHashtable_MesServerCode runs, and
        /// until then every message is dropped as coming from an unknown station.
        /// </summary>
        public static Hashtable hashtable_MesDll = null; //工位号与MesDll
        public static Hashtable hashtable_IsAllowWork = null;//工位号与是否充许工作
        public static Hashtable hashtable_IsConfirmOkGo = null;
        public static Hashtable hashtable_workStepProperty;//工位号与工步属性
        public static Hashtable hashtable_WorkGroupIndex = null;//工位号与工步组号
        public static Hashtable hashtable_OpNameRepair = null;//工位号与返修工位号
        /// <summary>
        /// This table and the three that follow cache the last engine data handed over by the PLC
        /// for each station. SaveMobyMessage updates only stations that already have a key, so only
        /// stations returned by GetMesServerCodeFromMIS are ever tracked.
        /// </summary>
        public static Hashtable hashtable_EngineGetOver_EngineTypeID = null;//工位号与发动机型号读取完成发动机型号
        public static Hashtable hashtable_EngineGetOver_EngineType = null;//工位号与发动机型号读取完成发动机型号
        public static Hashtable hashtable_EngineGetOver_EngineID = null;//工位号与发动机型号读取完成发动机ID
        public static Hashtable hashtable_EngineGetOver_OrderForm = null;
        /// <summary>
        /// Seeded with 0 for each station in InitHashtable_MesServerCode and shared by reference
        /// through HashtableList.hashtable_QualityMesRead_Temp.
        /// </summary>
        public static Hashtable hashtable_QualityMesRead = null;
        /// <summary>
        /// Each station gets its own new all-false bool[16], so stations never share one array.
        /// </summary>
        public static Hashtable hashtable_CheckMaterial = null;//工位号与检测开关量
        public static Hashtable hashtable_PalletInfo = null;//工位号与托盘信息
        /// <summary>
        /// These _Time tables and the matching value tables below are seeded once in
        /// InitHashtableTagID; nothing in this class changes them afterwards.
        /// </summary>
        public static Hashtable m_MachineStatusPutOn_OpName_Time = null;
        public static Hashtable m_MachineStatusWorkOn_OpName_Time = null;
        public static Hashtable m_MachineStatusAlarm_OpName_Time = null;
        public static Hashtable m_MachineStatusNoPart_OpName_Time = null;
        public static Hashtable m_MachineStatusBlock_OpName_Time = null;
        public static Hashtable m_PartPalletStatus_OpName = null;
        public static Hashtable m_PartPalletStatus_OpName_Time = null;
        public static Hashtable m_MachineStatusPutOn_OpName = null;
        public static Hashtable m_MachineStatusWorkOn_OpName = null;
        public static Hashtable m_MachineStatusAlarm_OpName = null;
        public static Hashtable m_MachineStatusNoPart_OpName = null;
        public static Hashtable m_MachineStatusBlock_OpName = null;
        public static NameValueCollection hashtable_TagTypeTagName = null;//存放变量类型名的HashTable
        public static NameValueCollection hashtable_TagTypeDataType = null;
        /// <summary>
        /// Tag-type name to numeric tag-type code, the lookup behind every Read_ and Write_
        /// wrapper; this class reads it but never fills it. A missing name gives null, which
        /// Convert.ToInt32 turns into code 0. A null collection makes reads return "-1" and makes
        /// writes do nothing.
        /// </summary>
        public static NameValueCollection hashtable_TagType = null;//存放变量类型名的HashTable
        /// <summary>
        /// Built in InitHashtableTagID with keys of the form "&lt;station&gt;_&lt;tag type
        /// code&gt;" and the TagID as value, e.g. "OP10_39" to "1234".
        /// </summary>
        public static NameValueCollection hashtable_TagTypeID_OpName_ToTagID = null;
        public static NameValueCollection hashtable_TagTypeChange = null;
        public static NameValueCollection hashtable_WebTagTypeChange = null;
        public static NameValueCollection hashtable_MesTagTypeChange = null;
        /// <summary>
        /// Each handler has its own lock, so one handler is serialized across all stations, while
        /// different handlers can run at the same time, even for the same station. FalseGO and
        /// ConfirmOkGo share lockerConfirmOkGo.
        /// </summary>
        private static object lockerConfirmOkGo = new object();
        private static object lockerMesReadOver = new object();
        private static object lockerBarcode = new object();
        private static object lockerWebSubmit = new object();
        private static object lockerFalseGO = new object();
        private static object lockerWorkStart = new object();
        private static object lockerMaterial_Insert = new object();
        private static object lockerEngineTypeGetOver_PLC_Work = new object();
        /// <summary>
        /// A single shared instance; its WebSocket_Function is called only from asyncSendMessage,
        /// under locker.
        /// </summary>
        private static MisWebInterface misWebInterface = new MisWebInterface();


        #region 处理工位联网AJAX数据
        /// <summary>
        /// Set by InitMachinePlan; nothing in this class invokes it.
        /// </summary>
        public MachinePlan_Invoke machinePlan_Invoke;
        /// <summary>
        /// Created by InitMachinePlan. As a Windows Forms timer it raises Tick through the message
        /// loop of the thread that created it.
        /// </summary>
        private System.Windows.Forms.Timer timer_Machine;

        /// <summary>
        /// Serializes ReadPLC_Sync_DataList_MesRead_ByOnlyDataGroup so that only one block read and
        /// triple-grouping pass runs at a time.
        /// </summary>
        private static readonly object l = new object();

        /// <summary>
        /// Handles a scanned barcode for a station, reached through fun_Barcode on a thread-pool
        /// thread. The argument must be a CustomeEvetnArgs with OpName and TagValue (the code). The
        /// database decides whether the code is valid, and the PLC flag plus the can-work check
        /// decide whether fixing is released.
        /// </summary>
        public static void Barcode(object e)
        {
            lock (lockerBarcode)
            {
                // Any failure (a wrong argument type, a database error, a format error in a PLC
                // read) is swallowed by the empty catch, so the station simply gets no reply.
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var order = Convert.ToString(t.TagValue);
                    var st = "";
                    var isCanMaterial = false;
                    bool PartLoad;
                    // Reads the EngineTypeGetOverPLC tag, which the PLC raises once it has handed
                    // over the engine type; it is read before the database update and used
                    // afterwards to decide the branch.
                    Read_EngineGetOver_PLC(opName, out PartLoad);
                    // The database records the material and reports through isCanMaterial whether
                    // the code was accepted; a rejected code stops here with a notice and no
                    // further PLC writes.
                    bizFacade.BaseDataSystemMES.PartMaterial_DM_Update(opName, order, out isCanMaterial);
                    if (isCanMaterial == false)
                    {
                        AsyncSendMessage_Notice(opName, "条码无效,请确认");
                        return;
                    }
                    // Tells the monitor to refresh the material list for this station before the
                    // work check.
                    SendInfomation("MaterialList", "1", opName);
                    int isCanWork;
                    bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(opName, out isCanWork);
                    // isCanMaterial is already true at this point, so the outcome turns on
                    // PartLoad and then on the database's can-work answer: insert the material and
                    // release fixing when it is 1, otherwise ask for more scanning.
                    if (PartLoad && isCanMaterial)
                    {
                        if (isCanWork == 1)
                        {
                            bizFacade.BaseDataSystemMES.Material_Insert(opName, 1);
                            Write_FixAllow(opName, true);
                        }
                        else
                        {
                            AsyncSendMessage_Notice(opName, "请扫描物料！");
                        }
                    }
                    else
                    {
                        AsyncSendMessage_Notice(opName, "PLC未传递机型");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Handles the confirm signal for a station: a TagValue of 1 refreshes the material and
        /// order lists and then raises MaterialVerifyOver on the PLC. Other integers do nothing,
        /// and a value that does not convert to int throws and is swallowed.
        /// </summary>
        public static void ConfirmOkGo(object e)
        {
            lock (lockerConfirmOkGo)
            {
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var intValue = Convert.ToInt32(t.TagValue);
                    if (intValue == 1)
                    {
                        // Sendmessage("24", "11") sends MaterialList with 1 and then OrderFormList
                        // with 1, one character of each string per message.
                        Sendmessage("24", "11", opName);
                        Write_MaterialVerifyOver(opName, true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// OK物料上料完成执行
        /// </summary>
        /// <param name="?"></param>
        public static void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            // Runs the whole engine-type handover for one station under a single lock, so two
            // handovers never interleave. There is no try/catch here: database or PLC-format
            // exceptions go back to the caller, and WebSubmit swallows them when it is the caller.
            lock (lockerEngineTypeGetOver_PLC_Work)
            {
                int IsCanWork;
                int repairStatus = 0;
                int palletInfo = 1;
                // A type code of zero or below means the PLC sent no engine type; the station gets
                // a notice and nothing is written to the database.
                if (EngineTypeID <= 0)
                {
                    AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                    return;
                }
                DataTable dt;
                // When the database already knows this engine ID, the order number from its first
                // row replaces the OrderForm passed in; otherwise the caller's value is kept.
                bizFacade.BaseDataSystemMES.GetEngineID_Select(OpName, EngineID, out dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    OrderForm = Convert.ToString(dt.Rows[0]["订单号"]);
                }
                // The handover is stored in the database before it is cached in memory by
                // SaveMobyMessage, so both hold the same order number.
                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, OrderForm, EngineTypeID, EngineType, EngineID, PartPallet_Code, 0, 0, "");
                SaveMobyMessage(OpName, EngineTypeID, EngineType, EngineID, OrderForm);
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                // "5123" with "1111" sends ShowMoby, ProcessList, MaterialList and PicShow, each
                // with value 1, in that order, so the monitor reloads the new engine's data.
                Sendmessage("5123", "1111", OpName);

                // Pallet info and repair status are read from the PLC after the refresh messages
                // and passed straight to the monitor as QualityMask and RepairPartStatusPLC.
                Read_PalletInfo(OpName, out palletInfo);
                Read_RepairStatus_PLC(OpName, out repairStatus);

                SendInfomation("QualityMask", Convert.ToString(palletInfo), OpName); ;
                SendInfomation("RepairPartStatusPLC", Convert.ToString(repairStatus), OpName); ;

                // A pallet info value of 2 finishes material verification at once and tells the
                // monitor NgGO. The material push and the can-work check below are skipped. Any
                // other value, including a failed read, continues.
                if (palletInfo == 2 )
                {
                    Write_MaterialVerifyOver(OpName, true);
                    SendInfomation("NgGO", "1", OpName);
                    return;
                }
                
                // Material status is written before the can-work query, because
                // MesServer_Judge_IsCanWork reads what was just inserted; only a result of 1
                // releases fixing.
                bizFacade.BaseDataSystemMES.MaterialPush_EngineIDStatus_Insert(OpName);
                bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out IsCanWork);
                if (IsCanWork == 1)
                {
                    Write_FixAllow(OpName, true);
                }
                else
                {
                    AsyncSendMessage_Notice(OpName, "请扫描物料！");
                }
            }
        }

        /// <summary>
        /// Copies the handover values into the four EngineGetOver caches. It builds the station
        /// tables first if they have never been built, and updates only stations that already have
        /// keys, so an unknown station is silently ignored.
        /// </summary>
        private static void SaveMobyMessage(string OpName, int engineTypeID, string engineType, string engineID, string orderForm)
        {
            // The EngineTypeID table stands for the whole set; InitHashtable_MesServerCode creates
            // all four caches together.
            if(hashtable_EngineGetOver_EngineTypeID == null)
            {
                InitHashtable_MesServerCode();
            }
            if (hashtable_EngineGetOver_EngineTypeID.ContainsKey(OpName))
            {
                hashtable_EngineGetOver_EngineTypeID[OpName] = engineTypeID;
            }
            if (hashtable_EngineGetOver_EngineType.ContainsKey(OpName))
            {
                hashtable_EngineGetOver_EngineType[OpName] = engineType;
            }
            if (hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
            {
                hashtable_EngineGetOver_EngineID[OpName] = engineID;
            }
            if (hashtable_EngineGetOver_OrderForm.ContainsKey(OpName))
            {
                hashtable_EngineGetOver_OrderForm[OpName] = orderForm;
            }
        }

        /// <summary>
        /// Replays the engine-type handover from the database record stored by
        /// OpName_MIS_MOBY_Insert and not from the PLC. It runs the full EngineTypeGetOver_PLC_Work
        /// sequence again, including the notices and refresh messages.
        /// </summary>
        private static void IsNeedRepaire_OK(string OpName)
        {
            string OrderForm = "";
            int EngineTypeID = 0;
            string EngineType = "";
            string EngineID = "";
            string PartPallet_Code = "";
            int PartSum = 0;
            string Remarks = "";
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out PartSum, out Remarks);
            // The stored pallet code is text; an empty or non-numeric value makes Convert.ToInt32
            // throw before the handover runs.
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }

        /// <summary>
        /// 物料缺少时点击继续执行
        /// </summary>
        /// <param name="e"></param>
        public static void FalseGO(object e)
        {
            // Same steps as ConfirmOkGo, and it takes the same lock, so a confirm and a continue
            // for any stations never run at once.
            lock (lockerConfirmOkGo)
            {
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var intValue = Convert.ToInt32(t.TagValue);
                    if (intValue == 1)
                    {
                        Sendmessage("24", "11", opName);
                        Write_MaterialVerifyOver(opName, true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 如果扫描完OK物料则写OK物料完成
        /// 如果扫描完NG物料则将物料存储到Table_MIS_StationMaterial_Not
        /// 如果扫描零件，如果缓存表或Table_MIS_ProductMaterial_Not中有物料，并且返修标志位不为4，工位选择为2，进行存储并发送缓存表中记录；
        ///                                                          为4时工位选择为0，不能连接其他工位；工位选择不为2，表示本工位线下重新工作
        /// </summary>
        /// <param name="OpName"></param>
        public static void Material_Insert(string OpName)
        {
            // Inserts material for a station and releases it when the database allows work and the
            // PLC has raised its handover flag. Both checks are read before anything is written.
            lock (lockerMaterial_Insert)
            {
                try
                {
                    int isCanWork;
                    bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out isCanWork);
                    
                    bool PartLoad;
                    Read_EngineGetOver_PLC(OpName, out PartLoad);
                    // On success the order of PLC writes is MaterialVerifyOver and then FixAllow,
                    // with the list refresh in between; if either check fails, only a notice is
                    // sent.
                    if (PartLoad && isCanWork == 1)
                    {
                        bizFacade.BaseDataSystemMES.Material_Insert(OpName, 1);
                        Sendmessage("24", "11", OpName);
                        Write_MaterialVerifyOver(OpName, true);
                        Write_FixAllow(OpName, true);
                    }
                    else
                    {
                        AsyncSendMessage_Notice(OpName, "请扫描物料！");
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// ok红灯
        /// </summary>
        /// <param name="e"></param>
        public static void MesReadOver(object e)
        {
            // Handles the PLC's MesReadOver flag: once it is set, the quality mask decides whether
            // the station continues as OK (ConfirmOkGo) or as NG (FalseGO), and the monitor is
            // told which.
            lock (lockerMesReadOver)
            {
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var intValue = t.TagValue.ToString();
                    // Accepts "1" or any casing of "true"; the single | evaluates both sides, so a
                    // null TagValue would already have failed on ToString above. Any other value
                    // leaves the PLC untouched.
                    if (intValue == "1" |
                        intValue.ToLower() == "true")
                    {
                        int rValue = 1;
                        // The initial 1 is always overwritten by Read_QualityMask, which returns 0
                        // when the PLC read fails, so a failed read takes the FalseGO path.
                        Read_QualityMask(opName, out rValue);
                        SendInfomation("ShowTimelyQuality", "1" + "&" + rValue.ToString(), opName);
                        if (rValue == 1)
                        {
                            Write_ConfirmOkGo(opName, true);
                        }
                        else
                        {
                            Write_FalseGO(opName, true);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The notice text goes only to the database; the message carries just
        /// "MES|Notice|&lt;station&gt;|1", so the monitor must fetch the text itself.
        /// </summary>
        private static void AsyncSendMessage_Notice(string opname, string notice)
        {
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string Message = "MES|Notice|" + opname + "|1";
            asyncSendMessage(Message);
        }

        /// <summary>
        /// Builds "MES|&lt;Command&gt;|&lt;OpName&gt;|&lt;Value&gt;" and returns the web
        /// interface's reply, e.g. ("NgGO", "1", "OP10") gives "MES|NgGO|OP10|1". Values that hold
        /// several fields use "&amp;" inside the last segment.
        /// </summary>
        public static string SendInfomation(string Command, string Value, string OpName)
        {
            string Message = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(Message);
        }

        private static string AsyncSendMessage(string Message)
        {
            return asyncSendMessage(Message);
        }

        /// <summary>
        /// Sends one message per character of MessageNumm, pairing each with the character at the
        /// same index in Value. Value must be at least as long as MessageNumm, or the indexer
        /// throws partway through, after the earlier messages are already sent.
        /// </summary>
        private static void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }

        /// <summary>
        /// Maps a single code character to a message command: '1' ProcessList, '2' MaterialList,
        /// '3' PicShow, '4' OrderFormList, '5' ShowMoby, '6' MaterialCheckPosition, '7' WorkStart,
        /// '9' ConfirmOkGo, 'a' FixAllow. '8' and any other character send nothing and return "".
        /// </summary>
        private static string Sendmessage(char Num, string Value, string OpName)
        {
            string Message;
            string result = "";
            switch (Num)
            {
                case '1':
                    Message = "MES|ProcessList|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '2':
                    Message = "MES|MaterialList|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '3':
                    Message = "MES|PicShow|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '4':
                    Message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '5':
                    Message = "MES|ShowMoby|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '6':
                    Message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '7':
                    Message = "MES|WorkStart|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case '8':
                    break;
                case '9':
                    Message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
                case 'a':
                    Message = "MES|FixAllow|" + OpName + "|" + Value;
                    result = AsyncSendMessage(Message);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends the station's two production counts as "first&amp;second", e.g.
        /// "MES|ActuallyCount|OP10|12&amp;3". It does so only when tagValue is 0, and any failure
        /// is swallowed.
        /// </summary>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            if (tagValue == 0)
            {
                try
                {
                    int firstCount = 0;
                    int secondCount = 0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out firstCount, out secondCount);
                    string Message = "MES|ActuallyCount|" + OpName + "|" + firstCount.ToString() + "&" + secondCount.ToString();
                    AsyncSendMessage(Message);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Central sender. The message must have at least three "|" segments, because segment 1 is
        /// the command and segment 2 the station; fewer segments throw IndexOutOfRangeException to
        /// the caller.
        /// </summary>
        public static string asyncSendMessage(string Message)
        {
            lock (locker)
            {
                string[] messageArray = Message.Split('|');
                string cmd = messageArray[1];
                string opName = messageArray[2];
                string topic = MqttTargetTopic + "/" + opName;
                // The MQTT publish runs on the thread pool, so the lock does not cover it, and the
                // call returns before it finishes. Messages published this way may arrive out of
                // the order they were sent in.
                Task.Run(() => Mqtt.Publish(topic, Message));
                // The web call runs synchronously under the lock, so every sender in the process
                // waits for it. Its reply is both returned and published again.
                string responseStr = misWebInterface.WebSocket_Function(Message);
                // A non-empty reply is published on the same topic as
                // "MES|<command>_Resources|<station>|<reply>", e.g. a reply to MaterialList goes
                // out as MaterialList_Resources.
                if (responseStr.Length > 0)
                {
                    Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
                }
                return responseStr;
            }
        }

        public static string asyncSendMessageDemo(string Message)
        {
            lock (locker)
            {
                string[] messageArray = Message.Split('|');
                string cmd = messageArray[1];
                string opName = messageArray[2];
                string topic = MqttTargetTopic + "/" + opName;
                string responseStr = "";
                return responseStr;
            }
        }

        /// <summary>
        /// Unlike asyncSendMessage, this publishes on the calling thread with QoS 0, skips the web
        /// interface and always returns "".
        /// </summary>
        public static string asyncSendMessageQos0(string Message)
        {
            lock (locker)
            {
                string[] messageArray = Message.Split('|');
                string cmd = messageArray[1];
                string opName = messageArray[2];
                string topic = MqttTargetTopic + "/" + opName;
                Mqtt.PublishQos0(topic, Message);
                return "";
            }
        }

        /// <summary>
        /// Entry point for commands submitted from the web monitor. TagValue must be
        /// "&lt;command&gt;|&lt;value&gt;", and the value may hold several "&amp;"-separated parts.
        /// The whole switch runs under lockerWebSubmit, so a command that sleeps delays every other
        /// station's submission.
        /// </summary>
        public static void WebSubmit(object e)
        {
            lock (lockerWebSubmit)
            {
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var rValue = Convert.ToString(t.TagValue);
                    var cmdValue = rValue.Split('|');
                    // Anything other than exactly one "|" is ignored, e.g. "Reset" or "A|B|C".
                    if (cmdValue.Length != 2) { return; }
                    var cmd = cmdValue[0].ToString();
                    var value = cmdValue[1].ToString();
                    // arrayLength counts the "&" parts; commands that expect a single value return
                    // when it is above 1, e.g. "Barcode|X&Y".
                    var valueArray = value.Split('&');
                    var arrayLength = valueArray.Length;
                    string EngineID = "";
                    // Builds the station caches on first use so that the engine ID lookup below
                    // has a table to read. The engine ID stays "" for stations without a cache
                    // entry.
                    if (hashtable_EngineGetOver_EngineTypeID == null)
                    {
                        MIS_BASE.InitHashtable_MesServerCode();
                    }
                    if (hashtable_EngineGetOver_EngineID.ContainsKey(opName))
                    {
                        EngineID = hashtable_EngineGetOver_EngineID[opName].ToString();
                    }
                    // A fresh argument object carrying only the value part, so Barcode receives
                    // the code without the "Barcode|" prefix.
                    CustomeEvetnArgs e1 = new CustomeEvetnArgs();
                    e1.OpName = opName;
                    e1.TagValue = value;
                    switch (cmd)
                    {
                        // The barcode is queued to the thread pool, so WebSubmit releases its lock
                        // before Barcode runs under its own.
                        case "Barcode":
                            if (arrayLength > 1) return;
                            MIS_BASE.fun_Barcode(e1);
                            break;
                        case "ConfirmOkGo":
                            // ConfirmOkGo and FalseGO both remove any NG record for the cached
                            // engine, while NgGO inserts one. Each of the three raises its own PLC
                            // flag and clears the other, so at most one of the two flags is left
                            // set by these commands.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(opName, EngineID);
                            Write_ConfirmOkGo(opName, true);
                            Write_FalseGO(opName, false);
                            break;
                        case "FalseGO":
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(opName, EngineID);
                            Write_FalseGO(opName, true);
                            Write_ConfirmOkGo(opName, false);
                            break;
                        case "NgGO":
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(opName, EngineID, "", "");
                            Write_FalseGO(opName, true);
                            Write_ConfirmOkGo(opName, false);
                            break;
                        case "OnLineState":
                            try
                            {
                                if (arrayLength > 1) return;
                                int OnLine = Convert.ToInt32(value);
                                // Only values at or below 2 are written, to the database and then
                                // to the PLC as Int16. A non-numeric value throws, and the inner
                                // catch swallows it.
                                if (OnLine <= 2)
                                {
                                    bizFacade.BaseDataSystemMES.IsOnLine_Update(opName, value.ToString());
                                    MIS_BASE.Write_OnLineState(opName, Convert.ToInt32(value));
                                }
                            }
                            catch
                            { }
                            break;
                        case "Reset":
                            SetMoby(opName);
                            break;
                        // Writing false before true gives the PLC a fresh rising edge, even when
                        // FixAllow was already set.
                        case "FixAllow":
                            Write_FixAllow(opName, false);
                            Write_FixAllow(opName, true);
                            break;
                        case "IsAutoGetEngineID":
                            if (arrayLength > 1) return;
                            MIS_BASE.Write_IsAutoGetEngineID(opName, Convert.ToInt32(value));
                            break;
                        // Echoes the PLC's own PartPalletGoOver value back: 1 stays 1, and any
                        // other value, including a failed read, is written as 0.
                        case "PartPalletGoOver":
                            int tagValue;
                            Read_PartPalletGoOver(opName, out tagValue);
                            if (tagValue == 1)
                            {
                                Write_PartPalletGoOver(opName, 1);
                            }
                            else
                            {
                                Write_PartPalletGoOver(opName, 0);
                            }
                            break;
                        case "SetMoby":
                            SetMoby(opName);
                            break;
                        case "RepairUplineMES":
                            Write_RepairUpline_MES(opName, true);
                            break;
                        case "CancelRepair":
                            break;
                        case "PartPalletCode":
                            break;
                        case "WritePartPalletCode":
                            if (arrayLength > 1) return;
                            Write_PalletCode(opName, Convert.ToInt32(value));
                            break;
                        case "Normal":
                            Write_Normal(opName, 1);
                            Write_UnNormal(opName, 0);
                            break;
                        case "UnNormal":
                            Write_Normal(opName, 0);
                            Write_UnNormal(opName, 1);
                            break;
                        // Pulses the PartLoadFinish tag (see Write_ResetDevice) high for one
                        // second. The sleep holds lockerWebSubmit the whole time.
                        case "ResetDevice":
                            Write_ResetDevice(opName, true);
                            Thread.Sleep(1000);
                            Write_ResetDevice(opName, false);
                            break;
                        // 1 marks the pallet with info 3, confirms the pallet update and replays
                        // the stored engine handover. 0 confirms the pallet and finishes material
                        // verification. Other numbers do nothing, and non-numeric text throws,
                        // which the outer catch swallows.
                        case "IsNeedRepaire":
                            {
                                if (Convert.ToInt32(value) == 1)
                                {
                                    Write_PalletInfo(opName, 3);
                                    Write_UpdatePalletOK(opName, true);
                                    IsNeedRepaire_OK(opName);
                                }
                                else if (Convert.ToInt32(value) == 0)
                                {
                                    Write_UpdatePalletOK(opName, true);
                                    Write_MaterialVerifyOver(opName, true);
                                }
                                else
                                {

                                }
                            }
                            break;
                        case "ContinueMatch":
                            // Sets the quality verify status flag for this station in the database
                            // layer; no PLC tag is written here.
                            bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(opName, true);
                            break;
                        case "IniSingalToWeb":
                            // Resends the current PLC handshake state so that a freshly opened
                            // monitor page can catch up.
                            MIS_BASE.InitializeSingalToWeb(opName);
                            break;
                        case "Reset_Engine":
                            MIS_BASE.SetMoby(opName);
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Hands the work to the thread pool, so the caller returns before the barcode is processed
        /// and any exception stays inside Barcode's own catch.
        /// </summary>
        public static void fun_Barcode(CustomeEvetnArgs e)//线程方式
        {
            ThreadPool.QueueUserWorkItem(Barcode, e);
        }

        /// <summary>
        /// Resets a station to its starting state. It clears the nine MES handshake flags, closes
        /// the engine in the database, reloads the four monitor lists and pulses the device reset
        /// for one second. Any failure stops the sequence where it happened and is swallowed.
        /// </summary>
        private static void SetMoby(string OpName)
        {
            try
            {
                Write_ClearMesMoby(OpName);
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                Sendmessage("5123", "1111", OpName);
                // The same one-second PartLoadFinish pulse as the ResetDevice command, done after
                // the flags are cleared so the PLC sees a clean state.
                Write_ResetDevice(OpName, true);
                Thread.Sleep(1000);
                Write_ResetDevice(OpName, false);
            }
            catch
            {

            }
        }

        
        /// <summary>
        /// 更新初始信号到监控端
        /// </summary>
        /// <param name="Opname"></param>
        private static void InitializeSingalToWeb(string Opname)
        {
            // All four flags are read first and sent afterwards, so the monitor gets one
            // consistent snapshot.
            bool WorkStart;
            Read_WorkStart(Opname, out WorkStart);
            bool FixAllow;
            Read_FixAllow(Opname, out FixAllow);
            bool PartLoad;
            Read_EngineGetOver_PLC(Opname, out PartLoad);
            bool MaterialVerifyOver;
            Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);
            // Only flags that read true are sent; a false flag sends nothing, so the monitor never
            // receives an off state from here. A set handover flag also triggers the four list
            // refreshes.
            if (WorkStart)
            {
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(WorkStart)), Opname);
            }
            if (PartLoad)
            {
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(PartLoad)), Opname);
                Sendmessage("5123", "1111", Opname);
            }
            if (FixAllow)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            if (MaterialVerifyOver)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }
        }

        private static void WorkStart(object e)
        {
            lock (lockerWorkStart)
            {
                try
                {
                    CustomeEvetnArgs t = (CustomeEvetnArgs)e;
                    var opName = Convert.ToString(t.OpName);
                    var intValue = Convert.ToInt32(t.TagValue);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-station tables from the MIS database, replacing every table reference
        /// rather than clearing the old objects, and then publishes the new references through the
        /// HashtableList _Temp fields. Callers holding the old tables keep stale copies.
        /// </summary>
        public static void InitHashtable_MesServerCode()
        {
            // All tables are replaced before any query runs, so a failure later leaves them empty
            // but not null.
            hashtable_MesServerCode = new Hashtable();
            hashtable_IsAllowWork = new Hashtable();
            hashtable_WorkGroupIndex = new Hashtable();
            hashtable_EngineGetOver_EngineTypeID = new Hashtable();
            hashtable_EngineGetOver_EngineType = new Hashtable();
            hashtable_EngineGetOver_EngineID = new Hashtable();
            hashtable_EngineGetOver_OrderForm = new Hashtable();
            hashtable_QualityMesRead = new Hashtable();
            hashtable_CheckMaterial = new Hashtable();
            hashtable_PalletInfo = new Hashtable();
            hashtable_IsConfirmOkGo = new Hashtable();
            hashtable_MesDll = new Hashtable();

            string OpName;
            string MesServerCode;
            string MesDll;
            string workStepProperty;
            string OpNameRepair;
            DataTable dt = bizFacade.BaseDataSystemMES.GetMesServerCodeFromMIS();
            // A null result leaves every station table empty; FunWork then drops all messages, and
            // SaveMobyMessage updates nothing.
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OpName = dt.Rows[i]["工位号"].ToString();
                    MesServerCode = dt.Rows[i]["MesServerCode"].ToString();
                    MesDll = dt.Rows[i]["MesDll"].ToString();
                    // Hashtable.Add throws on a repeated station name. The exception leaves this
                    // method with the tables only partly filled, and the later step that publishes
                    // the _Temp references is skipped.
                    hashtable_MesDll.Add(OpName, MesDll);
                    hashtable_MesServerCode.Add(OpName, MesServerCode);
                    hashtable_IsAllowWork.Add(OpName, 1);
                    hashtable_IsConfirmOkGo.Add(OpName, 0);
                    hashtable_PalletInfo.Add(OpName, 0);
                    hashtable_WorkGroupIndex.Add(OpName, 1);
                    hashtable_EngineGetOver_EngineTypeID.Add(OpName, 0);
                    hashtable_EngineGetOver_EngineType.Add(OpName, "");
                    hashtable_EngineGetOver_EngineID.Add(OpName, "");
                    hashtable_EngineGetOver_OrderForm.Add(OpName, "");
                    hashtable_QualityMesRead.Add(OpName, 0);
                    // Starting defaults for each station: work allowed 1, confirm 0, pallet info
                    // 0, work group 1, engine type 0, empty engine strings, quality read 0.
                    hashtable_CheckMaterial.Add(OpName, new bool[16]);
                }
            }
            // Stored by reference, so GetHashtableList and this class see the same objects, and
            // SaveMobyMessage's updates show through HashtableList.
            HashtableList.hashtable_MesServerCode_Temp = hashtable_MesServerCode;
            HashtableList.hashtable_MesDll_Temp = hashtable_MesDll;
            HashtableList.hashtable_EngineGetOver_EngineID_Temp = hashtable_EngineGetOver_EngineID;
            HashtableList.hashtable_EngineGetOver_EngineTypeID_Temp = hashtable_EngineGetOver_EngineTypeID;
            HashtableList.hashtable_EngineGetOver_EngineType_Temp = hashtable_EngineGetOver_EngineType;
            HashtableList.hashtable_EngineGetOver_OrderForm_Temp = hashtable_EngineGetOver_OrderForm;

            // Work-step property and repair-station tables come from separate queries; a repeated
            // station name in either also throws through Add.
            hashtable_workStepProperty = new Hashtable();
            dt = bizFacade.BaseDataSystemMES.GetworkStepPropertyFromMIS();
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OpName = dt.Rows[i]["工位号"].ToString();
                    workStepProperty = dt.Rows[i]["工步属性"].ToString();
                    hashtable_workStepProperty.Add(OpName, workStepProperty);
                }
            }

            hashtable_OpNameRepair = new Hashtable();
            dt = bizFacade.BaseDataSystemMES.GetOpNameRepairFromMIS();
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OpName = dt.Rows[i]["工位号"].ToString();
                    OpNameRepair = dt.Rows[i]["返修工位号"].ToString();
                    hashtable_OpNameRepair.Add(OpName, OpNameRepair);
                }
            }
            HashtableList.hashtable_OpNameRepair_Temp = hashtable_OpNameRepair;
            HashtableList.hashtable_workStepProperty_Temp = hashtable_workStepProperty;
            HashtableList.hashtable_QualityMesRead_Temp = hashtable_QualityMesRead;
            HashtableList.hashtable_IsAllowWork_Temp = hashtable_IsAllowWork;
            HashtableList.hashtable_WorkGroupIndex_Temp = hashtable_WorkGroupIndex;
        }

        /// <summary>
        /// Builds three int-keyed lookups for quality data: column position by TagID, ID by engine
        /// type code, and a nested station, source and tag map. The nested map runs one query per
        /// station and one more per source, so its cost grows with the number of sources.
        /// </summary>
        private static void InitHashtable_QualityData_GoodBad()
        {
            string value;
            int key;
            DataTable dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_All_B5A();
            hashtable_QualityData_GoodBad_Index = new Hashtable();
            DataTable dtOpName;
            DataTable dtSource;
            DataTable dtTag;
            string OpName;
            string dataSource;
            Hashtable hashtableSource;
            Hashtable hashtableTag;
            // The first two queries are not null-checked, so a null DataTable throws
            // NullReferenceException here and InitHashtableTagID stops before any later table is
            // built.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                key = Convert.ToInt32(dt.Rows[i]["TagID"]);
                value = dt.Rows[i]["列位置"].ToString();
                hashtable_QualityData_GoodBad_Index.Add(key, value);
            }

            hashtable_EngineTypeID = new Hashtable();
            dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_EngineTypeID();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                key = Convert.ToInt32(dt.Rows[i]["发动机机型代码"]);
                value = dt.Rows[i]["ID"].ToString();
                hashtable_EngineTypeID.Add(key, value);
            }

            // Only this part tolerates a null result; in that case the nested map is left empty.
            hashtable_QualityData_GoodBad_MIS_OpName = new Hashtable();
            dtOpName = bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_GoodBad_MIS_OpName_B5A();
            if (dtOpName != null)
            {
                for (int i = 0; i < dtOpName.Rows.Count; i++)
                {
                    // Each station gets its own source table. For example, station OP10 with
                    // sources whose TagIDs are 101 and 102 becomes OP10 mapped to {101: {tags of
                    // source 101}, 102: {tags of source 102}}.
                    hashtableSource = new Hashtable();
                    OpName = dtOpName.Rows[i]["工位号"].ToString();
                    dtSource = bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_GoodBad_MIS_OpName(OpName);
                    if (dtSource != null)
                    {
                        for (int j = 0; j < dtSource.Rows.Count; j++)
                        {
                            dataSource = dtSource.Rows[j]["数据来源"].ToString();
                            // Fetches the tags for this station and source; each TagID is stored
                            // as both key and value, so the inner table acts as a set.
                            dtTag = bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_GoodBad_MIS_OpName(OpName, dataSource);
                            hashtableTag = new Hashtable();
                            if (dtTag != null)
                            {
                                for (int k = 0; k < dtTag.Rows.Count; k++)
                                {
                                    key = Convert.ToInt32(dtTag.Rows[k]["TagID"]);
                                    hashtableTag.Add(key, key);
                                }
                            }
                            // The source row's own TagID is the key of the inner set; a source
                            // repeated for the same station makes Add throw.
                            key = Convert.ToInt32(dtSource.Rows[j]["TagID"]);
                            hashtableSource.Add(key, hashtableTag);
                        }
                    }
                    hashtable_QualityData_GoodBad_MIS_OpName.Add(OpName, hashtableSource);
                }
            }
        }

        /// <summary>
        /// 对各工位显示变量和变量分类进行处理
        /// </summary>
        public static void InitHashtableTagID()
        {
            // The quality tables are built first, then the station tables, then the tag and
            // station tables below. An exception in the first step means none of the later tables
            // are built.
            InitHashtable_QualityData_GoodBad();
            InitHashtable_MesServerCode();

            // Every table is replaced with a new empty instance before filling, so a second call
            // discards earlier contents and any previous references go stale.
            hashtable_tagTable_TagID_TagOrderBy = new Hashtable();
            hashtable_tagTable_TagID_TagItemOrderBy = new Hashtable();
            hashtable_tagTable_TagID_TagProperty = new Hashtable();
            hashtable_tagTable_OpName_SaveData = new Hashtable();
            m_MachineStatus_OpName = new Hashtable();
            m_EngineTrace_OpName = new Hashtable();
            m_EngineTrace_OpName_Time = new Hashtable();
            m_QualityMask_OpName = new Hashtable();
            hashtableOpName_TargetTime = new Hashtable();
            hashtableOpName_LineType = new Hashtable();
            hashtableOpName_IsHaveComputer = new Hashtable();
            m_EngineNumberType_OpName = new Hashtable();
            m_EngineNumber_OpName = new Hashtable();
            m_OrderForm_OpName = new Hashtable();
            m_OperatorCode_OpName = new Hashtable();
            hashtableTagID_TagName = new Hashtable();
            hashtableTagID_OpName = new Hashtable();
            hashtableTagID_OpNameFrom = new Hashtable();
            hashtableTagID_OpName_Name = new Hashtable();
            hashtableTagID_ShaftID = new Hashtable();
            hashtableTagID_ItemVale = new Hashtable();
            hashtable_tagTable_TagID_TagTypeID_All = new Hashtable();
            hashtableOpName_OpType = new Hashtable();
            hashtableOpName_LedID = new Hashtable();
            hashtableOpName_LedID_Port = new Hashtable();
            hashtableOpName_AndonID = new Hashtable();
            hashtableOpName_AndonID_Port = new Hashtable();
            hashtableOpName_IsPrinter = new Hashtable();
            hashtableOpName_IsPrinter_Port = new Hashtable();
            m_WorkStart_OpName_Time = new Hashtable();
            m_WorkStart_OpName = new Hashtable();
            m_MachineStatusPutOn_OpName_Time = new Hashtable();
            m_MachineStatusPutOn_OpName = new Hashtable();
            m_MachineStatusWorkOn_OpName_Time = new Hashtable();
            m_MachineStatusWorkOn_OpName = new Hashtable();
            m_MachineStatusAlarm_OpName_Time = new Hashtable();
            m_MachineStatusAlarm_OpName = new Hashtable();
            m_MachineStatusNoPart_OpName_Time = new Hashtable();
            m_MachineStatusNoPart_OpName = new Hashtable();
            m_MachineStatusBlock_OpName_Time = new Hashtable();
            m_MachineStatusBlock_OpName = new Hashtable();
            m_WorkStart_OpName_PartMoveDirection = new Hashtable();
            m_PartPalletStatus_OpName_Time = new Hashtable();
            m_PartPalletStatus_OpName = new Hashtable();


            // NameValueCollection.Add does not throw on a repeated key; it appends, so a repeated
            // "<station>_<code>" pair reads back as comma-joined TagIDs, e.g. "1234,1235".
            hashtable_TagTypeID_OpName_ToTagID = new NameValueCollection();

            string TagID;
            string TagName;
            string OpName;
            string ShaftID;
            string ItemVale;
            int TagTypeID;
            int tagItemOrderBy;
            int tagOrderBy;
            int tagProperty;
            DataTable dt;
            // One timestamp is taken before the loops, so every station's status and work-start
            // times start out equal.
            DateTime dateTimeForWorkStart = DateTime.Now;
            dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_All();
            // Each tag row fills the eight TagID tables with the TagID string as key; a repeated
            // TagID makes Add throw, and a non-numeric code, order or property column throws in
            // Convert.ToInt32.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TagID = dt.Rows[i]["TagID"].ToString();
                TagName = Convert.ToString(dt.Rows[i]["TagName"]);
                OpName = Convert.ToString(dt.Rows[i]["工位号"]);
                ShaftID = Convert.ToString(dt.Rows[i]["测量位置"]);
                ItemVale = Convert.ToString(dt.Rows[i]["测量项目"]);
                TagTypeID = Convert.ToInt32(dt.Rows[i]["变量类型代码"]);
                tagItemOrderBy = Convert.ToInt32(dt.Rows[i]["变量排序"]);
                tagProperty = Convert.ToInt32(dt.Rows[i]["变量特点"]);
                tagOrderBy = Convert.ToInt32(dt.Rows[i]["列位置"]);
                hashtableTagID_TagName.Add(TagID, TagName);
                hashtableTagID_OpName.Add(TagID, OpName);
                hashtableTagID_ShaftID.Add(TagID, ShaftID);
                hashtableTagID_ItemVale.Add(TagID, ItemVale);
                hashtable_tagTable_TagID_TagTypeID_All.Add(TagID, TagTypeID);
                hashtable_tagTable_TagID_TagItemOrderBy.Add(TagID, tagItemOrderBy);
                hashtable_tagTable_TagID_TagProperty.Add(TagID, tagProperty);
                hashtable_tagTable_TagID_TagOrderBy.Add(TagID, tagOrderBy);
            }
            #region
            dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_OpName();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // These station columns are required: a missing value or a repeated station name
                // throws and ends the build at this row.
                hashtable_tagTable_OpName_SaveData.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["是否通过监控系统保存数据"]));
                hashtableOpName_TargetTime.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToString(dt.Rows[i]["目标循环时间"]));
                hashtableOpName_LineType.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToString(dt.Rows[i]["线体类型"]));
                hashtableOpName_IsHaveComputer.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToString(dt.Rows[i]["是否有工位计算机"]));
                hashtableOpName_OpType.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["工位上下线类型"]));
                hashtableOpName_LedID.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["大屏幕代码"]));
                // Each station starts with counter 0 and the shared startup time in the
                // work-start, machine status, part direction and pallet status tables.
                m_WorkStart_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_WorkStart_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_MachineStatusPutOn_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_MachineStatusPutOn_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_MachineStatusWorkOn_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_MachineStatusWorkOn_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_MachineStatusAlarm_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_MachineStatusAlarm_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_MachineStatusNoPart_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_MachineStatusNoPart_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_MachineStatusBlock_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_MachineStatusBlock_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                m_WorkStart_OpName_PartMoveDirection.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);

                m_PartPalletStatus_OpName_Time.Add(Convert.ToString(dt.Rows[i]["工位号"]), dateTimeForWorkStart);
                m_PartPalletStatus_OpName.Add(Convert.ToString(dt.Rows[i]["工位号"]), 0);
                // Screen, Andon and printer settings are optional: a DBNull or non-numeric value,
                // or a repeated station, skips that one table entry and leaves the others in
                // place.
                try
                {
                    hashtableOpName_LedID_Port.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["大屏幕显示产量端口"]));
                }
                catch { }
                try
                {
                    hashtableOpName_AndonID.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["大屏幕显示Andon大屏幕代码"]));
                }
                catch { }
                try
                {
                    hashtableOpName_AndonID_Port.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["大屏幕显示Andon端口"]));
                }
                catch { }
                try
                {
                    hashtableOpName_IsPrinter.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["是否有打印机"]));
                }
                catch { }
                try
                {
                    hashtableOpName_IsPrinter_Port.Add(Convert.ToString(dt.Rows[i]["工位号"]), Convert.ToInt32(dt.Rows[i]["打印机通讯端口"]));
                }
                catch { }
            }

            dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_OpcServerMES_ALL_CF();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                try
                {
                    // Each row is wrapped on its own, so a bad row is skipped and the remaining
                    // rows are still added.
                    hashtable_TagTypeID_OpName_ToTagID.Add(Convert.ToString(dt.Rows[i]["工位号"]) + "_" + Convert.ToString(dt.Rows[i]["变量类型代码"]),
                        Convert.ToString(dt.Rows[i]["TagID"]));
                }
                catch (Exception)
                {
                }
            }
            #endregion
        }
        #endregion

        #region 发送至MES端

        public void MachinePlan(string OpName, string MachineType, string PlanID)
        {
            try
            {
                // The plan is sent as "MES|MachinePlan|<station>|<type>&<plan>", e.g. type 5 and
                // plan 77 become "5&77"; any failure is swallowed.
                string Message = "MES|MachinePlan|" + OpName + "|" + MachineType + "&" + PlanID;
                asyncSendMessage(Message);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Stores the callback and starts a 60-second Windows Forms timer; it should be called on a
        /// thread with a message loop, or Tick is never raised.
        /// </summary>
        public void InitMachinePlan(MachinePlan_Invoke machinePlan_Invoke)
        {
            this.machinePlan_Invoke = machinePlan_Invoke;
            timer_Machine = new System.Windows.Forms.Timer();
            timer_Machine.Interval = 60000;
            timer_Machine.Tick += new EventHandler(timer_Machine_Tick);
            timer_Machine.Start();
        }
        private void timer_Machine_Tick(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 读opc各变量值

        /// <summary>
        /// Reads one tag by its type name. The result is "-1" only when the lookup step throws (a
        /// null hashtable_TagType or a stored code that is not an integer), and that case is
        /// logged. Otherwise ReadTagValue sets the result, which gives "0" on any PLC failure.
        /// </summary>
        private static void Read_TagValueByTagTypeName(string cmd, string opName, out string tagValue)
        {
            tagValue = "-1";
            try
            {
                // A name absent from hashtable_TagType yields null, and Convert.ToInt32(null)
                // returns 0, so the read goes to tag-type code 0 rather than failing.
                int tagTypeID = Convert.ToInt32(hashtable_TagType[cmd]);
                string aa = "MES|" + tagTypeID.ToString() + "|" + opName + "|" + tagValue;

                ReadTagValue(tagTypeID, opName, out tagValue);
            }
            catch (Exception ex)
            {
                SystemFramework.ApplicationLog.WriteLog(ex, "Read_TagValueByTagTypeName_FUNC"
                    + "；工位号："
                     + opName + "；命令：" + cmd + "；值：" + tagValue);
            }

        }
        /// <summary>
        /// Reads by TagID and returns the value's text, with "0" as the default; ReadPLC(string)
        /// has no catch of its own, so PLC failures land here and are logged.
        /// </summary>
        private static void Read_TagValueByTagID(string TagID, out object tagValue)
        {
            tagValue = "0";
            try
            {
                tagValue = ReadPLC(TagID).ToString();
            }
            catch (Exception ex)
            {
                SystemFramework.ApplicationLog.WriteLog(ex, "Read_TagValueByTagID_FUNC");
            }
        }

        /// <summary>
        /// The string overload gives ReadTagValue's normalized text: Boolean true becomes "1", and
        /// a failure becomes "0".
        /// </summary>
        private static void Read_TagValueByTagTypeID(int tagTypeID, string opName, out string tagValueStr)
        {
            tagValueStr = "-1";
            try
            {
                ReadTagValue(tagTypeID, opName, out tagValueStr);
            }
            catch (Exception ex)
            {
                SystemFramework.ApplicationLog.WriteLog(ex, "Read_TagValueByTagTypeID_FUNC");
            }

        }
        
        /// <summary>
        /// The object overload returns the raw PLC value without Boolean normalization; on a PLC
        /// failure ReadPLC(int, string) already returns "-3", so the "-1" default here is only kept
        /// if that call throws anyway.
        /// </summary>
        private static void Read_TagValueByTagTypeID(int tagTypeID, string opName, out object tagValueStr)
        {
            tagValueStr = "-1";
            try
            {
                tagValueStr = ReadPLC(tagTypeID, opName);
            }
            catch (Exception ex)
            {
                SystemFramework.ApplicationLog.WriteLog(ex, "Read_TagValueByTagTypeID_FUNC");
            }
        }
        /// <summary>
        /// Read_TagID
        /// </summary>
        /// <param name="TagID"></param>
        /// <param name="tagValueOb"></param>
        public static void Read_TagID(string TagID, out object tagValueOb)
        {
            // Thin public entry to the TagID read; the value comes back as text, or "0" when the
            // read throws.
            Read_TagValueByTagID(TagID, out tagValueOb);
        }

        /// <summary>
        /// Read_TagTypeName
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="opName"></param>
        /// <param name="tagValueStr"></param>
        public static void Read_TagTypeName(string cmd, string opName, out string tagValueStr)
        {
            // Public entry to the name-based read; see Read_TagValueByTagTypeName for the "-1" and
            // "0" results.
            Read_TagValueByTagTypeName(cmd, opName, out tagValueStr);
        }

        /// <summary>
        /// Read_TagTypeID
        /// </summary>
        /// <param name="tagTypeID"></param>
        /// <param name="opName"></param>
        /// <param name="tagValueStr"></param>
        public static void Read_TagTypeID(int tagTypeID, string opName, out string tagValueStr)
        {
            // Public entry with a numeric code, for tags that have no name in hashtable_TagType.
            Read_TagValueByTagTypeID(tagTypeID, opName, out tagValueStr);
        }

        /// <summary>
        /// Read_TagTypeID
        /// </summary>
        /// <param name="tagTypeID"></param>
        /// <param name="opName"></param>
        /// <param name="tagValueStr"></param>
        public static void Read_TagTypeID(int tagTypeID, string opName, out object tagValueStr)
        {
            // Returns the raw object, e.g. a Boolean true stays true rather than "1".
            Read_TagValueByTagTypeID(tagTypeID, opName, out tagValueStr);
        }


        /// <summary>
        /// The initial "" is overwritten by the read; callers get "-1" or "0" on failure, never "".
        /// </summary>
        public static void Read_OrderForm(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "OrderForm";
            Read_TagValueByTagTypeName(cmd_, opName, out tagValue);
        }
        public static void Read_AssemblyCode(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "AssemblyCode";
            Read_TagValueByTagTypeName(cmd_, opName, out tagValue);
        }
        /// <summary>
        /// Integer wrappers like this convert the read text with Convert.ToInt32 outside any catch,
        /// so a non-numeric PLC value throws FormatException to the caller. A failed read returns 0
        /// or -1.
        /// </summary>
        public static void Read_Recipe1(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Recipe1";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_Recipe2(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Recipe2";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }


        public static void Read_OrderForm_MES(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "OrderForm_MES";
            Read_TagValueByTagTypeName(cmd_, opName, out tagValue);
        }
        public static void Read_AssemblyCode_MES(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "AssemblyCode_MES";
            Read_TagValueByTagTypeName(cmd_, opName, out tagValue);
        }
        public static void Read_Recipe1_MES(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Recipe1_MES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_Recipe2_MES(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Recipe2_MES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_MatchSuccess(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Match";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_MatchingCompleted(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "MatchingCompleted";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);

            tagValue = Convert.ToInt32(tagValueString);

        }

        /// <summary>
        /// Boolean wrappers go through an integer: "0" is false and any other number is true, e.g.
        /// "2" or "-1" both read as true.
        /// </summary>
        public static void Read_MesReadOver(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "MesReadOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_WorkStart(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "WorkStart";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        /// <summary>
        /// 发动机机型代码
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void Read_EngineTypeID(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "EngineTypeID";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        /// <summary>
        /// 发动机型号
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void Read_EngineID(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "EngineID";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = tagValueString;
        }

        /// <summary>
        /// 发动机机型代码
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void Read_EngineType(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "EngineType";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = tagValueString;
        }

        public static void Read_PartGoOver(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartGoOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_PartPalletStatus(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "PartPalletStatus";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_MachineTime_TargetTime(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "TargetTime";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_MachineTime_ActualTime(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "ActualTime";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        /// <summary>
        /// PLC text "true" in any casing is mapped to 1 before conversion, so a string-valued tag
        /// works too; other text such as "false" still throws FormatException.
        /// </summary>
        public static void Read_QualityMask(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "QualityMask";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            if (tagValueString == "1" |
                        tagValueString.ToLower() == "true")
            {
                tagValueString = "1";
            }
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_PartMoveDirection(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartMoveDirection";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_Mes_MustTest(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "IsMES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_OnLineState(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "OnLineState";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        /// <summary>
        /// This is the handover flag that Barcode, Material_Insert and InitializeSingalToWeb use to
        /// tell whether the PLC has passed the engine type.
        /// </summary>
        public static void Read_EngineGetOver_PLC(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "EngineTypeGetOverPLC";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        /// <summary>
        /// Converts through Int64 rather than Int32, so values beyond the 32-bit range still read
        /// without overflow.
        /// </summary>
        public static void Read_QualityData_Read_CF(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "MesRead";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt64(tagValueString));
        }

        public static void Read_EngineTypeGetOver_MES(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "EngineTypeGetOverMES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_MaterialVerifyOver(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "MaterialVerifyOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_PartLoad(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "PartLoad";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_PartLoad_OK(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "PartLoadOK";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_ConfirmOkGo(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "ConfirmOkGo";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_FixOK(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "FixOK";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_NextPushButton(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "NextPushButton";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_FixAllow(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "FixAllow";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_FixOver(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "FixOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_RepairUpline_MES(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "RepairUplineMES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_Match(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Match";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_EngineTypeID_MES(string opName, out int EngineTypeID)
        {
            EngineTypeID = 0;
            string cmd_ = "EngineTypeID_MES";
            string EngineTypeID_;
            Read_TagValueByTagTypeName(cmd_, opName, out EngineTypeID_);
            EngineTypeID = Convert.ToInt32(EngineTypeID_);
        }

        public static void Read_EngineType_MES(string opName, out string EngineType)
        {
            EngineType = "";
            string cmd_ = "EngineType_MES";
            string EngineType_;
            Read_TagValueByTagTypeName(cmd_, opName, out EngineType_);
            EngineType = EngineType_;
        }

        public static void Read_EngineID_MES(string opName, out string EngineID)
        {
            EngineID = "";
            string cmd_ = "EngineID_MES";
            string EngineID_;
            Read_TagValueByTagTypeName(cmd_, opName, out EngineID_);
            EngineID = EngineID_;
        }


        public static void Read_OrderBy(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "ProcessCode";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_ProcessCode(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "ProcessCode";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_BoltCode(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "BoltCode";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_PalletCode(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartPalletCode";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        /// <summary>
        /// Reads five handover values one after another, so they may come from different PLC
        /// cycles. The order form is read by numeric tag-type code 39 and not by name.
        /// </summary>
        public static void GetEngineTypeFromPLC(string opName, out int EngineTypeID, out string EngineType, out string EngineID, out int PartPallet_Code, out string OrderForm)
        {
            Read_EngineTypeID(opName, out EngineTypeID);
            Read_EngineType(opName, out EngineType);
            Read_EngineID(opName, out EngineID);
            Read_TagTypeID(39, opName, out OrderForm);
            Read_PalletCode(opName, out PartPallet_Code);
        }
        /// <summary>
        /// Reads the MES-side copies of the engine data; an EngineTypeID_MES that is not numeric
        /// throws out of this method.
        /// </summary>
        public static void GetEngineTypeFromPLC_MES(string opName, out int EngineTypeID, out string EngineType, out string EngineID, out string OrderForm)
        {
            Read_EngineTypeID_MES(opName, out EngineTypeID);
            Read_EngineType_MES(opName, out EngineType);
            Read_EngineID_MES(opName, out EngineID);
            Read_OrderForm_MES(opName, out OrderForm);
        }
        /// <summary>
        /// Takes the engine data from the stored database record rather than the PLC; the stored
        /// pallet code must be numeric text, and "" throws in Convert.ToInt32.
        /// </summary>
        public static void GetEngineTypeFromDB(string opName, out int EngineTypeID, out string EngineType, out string EngineID, out int PartPallet_Code)
        {
            string OrderForm = "";
            int PartIndex = 0;
            string Remarks = "";
            string PartPallet_Code_ = "0";
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(opName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code_, out PartIndex, out Remarks);
            PartPallet_Code = Convert.ToInt32(PartPallet_Code_);
        }



        public static void Read_PartPalletCode_PLC_ToMES(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartPalletCodePLCToMES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }



        public static void Read_PartPalletCode_PLC(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartPalletCodePLC";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_PrintBarCode1_MES(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "PrintBarCode1MES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = tagValueString;
        }
        public static void Read_PrintBarCode2_MES(string opName, out string tagValue)
        {
            tagValue = "";
            string cmd_ = "PrintBarCode2MES";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = tagValueString;
        }


        public static void Read_PartPalletGoOver(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartPalletGoOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }


        public static void Read_IsAutoGetEngineID(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "IsAutoGetEngineID";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_Normal(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "Normal";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_UnNormal(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "UnNormal";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_FixAllow_2(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "FixAllow2";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_FixOK_2(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "FixOK2";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_FixOver_2(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "FixOver2";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_WriteShaft_2(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "WriteShaft2";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }

        public static void Read_PartLoadFinish(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartLoadFinish";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_PartLoadOver(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PartLoadOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_PalletInfo(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PalletInfo";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        /// <summary>
        /// Read_RepairStatus_PLC
        /// </summary>
        public static void Read_RepairStatus_PLC(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "RepairStatusPLC";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        /// <summary>
        /// Read_PalletMobyReadOver
        /// </summary>
        public static void Read_PalletMobyReadOver(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "PalletMobyReadOver";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_OnlineRepair(string opName, out int tagValue)
        {
            tagValue = 0;
            string cmd_ = "OnlineRepair";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToInt32(tagValueString);
        }
        public static void Read_OutLineRepair(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "OutLineRepair";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_UpdatePalletOK(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "UpdatePalletOK";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_PalletDown(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "PalletDown";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_CheckMaterial(string opName, out object tagValue)
        {
            tagValue = new bool[16];
            string cmd_ = "CheckMaterial";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue =(object)Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }

        public static void Read_BakOpNameIsWork(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "BakOpNameIsWork";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_QualityCall(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "QualityCall";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_MaterialCall(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "MaterialCall";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        public static void Read_FaultCall(string opName, out bool tagValue)
        {
            tagValue = false;
            string cmd_ = "FaultCall";
            string tagValueString;
            Read_TagValueByTagTypeName(cmd_, opName, out tagValueString);
            tagValue = Convert.ToBoolean(Convert.ToInt32(tagValueString));
        }
        /// <summary>
        /// The caller supplies the tag-type code; the text comes back unchanged, "0" on a failed
        /// read.
        /// </summary>
        public static void Read_PartScanCode(int tagTypeID, string opName, out string tagValue)
        {
            tagValue = "";
            string tagValueString;
            Read_TagValueByTagTypeID( tagTypeID,  opName, out tagValueString);
            tagValue = tagValueString;
        }
        #endregion

        #region 写opc各变量值

        public static event DemoHandler OPCTagDataDemo;

        /// <summary>
        /// Name-based write: looks up the code and hands the value to PlcLinkForm. WritePLC's
        /// success flag is discarded and every exception is swallowed, so a failed write is silent.
        /// </summary>
        private static void Write_TagValueByTagTypeName(string cmd, string opName, object tagValue)
        {
            int tagTypeID = 0;
            try
            {
                // As with reads, an unknown name becomes code 0 and the value is written to that
                // code.
                tagTypeID = Convert.ToInt32(hashtable_TagType[cmd]);
                WriteTagValue(tagTypeID, opName, tagValue);
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Numeric-code write with the same silent failure handling as the name-based one.
        /// </summary>
        public static void Write_TagValueByTagTypeID(int tagTypeID, string opName, object tagValue)
        {
            try
            {
                WriteTagValue(tagTypeID, opName, tagValue);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// TagID write; the boolean result of WritePLC is dropped.
        /// </summary>
        private static void Write_TagValueByTagID(string TagID, object tagValue)
        {
            try
            {
                WritePLC(TagID, tagValue);
            }
            catch (Exception)
            {
            }

        }

        public static void Write_TagTypeID(int tagTypeID, string opName, object tagValue)
        {
            Write_TagValueByTagTypeID(tagTypeID, opName, tagValue);
        }

        public static void Write_TagID(string TagID, object tagValue)
        {
            Write_TagValueByTagID(TagID, tagValue);
        }

        #region 向HMI写数据

        /// <summary>
        /// Clears nine MES handshake flags one by one. Each write fails silently on its own, so a
        /// PLC error can leave some flags set and others cleared.
        /// </summary>
        public static void Write_ClearMesMoby(string opName)
        {
            Write_EngineTypeGetOver_MES(opName, false);
            Write_FixAllow(opName, false);
            Write_ConfirmOkGo(opName, false);
            Write_FalseGO(opName, false);
            Write_FixOver(opName, false);
            Write_MaterialVerifyOver(opName, false);
            Write_MesReadOver(opName, false);
            Write_MachineTime_ReadOver(opName, false);
            Write_MatchingCompleted(opName, false);
        }
        public static void Write_OrderForm(string opName, string tagValue)
        {
            string cmd_ = "OrderForm";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_AssemblyCode(string opName, string tagValue)
        {
            string cmd_ = "AssemblyCode";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_Recipe1(string opName, int tagValue)
        {
            string cmd_ = "Recipe1";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_Recipe2(string opName, int tagValue)
        {
            string cmd_ = "Recipe2";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }

        public static void Write_OrderForm_MES(string opName, string tagValue)
        {
            string cmd_ = "OrderForm_MES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_AssemblyCode_MES(string opName, string tagValue)
        {
            string cmd_ = "AssemblyCode_MES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_Recipe1_MES(string opName, int tagValue)
        {
            string cmd_ = "Recipe1_MES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_Recipe2_MES(string opName, int tagValue)
        {
            string cmd_ = "Recipe2_MES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_RepairPathString(string opName, string tagValue)
        {
            string cmd_ = "RepairPathString";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }

        public static void Write_MesReadOver(string opName, bool tagValue)
        {
            string cmd_ = "MesReadOver";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_MachineTime_ReadOver(string opName, bool tagValue)
        {
            string cmd_ = "MachineTime_ReadOver";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        /// <summary>
        /// Integer wrappers narrow the value with Convert.ToInt16 before the guarded write. A value
        /// outside -32768..32767 throws OverflowException to the caller, e.g. 40000.
        /// </summary>
        public static void Write_OnLineState(string opName, int tagValue)
        {
            string cmd_ = "OnLineState";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }

        /// <summary>
        /// The pallet code is written as Int16, so WebSubmit's WritePartPalletCode with a value
        /// above 32767 throws and is swallowed there.
        /// </summary>
        public static void Write_PalletCode(string opName, int tagValue)
        {
            string cmd_ = "PartPalletCode";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }

        public static void Write_EngineTypeGetOver_MES(string opName, bool tagValue)
        {
            string cmd_ = "EngineTypeGetOverMES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_EngineTypeGetOver_PLC(string opName, bool tagValue)
        {
            string cmd_ = "EngineTypeGetOverPLC";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        //MesRead_PLC
        public static void Write_MesRead_PLC(string opName, bool tagValue)
        {
            string cmd_ = "MesRead";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_PartLoad_PLC(string opName, bool tagValue)
        {
            string cmd_ = "PartLoad";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }

        public static void Write_MaterialVerifyOver(string opName, bool tagValue)
        {
            string cmd_ = "MaterialVerifyOver";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_ConfirmOkGo(string opName, bool tagValue)
        {
            string cmd_ = "ConfirmOkGo";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_FixAllow(string opName, bool tagValue)
        {
            string cmd_ = "FixAllow";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_WorkStart(string opName, bool tagValue)
        {
            string cmd_ = "WorkStart";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_FixOver(string opName, bool tagValue)
        {
            string cmd_ = "FixOver";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_RepairUpline_MES(string opName, bool tagValue)
        {
            string cmd_ = "RepairUplineMES";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        /// <summary>
        /// Write_MatchingCompleted
        /// 清空已连接工位号和插条
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void Write_MatchingCompleted(string opName, bool tagValue)
        {
            string cmd_ = "MatchingCompleted";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }

        public static void Write_FalseGO(string opName, bool tagValue)
        {
            string cmd_ = "FalseGo";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        public static void Write_Match(string opName, bool tagValue)
        {
            string cmd_ = "Match";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }

        public static void Write_EngineTypeID_MES(string opName, int tagValue)
        {
            string EngineTypeID_ = "EngineTypeID_MES";
            Write_TagValueByTagTypeName(EngineTypeID_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_EngineID_MES(string opName, string tagValue)
        {
            string EngineID_ = "EngineID_MES";
            Write_TagValueByTagTypeName(EngineID_, opName, tagValue);
        }

        public static void Write_EngineType_MES(string opName, string tagValue)
        {
            string EngineType_ = "EngineType_MES";
            Write_TagValueByTagTypeName(EngineType_, opName, tagValue);
        }

        public static void Write_ProcessCode(string opName, int tagValue)
        {
            string cmd_ = "ProcessCode";//右工位
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_BoltCode(string opName, int tagValue)
        {
            string cmd_ = "BoltCode";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_PartPalletGoOver(string opName, int tagValue)
        {
            string cmd_ = "PartPalletGoOver";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_IsAutoGetEngineID(string opName, int tagValue)
        {
            string cmd_ = "IsAutoGetEngineID";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_Normal(string opName, int tagValue)
        {
            string cmd_ = "Normal";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_UnNormal(string opName, int tagValue)
        {
            string cmd_ = "UnNormal";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        /// <summary>
        /// Writes the PartLoadFinish tag; SetMoby and the ResetDevice command pulse it true and
        /// then false one second later.
        /// </summary>
        public static void Write_ResetDevice(string opName, bool tagValue)
        {
            string cmd_ = "PartLoadFinish";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        /// <summary>
        /// Pallet info is written as Int16; WebSubmit writes 3 here for a station that needs
        /// repair.
        /// </summary>
        public static void Write_PalletInfo(string opName, int tagValue)
        {
            string cmd_ = "PalletInfo";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        public static void Write_RepairStatusMES(string opName, int tagValue)
        {
            string cmd_ = "RepairStatusMES";
            Write_TagValueByTagTypeName(cmd_, opName, Convert.ToInt16(tagValue));
        }
        /// <summary>
        /// Write_UpdatePalletStatus
        /// </summary>
        public static void Write_UpdatePalletOK(string opName, bool tagValue)
        {
            string cmd_ = "UpdatePalletOK";
            Write_TagValueByTagTypeName(cmd_, opName, tagValue);
        }
        #endregion



        #region 读PLC所有值方法
        /// <summary>
        /// 同步读PLC方法
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static void ReadPLC_Sync_ValueList(string opName, out Hashtable valueList)
        {
            // The out value is replaced by a new Hashtable filled from the PLC; it is never null
            // on return unless ReadPLCData throws.
            valueList = null;
            ReadPLCData(opName, out valueList);

        }
        /// <summary>
        /// Builds one entry per quality tag of the station, keyed by TagID string. It queries all
        /// quality items and filters by station name in the loop, so the work grows with the whole
        /// table.
        /// </summary>
        private static void ReadPLCData(string opName, out Hashtable valueList)
        {
            valueList = new Hashtable();
            DoWhatPlc.QualityDataType qt_ = new DoWhatPlc.QualityDataType();
            DataTable dt_ = bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_Item_B5A();
            Object tagValue_ = "0";
            for (int i = 0; i < dt_.Rows.Count; i++)
            {
                if (opName == dt_.Rows[i]["工位号"].ToString())
                {
                    qt_.tagID = dt_.Rows[i]["TagID"].ToString();
                    qt_.tagTypeID = Convert.ToInt32(dt_.Rows[i]["TagTypeID"]);
                    qt_.opName = opName;
                    // Both fields start at 0xC0 for every entry; this method never reads a real
                    // quality flag.
                    qt_.isGoodBad = 0xC0;
                    qt_.tagQuality = 0xC0;
                    qt_.tagValueType = Convert.ToInt32(dt_.Rows[i]["变量类型代码"]);
                    qt_.tagOrderBy = Convert.ToInt32(dt_.Rows[i]["列位置"]);
                    qt_.tagItemOrderBy = Convert.ToInt32(dt_.Rows[i]["变量排序"]);
                    qt_.tagProperty = Convert.ToInt32(dt_.Rows[i]["变量特点"]);
                    Read_TagID(qt_.tagID, out tagValue_);
                    // Tag type 18 is stored as an int; every other value is kept as the text
                    // returned by Read_TagID. A non-numeric type-18 value throws.
                    if (qt_.tagTypeID == 18) qt_.tagValue = Convert.ToInt32(tagValue_); else qt_.tagValue = tagValue_;
                    // A TagID repeated for the same station makes Add throw, and the caller gets
                    // no list.
                    valueList.Add(qt_.tagID, qt_);
                }
            }
        }
        /// <summary>
        /// JX读PLC方法
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static QualityDataSaveList ReadPLC_Sync_DataList_MesRead(string opName)
        {
            // The result carries references to the shared static tables, not copies, so changes
            // the receiver makes show up here too.
            QualityDataSaveList dataSaveList = new QualityDataSaveList();
            dataSaveList.BasicDataTagValue = BasicDataTagValue;
            dataSaveList.BasicDataTagValueUpDown = BasicDataTagValueUpDown;
            dataSaveList.hashtable_EngineTypeID = hashtable_EngineTypeID;
            dataSaveList.hashtable_tagTable_OpName_SaveData = hashtable_tagTable_OpName_SaveData;
            Hashtable valuList = new Hashtable();

            // Keys of the group read are tag-type codes as text; each must parse as an int, or
            // Convert.ToInt32 throws and the whole read fails.
            ConcurrentDictionary<string, object> dictionary = PlcLinkForm.ReadPLC_GroupData(opName);
            foreach (KeyValuePair<string, object> item in dictionary)
            {
                int tagTypeID = Convert.ToInt32(item.Key);
                DoWhatPlc.TagFormat TF = (DoWhatPlc.TagFormat)item.Value;
                DoWhatPlc.QualityDataType qt_ = new DoWhatPlc.QualityDataType();
                qt_.tagID = TF.TagID;
                qt_.tagTypeID = TF.TagTypeID;
                qt_.opName = opName;
                qt_.isGoodBad = 0xc0;
                int tagQuality = 0;
                // TryParse leaves 0 when a quality, order or item-order text is not a number, so
                // bad metadata becomes 0 instead of an error.
                int.TryParse(TF.TagQuality, out tagQuality);
                qt_.tagQuality = tagQuality;
                qt_.tagValueType = TF.TagTypeCodeID;
                int tagOrderBy = 0;
                int.TryParse(TF.TagOrderBy, out tagOrderBy);
                qt_.tagOrderBy = tagOrderBy;
                int tagItemOrderBy = 0;
                int.TryParse(TF.TagItemOrderBy, out tagItemOrderBy);
                qt_.tagItemOrderBy = tagItemOrderBy;
                qt_.tagProperty = TF.TagProperty;
                qt_.tagValue = TF.TagValue;
                // Entries are keyed by integer tag-type code, unlike ReadPLCData, which keys by
                // TagID string.
                valuList.Add(tagTypeID, qt_);
            }

            dataSaveList.valuList = valuList;
            return dataSaveList;
        }
        /// <summary>
        /// ByDataGroup
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static Hashtable ReadPLC_Sync_DataList_MesRead_ByOnlyDataGroup(string opName)
        {
            // Reads the station's whole quality block and groups its "7"-prefixed entries in
            // threes, key order deciding which entry falls where in each group.
            lock (l)
            {
                ConcurrentDictionary<string, object> data = GetDbAndMaxLengthByOpNameByBytes(opName);

                // Keys are ordered as text, so the triples line up only when keys have equal
                // length; "7010" would sort before "702".
                Dictionary<string, object> qualityType = data.OrderBy(x => x.Key)
                .ToDictionary(k => k.Key, v => v.Value);

                DoWhatPlc.TagFormat TF;
                int isGoodBad = 0;
                int i = 1;
                Hashtable hash = new Hashtable();
                foreach (var item in qualityType)
                {
                    // Only keys starting with '7' count toward the triple; an empty key throws
                    // IndexOutOfRangeException.
                    if (item.Key.ToString()[0].ToString() == "7")
                    {
                        TF = (DoWhatPlc.TagFormat)item.Value;
                        // In each triple the first entry's value is the good/bad flag and the next
                        // two become results stamped with it. For keys 7001 to 7006: 7001 is a
                        // flag for 7002 and 7003, and 7004 is a flag for 7005 and 7006.
                        if (i % 3 == 1)
                        {
                            isGoodBad = Convert.ToInt32(TF.TagValue);
                        }
                        else if (i % 3 == 2)
                        {
                            DoWhatPlc.TagFormat TF1 = (DoWhatPlc.TagFormat)item.Value;
                            DoWhatPlc.QualityDataType qt_ = GetQualityDataType(TF1);
                            qt_.isGoodBad = isGoodBad;
                            hash.Add(qt_.tagID, qt_);
                        }
                        else if (i % 3 == 0)
                        {
                            DoWhatPlc.TagFormat TF1 = (DoWhatPlc.TagFormat)item.Value;
                            DoWhatPlc.QualityDataType qt_ = GetQualityDataType(TF1);
                            qt_.isGoodBad = isGoodBad;
                            hash.Add(qt_.tagID, qt_);
                        }
                        // The counter advances only for '7' keys, so other keys in between do not
                        // shift the grouping.
                        i++;
                    }

                }
                return hash;
            }
        }
        /// <summary>
        /// 根据PLC规则获取数据块编号和长度-按字节
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static ConcurrentDictionary<string, object> GetDbAndMaxLengthByOpNameByBytes(string opName)
        {
            // Asks PlcLinkForm for the station's data block and byte length, then reads that whole
            // block; failures pass to the caller, unlike ReadPLC_OpName.
            string db = "";
            ushort maxLength = 0;
            PlcLinkForm.GetDbAndMaxLengthByOpName(opName, out db, out maxLength);

            ConcurrentDictionary<string, object> data = PlcLinkForm.ReadQualityDataList(opName, db, maxLength);

            return data;
        }
        /// <summary>
        /// Copies a TagFormat into a QualityDataType, with 0 for any non-numeric quality or order
        /// text. isGoodBad is left at its default, and callers set it themselves.
        /// </summary>
        public static DoWhatPlc.QualityDataType GetQualityDataType(DoWhatPlc.TagFormat TF)
        {
            DoWhatPlc.QualityDataType qt_ = new DoWhatPlc.QualityDataType();
            qt_.tagID = TF.TagID;
            qt_.tagTypeID = TF.TagTypeID;
            qt_.opName = TF.OpName;
            int tagQuality = 0;
            int.TryParse(TF.TagQuality, out tagQuality);
            qt_.tagQuality = tagQuality;
            qt_.tagValueType = TF.TagTypeCodeID;
            int tagOrderBy = 0;
            int.TryParse(TF.TagOrderBy, out tagOrderBy);
            qt_.tagOrderBy = tagOrderBy;
            int tagItemOrderBy = 0;
            int.TryParse(TF.TagItemOrderBy, out tagItemOrderBy);
            qt_.tagItemOrderBy = tagItemOrderBy;
            qt_.tagProperty = TF.TagProperty;
            qt_.tagValue = TF.TagValue;
            return qt_;
        }

        #endregion

        #region 读PLC单个值方法

        /// <summary>
        /// ReadTagValue
        /// </summary>
        /// <param name="tagTypeCodeID"></param>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void ReadTagValue(int tagTypeCodeID, string opName, out string tagValue)
        {
            // Normalizes one PLC read to text: a Boolean true gives "1", false stays "0", and
            // other types use ToString. Any failure, including a null value, is swallowed and
            // gives "0".
            tagValue = "0";
            try
            {
                // Calls PlcLinkForm directly, not the ReadPLC wrapper below, so failures yield "0"
                // here rather than "-3".
                Object value = PlcLinkForm.ReadPLC(tagTypeCodeID, opName);
                string type = value.GetType().Name.ToLower();
                if (type == "bool" || type == "boolean")
                {
                    var v_ = value.ToString().ToLower();
                    if (v_ == "true")
                    { tagValue = "1"; }
                }
                else
                {
                    tagValue = value.ToString();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns PlcLinkForm's success flag; callers in this class discard it.
        /// </summary>
        public static bool WritePLC(string tagID, object tagValue)
        {
            return PlcLinkForm.WritePLC(tagID, tagValue);
        }
        public static bool WritePLC(int tagTypeCodeID, string opName, object tagValue)
        {
            return PlcLinkForm.WritePLC(tagTypeCodeID, opName, tagValue);
        }
        /// <summary>
        /// WriteTagValue
        /// </summary>
        /// <param name="tagTypeCodeID"></param>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static bool WriteTagValue(int tagTypeCodeID, string opName, object tagValue)
        {
            return PlcLinkForm.WritePLC(tagTypeCodeID, opName, tagValue);

        }

        /// <summary>
        /// Returns the raw value, or the text "-3" when PlcLinkForm throws, so callers must tell
        /// that marker apart from a real value.
        /// </summary>
        public static object ReadPLC(int tagTypeCodeID, string opName)
        {
            try
            {
                return PlcLinkForm.ReadPLC(tagTypeCodeID, opName);
            }
            catch
            {
                return "-3";//没有opcId关联
            }
        }
        /// <summary>
        /// No catch here, so exceptions pass straight to the caller.
        /// </summary>
        public static object ReadPLC(string tagID)
        {
            return PlcLinkForm.ReadPLC(tagID);

        }

        /// <summary>
        /// 同步读PLC方法
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static ConcurrentDictionary<string, object> ReadPLC_OpName(string opName)
        {
            // Same block read as GetDbAndMaxLengthByOpNameByBytes, but any failure returns null,
            // and callers must check for it.
            try
            {
                string db = "";
                ushort maxLength = 0;
                PlcLinkForm.GetDbAndMaxLengthByOpName(opName, out db, out maxLength);
                ConcurrentDictionary<string, object> data_ = PlcLinkForm.ReadQualityDataList(opName, db, maxLength);
                return data_;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region 工位列表操作
        /// <summary>
        /// Get_opNameList
        /// </summary>
        public static List<string> Get_opNameList()
        {
            // Hands back PlcLinkForm.opNameList without copying it in this method.
            return PlcLinkForm.opNameList;

        }
        #endregion


        #region 获取HashTable

        /// <summary>
        /// Each call builds a new HashtableList, but every table in it is the shared object, so
        /// changes made through it affect this class.
        /// </summary>
        public static HashtableList GetHashtableList()
        {
            HashtableList localHashtableList = new HashtableList();
            localHashtableList.hashtable_MesDll = HashtableList.hashtable_MesDll_Temp;
            localHashtableList.hashtable_MesServerCode = HashtableList.hashtable_MesServerCode_Temp;
            localHashtableList.hashtable_TagTypeDataType = HashtableList.hashtable_TagTypeDataType_Temp;
            localHashtableList.hashtable_TagType = HashtableList.hashtable_TagType_Temp;
            localHashtableList.hashtable_OpNameRepair = HashtableList.hashtable_OpNameRepair_Temp;
            localHashtableList.hashtable_TagTypeTagName = HashtableList.hashtable_TagTypeTagName_Temp;
            localHashtableList.hashtable_workStepProperty = HashtableList.hashtable_workStepProperty_Temp;
            localHashtableList.hashtable_QualityMesRead = HashtableList.hashtable_QualityMesRead_Temp;
            localHashtableList.hashtable_IsAllowWork = HashtableList.hashtable_IsAllowWork_Temp;
            localHashtableList.hashtable_WorkGroupIndex = HashtableList.hashtable_WorkGroupIndex_Temp;
            localHashtableList.hashtableOpName_OpType = HashtableList.hashtableOpName_OpType_Temp;
            // The SaveData entry is set twice; the later assignment from the live static field
            // wins over the _Temp value.
            localHashtableList.hashtable_tagTable_OpName_SaveData = HashtableList.hashtable_tagTable_OpName_SaveData_Temp;
            localHashtableList.hashtable_EngineGetOver_EngineID = HashtableList.hashtable_EngineGetOver_EngineID_Temp;
            localHashtableList.hashtable_EngineGetOver_EngineTypeID = HashtableList.hashtable_EngineGetOver_EngineTypeID_Temp;
            localHashtableList.hashtable_EngineGetOver_EngineType = HashtableList.hashtable_EngineGetOver_EngineType_Temp;
            localHashtableList.hashtable_EngineGetOver_OrderForm = HashtableList.hashtable_EngineGetOver_OrderForm_Temp;

            localHashtableList.BasicDataTagValue = BasicDataTagValue;
            localHashtableList.BasicDataTagValueUpDown = BasicDataTagValueUpDown;
            localHashtableList.hashtable_EngineTypeID = hashtable_EngineTypeID;
            localHashtableList.hashtable_tagTable_OpName_SaveData = hashtable_tagTable_OpName_SaveData;
            return localHashtableList;
        }

        #endregion

        #region 实时监控异步
        /// <summary>
        /// Turns the monitor group read into a list of tag ID and TagFormat pairs. Failures pass to
        /// the caller.
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupMonitor(string opName)
        {
            List<TagIDTagFormat> data = new List<TagIDTagFormat>();
            System.Collections.Concurrent.ConcurrentDictionary<string, Object> dictionary = PlcLinkForm.ReadPLC_GroupMonitor(opName);

            foreach (KeyValuePair<string, Object> kvp in dictionary)
            {
                string tagId = kvp.Key;
                // The JSON round trip converts each value into a TagFormat whatever its runtime
                // type, as long as its properties have matching names; it also yields a separate
                // copy.
                string json = JsonConvert.SerializeObject(kvp.Value);
                DoWhatPlc.TagFormat tag = JsonConvert.DeserializeObject<DoWhatPlc.TagFormat>(json);
                TagIDTagFormat tagIDTag = new TagIDTagFormat(tagId, tag);
                data.Add(tagIDTag);
            }

            return data;

        }
        #endregion

        #region 质量数据异步
        /// <summary>
        /// Same conversion for the quality data group; unlike ReadPLC_GroupData, failures are not
        /// caught.
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupData_Qd(string opName)
        {
            List<TagIDTagFormat> data = new List<TagIDTagFormat>();
            System.Collections.Concurrent.ConcurrentDictionary<string, Object> dictionary = PlcLinkForm.ReadPLC_GroupData_Qd(opName);

            foreach (KeyValuePair<string, Object> kvp in dictionary)
            {
                string tagId = kvp.Key;
                string json = JsonConvert.SerializeObject(kvp.Value);
                DoWhatPlc.TagFormat tag = JsonConvert.DeserializeObject<DoWhatPlc.TagFormat>(json);
                TagIDTagFormat tagIDTag = new TagIDTagFormat(tagId, tag);
                data.Add(tagIDTag);
            }

            return data;

        }
        /// <summary>
        /// Same conversion for the main data group, returning null instead of throwing on any
        /// failure.
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupData(string opName)
        {
            try
            {
                List<TagIDTagFormat> data = new List<TagIDTagFormat>();
                System.Collections.Concurrent.ConcurrentDictionary<string, Object> dictionary = PlcLinkForm.ReadPLC_GroupData(opName);

                foreach (KeyValuePair<string, Object> kvp in dictionary)
                {
                    string tagId = kvp.Key;
                    string json = JsonConvert.SerializeObject(kvp.Value);
                    DoWhatPlc.TagFormat tag = JsonConvert.DeserializeObject<DoWhatPlc.TagFormat>(json);
                    TagIDTagFormat tagIDTag = new TagIDTagFormat(tagId, tag);
                    data.Add(tagIDTag);
                }

                return data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #endregion
    }
}
