/*
 * Gives names to integer tag type codes in namespace MesWork: the tag codes lie between 2 and 205,
 * and a separate block from 1000 to 1004 names machine states. Many names share a number with
 * another member, so a value alone cannot identify a single name, and a switch cannot list two
 * such members as separate cases.
 */
namespace MesWork
{
    /// <summary>
    /// The underlying type is int by default, so casting an integer code to this enum succeeds even
    /// for a number with no member, such as 12; Enum.IsDefined tells whether a member exists.
    /// </summary>
    public enum EnumTagTypeCodeID
    {
        #region //PLC???我¨º¡§

        //报¨¢¡ä?谷ä¡é11?

        /// <summary>
        /// PLC???我¨º¡§-?谷ä¡é11
        /// </summary>
        EngineType = 11,


        /// <summary>
        /// 报¨¢¡ä?¨1o?
        /// </summary>
        EngineTypeID = 9,

        /// <summary>
        /// ?谷ä¡é
        /// </summary>
        EngineID = 10,


        /// <summary>
        /// MES订¨¬¨¨??
        /// </summary>
        OrdeFormMES = 116,

        /// <summary>
        /// MES???¡ê???¡À
        /// </summary>
        RepairStatus = 93,

        EngineTypeGetOverPLC = 44,

        /// <summary>
        /// PLC????¡À
        /// </summary>
        RepairStatusPLC = 23,


        /// <summary>
        /// PLC订¨¬¨¨??
        /// </summary>
        OrderFormPLC = 39,

        /// <summary>
        /// ????啥?¡¥?
        /// </summary>
        MarkID = 42,

        

        /// <summary>
        /// 托?¨º¨®D???¡§¨¤
        /// </summary>
        PartPalletStatus = 13,

        /// <summary>
        /// ¨ª?¨º?报¨¢¡ä?PLC
        /// </summary>
        RepairUplineMES = 72,

        /// <summary>
        /// 托?¨º¨®D??D¨°?¡Â¡é?
        /// </summary>
        PartPalletCode = 80,

        /// <summary>
        /// ??¨®2?¨¤¡ã?¡Â?oo?11
        /// </summary>
        ProcessCode = 77,

        /// <summary>
        /// ???¡ì¨¤
        /// </summary>
        MaterialVerifyOver = 7,

        ConfirmOkGo = 51,

        /// <summary>
        /// 11?¡Á中??¨°
        /// </summary>
        StorageNo = 25,

        OrderNo = 24,

        /// <summary>
        /// D?1y/???11-11¡è??¡§¨¤
        /// </summary>
        OnLineState = 79,



        /// <summary>
        /// D?D?¨¤?3¡À?¡¥?
        /// </summary>
        MachineActualTime = 18,


        /// <summary>
        /// ?¨¨1¨¹HeartBeat 
        /// </summary>
        HeartBeatPLC = 14,

        /// <summary>
        /// ?¨¨1¨¹HeartBeat 
        /// </summary>
        HeartBeatMIS = 15,


        WorkStart = 2,
        RepairPartStatusPLC = 3,
        RepairPathString = 4,
        EngineTypeGetOverMES = 5,
        PartPalletGoOver = 6,
        FalseGo = 8,
        IsAutoGetEngineID = 71,
        EngineTypeID_MES = 73,
        EngineID_MES = 74,
        EngineType_MES = 75,
        Reserved_20 = 76,
        TargetTimeRead = 16,
        MachineTargetTime = 17,
        
        MesRead = 19,
        MesReadOver = 20,
        QualityMask = 21,
        PalletInfo = 22,
        AllowPass = 26,
        PartLoadFinish = 27,
        Reserved_7 = 28,
        Reserved_8 = 29,
        Reserved_9 = 30,
        Reserved_10 = 31,
        Reserved_11 = 32,
        Reserved_12 = 33,
        Reserved_13 = 34,
        Reserved_14 = 35,
        PLCSPareint1 = 36,
        PLCSPareint2 = 37,
        PLCSPareint3 = 38,
        PLCSarestring2 = 40,
        PartLoad = 43,
        PartLoadOK = 48,
        Reserved_18 = 49,
        PalletDown = 50,
        ResetDevice = 52,
        UnloadCompleted = 53,
        MachineTime_ReadOver = 54,
        Reserved_19 = 58,
        FixOK = 59,
        Reserved_21 = 61,
        Reserved_22 = 62,
        Reserved_23 = 63,
        Reserved_24 = 64,
        Reserved_25 = 65,
        FixAllow = 66,
        FixOver = 67,
        MatchingCompleted = 68,
        Match = 69,
        Reserved_2 = 70,
        Reserved_15 = 110,
        Reserved_16 = 111,
        Reserved_17 = 112,
        SPareint1 = 113,
        SPareint2 = 114,
        Sparestring2 = 117,
        BoltCode = 88,
        /// <summary>
        /// 发动机标记, 受影响发动机ID, 预拧紧BOMID and 托盘编码 repeat the values 9, 10, 11 and 80 of EngineTypeID,
        /// EngineID, EngineType and PartPalletCode; ToString on such a value returns one of the two
        /// names, and which one is not specified.
        /// </summary>
        发动机标记 = 9,
        受影响发动机ID = 10,
        预拧紧BOMID = 11,
        托盘编码 = 80,
        /// <summary>
        /// These repeat 2, 5, 8, 19, 20, 21, 51 and 66 from WorkStart, EngineTypeGetOverMES,
        /// FalseGo, MesRead, MesReadOver, QualityMask, ConfirmOkGo and FixAllow, so an equality
        /// test against either name of a pair matches the same code.
        /// </summary>
        工序进站 = 2,
        质量数据1路 = 5,
        发动机代号 = 8,
        质量数据IsGoodBad = 19,
        质量数据保存 = 20,
        发动机是否通过 = 21,
        单台发动机数据 = 51,
        上料请求装配 = 66,
        /// <summary>
        /// No other member uses the codes 201 to 205, so each of these values maps back to a single
        /// name.
        /// </summary>
        预拧设备上线03 = 201,
        泄漏测试检测 = 202,
        工装数据 = 203,
        工件号码2022 = 204,
        命令解析 = 205,

        #endregion
        #region //PLC???¡À?-º?
        /// <summary>
        /// Machine status codes start at 1000, apart from the tag codes, so a range check on 1000
        /// to 1004 separates them from the rest.
        /// </summary>
        MachineStatusPutOn = 1000,
        MachineStatusWorkOn = 1001,
        MachineStatusAlarm = 1002,
        MachineStatusNoPart = 1003,
        MachineStatusBlock = 1004,
        #endregion

    }


    

}
