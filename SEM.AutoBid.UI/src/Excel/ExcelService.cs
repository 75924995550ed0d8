/*
 * Moves a DataTable to and from Excel files through NPOI, with Windows file dialogs in front.
 * Export asks for a save path and hands it to Write, which picks the workbook format from the
 * extension and writes the column names in row 0 and each table row below them, all as text.
 * Import asks for a file and hands it to Read, which takes column names from one header row and
 * reads every later row as displayed text. Write and Read work without a dialog, and
 * InternalsVisibleTo opens them to the SEM.AutoBid.Tests assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

[assembly: InternalsVisibleTo("SEM.AutoBid.Tests")]

namespace SEM.Excel
{
    /// <summary>
    /// Excel 导出与导入（.xls 与 .xlsx，经 NPOI 读写）
    /// </summary>
    public static class ExcelService
    {
        /// <summary>
        /// Filter index 1 is .xls and index 2 is .xlsx; Write decides the format from the chosen
        /// file's extension.
        /// </summary>
        private const string Filter = "Excel 97-2003 工作簿(*.xls)|*.xls|Excel 工作簿(*.xlsx)|*.xlsx";

        /// <summary>
        /// 询问保存位置，把表的列和行写入工作簿；取消时不写。
        /// </summary>
        public static void Export(IWin32Window owner, string fileName, DataTable table)
        {
            using (var dialog = new SaveFileDialog { Title = "导出到Excel", FileName = fileName, Filter = Filter })
            {
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    // Write creates or overwrites the file; its exceptions reach the caller.
                    Write(dialog.FileName, table);
                }
            }
        }

        /// <summary>
        /// 询问要导入的文件，返回其第 sheetIndex 张表；headerRow 是列名所在的行（从 1 起），其后为数据行。
        /// columns 的值是应有的列名，显示在对话框标题上。取消时返回 null。
        /// </summary>
        public static DataTable Import(IWin32Window owner, Dictionary<string, string> columns, int sheetIndex, int headerRow)
        {
            // Only the dictionary values go into the title, so {"a":"名称","b":"出价"} shows
            // 需包含列：名称、出价; nothing here checks that the file has those columns.
            string title = string.Format("选择要导入的Excel文件（需包含列：{0}）", string.Join("、", columns.Values));
            using (var dialog = new OpenFileDialog { Title = title, Filter = "Excel 文件(*.xls;*.xlsx)|*.xls;*.xlsx" })
            {
                return dialog.ShowDialog(owner) == DialogResult.OK ? Read(dialog.FileName, sheetIndex, headerRow) : null;
            }
        }

        /// <summary>
        /// 扩展名为 .xlsx 时写 Excel 2007 格式，否则写 97-2003 格式；单元格都写为文本。
        /// </summary>
        internal static void Write(string path, DataTable table)
        {
            // The test ignores case, so "Bids.XLSX" gets an XSSF workbook, while ".xls", any other
            // extension or no extension gets HSSF.
            IWorkbook workbook = path.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                // Table row r goes to sheet row r + 1 because row 0 holds the header.
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    // Convert.ToString turns DBNull into an empty string and numbers into text, so
                    // every cell is written as a string.
                    row.CreateCell(c).SetCellValue(Convert.ToString(table.Rows[r][c]));
                }
            }
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// 列名取自 headerRow 行，数据取其后各行；单元格按 Excel 显示的文本读出，不存在的行跳过。
        /// </summary>
        internal static DataTable Read(string path, int sheetIndex, int headerRow)
        {
            IWorkbook workbook;
            // FileShare.ReadWrite lets the file open even while another process holds it open for
            // writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // WorkbookFactory picks the format from the file content, not the extension.
                workbook = WorkbookFactory.Create(stream);
            }
            ISheet sheet = workbook.GetSheetAt(sheetIndex);
            var formatter = new DataFormatter();
            var table = new DataTable(sheet.SheetName);
            // headerRow counts from 1, so headerRow 2 reads sheet row index 1; a missing header
            // row gives a table with no columns.
            IRow header = sheet.GetRow(headerRow - 1);
            for (int c = 0; header != null && c < header.LastCellNum; c++)
            {
                // Blank header cells format to empty names; two equal non-empty names make
                // Columns.Add throw.
                table.Columns.Add(formatter.FormatCellValue(header.GetCell(c)).Trim());
            }
            // Data starts at index headerRow, the row right after the header.
            for (int r = headerRow; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = table.NewRow();
                // Only as many cells as header columns are read; cells further right are dropped.
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    dataRow[c] = formatter.FormatCellValue(row.GetCell(c));
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
