/*
 * Writes one translated form field prompt from worksheet row i into WFConfigurations.WFCON_Prompt,
 * taking the WFCON_ID from column 0 and the translation from column 1.
 */
using System.Data.SqlClient;
using Aspose.Cells;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    internal static class FormFieldPrompNameImporter
    {
        public static void TransformAndUpdateFormFieldPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var elemID = ws.Cells[i, 0].Value.ToString();
            var promptNameTranslation = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(promptNameTranslation, elemID, conn, isUnicode);
        }

        private static void UpdatePrompName(string promptName, string elemID, SqlConnection conn, bool isUnicode)
        {
            // Doubling single quotes keeps the prompt inside one SQL string literal, and isUnicode
            // selects the N-prefixed nvarchar literal. Only the id is passed as the @id parameter,
            // and an unknown id changes nothing.
            var updateCommand = $"UPDATE WFConfigurations set WFCON_Prompt= '{promptName.Replace(@"'", @"''")}' where WFCON_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE WFConfigurations set WFCON_Prompt= N'{promptName.Replace(@"'", @"''")}' where WFCON_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", elemID);
            updateCommandSql.ExecuteNonQuery();
        }

    }
}
