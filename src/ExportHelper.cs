/*
 * Helpers for an Excel export built on Aspose.Cells and SQL Server. One builds the text of a
 * subquery that fetches a translation name as a column named after a language, two fill a
 * DataTable from a query, and the rest format worksheets after data has been imported at A1. The
 * styling methods share one pattern: copy a header cell's style, make it bold, write it to the
 * leading header cells, mark the last header cell or cells red and bold, apply a fresh workbook
 * style to the leading columns under a StyleFlag mask, then auto-fit column widths. They assume
 * the header row is already filled, since each reads A1's style first and AutoFitColumns sizes to
 * existing content.
 */
using System.Data;
using System.Data.SqlClient;
using Aspose.Cells;
using System.Drawing;

namespace ELTADOR.BPS.TranslationImportExport
{
    static class ExportHelper
    {
        /// <summary>
        /// Returns SQL text, not a result: a scalar subquery meant to sit in an outer select list,
        /// yielding the Trans_name for one element, object and language. elemID, objID and LanID
        /// are placed into the text as given, so they must already be valid SQL literals. The alias
        /// is wrapped in brackets with each ']' doubled, the T-SQL escape for a delimited
        /// identifier; e.g. LanName a]b yields as [a]]b]. If more than one Translates row matches,
        /// SQL Server raises an error for a subquery used as an expression.
        /// </summary>
        public static string ColumnsForLanguage(string objID, string elemID, string LanID, string LanName)
        {
            return string.Format("(select Trans_name from Translates where trans_elemID={0} and trans_objid={1} and TRANS_LANID={2} ) as [{3}]", elemID, objID, LanID, LanName == null ? null : LanName.Replace("]", "]]"));
        }

        /// <summary>
        /// Runs the query on conn and returns all rows of its first result set. SqlDataAdapter.Fill
        /// opens the connection if it is closed and closes it again afterwards, so conn may be
        /// passed open or closed, and an open one stays open. SQL errors surface as SqlException
        /// from Fill.
        /// </summary>
        public static DataTable GetDataTableFromSQL(SqlConnection conn, string query)
        {
            SqlCommand command = new SqlCommand(query, conn);
            DataTable dataTable = new DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(command))
            {
                dataAdapter.Fill(dataTable);
            }
            return dataTable;
        }

