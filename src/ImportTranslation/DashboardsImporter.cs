/*
 * Writes one translated dashboard name from worksheet row i into AppDashboards.ADS_Name, taking
 * the ADS_ID from column 0 and the translation from column 1.
 */
using System.Data.SqlClient;
using Aspose.Cells;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    internal static class DashboardsImporter
    {

        public static void TransformAndUpdateDashboardsPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var dashboardId = ws.Cells[i, 0].Value.ToString();
            var promptNameTranslation = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(promptNameTranslation, dashboardId, conn, isUnicode);
        }

        private static void UpdatePrompName(string promptName, string dashboardId, SqlConnection conn, bool isUnicode)
        {
            // Doubled single quotes keep the name inside one SQL string literal, and isUnicode
            // switches to the N-prefixed nvarchar literal. The id is bound as @id, and an unknown
            // id leaves the table unchanged.
            var updateCommand = $"UPDATE AppDashboards set ADS_Name= '{promptName.Replace(@"'",@"''")}' where ADS_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE AppDashboards set ADS_Name= N'{promptName.Replace(@"'", @"''")}' where  ADS_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", dashboardId);
            updateCommandSql.ExecuteNonQuery();
        }
    }
}
