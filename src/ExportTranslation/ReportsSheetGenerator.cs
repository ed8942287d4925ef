/*
 * Builds the reports translation sheet from one three-part SQL query over the given app. It
 * produces a name row and a description row for each report, plus a name row for each report view
 * whose ARV_UserLogin is NULL. Each part carries its own ObjID constant and the
 * ExportHelper.ColumnsForLanguage columns, keyed on ARP_ID or ARV_ID. The rows are written from A1
 * with a header and styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class ReportsSheetGenerator
    {
        private const int ReportDicTranslationsObjectsId = 53;
        private const int ReportDescriptionDicTranslationsObjectsId = 54;
        private const int ReportViewDicTranslationsObjectsId = 62;

        internal static void Generate_ReportsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {

            // Column names come from the first select, so Obj_Name in the second part still fills
            // ObjName. ElemID holds both report IDs and view IDs, so ordering by ElemID places
            // view rows among report rows by ID rather than under their report. A view row's Info
            // shows its report's name.
            string sqlstatement = $@" select '{ReportDicTranslationsObjectsId}' as ObjID, ARP_ID as ElemID, ARP_NAME as Info, 'BpsViewName' as ObjName, ARP_Name as Value, 
                            {ExportHelper.ColumnsForLanguage(
                                          $"{ReportDicTranslationsObjectsId}", "ARP_ID", lanId, lanName)} from AppReports where ARP_APPID='{SqlHelper.EscapeLiteral(appId)}' 
                            union all  
                             select '{ReportDescriptionDicTranslationsObjectsId}' as ObjID, ARP_ID as ElemID,ARP_NAME as Info,'BpsViewDescription' as Obj_Name,ARP_Description as Value,
                            {ExportHelper.ColumnsForLanguage(
                                          $"{ReportDescriptionDicTranslationsObjectsId}", "ARP_ID", lanId, lanName)}  from AppReports  where ARP_APPID='{SqlHelper.EscapeLiteral(appId)}'
                            union all
                            select '{ReportViewDicTranslationsObjectsId}' as ObjID, ARV_ID as ElemID, ARP_NAME as Info, 'AppReportViewName' as ObjName, ARV_Name as Value, 
                            {ExportHelper.ColumnsForLanguage(
                                          $"{ReportViewDicTranslationsObjectsId}", "ARV_ID", lanId, lanName)} 
                            from AppReports join  AppReportViews on  ARP_ID = ARV_ARPID and ARV_UserLogin is NULL and ARP_APPID='{SqlHelper.EscapeLiteral(appId)}' 
                            order by ElemID";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);

        }
    }
}
