/*
 * Holds lookup tables as untyped Hashtables in two sets with matching names. One set is static
 * fields ending in _Temp, shared across the whole process; the other is per-instance fields
 * without the suffix. None is initialised here, so each is null until some other code assigns it,
 * and reads need casts because keys and values are object.
 */
using System.Data.SqlClient;
using Lib;
using Tag;
using System.Collections;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;

using HelperNPOI;
namespace DoWhatPlc
{
    public class HashtableList
    {

        /// <summary>
        /// Static, so one reference of each table exists for all HashtableList objects, and
        /// assigning a new table replaces it for every reader.
        /// </summary>
        public static Hashtable hashtable_MesServerCode_Temp;
        public static Hashtable hashtable_MesDll_Temp;
        public static Hashtable hashtable_TagTypeDataType_Temp;
        public static Hashtable hashtable_TagType_Temp;
        public static Hashtable hashtable_EngineGetOver_EngineTypeID_Temp;
        public static Hashtable hashtable_EngineGetOver_EngineType_Temp;

        public static Hashtable hashtable_EngineGetOver_EngineID_Temp;
        public static Hashtable hashtable_EngineGetOver_OrderForm_Temp;

        public static Hashtable hashtable_OpNameRepair_Temp;
        public static Hashtable hashtable_WorkGroupIndex_Temp;

        public static Hashtable hashtable_workStepProperty_Temp;
        public static Hashtable hashtable_QualityMesRead_Temp;
        public static Hashtable hashtable_IsAllowWork_Temp;



        public static Hashtable hashtableOpName_OpType_Temp;


        /// <summary>
        /// Instance counterparts: each HashtableList object has its own references, separate from
        /// the static _Temp ones.
        /// </summary>
        public Hashtable hashtableOpName_OpType;


        public Hashtable hashtable_IsAllowWork;

        public Hashtable hashtable_QualityMesRead;

        public Hashtable hashtable_workStepProperty;




        public Hashtable hashtable_OpNameRepair;


        public Hashtable hashtable_MesServerCode;


        public Hashtable hashtable_MesDll;

        public Hashtable hashtable_TagTypeDataType;

        public Hashtable hashtable_TagType;




        public Hashtable hashtable_EngineGetOver_EngineTypeID;
        public Hashtable hashtable_EngineGetOver_EngineType;


        public Hashtable hashtable_EngineGetOver_EngineID;
        public Hashtable hashtable_EngineGetOver_OrderForm;

        public Hashtable hashtable_WorkGroupIndex;



    }
}
