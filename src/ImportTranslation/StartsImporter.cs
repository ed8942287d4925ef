namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in translation import.  It holds methods, which work on the Application prompt (name) translation.
    /// </summary>
    internal static class StartsImporter
    {
        /// <summary>
        /// Method is used to translate Application prompt (visible in EntryModule and ReportModule etc.)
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
        public static void TransformAndUpdateStartsPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            // Column 0 holds the start ID and column 1 the translated prompt; an empty cell throws
            // on ToString.
            string startId = ws.Cells[i, 0].Value.ToString();

            string prompName = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(prompName, startId, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to translate Application prompt (visible in EntryModule and ReportModule etc.)
        /// </summary>
        /// <param name="promptName">
        /// Name of entry module which will be used in SQL update.
        /// </param>
        /// <param name="startId">
        /// The start id.
        /// </param>
        /// <param name="conn">
        /// The conn.
        /// </param>
        /// <param name="isUnicode">
        /// The is unicode.
        /// </param>
        private static void UpdatePrompName(string promptName, string startId, SqlConnection conn, bool isUnicode)
        {
            // The name column is overwritten directly with the sheet value; no per-language
            // storage is kept for it.
            string sql = "UPDATE AppStarts set AST_Name= @name where  AST_ID = @id";
            
            using SqlCommand cmd = new SqlCommand(sql, conn);
            // Size -1 sends a max-length string; VarChar for non-Unicode databases follows the
            // column's own type.
            cmd.Parameters.Add("@name", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = promptName;
            cmd.Parameters.AddWithValue("@id", startId);
            cmd.ExecuteNonQuery();
        }
    }
}
