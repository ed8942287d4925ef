/*
 * Writes one translated process definition name from worksheet row i into WFDefinitions.DEF_Name,
 * taking the DEF_ID from column 0 and the translation from column 1.
 */
using System.Data.SqlClient;
using Aspose.Cells;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    internal static class DefinitionsImporter
    {
        public static void TransformAndUpdateDefinitionsPrompName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var def_id = ws.Cells[i, 0].Value.ToString();
            var promptNameTranslation = ws.Cells[i, 1].Value.ToString();

            UpdatePrompName(promptNameTranslation, def_id, conn, isUnicode);
        }
      
        private static void UpdatePrompName(string promptName,string def_id, SqlConnection conn, bool isUnicode)
        {
            // Each single quote is doubled so the text stays one SQL string literal, and isUnicode
            // picks the N-prefixed literal for nvarchar text. The id is bound as @id, and a
            // missing id updates no row.
            var updateCommand = $"UPDATE WFDefinitions set DEF_Name= '{promptName.Replace(@"'", @"''")}' where DEF_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE WFDefinitions set DEF_Name= N'{promptName.Replace(@"'", @"''")}' where DEF_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", def_id);
            updateCommandSql.ExecuteNonQuery();
        }

    }
}
