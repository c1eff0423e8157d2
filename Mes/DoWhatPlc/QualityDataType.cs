/*
 * Carries one quality data item as public fields: value type, tag type ID, operation, tag ID, a
 * dynamic value, quality, ordering, property and good/bad flag.
 */
using System.Data.SqlClient;
using Lib;
using Tag;
using DoWhatPlc;

namespace DoWhatPlc
{
    public class QualityDataType
    {
        public int tagValueType;
        public int tagTypeID;
        public string opName;
        public string tagID;
        public dynamic tagValue;
        public int tagQuality;
        public int tagOrderBy;
        public int tagItemOrderBy;

        public int tagProperty;
        public int isGoodBad;




    }
}
