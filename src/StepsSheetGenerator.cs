/*
 * Exports the workflow step texts of one process definition to a worksheet. Step names,
 * documentation descriptions and descriptions are each selected for that definition's steps, then
 * unioned and sorted. The result is written with a header row starting at A1, in the layout the
 * importer reads back.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport
{
    internal class StepsSheetGenerator
    {
        internal static void Generate_StepsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            var scriptSteps = new StringBuilder();

            // This first select fixes the column names of the union, so the later branches only
            // need the same column order. ObjID, ElemID, Info, Obj_Name and Value fill columns 0
            // to 4, and the ColumnsForLanguage output starts at column 5.
            scriptSteps.AppendLine(@"select * from (
                            select '5' as ObjID,stp_id as ElemID,wf_name+'/'+stp_name as Info,'StepName' as Obj_Name,stp_name as Value,");

            scriptSteps.AppendLine(ExportHelper.ColumnsForLanguage("5","stp_id",LanID, LanName));

            scriptSteps.AppendLine(@"  from wfsteps join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=@procId 
                            union all ");
            scriptSteps.AppendLine(Generate_StepDocumentationDescription(LanID, LanName));
            scriptSteps.AppendLine(" union all select '6' as ObjID,stp_id as ElemID,wf_name+'/'+stp_name as Info,'StepDecription' as Obj_Name,stp_Description,");
            scriptSteps.AppendLine(ExportHelper.ColumnsForLanguage("6","stp_id",LanID, LanName));
            // Sorting by elemid and then Obj_Name descending groups each step's rows as StepName,
            // StepDocumentationDescription, StepDecription, because N sorts after D and o after e.
            scriptSteps.AppendLine(@"  from wfsteps join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id)  where def_id=@procId 
                            ) tab order by elemid asc ,Obj_Name desc");

            // The single @procId parameter serves all three branches of the union.
            var dt = ExportHelper.GetDataTableFromSQL(conn, scriptSteps.ToString(), new SqlParameter("@procId", ProcID));
            // Writing column names into row 0 and data from row 1 matches the importers, which
            // read the header at row 0 and start at row 1.
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        private static string Generate_StepDocumentationDescription(string LanID, string LanName)
        {
            var script = new StringBuilder();
            string query = @"  select '19' as ObjID,stp_id as ElemID,wf_name+'/'+stp_name as Info,'StepDocumentationDescription' as Obj_Name, STP_DocumentationDescription as Value," + ExportHelper.ColumnsForLanguage("19", "stp_id", LanID, LanName) + @"  from wfsteps join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=@procId 
                           
                          ";

            script.AppendLine(query);

            return script.ToString();
        }
    }
}
