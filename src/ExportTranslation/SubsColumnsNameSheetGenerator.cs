/*
 * Lists the detail columns of every configuration that belongs to workflow definition ProcID and
 * styles the sheet. Each row holds the owning configuration's prompt, the column's ID and the
 * column's own prompt. SubsColumnsName builds the query text that Generate_SubsColumns runs.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class SubsColumnsNameSheetGenerator
    {
        internal static void Generate_SubsColumns(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(SubsColumnsName(ProcID));

            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForSubsColumns(ws);
        }

        private static string SubsColumnsName(string ProcID)
        {
            StringBuilder sb = new StringBuilder();
            // The filter is on WFCON_DEFID, so no join to WFDefinitions is needed. The quoted
            // aliases become the header cells.
            var sqlText = $@" select WFCON_Prompt as 'Lista pozycji', DCN_ID as 'ID', DCN_Prompt as 'Kolumna' from WFDetailConfigs join WFConfigurations on DCN_WFCONID = WFCON_ID where  WFCON_DEFID = '{SqlHelper.EscapeLiteral(ProcID)}' ";
            sb.AppendLine(sqlText);
            return sb.ToString();
        }


    }
}
