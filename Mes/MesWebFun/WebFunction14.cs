/*
 * Answers plain-text requests for repair re-entry and measurement screens. ProcessRequest reads
 * the request's "type" value and passes control to one handler, which reads its remaining inputs
 * from HttpContext.Current. The handler runs a stored procedure through DataLinkMesWork.DataAccess
 * and returns JSON text, an HTML button table or a flag. The repair panel merges the station list
 * configured for a re-entry point with any status string stored for the engine. Saving a repair
 * updates each station's status before writing the complete record. Most handlers swallow
 * exceptions and reply with an empty string or a failure flag.
 */
using System;
using System.Text;
using System.Data;

using Microsoft.Win32;
using System.Data.OleDb;
using System.Web.Services;
using System.Web;
using System.Data.SqlClient;

namespace MesWebFun
{
	public class WebFunction14
	{
		#region 1、定义
		/// <summary>
		/// Assigned by ProcessRequest and used only there to read "type"; the handlers go through
		/// HttpContext.Current for their inputs.
		/// </summary>
		HttpContext contextMesWebFun;

		#endregion
		/// <summary>
		///1返修确认按钮栏初始化 处理函数
		/// </summary>
		/// <param name="context"></param>
		public string ProcessRequest(HttpContext context)
		{

			contextMesWebFun = context;

			context.Response.ContentType = "text/plain";//ContentType 设为 text/plain 表示返回的数据格式为纯文本

			string str_Type = contextMesWebFun.Request["type"];
			string strRet = "";
			// Any type not listed, including a missing one, answers "14".
			switch (str_Type)
			{
				case "SavingEngineIDShift":
					strRet = SavingEngineIDShift();
					break;
				case "SaveRepairStatus"://保存返修状态
					strRet = SaveRepairStatus();
					break;
				case "RepairStatusInit":
					strRet = RepairStatusInit();
					break;
				case "Select_engineType_ByEnergineID"://根据总成号查机型
					strRet = Select_engineType_ByEnergineID();
					break;
				//查询总成数据
				case "QualityDataButton_bgColor_Select_ByEnergineID":
					strRet = QualityDataButton_bgColor_Select_energineSelect();
					break;
				case "QualityDataSelectByEnergineID":////获取测量数据，根据发动机号、工位号进行查询
					strRet = QualityDataSelectByEnergineID();
					break;
				default:
					strRet = "14";
					break;
			}

			return strRet;
		}

		/// <summary>
		/// 保存工位装配时间
		/// </summary>
		/// <returns></returns>
		private string SavingEngineIDShift()
		{
			string strRet = "";
			bool flag = false;
			DataTable dt = null;
			try
			{
				string energineID = System.Web.HttpContext.Current.Request["value"];
				string date = System.Web.HttpContext.Current.Request["date"];
				string num = System.Web.HttpContext.Current.Request["num"];
				// The date needs at least three numeric parts split by '-', read as year, month
				// and day. Fewer parts leave flag false and give flag 0, and extra parts are
				// ignored.
				String[] dateResult = date.Split('-');
				if (dateResult.Length > 2)
				{
					// A null date or num, or any part that is not a number, throws here and the
					// catch answers flag 0.
					int year = Convert.ToInt32(dateResult[0]), month = Convert.ToInt32(dateResult[1]), day = Convert.ToInt32(dateResult[2]);
					int ShiftNum = Convert.ToInt32(num);
					bizFacade.MES.OpName_MIS_Manual_Insert(energineID, year, month, day, ShiftNum);
					// flag is set once the insert call returns without throwing.
					flag = true;
				}
				if (flag)
				{
					strRet = "{\"flag\":\"1\"}";
				}
				else
				{
					strRet = "{\"flag\":\"0\"}";
				}
				return strRet;
			}
			catch (Exception ex)
			{
				strRet = "{\"flag\":\"0\"}";
				return strRet;
			}
		}

		/// <summary>
		///1返修确认按钮栏初始化  代码实现
		/// </summary>
		static string RepairStatusInit()
		{
			// "value" supplies the station and "text_selectByID" the engine number; nothing on
			// this path catches exceptions from the lookups.
			string OpName_Value = System.Web.HttpContext.Current.Request["value"];
			string selectID = System.Web.HttpContext.Current.Request["text_selectByID"];
			string TBody = CreateRepairUpLine(OpName_Value, selectID);
			return TBody;
		}

