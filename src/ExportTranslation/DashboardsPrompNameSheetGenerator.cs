/*
 * Writes the ID and name of each dashboard of the given app to the worksheet, with a header at A1,
 * and applies the dashboard-name styling. No translation columns are added.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    public class DashboardsPrompNameSheetGenerator
    {
        internal static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            var sqlstatement = $@"select ADS_ID as DashboardID, ADS_Name as DashboardName from AppDashboards where ADS_APPID = '{SqlHelper.EscapeLiteral(appId)}'";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForDashboardsName(ws);
        }
    }
}
