/*
 * Round-trips a small DataTable through ExcelService.Write and Read in the .xls and .xlsx formats,
 * and checks that the headers and the cell text come back unchanged.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SEM.Excel;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class ExcelServiceTests
    {
        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ExportedTableIsImportedWithItsColumnsAndRows(string extension)
        {
            var table = new DataTable();
            table.Columns.Add("计划名称");
            table.Columns.Add("单元名称");
            table.Columns.Add("关键词名称");
            table.Columns.Add("PC现价");
            table.Rows.Add("鲜花计划", "玫瑰", "玫瑰花", "1.5");
            table.Rows.Add("节日促销", "百合", "百合花", "-");
            // The GUID in the file name keeps runs from clashing; the extension is the only thing
            // that differs between the two cases.
            string path = Path.Combine(Path.GetTempPath(), "semexcel_" + Guid.NewGuid().ToString("N") + extension);
            try
            {
                ExcelService.Write(path, table);
                var read = ExcelService.Read(path, 0, 1);

                Assert.Equal(new[] { "计划名称", "单元名称", "关键词名称", "PC现价" }, read.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // Every cell, "-" included, was added as text, so equal item arrays mean that each
                // value came back as the same string.
                Assert.Equal(table.Rows.Cast<DataRow>().Select(r => r.ItemArray), read.Rows.Cast<DataRow>().Select(r => r.ItemArray));
            }
            finally
            {
                // This runs even when an assertion fails, so no temp file is left behind.
                File.Delete(path);
            }
        }
    }
}
