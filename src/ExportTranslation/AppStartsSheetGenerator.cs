/*
 * Builds the app-starts translation sheet from one SQL query. Each start of the given app yields
 * two rows, one for its name and one for its description. Each row carries its own ObjID constant
 * and is followed by the language columns that ExportHelper.ColumnsForLanguage adds. The rows are
 * written from A1 under a header row and then styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class AppStartsSheetGenerator
    {
        private const int AppStartsDicTranslationsObjectsId = 63;
        private const int AppStartsDescriptionDicTranslationsObjectsId = 64;

        internal static void Generate_AppStartsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {

            // A union all takes its column names from the first select, so the second select's
            // Obj_Name alias still fills ObjName. Ordering by ElemID keeps each start's two rows
            // next to each other.
            string sqlstatement = $@" select '{AppStartsDicTranslationsObjectsId}' as ObjID, AST_ID as ElemID, AST_NAME as Info, 'AppStartName' as ObjName, AST_Name as Value, 
                            {ExportHelper.ColumnsForLanguage(
                                $"{AppStartsDicTranslationsObjectsId}", "AST_ID", lanId, lanName)} from AppStarts where AST_APPID='{SqlHelper.EscapeLiteral(appId)}' union all  
                                    select '{AppStartsDescriptionDicTranslationsObjectsId}' as ObjID, AST_ID as ElemID,AST_NAME as Info,'AppStartDescription' as Obj_Name,AST_Description as Value,
                            {ExportHelper.ColumnsForLanguage(
                                $"{AppStartsDescriptionDicTranslationsObjectsId}", "AST_ID", lanId, lanName)}  from AppStarts  where AST_APPID='{SqlHelper.EscapeLiteral(appId)}'
                            order by ElemID";

            var dt = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);

        }
    }
}
