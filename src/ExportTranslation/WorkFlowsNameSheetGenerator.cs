/*
 * Fills a worksheet with the workflow names of one process definition: a SQL text filtered by the
 * process id is built, run through ExportHelper into a DataTable, imported at A1 and then styled.
 */
using Aspose.Cells;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    class WorkFlowsNameSheetGenerator
    {
        /// <summary>
        /// Generuje arkusz nazw obiegów wskazanego procesu. Dane pobieram do obiektu typu DataTable,
        /// który importuję potem do arkusza.
        /// </summary>
        internal static void Generate_WorkFlows(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Generate_WorkFlowsNames(ProcID));
            System.Data.DataTable table = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            // Passing true writes the column aliases from the query as a header row in row 1, so
            // data rows start at row 2.
            ws.Cells.ImportDataTable(table, true, "A1");
            ExportHelper.SetStyleForWorkFlowsName(ws);
        }

        private static string Generate_WorkFlowsNames(string ProcID)
        {
            StringBuilder sb = new StringBuilder();
            int procId;
            // If ProcID is not a number, procId stays 0 and the query filters on DEF_ID = 0.
            int.TryParse(ProcID, out procId);
            // The parsed integer, not the raw ProcID string, is formatted into the query.
            string sqlText = string.Format(@"  select WF_ID as 'ID',DEF_Name as 'NazwaProcesu', WF_Name as 'Nazwa obiegu'  from workflows " +
              " join WFDefinitions on WF_WFDEFID = DEF_ID where DEF_ID = {0}", procId);
            sb.AppendLine(sqlText);
            return sb.ToString();
        }
    }
}
