/*
 * Fills the process sheet of an export with three rows for the chosen process: its name (object
 * 1), description (object 2) and documentation description (object 17), each followed by the
 * chosen language's columns from ExportHelper.ColumnsForLanguage. The process id is bound as
 * @procId, and the result is written from A1 with a header row and then styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport
{
    internal class ProcessSheetGenerator
    {
        /// <summary>
        /// Process name (1), description (2) and documentation description (17), three rows for the
        /// process.
        /// </summary>
        internal static void Generate_ProcessSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            var scriptProcess = new StringBuilder();

            // Every branch takes def_name as Info. The column names of the union come from this
            // first branch, so the description values also land under Value.
            scriptProcess.AppendLine(@"select * from (
                            select '1' as ObjID,def_id as ElemID,def_name as Info,'ProcessName' as Obj_Name,def_name as Value,");
            scriptProcess.AppendLine(ExportHelper.ColumnsForLanguage("1", "def_id", LanID, LanName));
            scriptProcess.AppendLine(@" from wfdefinitions where def_id=@procId
                            union all select '2' as ObjID,def_id as ElemID,def_name as Info,'ProcessDescription' as Obj_Name,def_description,");
            scriptProcess.AppendLine(ExportHelper.ColumnsForLanguage("2", "def_id", LanID, LanName));
            scriptProcess.AppendLine(@" from wfdefinitions where def_id=@procId
                            union all select '17' as ObjID,def_id as ElemID,def_name as Info,'ProcessDocumentationDescription' as Obj_Name,DEF_DocumentationDescription,");
            scriptProcess.AppendLine(ExportHelper.ColumnsForLanguage("17", "def_id", LanID, LanName));
            // Rows share one ElemID, so Obj_Name descending sets the order. N follows D, so
            // ProcessName comes first; at the eighth letter o follows e, so
            // ProcessDocumentationDescription precedes ProcessDescription.
            scriptProcess.AppendLine(@" from wfdefinitions where def_id=@procId
                            ) tab order by elemid asc ,Obj_Name desc");

            var dt = ExportHelper.GetDataTableFromSQL(conn, scriptProcess.ToString(), new SqlParameter("@procId", ProcID));
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
    }
}
