/*
 * Wraps a remote web API that reads and writes PLC tag values, so callers get typed results
 * without building requests themselves. Every method fills the same request fields: an empty group
 * name, the request type "GET" (used for writes as well), the domain "PLC1" and an operation name
 * string. It then puts its arguments as strings into a parameter dictionary and hands everything
 * to a new CallWebApi instance, whose typed Invoke method returns the result. Lists and write
 * payloads are first serialized to JSON with Newtonsoft. No state is kept between calls. OpcDemo
 * adds list and dictionary queries in the same pattern, and only its GetHashtableList catches
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.Concurrent;
using DoWhatPlc;
using Newtonsoft.Json;


namespace DtWebApi
{
   /// <summary>
   /// Holds only static methods and no fields, so each call stands alone and calls need no
   /// particular order.
   /// </summary>
   public  class ReadWritePLC
    {
        /// <summary>
        /// Sends a request with no parameters under the operation name "GetServerStatus" and
        /// returns the DataTable that CallWebApi builds from the response.
        /// </summary>
        public static DataTable GetServerStatus()
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "GetServerStatus";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            CallWebApi callWebApi = new CallWebApi();
            return callWebApi.InvokeWebapiDataTable(domain, areporname, groupName, requestType, requestParams);

        }

        #region  PLC1
        /// <summary>
        /// Reads a tag addressed by a cmd string and an opName. It differs from the other reads
        /// because it turns boolean results into integers before returning them.
        /// </summary>
        public static object Read_TagValueByTagTypeName(string cmd, string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "Read_TagValueByTagTypeName";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("cmd", cmd);
            requestParams.Add("opName", opName);
            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject= callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            // The type-name check is case-sensitive, so only the exact strings "bool" and
            // "boolean" take the conversion branch. "boolean" is what the write methods here
            // produce for a .NET bool (typeof(bool).Name lowercased).
            if(returnValueObject.ValueType=="bool" || returnValueObject.ValueType == "boolean")
            {
                // When TagValue holds a bool, Convert.ToInt32 gives 1 for true and 0 for false, so
                // the caller receives an int rather than a bool.
                return Convert.ToInt32(returnValueObject.TagValue);

            }
            else
            {
                return returnValueObject.TagValue;
            }


        }


        /// <summary>
        /// Reads one tag by its tag ID and returns TagValue exactly as CallWebApi produced it, with
        /// no boolean-to-int conversion.
        /// </summary>
        public static object ReadPLC(string tagID)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("tagID", tagID);
            CallWebApi callWebApi = new CallWebApi();
          ReturnValueObject returnValueObject=  callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            return returnValueObject.TagValue;


        }
 
        /// <summary>
        /// This overload addresses the tag by tag type code and opName, and uses the operation name
        /// "ReadPLC_TagTypeCodeID" instead of "ReadPLC".
        /// </summary>
        public static object ReadPLC(string tagTypeCodeID, string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_TagTypeCodeID";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("tagTypeCodeID", tagTypeCodeID);
            requestParams.Add("opName", opName);
            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject = callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            return returnValueObject.TagValue;


        }
        /// <summary>
        ///  读按字节对1个点的数据
        ///  Op  Adr  Length
        /// </summary>
        public static Byte[] ReadByteData_Op(string OpName, string Adr, UInt16 Length)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadByteData_Op";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("OpName", OpName);
            requestParams.Add("Adr", Adr);
            // UInt16 limits the requested length to 0–65535. It is sent as decimal text, e.g. 10
            // becomes "10".
            requestParams.Add("Length", Length.ToString());
            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject = callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            // The returned bytes are the UTF-8 encoding of TagValue's text, not a parsed array.
            // For example, a TagValue whose text is "12" yields the two bytes 0x31 and 0x32.
            return JsonToByte(returnValueObject.TagValue.ToString());


        }
        /// <summary>
        ///  读按字节对1个点的数据
        /// </summary>
        /// <param name="Ip"></param>
        /// <param name="Adr"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public static Byte[] ReadByteData_Ip(string Ip, string Adr, UInt16 Length)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadByteData_Ip";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("Ip", Ip);
            requestParams.Add("Adr", Adr);
            requestParams.Add("Length", Length.ToString());
            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject = callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            // Same as ReadByteData_Op, but the PLC is chosen by the "Ip" parameter and the
            // operation name is "ReadByteData_Ip".
            return JsonToByte(returnValueObject.TagValue.ToString());


        }


        /// <summary>
        /// Writes raw bytes at an address for a station. The bytes travel as text in the "bytes"
        /// query parameter of a GET request, and TagValue from the response is returned unchanged.
        /// </summary>
        public static object WritePLC_Bytes_Op(string OpName, string Adr, byte[] bytes)
        {
            // ByteToJson turns the bytes into a string by UTF-8 decoding, because every request
            // parameter must be a string.
            string tagValue = ByteToJson(bytes);
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "WritePLC_Bytes_Op";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("OpName", OpName);
            requestParams.Add("Adr", Adr);

            requestParams.Add("bytes", tagValue);

            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject = callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            return returnValueObject.TagValue;


        }

        /// <summary>
        /// Mirrors WritePLC_Bytes_Op, with the operation name "WritePLC_Bytes_Ip".
        /// </summary>
        public static object WritePLC_Bytes_Ip(string Ip, string Adr, byte[] bytes)
        {
            string tagValue = ByteToJson(bytes);
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "WritePLC_Bytes_Ip";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            // The Ip argument goes under the dictionary key "OpName".
            requestParams.Add("OpName", Ip);
            requestParams.Add("Adr", Adr);

            requestParams.Add("bytes", tagValue);

            CallWebApi callWebApi = new CallWebApi();
            ReturnValueObject returnValueObject = callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);
            return returnValueObject.TagValue;


        }

        /// <summary>
        /// Applies no JSON formatting: it only decodes the bytes as UTF-8 text. For example, {0x41,
        /// 0x42} becomes "AB".
        /// </summary>
        public static string ByteToJson(byte[] bytes)
        {

            string result = System.Text.Encoding.UTF8.GetString(bytes);
            return result;
        }
        /// <summary>
        /// The opposite of ByteToJson: it encodes the string as UTF-8 bytes without parsing it, so
        /// "AB" becomes {0x41, 0x42}.
        /// </summary>
        public static byte[] JsonToByte (string strjson)
        {

            byte[] result = System.Text.Encoding.UTF8.GetBytes(strjson);
            return result;
        }

        #region 读取多个标签
        /// <summary>
        ///  read depository element tag value----get io tag list value
        /// </summary>
        /// <param name="tagTypeCodeIDList">tagTypeCodeID list</param>
        /// <param name="opNameList"></param>
        public static List<ReturnValueObject> ReadPLC(List<string> tagTypeCodeIDList, List<string> opNameList)
        {
            // 将列表转换为 JSON 字符串
            string jsonStringTagTyped = JsonConvert.SerializeObject(tagTypeCodeIDList);
            // Both lists become JSON arrays, e.g. ["9","10"] and ["OP1","OP1"].
            // GetEngineTypeFromPLC builds them in step, one opName for each tag type code in the
            // same position.
            string jsonStringOpName = JsonConvert.SerializeObject(opNameList);
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_TagTypeCodeIDList";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            // The keys are singular, but each value is a whole JSON array rather than a single ID.
            requestParams.Add("tagTypeCodeID", jsonStringTagTyped);

            requestParams.Add("opName", jsonStringOpName);

            CallWebApi callWebApi = new CallWebApi();
           // CallWebApi returns one ReturnValueObject per tag. Callers such as
           // GetEngineTypeFromPLC match entries by TagTypeCodeID rather than by position.
           List<ReturnValueObject> lsitReturnValueObject = callWebApi.InvokeWebapiReturnValueObjectList(domain, areporname, groupName, requestType, requestParams);
            return lsitReturnValueObject;


        }

        /// <summary>
        /// Reads all tag values of one station's group as ReturnValueObject items.
        /// OpcDemo.ReadPLC_GroupData sends the same operation name but reads the result as
        /// TagIDTagFormat items.
        /// </summary>
        public static List<ReturnValueObject> ReadPLC_GroupData(string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_GroupData";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("opName", opName);

            CallWebApi callWebApi = new CallWebApi();
            return callWebApi.InvokeWebapiReturnValueObjectList(domain, areporname, groupName, requestType, requestParams);


        }
        /// <summary>
        /// read this opName all tag 
        /// </summary>
        /// <param name="opName">my opName</param>
        /// <returns></returns>
        public static ConcurrentDictionary<string, TagFormat> ReadPLC_OpName(string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";

            string areporname = "ReadPLC_OpName";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("opName", opName);
            CallWebApi callWebApi = new CallWebApi();
            // Returns every tag of the station as a ConcurrentDictionary keyed by string, built by
            // CallWebApi from the response.
            return callWebApi.InvokeWebapiConcurrentDictionaryTagFormat(domain, areporname, groupName, requestType, requestParams);


        }
        /// <summary>
        /// get engine type form plc
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineTypeID"></param>
        /// <param name="EngineType"></param>
        /// <param name="EngineID"></param>
        public static void  GetEngineTypeFromPLC(string opName,out int EngineTypeID,out string EngineType,out string  EngineID, out int PartPallet_Code)
        {
            // These defaults are what the caller gets for any code missing from the response: 0
            // for the two integers and "-2" for the two strings.
            EngineTypeID = 0;
            EngineID = "-2";
            EngineType = "-2";
            PartPallet_Code = 0;
            List<string> tagTypeList = new List<string>();
            List<string> opNameList = new List<string>();
            // Asks for tag type codes 9, 10, 11 and 80 in one batch, each paired with the same
            // opName. Any code added here needs a matching case in the switch below, or its value
            // is ignored.
            tagTypeList.Add("9");
            opNameList.Add(opName);
            tagTypeList.Add("10");
            opNameList.Add(opName);
            tagTypeList.Add("11");
            opNameList.Add(opName);
          
            tagTypeList.Add("80");
            opNameList.Add(opName);


            // All four values come back in a single request through the list overload of ReadPLC,
            // instead of four separate reads.
            List<ReturnValueObject> lsit = ReadPLC(tagTypeList, opNameList);
            foreach(var item in lsit)
            {
                // Results are matched by TagTypeCodeID, so their order does not matter. An unknown
                // code is skipped, and if a code appears twice the later value overwrites the
                // earlier one.
                switch(item.TagTypeCodeID)
                {
                    case "9":

                        // Convert.ToInt32 accepts numeric types and numeric strings. A value it
                        // cannot convert throws, and the exception leaves this method.
                        EngineTypeID = Convert.ToInt32(item.TagValue);
                        break;
                    case "10":
                        EngineID = item.TagValue.ToString();
                        break;
                    case "11":
                        EngineType= item.TagValue.ToString();
                        break;
                    case "80":
                        PartPallet_Code = Convert.ToInt32(item.TagValue);

                        break;
                }
            }
       






        }

        #endregion
        /// <summary>
        /// write by name format name    PLC1_812_Stamp_HumanCnpPosA1
        /// </summary>
        /// <param name="tagTypeCodeID"></param>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        public static void  Write_TagValueByTagTypeID(string tagTypeCodeID, string opName, object tagValue)
        {
            ReturnValueString json = new ReturnValueString("", tagValue, opName, tagTypeCodeID, "","","","","","","", "", "", "", "", "");
            string result = JsonConvert.SerializeObject(json);

            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "WritePLC_TagTypeCodeID";

            // tagTypeCodeID and opName are sent both as separate parameters and inside the
            // serialized tagValue payload.
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("tagTypeCodeID", tagTypeCodeID);
            requestParams.Add("opName", opName);
            ReturnValueString returnValueString = new ReturnValueString();
            returnValueString.TagTypeCodeID = tagTypeCodeID;
            returnValueString.OpName = opName;
            // The value is sent as its ToString text together with its lowercased .NET type name.
            // For example, 5 gives TagValue "5" with ValueType "int32", and true gives "True" with
            // "boolean". A null tagValue makes these calls throw.
            returnValueString.TagValue = tagValue.ToString();
            returnValueString.ValueType = tagValue.GetType().Name.ToLower();

            requestParams.Add("tagValue", JsonConvert.SerializeObject(returnValueString));

            CallWebApi callWebApi = new CallWebApi();
            // InvokeWebapiWritePLC is called only for its side effect; the method returns void, so
            // it passes nothing back to the caller.
            callWebApi.InvokeWebapiWritePLC(domain, areporname, groupName, requestType, requestParams);
        }

        /// <summary>
        /// write by ethName format name    PLC1_M_812_Stamp_HumanCnpPosA1
        /// </summary>
        /// <param name="TagID"></param>
        /// <param name="tagValue"></param>
        public static void Write_TagValueByTagID(string TagID, object tagValue)
        {
            // Passes the call on to the two-argument WritePLC, which addresses the tag by tag ID.
            WritePLC(TagID, tagValue);
        }
        /// <summary>
        /// Builds the same request as Write_TagValueByTagTypeID, including the operation name
        /// "WritePLC_TagTypeCodeID", so either can be used for a write by type code and station.
        /// </summary>
        public static void WritePLC(string tagTypeCodeID, string opName, object tagValue)
        {
            ReturnValueString json = new ReturnValueString("", tagValue, opName, tagTypeCodeID, "", "", "", "", "", "", "", "", "", "", "", "");
            string result = JsonConvert.SerializeObject(json);

            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "WritePLC_TagTypeCodeID";

            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("tagTypeCodeID", tagTypeCodeID);
            requestParams.Add("opName", opName);
            ReturnValueString returnValueString = new ReturnValueString();
            returnValueString.TagTypeCodeID = tagTypeCodeID;
            returnValueString.OpName = opName;
            returnValueString.TagValue = tagValue.ToString();
            returnValueString.ValueType = tagValue.GetType().Name.ToLower();

            requestParams.Add("tagValue", JsonConvert.SerializeObject(returnValueString));

            CallWebApi callWebApi = new CallWebApi();
           
            callWebApi.InvokeWebapiWritePLC(domain, areporname, groupName, requestType, requestParams);
        }

        /// <summary>
        /// Writes by tag ID under the operation name "WritePLC". The payload sets only TagID,
        /// TagValue and ValueType, and leaves OpName and TagTypeCodeID at whatever
        /// ReturnValueString's parameterless constructor gives them.
        /// </summary>
        public static void WritePLC(string tagID, object tagValue)
        {
            ReturnValueString json = new ReturnValueString(tagID, tagValue, "", "", "", "", "", "", "", "", "", "", "", "", "", "");
            string result = JsonConvert.SerializeObject(json);

            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "WritePLC";


            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("tagID", tagID);


            ReturnValueString returnValueString = new ReturnValueString();
            returnValueString.TagID = tagID;

            returnValueString.TagValue = tagValue.ToString();
            returnValueString.ValueType = tagValue.GetType().Name.ToLower();

            // As in the other writes, the value travels as a JSON object in the "tagValue" query
            // parameter of a GET request.
            requestParams.Add("tagValue", JsonConvert.SerializeObject(returnValueString));
            CallWebApi callWebApi = new CallWebApi();
            callWebApi.InvokeWebapiWritePLC(domain, areporname, groupName, requestType, requestParams);
        }

        /// <summary>
        /// Writes a tag addressed by a cmd string and an opName. The cmd goes both as a parameter
        /// and in the payload's CmdPlcReadWrite field.
        /// </summary>
        public static void Write_TagValueByTagTypeName(string cmd, string opName, object tagValue)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "Write_TagValueByTagTypeName";

            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("cmd", cmd);
            requestParams.Add("opName", opName);
            ReturnValueString returnValueString = new ReturnValueString();
            returnValueString.CmdPlcReadWrite = cmd;
            returnValueString.OpName = opName;
            returnValueString.TagValue = tagValue.ToString();
            returnValueString.ValueType = tagValue.GetType().Name.ToLower();
 
            requestParams.Add("tagValue", JsonConvert.SerializeObject(returnValueString));

            CallWebApi callWebApi = new CallWebApi();
          // This write uses InvokeWebapiReturnValueObject rather than InvokeWebapiWritePLC. The
          // returned object stays in the local variable because the method returns void.
          ReturnValueObject returnValueObject=  callWebApi.InvokeWebapiReturnValueObject(domain, areporname, groupName, requestType, requestParams);




        }
        #endregion   PLC1
    }



    /// <summary>
    /// Static queries that list stations, IPs and tag tables, using the same "PLC1" domain and
    /// request pattern as ReadWritePLC.
    /// </summary>
    public class OpcDemo
    {
       
        public static HashtableList GetHashtableList()
        {


            // Any exception from building the request, calling the API or converting the response
            // is caught here.
            try
            {
                string groupName = "";
                string requestType = "GET";
                string domain = "PLC1";
                string areporname = "GetHashtableList";
                Dictionary<string, string> requestParams = new Dictionary<string, string>();
           
                CallWebApi callWebApi = new CallWebApi();
                HashtableList hashtableList=  callWebApi.InvokeWebapiHashtableList(domain, areporname, groupName, requestType, requestParams);
                return hashtableList;
            }
            catch (Exception)
            {

                // On failure the caller gets a new, empty HashtableList instead of an exception,
                // so a failed call looks like an empty result.
                return new HashtableList();
            }

            



        }


        /// <summary>
        /// Returns the tags that the server's "ReadPLC_GroupMonitor" operation gives for the
        /// station, as a list of TagIDTagFormat built by CallWebApi.
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupMonitor(string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_GroupMonitor";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("opName", opName);
       
            CallWebApi callWebApi = new CallWebApi();


            List<TagIDTagFormat> list = callWebApi.InvokeWebapiListTagFormat(domain, areporname, groupName, requestType, requestParams);

            return list;
        }


        /// <summary>
        /// Takes the same opName parameter as ReadPLC_GroupData, but uses the operation name
        /// "ReadPLC_GroupData_Qd".
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupData_Qd(string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_GroupData_Qd";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("opName", opName);

            CallWebApi callWebApi = new CallWebApi();


            List<TagIDTagFormat> list = callWebApi.InvokeWebapiListTagFormat(domain, areporname, groupName, requestType, requestParams);
         
            return list;
       
        }



        /// <summary>
        /// Same operation name and parameter as ReadWritePLC.ReadPLC_GroupData, but CallWebApi
        /// reads the result as TagIDTagFormat items instead of ReturnValueObject items.
        /// </summary>
        public static List<TagIDTagFormat> ReadPLC_GroupData(string opName)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadPLC_GroupData";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("opName", opName);

            CallWebApi callWebApi = new CallWebApi();


            List<TagIDTagFormat> list = callWebApi.InvokeWebapiListTagFormat(domain, areporname, groupName, requestType, requestParams);

            return list;
        }


        /// <summary>
        /// Takes no arguments and returns the station names the server reports, as a list of
        /// strings.
        /// </summary>
        public static List<string> Get_opNameList()
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "Get_opNameList";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();

            CallWebApi callWebApi = new CallWebApi();
          List<string> list=  callWebApi.InvokeWebapiListString(domain, areporname, groupName, requestType, requestParams);
          return list;
        }

        /// <summary>
        /// Takes no arguments and returns the IP list the server reports, as a list of strings.
        /// </summary>
        public static List<string> Get_ipList()
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "Get_ipList";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();

            CallWebApi callWebApi = new CallWebApi();
            List<string> list = callWebApi.InvokeWebapiListString(domain, areporname, groupName, requestType, requestParams);
           return list;
        }

        /// <summary>
        /// The "group" parameter is separate from the empty groupName request field, which stays
        /// empty here as in every other method.
        /// </summary>
        public static ConcurrentDictionary<string, TagFormat> Get_TagAdrListTagFormat(string ip, string group)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "Get_TagAdrListTagFormat";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("ip", ip);
            requestParams.Add("group", group);

            CallWebApi callWebApi = new CallWebApi();
            ConcurrentDictionary<string, TagFormat> list = callWebApi.InvokeWebapiConcurrentDictionaryTagFormat(domain, areporname, groupName, requestType, requestParams);
            return list;
        }




        /// <summary>
        /// readWhat and opOrIp are passed through unchanged; this method does not check whether
        /// opOrIp holds a station name or an IP.
        /// </summary>
        public static ConcurrentDictionary<string, TagFormat> ReadTagValue_tagAdrListTagFormat(string readWhat, string opOrIp)
        {
            string groupName = "";
            string requestType = "GET";
            string domain = "PLC1";
            string areporname = "ReadTagValue_tagAdrListTagFormat";
            Dictionary<string, string> requestParams = new Dictionary<string, string>();
            requestParams.Add("readWhat", readWhat);
            requestParams.Add("opOrIp", opOrIp);

            CallWebApi callWebApi = new CallWebApi();
            ConcurrentDictionary<string, TagFormat> list = callWebApi.InvokeWebapiConcurrentDictionaryTagFormat(domain, areporname, groupName, requestType, requestParams);
            return list;
        }


    }
}
