using System.Collections.Generic;
using System.Linq;
using Aspose.Cells;
using Xunit;

namespace ELTADOR.BPS.TranslationImportExport.Tests
{
    /// <summary>
    /// Reads an exported workbook the way a translator sees it.
    /// </summary>
    internal static class Sheets
    {
        public static List<string> Names(Workbook workbook)
        {
            return Enumerable.Range(0, workbook.Worksheets.Count).Select(i => workbook.Worksheets[i].Name).ToList();
        }

        public static Worksheet Sheet(Workbook workbook, string name)
        {
            return Enumerable.Range(0, workbook.Worksheets.Count).Select(i => workbook.Worksheets[i]).Single(ws => ws.Name == name);
        }

        /// <summary>
        /// The rows of a sheet from the header on, each cell as text ("" when empty), up to the
        /// first empty row.
        /// </summary>
        public static List<string[]> Rows(Workbook workbook, string name)
        {
            var ws = Sheet(workbook, name);
            var rows = new List<string[]>();
            for (var r = 0; Enumerable.Range(0, 8).Any(c => ws.Cells[r, c].Value != null); r++)
            {
                rows.Add(Enumerable.Range(0, 8).Select(c => ws.Cells[r, c].Value?.ToString() ?? "").ToArray());
            }

            return rows;
        }

        /// <summary>
        /// The row of the sheet that holds all the given texts, or null.
        /// </summary>
        public static string[] Row(Workbook workbook, string name, params string[] texts)
        {
            return Rows(workbook, name).FirstOrDefault(row => texts.All(row.Contains));
        }

        /// <summary>
        /// Writes value into the given column of the row that holds all the given texts, as a
        /// translator would.
        /// </summary>
        public static void Fill(Workbook workbook, string name, int column, string value, params string[] texts)
        {
            var row = Rows(workbook, name).FindIndex(r => texts.All(r.Contains));
            Assert.True(row > 0, $"no row with {string.Join(", ", texts)} in {name}");
            Sheet(workbook, name).Cells[row, column].Value = value;
        }
    }
}
