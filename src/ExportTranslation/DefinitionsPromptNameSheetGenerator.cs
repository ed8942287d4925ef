/*
 * Writes the ID and name of the workflow definition whose DEF_ID equals ProcID to the worksheet
 * and styles it. Generate_Definitions_Name builds the query text that Generate_Definitions runs. A
 * ProcID that matches no definition gives a sheet with only the header row.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class DefinitionsPromptNameSheetGenerator
    {
        internal static void Generate_Definitions(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Generate_Definitions_Name(ProcID));

            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForName(ws);
        }

        private static string Generate_Definitions_Name(string ProcID)
        {
            StringBuilder sb = new StringBuilder();
            var sqlText = $@" select DEF_ID as ID, DEF_Name as Name from WFDefinitions where DEF_ID = '{SqlHelper.EscapeLiteral(ProcID)}'";
            sb.AppendLine(sqlText);
            return sb.ToString();
        }
    }

}
