namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in translation import. It holds methods, which work on translate workflows.
    /// </summary>
    internal static class WorkFlowsImporter
    {
        /// <summary>
        /// Method is used to update new translation for wokflow.
        /// </summary>
        /// <param name="ws">
        /// Worksheet with translations from xls
        /// </param>
        /// <param name="conn">
        /// Projects database connection.
        /// </param>
        /// <param name="i">
        /// Index of row which is used in sql query.
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode.
        /// </param>
        public static void TransformAndUpdateWorkFlows(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            // The application ID cell must be present because ToString runs on it, though the
            // value is not used.
            string wf_id = ws.Cells[i, 0].Value.ToString();

            string wf_app_id = ws.Cells[i, 1].Value.ToString();

            string wf_name = ws.Cells[i, 2].Value.ToString();
            
            UpdateWorkFlowsNames(wf_id, wf_name, conn, isUnicode);
        }

        /// <summary>
        /// Method used to perform SQL update.
        /// </summary>
        /// <param name="wf_id">
        /// Translated element id.
        /// </param>
        /// <param name="wf_name">
        /// Translation for element that will be imported into db.
        /// </param>
        /// <param name="conn">
        /// Projects database connection.`
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode.
        /// </param>
        private static void UpdateWorkFlowsNames(string wf_id, string wf_name, SqlConnection conn, bool isUnicode)
        {
            // The name is overwritten directly with the sheet value for the sheet's language.
            string sql = " update WorkFlows SET WF_Name = @name where WF_ID = @id ";

            using SqlCommand cmd = new SqlCommand(sql, conn);
            // This parameter is always NVarChar, regardless of isUnicode, unlike the other
            // importers.
            cmd.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = wf_name;
            cmd.Parameters.AddWithValue("@id", wf_id);
            cmd.ExecuteNonQuery();
        }
    }
}
