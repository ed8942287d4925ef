/*
 * Writes one translated application name from worksheet row i into WFApplications.APP_Name, taking
 * the APP_ID from column 0 and the translation from column 1.
 */
using System.Data.SqlClient;
using Aspose.Cells;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    internal static class ApplicationsImporter
    {
        public static void TransformAndUpdateApplicationPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var appId = ws.Cells[i, 0].Value.ToString();
            var promptNameTranslation = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(promptNameTranslation, appId, conn, isUnicode);
        }

        private static void UpdatePrompName(string promptName,string appId, SqlConnection conn, bool isUnicode)
        {
            // Single quotes are doubled so the translation stays one SQL string literal, and
            // isUnicode selects the N-prefixed form. Only the id travels as the @id parameter, and
            // an unknown id changes no row.
            var updateCommand = $"UPDATE WFApplications set APP_Name= '{promptName.Replace(@"'", @"''")}' where APP_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE WFApplications set APP_Name= N'{promptName.Replace(@"'", @"''")}' where APP_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", appId);
            updateCommandSql.ExecuteNonQuery();
        }
    }
}
