/*
 * Writes the ID and name of each start of the given app to the worksheet, with a header at A1. It
 * reuses the dashboard-name styling.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    public class StartsPrompNameSheetGenerator
    {
        internal static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            var sqlstatement = $@"select AST_ID as StartId, AST_Name as StartName from AppStarts where AST_APPID = '{SqlHelper.EscapeLiteral(appId)}'";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForDashboardsName(ws);
        }
    }
}
