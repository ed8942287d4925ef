namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in translation import. It holds methods, which work on the subs columns translations.
    /// </summary>
    public static class SubsColumnsNameImporter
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
        public static void TransformAndUpdateSubsColumnsName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            // Column 1 holds the detail config ID and column 2 the translated prompt; column 0 is
            // not read.
            string colID = ws.Cells[i, 1].Value.ToString();
            string prompName = ws.Cells[i, 2].Value.ToString();
            UpdateSubsColumnsName(prompName, colID, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to translate Application prompt (visible in EntryModule and ReportModule etc.)
        /// </summary>
        /// <param name="promptName">
        /// Name of Report which will be used in SQL update.
        /// </param>
        /// <param name="dcn_id">
        /// The dcn_id
        /// </param>
        /// <param name="conn">
        /// The conn.
        /// </param>
        /// <param name="isUnicode">
        /// The is unicode.
        /// </param>
        private static void UpdateSubsColumnsName(string promptName, string dcn_id, SqlConnection conn, bool isUnicode)
        {
            // The prompt is overwritten directly with the sheet value for the one language in the
            // sheet.
            string sql = "UPDATE WFDetailConfigs set DCN_Prompt= @name where DCN_ID = @id";
            using SqlCommand cmd = new SqlCommand(sql, conn);
            // Size -1 sends a max-length string so prompts are not truncated.
            cmd.Parameters.Add("@name", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = promptName;
            cmd.Parameters.AddWithValue("@id", dcn_id);
            cmd.ExecuteNonQuery();
        }
    }
}
