namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation 
{
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in Application sheet translations export. 
    /// </summary>
    internal class ApplicationSheetGenerator
    {
        /// <summary>
        /// The application name dic translations objects id.
        /// </summary>
        private const int ApplicationNameDicTranslationsObjectsId = 51;
        
        /// <summary>
        /// The application description dic translations objects id.
        /// </summary>
        private const int ApplicationDescriptionDicTranslationsObjectsId = 52;
     
        /// <summary>
        /// The application abbreviation dic translations objects id.
        /// </summary>
        private const int ApplicationAbbreviationDicTranslationsObjectsId = 67;

        /// <summary>
        /// Method is used to call helper methods to fill in translation sheet.
        /// </summary>
        /// <param name="ws">
        /// Worksheet with translations from xls
        /// </param>
        /// <param name="conn">
        /// Projects database connection.
        /// </param>
        /// <param name="appId">
        /// Id for chosen application.
        /// </param>
        /// <param name="lanId">
        /// The lan id.
        /// </param>
        /// <param name="lanName">
        /// The lan name.
        /// </param>
        internal static void Generate_ApplicationSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            // Three rows are built, one per translatable field, tagged with its dictionary object
            // ID (51 name, 52 description, 67 abbreviation) so the import can tell them apart. The
            // IDs and the language columns are formatted into the SQL text from constants and
            // helper output; only the application ID is passed as a parameter. The first block
            // aliases ObjName while the others use Obj_Name, but union all takes column names from
            // the first block.
            string sql =
                string.Format(
                    " select '{0}' as ObjID, app_id as ElemID, APP_NAME as Info, 'ApplicationName' as ObjName, APP_NAME as Value, \r\n                            {1} from WFApplications where APP_ID=@appId\r\n                            union all  \r\n                                    select '{2}' as ObjID,app_id as ElemID,APP_NAME as Info,'ApplicationDescription' as Obj_Name,APP_Description as Value,\r\n                            {3}  from WFApplications  where app_id=@appId\r\n                            union all\r\n                            select '{4}' as ObjID,app_id as ElemID,APP_NAME as Info,'ApplicationAbbreviation' as Obj_Name,APP_Abbreviation as Value,\r\n                            {5}  from WFApplications  where app_id=@appId",
                    ApplicationNameDicTranslationsObjectsId,
                    ExportHelper.ColumnsForLanguage(ApplicationNameDicTranslationsObjectsId.ToString(), "app_id", lanId, lanName),
                    ApplicationDescriptionDicTranslationsObjectsId,
                    ExportHelper.ColumnsForLanguage(ApplicationDescriptionDicTranslationsObjectsId.ToString(), "app_id", lanId, lanName),
                    ApplicationAbbreviationDicTranslationsObjectsId,
                    ExportHelper.ColumnsForLanguage(ApplicationAbbreviationDicTranslationsObjectsId.ToString(), "app_id", lanId, lanName));
            
            DataTable dt = GetDataTable(conn, sql, "@appId", appId);
            
            // Headers come from the first select's aliases and start at A1.
            ws.Cells.ImportDataTable(dt, true, "A1");
            
            ExportHelper.SetStyle(ws);
        }

        private static DataTable GetDataTable(SqlConnection conn, string sql, string parameterName, string value)
        {
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue(parameterName, value);
                adapter.Fill(dt);
            }

            return dt;
        }
    }
}
