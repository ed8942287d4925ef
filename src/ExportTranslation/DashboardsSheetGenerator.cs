/*
 * Builds the dashboards translation sheet from one SQL query over the given app's dashboards. Each
 * dashboard yields a name row and a description row, each with its own ObjID constant and followed
 * by the ExportHelper.ColumnsForLanguage columns keyed on ADS_ID. The rows are written from A1
 * with a header and then styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class DashboardsSheetGenerator
    {

        private const int DashboardDicTranslationsObjectsId = 65;
        private const int DashboardDescriptionDicTranslationsObjectsId = 66;

        internal static void Generate_DashboardsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            // A union takes its column names from the first select, so Obj_Name in the second part
            // still fills ObjName. Ordering by ElemID keeps each dashboard's two rows together.
            string sqlstatement = $@" select '{DashboardDicTranslationsObjectsId}' as ObjID, ADS_ID as ElemID, ADS_NAME as Info, 'AppDashboardName' as ObjName, ADS_Name as Value, 
                            {ExportHelper.ColumnsForLanguage(
                                $"{DashboardDicTranslationsObjectsId}", "ADS_ID", lanId, lanName)} from AppDashboards where ADS_APPID='{SqlHelper.EscapeLiteral(appId)}' union all  
                                    select '{DashboardDescriptionDicTranslationsObjectsId}' as ObjID, ADS_ID as ElemID,ADS_NAME as Info,'AppDashboarDescription' as Obj_Name,ADS_Description as Value,
                            {ExportHelper.ColumnsForLanguage(
                                $"{DashboardDescriptionDicTranslationsObjectsId}", "ADS_ID", lanId, lanName)}  from AppDashboards  where ADS_APPID='{SqlHelper.EscapeLiteral(appId)}'
                            order by ElemID";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);

        }
    }
}
