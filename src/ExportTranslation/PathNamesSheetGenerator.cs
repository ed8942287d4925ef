/*
 * Lists every available path of workflow definition ProcID on the worksheet, together with its
 * workflow name and step name. Generate_Paths_Names builds the query, which runs from path to
 * step, step to workflow and workflow to definition.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class PathNamesSheetGenerator
    {
        internal static void Generate_Paths(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Generate_Paths_Names(ProcID));

            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForPaths(ws);
        }

        private static string Generate_Paths_Names(string ProcID)
        {
            StringBuilder sb = new StringBuilder();
            // Inner joins drop paths whose step, workflow or definition row is missing. The quoted
            // aliases become the sheet's header cells exactly as written.
            var sqlText = $@" select WF_Name as 'Nazwa obiegu', STP_Name as 'Krok', PATH_ID as 'ID', PATH_Name as 'Nazwa ścieżki' from WFAvaiblePaths
				join WFSteps on PATH_STPID = STP_ID 
				join WorkFlows on WF_ID = STP_WFID 
				join WFDefinitions on WF_WFDEFID = DEF_ID 
				where DEF_ID = '{SqlHelper.EscapeLiteral(ProcID)}' ";
            sb.AppendLine(sqlText);
            return sb.ToString();
        }
    }

}
