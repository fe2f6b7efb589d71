using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Tests
{
    /// <summary>
    /// Writes .xls workbooks: each sheet is a name and rows of strings, numbers or booleans.
    /// </summary>
    static class Workbook
    {
        public static string Write(string path, string sheet, params object[][] rows)
        {
            IWorkbook book = new HSSFWorkbook();
            ISheet s = book.CreateSheet(sheet);
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = s.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    object value = rows[r][c];
                    if (value is bool) row.CreateCell(c).SetCellValue((bool)value);
                    else if (value is double || value is int) row.CreateCell(c).SetCellValue(Convert.ToDouble(value));
                    else if (value != null) row.CreateCell(c).SetCellValue(Convert.ToString(value));
                }
            }
            using (FileStream stream = File.Create(path))
                book.Write(stream);
            return path;
        }

        /// <summary>
        /// A header row and three rules: activity, source, a flag and a count.
        /// </summary>
        public static string BizRuleSet(string path)
        {
            return Write(path, "Sheet1",
                new object[] { "Activity Index", "Source System", "Is Required", "Derived_Count" },
                new object[] { "A1", "RET1", true, 3 },
                new object[] { "A2", "RET2", false, 5 },
                new object[] { "A3", "RET1", true, 8 });
        }
    }
}