        /// <summary>
        /// Same as the overload above but binds the given parameters first; passing null for the
        /// array skips binding. An SqlParameter object can belong to only one command's collection,
        /// so reusing an instance already added to another command throws ArgumentException.
        /// </summary>
        public static DataTable GetDataTableFromSQL(SqlConnection conn, string query, params SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(query, conn);
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }
            DataTable dataTable = new DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(command))
            {
                dataAdapter.Fill(dataTable);
            }
            return dataTable;
        }

        /// <summary>
        /// Formats a six-column sheet (A..F): bold, gray, thin-bordered headers in row 1, then a
        /// column-level style on all six columns, with column F also given a red font.
        /// </summary>
        public static void SetStyle(Worksheet ws)
        {
            // GetStyle returns a copy of A1's style, so the edits below affect no cell until
            // SetStyle writes the copy back.
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            // Adds a new default style to the workbook's collection and takes it by index; it
            // starts with no fill and no borders.
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            style1.Font.IsBold = true;
            style1.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.LeftBorder].Color = Color.Gray;
            style1.Borders[BorderType.TopBorder].Color = Color.Gray;
            style1.Borders[BorderType.RightBorder].Color = Color.Gray;
            style1.Borders[BorderType.BottomBorder].Color = Color.Gray;
            style2.Pattern = BackgroundType.Solid;
            style2.ForegroundColor = Color.GreenYellow;
            style2.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.LeftBorder].Color = Color.Gray;
            style2.Borders[BorderType.TopBorder].Color = Color.Gray;
            style2.Borders[BorderType.RightBorder].Color = Color.Gray;
            style2.Borders[BorderType.BottomBorder].Color = Color.Gray;
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            ws.Cells["C1"].SetStyle(style1);
            ws.Cells["D1"].SetStyle(style1);
            ws.Cells["E1"].SetStyle(style1);
            ws.Cells["F1"].SetStyle(style1);
            // ApplyStyle copies only the attributes whose flag is true: alignment, shrink-to-fit,
            // borders and font color. Other attributes of style2, such as the pattern and
            // foreground color set above, are outside this mask, so each cell keeps its own value
            // for them, including the bold font of the headers.
            StyleFlag styleFlag = new StyleFlag();
            styleFlag.HorizontalAlignment = true;
            styleFlag.VerticalAlignment = true;
            styleFlag.ShrinkToFit = true;
            styleFlag.Borders = true;
            styleFlag.FontColor = true;
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[2].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[3].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[4].ApplyStyle(style2, styleFlag);
            // Because style2 is changed only now, columns A..E were given its default font color
            // and only column F receives red; moving this line earlier would turn all six columns
            // red.
            style2.Font.Color = Color.Red;
            ws.Cells.Columns[5].ApplyStyle(style2, styleFlag);
            // Runs last so the widths account for the bold header text and the imported values.
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Variant for a five-column sheet: headers A1..D1 bold, E1 red and bold, and columns A..D
        /// given the default workbook style under the shared flag mask. Column E gets no
        /// column-level style.
        /// </summary>
        public static void SetStyleForSubsPickerColumns(Worksheet ws)
        {
            // Read before SetStyleForAll runs, so this copy is independent of the styles that
            // method builds.
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            // A fresh, unmodified workbook style. Applying it to a column resets the flagged
            // attributes (alignment, shrink-to-fit, borders, font color) to their defaults.
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            ws.Cells["C1"].SetStyle(style1);
            ws.Cells["D1"].SetStyle(style1);
            // Read from E1 itself, so that header keeps its other attributes and only its font
            // becomes red and bold.
            Aspose.Cells.Style style3 = ws.Cells["E1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["E1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[2].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[3].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Two-column variant: A1 bold with column A reset through the default style, then B1
        /// marked red and bold. Column B gets no column-level style.
        /// </summary>
        public static void SetStyleFor_FormFieldsPromptName(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            // Column A is restyled after A1 is set, but bold lies outside the flag mask, so the
            // header stays bold.
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            Aspose.Cells.Style style3 = ws.Cells["B1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["B1"].SetStyle(style3);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Three-column variant: A1 and B1 bold, only column A reset through the default style, and
        /// C1 red and bold.
        /// </summary>
        public static void SetStyleForSubsColumns(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            Aspose.Cells.Style style3 = ws.Cells["C1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["C1"].SetStyle(style3);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Two-column variant in which A1 is written back unchanged, since style1 here is never
        /// made bold.
        /// </summary>
        public static void SetStyleForName(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            // style2 is changed only after column A has received it, so the red bold font lands on
            // B1 alone.
            style2.Font.Color = Color.Red;
            style2.Font.IsBold = true;
            ws.Cells["B1"].SetStyle(style2);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Five-column variant: A1..C1 bold, columns A..C reset through the default style, and D1
        /// and E1 both red and bold from the same D1-based style, so E1 also takes D1's other
        /// attributes.
        /// </summary>
        public static void SetStyleForSteps(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            ws.Cells["C1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["D1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["D1"].SetStyle(style3);
            ws.Cells["E1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[2].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Four-column variant: A1..C1 bold, D1 red and bold, and columns A..C reset through the
        /// default style.
        /// </summary>
        public static void SetStyleForPaths(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            ws.Cells["C1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["D1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["D1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[2].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Two-column variant: bold A1, red bold B1 and column A reset through the default style.
        /// The red header style is derived from D1's current style before it is written to B1.
        /// </summary>
        public static void SetStyleForDashboardsName(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["D1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["B1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Same layout as SetStyleForDashboardsName: bold A1, a red bold B1 built from D1's style,
        /// and column A reset.
        /// </summary>
        public static void SetStyleForApplicationName(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["D1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["B1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Three-column variant: A1 and B1 bold, C1 red and bold (built from D1's style), and
        /// columns A and B reset through the default style.
        /// </summary>
        public static void SetStyleForWorkFlowsName(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["D1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["C1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// Five-column variant with the same result as SetStyleForSubsPickerColumns: A1..D1 bold,
        /// E1 red and bold, and columns A..D reset.
        /// </summary>
        public static void SetStyleForActions(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            style1.Font.IsBold = true;
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            ExportHelper.SetStyleForAll(ws);
            ws.Cells["A1"].SetStyle(style1);
            ws.Cells["B1"].SetStyle(style1);
            ws.Cells["C1"].SetStyle(style1);
            ws.Cells["D1"].SetStyle(style1);
            Aspose.Cells.Style style3 = ws.Cells["E1"].GetStyle();
            style3.Font.Color = Color.Red;
            style3.Font.IsBold = true;
            ws.Cells["E1"].SetStyle(style3);
            StyleFlag styleFlag = ExportHelper.GetStyleFlag();
            ws.Cells.Columns[0].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[1].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[2].ApplyStyle(style2, styleFlag);
            ws.Cells.Columns[3].ApplyStyle(style2, styleFlag);
            ws.AutoFitColumns();
        }

        /// <summary>
        /// The same five-flag mask that SetStyle builds inline. Each call returns a new instance,
        /// so a caller can change its own without affecting others.
        /// </summary>
        private static StyleFlag GetStyleFlag()
        {
            return new StyleFlag()
            {
                HorizontalAlignment = true,
                VerticalAlignment = true,
                ShrinkToFit = true,
                Borders = true,
                FontColor = true
            };
        }

        /// <summary>
        /// Builds the bold, gray-bordered header style and the GreenYellow-filled, bordered column
        /// style used by SetStyle, but assigns neither to any cell. style1 is a detached copy of
        /// A1's style, so the lasting effect of a call is one more entry in the workbook's style
        /// collection, holding the fill and the borders.
        /// </summary>
        public static void SetStyleForAll(Worksheet ws)
        {
            Aspose.Cells.Style style1 = ws.Cells["A1"].GetStyle();
            int num = ws.Workbook.Styles.Add();
            Aspose.Cells.Style style2 = ws.Workbook.Styles[num];
            style1.Font.IsBold = true;
            style1.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
            style1.Borders[BorderType.LeftBorder].Color = Color.Gray;
            style1.Borders[BorderType.TopBorder].Color = Color.Gray;
            style1.Borders[BorderType.RightBorder].Color = Color.Gray;
            style1.Borders[BorderType.BottomBorder].Color = Color.Gray;
            style2.Pattern = BackgroundType.Solid;
            style2.ForegroundColor = Color.GreenYellow;
            style2.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
            style2.Borders[BorderType.LeftBorder].Color = Color.Gray;
            style2.Borders[BorderType.TopBorder].Color = Color.Gray;
            style2.Borders[BorderType.RightBorder].Color = Color.Gray;
            style2.Borders[BorderType.BottomBorder].Color = Color.Gray;
        }
    }
}
