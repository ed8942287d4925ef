/*
 * Exports the document-type texts of a process definition. One query unions the ObjID 13 name,
 * ObjID 20 documentation description and ObjID 14 description branches over WFDocTypes. The rows,
 * sorted by ElemID and then Obj_Name descending, are written to the worksheet from A1 and styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;


namespace ELTADOR.BPS.TranslationImportExport
{
    class DocTypesSheetGenerator
    {
        internal static void Generate_DocTypesSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            long procIdValue;
            // A non-integer id becomes NULL, leaving only the header row.
            ProcID = long.TryParse(ProcID, NumberStyles.Integer, CultureInfo.InvariantCulture, out procIdValue) ? procIdValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"select * from (
                            select '13' as ObjID,dtype_id as ElemID,dtype_name as Info,'DocTypeName' as Obj_Name,dtype_name as Value,");
            sb.AppendLine(ExportHelper.ColumnsForLanguage("13", "dtype_id", LanID, LanName));
            sb.AppendLine(string.Format(@" from WFDocTypes join wfdefinitions on (dtype_defid=def_id) where def_id={0}",ProcID));
            sb.AppendLine(" union all ");
            sb.AppendLine(Generate_DocTypeDocumentationDescription(ProcID, LanID, LanName));
            // Dtype_Description has no alias here, yet it appears under Value because column names
            // come from the first branch.
            sb.AppendLine(@" union all select '14' as ObjID,dtype_id as ElemID,dtype_name as Info,'DocTypeDecription' as Obj_Name,Dtype_Description,");
            sb.AppendLine(ExportHelper.ColumnsForLanguage("14", "dtype_id", LanID, LanName));
            // The closing parenthesis and the ORDER BY live inside this format string, so any new
            // branch must be appended before it.
            sb.AppendLine(string.Format(@" from WFDocTypes join wfdefinitions on (dtype_defid=def_id) where def_id={0} 
                            ) tab order by elemid asc ,Obj_Name desc",ProcID));

            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
        /// <summary>
        /// Returns a single SELECT without separators; the caller supplies the UNION ALL on both
        /// sides.
        /// </summary>
        private static string Generate_DocTypeDocumentationDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '20' as ObjID,dtype_id as ElemID,dtype_name as Info,'DocTypeDocumentationDescription' as Obj_Name,  DTYPE_DocumentationDescription as Value,"
                             + ExportHelper.ColumnsForLanguage("20", "dtype_id", LanID, LanName) +
                                @" from WFDocTypes join wfdefinitions on (dtype_defid=def_id) where def_id=" + ProcID + @"
                           
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        } 
    }
}
