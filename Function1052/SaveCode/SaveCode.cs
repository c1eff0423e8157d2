/*
 * Reads three values from the PLC for the given operation name and hands them to the MES data
 * layer's TCU_Add, returning true only if every step completes without throwing.
 */
using System;
using DtWebApi;
using businessLogicLayer;

namespace Function1052.SaveCode
{
    public class SaveCode_J07MA080
    {
        public static bool SaveCode(string OpName)
        {
            bool boolres = false;
            try
            {
                // Calling ToString on a null read result would throw, which the catch below turns
                // into a false return.
                string strCode_1 = ReadWritePLC.ReadPLC("40", OpName).ToString();

                string strCode_Seq = ReadWritePLC.ReadPLC("10", OpName).ToString();
                string strCode_Tch = ReadWritePLC.ReadPLC("11", OpName).ToString();


                bizFacade.BaseDataSystemMES.TCU_Add(OpName, strCode_1, strCode_Seq, strCode_Tch);//塞入TCP編碼


                // This is reached only after all three reads and TCU_Add succeed.
                boolres = true;
            }
            catch (Exception)
            {
            }

            // Every exception is swallowed, so false is the caller's only sign of failure.
            return boolres;

        }
    }
}
