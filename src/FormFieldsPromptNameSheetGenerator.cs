/*
 * Exports one row per field configuration of a process definition, holding only ElemID and the
 * prompt as Name, and applies the form-field style to the worksheet.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport
{
    class FormFieldsPromptNameSheetGenerator
    {
        internal static void Generate_FormFields(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            long procIdValue;
            // A non-integer id becomes NULL, leaving just the header row.
            ProcID = long.TryParse(ProcID, NumberStyles.Integer, CultureInfo.InvariantCulture, out procIdValue) ? procIdValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"select * from (");
            sb.AppendLine(Generate_FormFields_FieldName(ProcID, LanID, LanName));
            // This sheet has no Obj_Name or language column, so rows are sorted by ElemID alone.
            sb.AppendLine(" ) tab order by elemid asc");
            var dt = ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleFor_FormFieldsPromptName(ws);
        }
        private static string Generate_FormFields_FieldName(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select wfcon_id as ElemID,WFCON_Prompt as Name from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }
    }
}
