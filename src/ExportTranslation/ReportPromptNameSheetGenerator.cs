/*
 * Writes the ID and name of each report of the given app to the worksheet, with a header at A1. It
 * reuses the dashboard-name styling.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    public class ReportPromptNameSheetGenerator
    {
        internal static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            var sqlstatement = $@"select ARP_ID as ReportId, ARP_NAME as ReportName from AppReports where ARP_APPID = '{SqlHelper.EscapeLiteral(appId)}'";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForDashboardsName(ws);
        }
    }
}
