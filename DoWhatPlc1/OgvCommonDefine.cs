/*
 * Holds the record for one PLC tag in namespace DoWhatPlc1: its connection settings, address
 * layout, type codes, current and previous value with time stamp and quality, limits and flags. It
 * is a mutable value type made only of public fields, so assigning it copies every field, and
 * reading it through a List indexer returns a copy whose changes do not reach the stored element.
 */
using System;

namespace DoWhatPlc1
{
    /// <summary>
    /// PLC??¨¤¨¨¢?¨¤¨¤D?¨¤¨¤¨¢???¨¤D?
    /// </summary>
    public struct TagFormat
    {
        public string TagID;
        public string TagName;
        public string OpName;
        public string DataSources;
        public string IP;
        public string OpcIpPort;
        public string Group;
        public string MonitorInterval;
        public string TagDbAndStartAdr;
        public string TagDbAndStartAdrWrite;
        public string TagOPCAdrStr;

        public int Index;

        public int Length;

        public int BitIndex;

        public int IndexBytes;

        public int AbsAddrDiff;

        public int TagTypeID;
        public string TagType;

        public int TagTypeCodeID;

        /// <summary>
        /// Typed as object, so a numeric value stored here is boxed and must be cast back to its
        /// exact type when read.
        /// </summary>
        public object TagValue;

        public int IsMonitor;

        public DateTime TimeStamp;

        public string TagQuality;


        public string ShaftID;
        public string ItemName;
        public string Unit;


        public string TagValueUp;
        public string TagValueDown;
        public string TagValeNormal;
        public string IsGoodBad;

        public string TagOrderBy;
        public string TagItemOrderBy;


        public int IsSaveToSql;
        public int IsWebSocket;

        public int IsFirstValue;

        public int TagProperty;  //??D?-¨¤?¨¨¡ä???¡¥?
        public int TagKeepTime;
        public Object TagValueBefore;

    }

}
