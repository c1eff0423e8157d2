/*
 * Reads the enabled rows of [MES_基本变量_原始数据] whose 变量类型代码 is in a fixed set of codes and whose
 * 监控属性代码 is 1. It returns them ordered by TagID, with a constant TagValue column of 0 on every
 * row.
 */
using DataLinkMesWork;
using System.Data;

namespace MesServerFunctions
{
    public class MesServerCode
    {
        /// <summary>
        /// ok
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_All( )
        {
            int 监控属性代码 = 1;
            System.Data.DataTable tb = null;
            string command = "SELECT  TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序   FROM [MES_基本变量_原始数据]  where ((变量类型代码 >= 19 and 变量类型代码 <= 27)  or (变量类型代码 = 101) or (变量类型代码 = 102) or (变量类型代码 = 105) or (变量类型代码 = 1000) or (变量类型代码 = 1001) or (变量类型代码 = 1002) or (变量类型代码 = 1003) or (变量类型代码 = 1004))  and (是否启用 = 1)  and (监控属性代码 = '" + 监控属性代码.ToString() + "') ORDER BY TagID ";
            // tb is whatever ExecuteDataTable leaves in its out parameter, and it is returned as
            // is, with no null or row-count check.
            DataLinkMesWork.DataAccess.ExecuteDataTable(command, out tb);
            return tb;
        }
    }
}
