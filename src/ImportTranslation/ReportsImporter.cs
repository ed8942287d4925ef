namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in translation import. It holds methods, which work on the Report prompt (name) translations.
    /// </summary>
    internal static class ReportsImporter
    {
        /// <summary>
        /// Method is used to translate report prompt name.
        /// </summary>
        /// <param name="ws">
        /// Worksheet in xls file.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="i">
        /// Index of row which we are using in SQL query.
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode.
        /// </param>
        public static void TransformAndUpdateReportsPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            // Column 0 holds the report ID and column 1 the translated name; an empty cell throws
            // on ToString.
            string repID = ws.Cells[i, 0].Value.ToString();

            string prompName = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(prompName, repID, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to translate Application prompt (visible in EntryModule and ReportModule etc.)
        /// </summary>
        /// <param name="promptName">
        /// Name of Report which will be used in SQL update.
        /// </param>
        /// <param name="reportId">
        /// The report identifier.
        /// </param>
        /// <param name="conn">
        /// The conn.
        /// </param>
        /// <param name="isUnicode">
        /// The is unicode.
        /// </param>
        private static void UpdatePrompName(string promptName, string reportId, SqlConnection conn, bool isUnicode)
        {
            // The name column is overwritten directly, so the report keeps only the imported name
            // for whichever language the sheet holds.
            string sql = "UPDATE AppReports set ARP_Name= @name where ARP_ID = @id";
            
            using SqlCommand cmd = new SqlCommand(sql, conn);
            // NVarChar is used only for Unicode databases; otherwise characters outside the server
            // code page may be lost on conversion.
            cmd.Parameters.Add("@name", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = promptName;
            cmd.Parameters.AddWithValue("@id", reportId);
            cmd.ExecuteNonQuery();
        }
    }
}
