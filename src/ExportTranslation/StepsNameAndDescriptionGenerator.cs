/*
 * Lists every step of workflow definition ProcID on the worksheet and applies the step styling.
 * Each row holds the definition and workflow names, the step ID, name and description.
 * Generate_Steps_Name builds the query text that Generate_Steps runs.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class StepsNameAndDescriptionGenerator
    {
        internal static void Generate_Steps(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Generate_Steps_Name(ProcID));          

            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForSteps(ws);
        }

        private static string Generate_Steps_Name(string ProcID)
        {
            StringBuilder sb = new StringBuilder();
            // Inner joins through WorkFlows to WFDefinitions drop steps whose workflow or
            // definition row is missing. The quoted aliases become the header cells exactly as
            // written.
            var sqlText = $@" select DEF_Name as 'NazwaProcesu',WF_Name as 'Nazwa obiegu', STP_ID as 'ID', STP_Name as 'Nazwa kroku', STP_Description as 'Opis kroku' from WFSteps
			join WorkFlows on WF_ID = STP_WFID join WFDefinitions on WF_WFDEFID = DEF_ID where DEF_ID = '{SqlHelper.EscapeLiteral(ProcID)}'";
            sb.AppendLine(sqlText);
            return sb.ToString();     
        }


    }


}
