/*
 * Writes one translated action name from worksheet row i back to WFActions: the action id comes
 * from column 3, the translation from column 4, and the row is matched by ACT_ID.
 */
using System.Data.SqlClient;
using Aspose.Cells;


#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    public static class ActionNamesImporter
    {
        public static void TransformAndUpdateActionNames(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            var act_id = ws.Cells[i, 3].Value.ToString()!;
            var actionNameTranslation = ws.Cells[i, 4].Value.ToString()!;

            UpdateActionName(actionNameTranslation, act_id, conn, isUnicode);
        }

        private static void UpdateActionName(string actName, string act_id, SqlConnection conn, bool isUnicode)
        {
            // Doubling every single quote keeps the translation inside one SQL string literal, and
            // isUnicode switches to an N-prefixed literal so the text is sent as nvarchar. An id
            // that matches no row updates nothing.
            var updateCommand = $"UPDATE WFActions set ACT_Name= '{actName.Replace(@"'", @"''")}' where ACT_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE WFActions set ACT_Name= N'{actName.Replace(@"'", @"''")}' where ACT_ID = @id";
            }
            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", act_id);
            updateCommandSql.ExecuteNonQuery();
        }
    }
}