		/// <summary>
		/// 由工位号和总成号查询其机型,并将机型输出
		/// </summary>
		/// <returns></returns>
		private string Select_engineType_ByEnergineID()
		{
			string strRet = "";
			try
			{
				DataTable dt = null;  //定义一个表格

				// The station arrives in "value" and the engine in "energineID";
				// GetEngineID_Select takes the engine first.
				string OpName_Value = System.Web.HttpContext.Current.Request["value"];
				string energineID = System.Web.HttpContext.Current.Request["energineID"];

				GetEngineID_Select(energineID, OpName_Value, out dt);
				string engineType = "";
				// A null table and an empty table both give {"engineType":""}; only an exception
				// leaves the reply empty.
				if (dt != null)
				{
					if (dt.Rows.Count > 0)
					{
						engineType = dt.Rows[0]["发动机型号"].ToString();
					}
				}
				strRet = "{\"engineType\":\"" + engineType + "\"}";
			}
			catch (Exception ex)
			{
			}
			return strRet;
		}


		public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
		{
			// Empty defaults are kept when the configuration lookup returns no table or no rows;
			// otherwise only row 0 is read.
			BtnData = "";
			RouteNum = 0;
			DataTable dt;
			string procedureName = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
			SqlParameter[] parameters =
			{
					new SqlParameter("@工位号", OpName)
			};

			DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out dt);
			if (dt != null)
			{
				if (dt.Rows.Count > 0)
				{
					BtnData = dt.Rows[0]["待返修工位"].ToString();
					RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
				}
			}

		}
		/// <summary>
		/// 找到已知上线点的已有数据
		/// </summary>
		/// <param name="OpName"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool selectRepairData(string OpName, out DataTable dt)
		{

			string procedureName = "返修上线_返修工位及返修路径_最近数据_查询";

			SqlParameter[] parameters ={
					new SqlParameter("@返修上线点", OpName)
				};

			DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out dt);
			// True when the latest-data query for this re-entry point returns at least one row.
			if (dt.Rows.Count > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 扫描后发现有旧数据,判断返修状态
		/// </summary>
		/// <param name="OpName"></param>
		/// <param name="selectID"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
		{
			string procedureName = "返修上线_返修工位及返修路径_是否工作判断";

			SqlParameter[] parameters ={
					new SqlParameter("@返修上线点", OpName),
					new SqlParameter("@发动机号",selectID)
				};

			DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out dt);
			// True when a record exists for this re-entry point and engine; CreateRepairUpLine
			// then reads 返修字符串 from row 0.
			if (dt.Rows.Count > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 返修返修工位故障信息选择
		/// </summary>
		/// <param name="OpName"></param>
		/// <param name="selectID"></param>
		/// <returns></returns>
		public static string CreateRepairUpLine(string OpName, string selectID)
		{
			// Builds the repair button table. Button names come from the configured station list,
			// and green or gray comes from a matching '^'-separated flag string.
			StringBuilder sb = new StringBuilder();
			//1、从SQL的数据表里面读取按钮数据
			//从数据库里面读取数据
			string BtnData = "";//待返修工位
			int RouteNum = 0;//返修路径数目

			bool flag = false;
			// Without a configuration row, BtnData stays empty; splitting it still gives one empty
			// entry, so one blank button is rendered.
			RepairBtnDataSelect(OpName, out BtnData, out RouteNum);//提取下线
																   /*开始判断是否启动，若没有启动用表格的form
																	* 
																	*/
			DataTable dtRepair;
			string RepairStrTmp;
			string[] strArr = BtnData.Split('^');
			string BtnDataSelect = "";
			// True only if this re-entry point already has a record for the engine; a non-empty
			// 返修字符串 there decides the colors unchanged.
			flag = selectRepairStrSelect(OpName, selectID, out dtRepair);
			if (flag)
			{
				RepairStrTmp = dtRepair.Rows[0]["返修字符串"].ToString();
				// With no stored string, or no record, every station gets "1": two stations X^Y
				// give "1^1", so both buttons start green.
				if (RepairStrTmp == "")
				{
					for (int i = 0; i < strArr.Length; i++)
					{
						if (i < strArr.Length - 1)
						{
							BtnDataSelect = BtnDataSelect + ("1" + "^");
						}
						else
						{
							BtnDataSelect = BtnDataSelect + ("1");
						}
					}
				}
				else
				{
					BtnDataSelect = RepairStrTmp;
				}

			}
			else
			{
				{
					for (int i = 0; i < strArr.Length; i++)
					{
						if (i < strArr.Length - 1)
						{
							BtnDataSelect = BtnDataSelect + ("1" + "^");
						}
						else
						{
							BtnDataSelect = BtnDataSelect + ("1");
						}
					}
				}
			}

			sb.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
			for (int i = 0; i < strArr.Length; i++)
			{
				string styTd = "width:20%" + ";height:35px";
				string styInput = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
				string typeInput = "button";
				string id = "Btn_" + strArr[i];
				string nameInput = strArr[i];
				// The onclick passes Btn_ plus the station name as a bare script identifier, the
				// same text used for the input's id.
				string functionClick = "RepairBtnClick(Btn_" + nameInput + ")";
				// Stations beyond the end of a shorter flag string stay green because of the
				// bounds check below.
				string[] arrtmp2 = BtnDataSelect.Split('^');

				string bg_tmp;
				// Only a flag of exactly "1" is green; every other value is gray.
				if (i >= arrtmp2.Length || arrtmp2[i] == "1")
				{
					bg_tmp = "background-color: " + "green";
				}
				else
				{
					bg_tmp = "background-color: " + "gray";
				}

				// The last station always ends its row and adds a spacer row, even at the fifth
				// position, so no empty row is left open.
				if (i < strArr.Length - 1)
				{
					// Index i ends a row when i % 5 is 4, giving five buttons per row: twelve
					// stations give rows of five, five and two.
					if (i % 5 < 4)
					{
						sb.Append("<td  style=\"" + styTd + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + typeInput + "\" style=\"" + styInput + ";" + bg_tmp + "\" value=\"" + nameInput + "\" onclick=\"" + functionClick + "\"/></td>");
					}
					else
					{
						sb.Append("<td  style=\"" + styTd + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + typeInput + "\" style=\"" + styInput + ";" + bg_tmp + "\" value=\"" + nameInput + "\" onclick=\"" + functionClick + "\"/></td>");
						sb.Append("</tr>\r\n<tr>");
					}
				}
				else
				{
					sb.Append("<td  style=\"" + styTd + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + typeInput + "\" style=\"" + styInput + ";" + bg_tmp + "\" value=\"" + nameInput + "\" onclick=\"" + functionClick + "\"/></td>");
					sb.Append("</tr><tr><td style=\"height:15px\"></td></tr>");
				}

			}
			sb.Append("</table>");

			return sb.ToString();
		}

		public static bool updateRepairStatusTo_SQL(string opname, string status)
		{
			bool proFlag;
			string procedureName = "测量数据_返修工位_工位状态_修改";
			SqlParameter[] parameters = {
					new SqlParameter("@工位号", opname),
					new SqlParameter("@返修状态",status)
				};
			// Returns the success flag of the update for one station's repair status.
			proFlag = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters);

			return proFlag;
		}
		/// <summary>
		/// 返修返修保存按钮点击响应函数
		/// </summary>
		/// <returns></returns>
		private static string SaveRepairStatus()
		{
			try
			{
				string str_value = System.Web.HttpContext.Current.Request["str_value"];
				string engineID = System.Web.HttpContext.Current.Request["engineID"];
				int RepairMethod = Convert.ToInt32(System.Web.HttpContext.Current.Request["RepairMethod"]);//返修方式
				string engineType = System.Web.HttpContext.Current.Request["engineType"];
				string OpnameRepair = System.Web.HttpContext.Current.Request["OpName"];//调用返修的工位

				// Entries are station^status pairs joined by '|'. Because the loop stops at Length
				// - 1, the final segment is skipped and a trailing '|' is expected: "S1^0|S2^1|"
				// updates two stations.
				string[] strPartArr = str_value.Split('|');//各个工位和状态，根据它去更新返修工位表

				for (int i = 0; i < strPartArr.Length - 1; i++)
				{
					// An entry with no '^' throws and the catch answers "0", though earlier
					// stations in the loop were already updated.
					updateRepairStatusTo_SQL(strPartArr[i].Split('^')[0], strPartArr[i].Split('^')[1]);
				}


				// The whole status string, not the split pairs, is then stored with engine number,
				// route number, engine type and calling station.
				string procedureName = "返修上线_返修工位及返修路径_增加";

				SqlParameter[] parameters =
				{
					new SqlParameter("@总成编号", engineID),
					new SqlParameter("@返修状态",str_value),
					new SqlParameter("@返修路径",RepairMethod),
					new SqlParameter("@发动机型号",engineType),
					new SqlParameter("@返修上线点",OpnameRepair)
				};

				// The bool result becomes "True" or "False"; a non-numeric RepairMethod or any
				// other exception answers "0".
				string strResut = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters));
				return strResut;
			}
			catch (Exception ex)
			{
				return "0";
			}

		}

		#region  无数据处理部分
		///<summary>
		/// 通过检索发动机号，来获得其发动机型号
		/// </summary>
		/// <param name="engineID"></param>
		/// <param name="opName"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
		{
			string FormName = "";
			dt = null;
			DataSet ds;
			bool flag;
			string procedureName = "电子看板_发动机号_线首工位_查询_根据发动机号";
			SqlParameter[] parameters = {
					new SqlParameter("@发动机号", engineID),
					new SqlParameter("@工位号", opName)
				};
			// Success alone is not enough: dt is set only when the DataSet also holds at least one
			// table, and false is returned otherwise with dt left null.
			flag = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out ds);

			if (flag)
			{
				if (ds.Tables.Count > 0)
				{
					dt = ds.Tables[0];
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}
		#endregion
		/// <summary>
		///查询工位所有测量数据
		/// </summary>
		/// <returns></returns>
		private string QualityDataButton_bgColor_Select_energineSelect()
		{
			string strRet = "";
			try
			{
				DataTable dt = null;  //定义一个表格

				string energineID = System.Web.HttpContext.Current.Request["energineID"];

				string strOpName = System.Web.HttpContext.Current.Request["value"];

				// dt comes from the data layer and may be null; the returned flag is ignored.
				QualityDataButton_bgColor_Select(strOpName, energineID, out dt);
				if (dt != null)
				{
					// This test is true for every table, so empty results are still passed to
					// Createbuttons.
					if (dt.Rows.Count >= 0)
					{
						strRet = bizFacade.Buttons.Createbuttons(dt);
					}
				}

			}
			catch (Exception ex)
			{

			}
			return strRet;
		}
		/// <summary>
		/// 根据工位、发动机号查询工位拧紧数据
		/// </summary>
		/// <param name="opname"></param>
		/// <param name="energineID"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
		{

			string procedureName = "显示测量数据_工位号_根据发动机型号_查询";
			SqlParameter[] parameters = {
					new SqlParameter("@工位号", opname),
					new SqlParameter("@发动机号", energineID)

				};
			bool proFlag = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out dt);

			return proFlag;
		}



		/// <summary>
		/// 及时获取的测量数据返回到节目上
		/// </summary>
		/// <returns></returns>
		private string QualityDataSelectByEnergineID()
		{
			string strRet = "";
			try
			{
				DataTable dt = null;//定义一个表格 
				// In this handler "value" is the engine number and "opname" the station, the
				// reverse of the other handlers' use of "value".
				string energNum = System.Web.HttpContext.Current.Request["value"];
				string OpName = System.Web.HttpContext.Current.Request["opname"];
				QualityDataSelect(OpName, energNum, out dt);

				// A null table leaves the reply empty; otherwise JsonHelper serializes the rows.
				if (dt != null)
				{
					strRet = JsonHelper.CreateJsonParameters(dt);
				}
			}
			catch (Exception ex)
			{
			}
			return strRet;
		}
		/// <summary>
		/// 获取新数据
		/// </summary>
		/// <param name="opname"></param>
		/// <param name="energineID"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
		{
			string procedureName = "显示测量数据_根据_工位号_发动机型号_查询";
			SqlParameter[] parameters = {
					new SqlParameter("@工位号", opname),
					new SqlParameter("@发动机号", energineID)
				};
			// Returns the data layer's success flag; dt is whatever that layer supplies.
			return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(procedureName, ref parameters, out dt);
		}
	}
}
