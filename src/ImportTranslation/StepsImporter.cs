namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Aspose.Cells;
    
    /// <summary>
    /// Class is used in translation import. It holds methods, which work on translate workflow steps.
    /// </summary>
    internal static class StepsImporter
    {
        /// <summary>
        /// Method is used to update translation in db for selected Step.
        /// </summary>
        /// <param name="ws">
        /// Worksheet with translations from xls.
        /// </param>
        /// <param name="conn">
        /// Projects database connection.
        /// </param>
        /// <param name="i">
        /// Index of row which is used in sql query.
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is Unicode.
        /// </param>
        public static void TransformAndUpdateSteps(Worksheet ws, SqlConnection conn, int i, bool isUnicode)
        {
            // The application, workflow ID and name columns must be present because ToString runs
            // on each, though only the step ID, name and description are used.
            string a_id = ws.Cells[i, 0].Value.ToString();

            string wf_id = ws.Cells[i, 1].Value.ToString();

            string step_id = ws.Cells[i, 2].Value.ToString();

            string step_name = ws.Cells[i, 3].Value.ToString();

            string step_description = string.Empty;

            // The description cell may be empty; in that case the existing description in the
            // database is kept.
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[i, 4].Value))
            {
                step_description = ws.Cells[i, 4].Value.ToString();
            }
            
            UpdateSteps(step_id, step_name, step_description, conn, isUnicode);
        }

        /// <summary>
        /// Method performing SQL update database.
        /// </summary>
        /// <param name="step_id">
        /// ID of translate Workflow step row in DB.
        /// </param>
        /// <param name="step_name">
        /// Translated name of step.
        /// </param>
        /// <param name="step_description">
        /// Translated description of step.
        /// </param>
        /// <param name="conn">
        /// Projects database connection
        /// </param>
        /// <param name="isUnicode">
        /// The is unicode.
        /// </param>
        private static void UpdateSteps(string step_id, string step_name, string step_description, SqlConnection conn, bool isUnicode)
        {
            string sql = string.Empty;
            SqlDbType textType = isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar;

            // An empty description leaves STP_Description untouched instead of blanking it.
            if (!string.IsNullOrEmpty(step_description))
            {
                sql = "  update WFSteps SET STP_Name  = @name, STP_Description = @description where STP_ID = @id ";
            }
            else
            {
                sql = "  update WFSteps SET STP_Name  = @name where STP_ID = @id ";
            }

            using SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.Add("@name", textType, -1).Value = step_name;
            // The description parameter is added even when the shorter statement does not
            // reference it; SQL Server ignores unused parameters.
            cmd.Parameters.Add("@description", textType, -1).Value = step_description;
            cmd.Parameters.AddWithValue("@id", step_id);
            cmd.ExecuteNonQuery();
        }
    }
}
