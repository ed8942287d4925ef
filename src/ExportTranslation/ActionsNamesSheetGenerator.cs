namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in Actions (Form and Mobile) translations export. 
    /// </summary>
    internal class ActionsNamesSheetGenerator
    {
        /// <summary>
        /// Method is used to fill translation sheet. 
        /// </summary>
        /// <param name="ws">
        /// Worksheet with translations from xls
        /// </param>
        /// <param name="conn">
        /// Projects database connection.
        /// </param>
        /// <param name="ProcID">
        /// Id activity for perform actions.
        /// </param>
        /// <param name="LanID">
        /// Reference to language id.
        /// </param>
        /// <param name="LanName">
        /// Reference to language name.
        /// </param>
        internal static void Generate_Actions(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder mainSql = new StringBuilder();
            
            // Only one query is appended; the builder just wraps that single statement.
            mainSql.AppendLine(Generate_Actions_Name(ProcID));

            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(mainSql.ToString(), conn))
            {
                // The same parameter serves both branches of the filter in the inner query.
                adapter.SelectCommand.Parameters.AddWithValue("@procId", ProcID);
                adapter.Fill(dt);
            }

            ws.Cells.ImportDataTable(dt, true, "A1");
        
            ExportHelper.SetStyleForActions(ws);
        }

        /// <summary>
        /// Method used to get name of action from Database.
        /// </summary>
        /// <param name="ProcID">
        /// Id activity for perform actions.
        /// </param>
        /// <returns>
        /// Inner sql script string.
        /// </returns>
        private static string Generate_Actions_Name(string ProcID)
        {
            StringBuilder SQL = new StringBuilder();
            string innerSql =
@"select DEF_Name as 'NazwaProcesu',WF_Name as 'Nazwa obiegu', STP_Name as 'Krok', ACT_ID as 'ID', ACT_Name as 'Nazwa akcji' from WFActions 
					left join WFSteps on WFSteps.STP_ID = ACT_STPID 
					left join WorkFlows on WF_ID = STP_WFID left join WFDefinitions on WF_WFDEFID = DEF_ID where DEF_ID = @procId or DEF_ID is null ";

            SQL.AppendLine(innerSql);
            return SQL.ToString();
        }
    }
}
