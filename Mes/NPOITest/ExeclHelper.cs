/*
 * Reads one worksheet of an Excel file into a DataTable of text. NPOI's WorkbookFactory detects
 * the workbook format from the file. The sheet's first row fixes the column count, and each cell
 * is stored as its displayed text from DataFormatter.
 */
using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace NPOITest
{
    /// <summary>
    /// Excel 读取（NPOI）
    /// </summary>
    public static class ExeclHelper
    {
        /// <summary>
        /// 读取工作表为 DataTable；isFirstRowColumn 为 true 时首行为列名
        /// </summary>
        public static DataTable ExcelToDataTable(string fileName, string sheetName, bool isFirstRowColumn)
        {
            DataTable data = new DataTable();
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                // A null or unknown sheet name falls back to the first sheet.
                ISheet sheet = (sheetName == null ? null : workbook.GetSheet(sheetName)) ?? workbook.GetSheetAt(0);
                IRow firstRow = sheet.GetRow(sheet.FirstRowNum);
                DataFormatter formatter = new DataFormatter();
                for (int i = 0; i < firstRow.LastCellNum; i++)
                {
                    data.Columns.Add(isFirstRowColumn ? formatter.FormatCellValue(firstRow.GetCell(i)) : "Column" + i);
                }
                // Rows missing from the sheet are skipped, and cells beyond the first row's width
                // are ignored.
                for (int r = isFirstRowColumn ? sheet.FirstRowNum + 1 : sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;
                    DataRow dataRow = data.NewRow();
                    for (int i = 0; i < data.Columns.Count; i++)
                    {
                        dataRow[i] = formatter.FormatCellValue(row.GetCell(i));
                    }
                    data.Rows.Add(dataRow);
                }
            }
            return data;
        }
    }
}
