/*
 * Writes one translated path name from worksheet row i into WFAvaiblePaths.PATH_Name, taking the
 * PATH_ID from column 2 and the translation from column 3.
 */
using System.Data.SqlClient;
using Aspose.Cells;


#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    public static class PathsNamesImporter
    {
        public static void TransformAndUpdatePathName(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var path_id = ws.Cells[i, 2].Value.ToString();
            var pathNameTranslation = ws.Cells[i, 3].Value.ToString();
            
            UpdatePathName(pathNameTranslation, path_id, conn, isUnicode);
        }

        private static void UpdatePathName(string path_name, string path_id, SqlConnection conn, bool isUnicode)
        {
            // Single quotes are doubled so the name stays inside one SQL string literal, and
            // isUnicode switches to the N-prefixed nvarchar literal. The id is bound as @id, and
            // an id with no row updates nothing.
            var updateCommand = $"UPDATE WFAvaiblePaths set PATH_Name= '{path_name.Replace(@"'", @"''")}' where PATH_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE WFAvaiblePaths set PATH_Name= N'{path_name.Replace(@"'", @"''")}' where PATH_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", path_id);
            updateCommandSql.ExecuteNonQuery();
        }
    }
}
