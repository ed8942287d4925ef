namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation 
{
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in Application prompt (name) translations export. 
    /// </summary>
    public class ApplicationPromptNameSheetGenerator
    {
        /// <summary>
        /// Method is used to fill translation sheet.
        /// </summary>
        /// <param name="ws">
        /// New translation sheet to be filled.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="appId">
        /// The id of application.
        /// </param>
        /// <param name="lanId">
        /// The id of language.
        /// </param>
        /// <param name="lanName">
        /// The name of language.
        /// </param>
        internal static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            // Selects the application name by ID; lanId and lanName are not used for this sheet.
            string sql = "select APP_ID as ID, APP_NAME as ApplicationName from WFApplications where APP_ID = @appId";
            DataTable dt = GetDataTable(conn, sql, "@appId", appId);

            // Passing true writes the column aliases ID and ApplicationName as the header row at
            // A1, so import code reading this sheet relies on data starting on row 2.
            ws.Cells.ImportDataTable(dt, true, "A1");
            
            ExportHelper.SetStyleForApplicationName(ws);
        }

        private static DataTable GetDataTable(SqlConnection conn, string sql, string parameterName, string value)
        {
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                // AddWithValue sends the ID as a string parameter; SQL Server converts it to the
                // column type.
                adapter.SelectCommand.Parameters.AddWithValue(parameterName, value);
                adapter.Fill(dt);
            }

            return dt;
        }
    }
}
