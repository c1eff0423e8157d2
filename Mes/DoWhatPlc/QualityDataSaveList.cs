/*
 * Groups the tables used to save quality data: a value Hashtable, two DataTables and two Hashtable
 * lookups, all null until assigned.
 */
using System.Collections;

using System.Data;

namespace DoWhatPlc
{
    public class QualityDataSaveList
    {
        public Hashtable valuList;

        public DataTable BasicDataTagValue;
        public DataTable BasicDataTagValueUpDown;

        public Hashtable hashtable_EngineTypeID;

        public Hashtable hashtable_tagTable_OpName_SaveData;



    }
}
