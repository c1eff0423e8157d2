/*
 * Keeps a process-wide status for each station number in a static Hashtable. StationStatusChanges
 * inserts or overwrites an entry, and StationStatusSearch reads it back, returning 1 for a station
 * that was never set.
 */
using System.Collections;

namespace bizFacade
{
    public class RepairWorkStation
    {
        public static Hashtable NormalOrRepairRecord_Hash = new Hashtable();
        /// <summary>
        /// The ContainsKey check only chooses between overwriting and Add.
        /// </summary>
        static public void StationStatusChanges(string OpName, int Status)
        {

            if (NormalOrRepairRecord_Hash.ContainsKey(OpName))
            {
                NormalOrRepairRecord_Hash[OpName] = Status;
            }
            else
            {
                NormalOrRepairRecord_Hash.Add(OpName, Status);
            }
        }
        static public int StationStatusSearch(string OpName)
        {
            if (NormalOrRepairRecord_Hash.ContainsKey(OpName))
            {
                return System.Convert.ToInt32(NormalOrRepairRecord_Hash[OpName]);
            }
            else
            {
                return 1;
            }
        }
    }
}
