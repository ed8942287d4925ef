/*
 * Fills the path sheet of a process export with two rows per path, its name under object 7 and its
 * description under object 8. The language columns for the chosen language come from
 * ExportHelper.ColumnsForLanguage, the process id is bound as @procId, and the result is written
 * from A1 with a header row and then styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport
{
    internal class PathAndTasksSheetGenerator
    {
        /// <summary>
        /// Path name (7) and path description (8) of every path of the process, with
        /// workflow/step as Info.
        /// </summary>
        internal static void Generate_PathAndTasksSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            var scriptPaths = new StringBuilder();

            // Both branches join each path to its step, workflow and definition so that only paths
            // of the chosen process are listed, with "workflow/step" as Info.
            scriptPaths.AppendLine(@"select * from (
                            select '7' as ObjID,path_id as ElemID,wf_name+'/'+stp_name as Info,'PathName' as Obj_Name,path_name as Value,");
            scriptPaths.AppendLine(ExportHelper.ColumnsForLanguage("7", "path_id", LanID, LanName));
            scriptPaths.AppendLine(@" from WFAvaiblePaths join wfsteps on (path_stpid=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=@procId
                            union all select '8' as ObjID,path_id as ElemID,wf_name+'/'+stp_name as Info,'PathDescription' as Obj_Name,path_description,");
            scriptPaths.AppendLine(ExportHelper.ColumnsForLanguage("8", "path_id", LanID, LanName));
            // The result is ordered by path id, then by Obj_Name descending: "PathName" sorts
            // after "PathDescription" because N follows D, so each path's name row comes just
            // before its description row.
            scriptPaths.AppendLine(@" from WFAvaiblePaths join wfsteps on (path_stpid=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=@procId
                            ) tab order by elemid asc ,Obj_Name desc");

            var dt = ExportHelper.GetDataTableFromSQL(conn, scriptPaths.ToString(), new SqlParameter("@procId", ProcID));
            // The true argument writes the column names into row 1, so the data starts in row 2.
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
    }
}
