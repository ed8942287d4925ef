/*
 * Exports the sub-attribute texts of one process to a worksheet. It unions the column prompts
 * (ObjID 15) and validation error messages (ObjID 57) of the process's detail configurations, then
 * writes them with a header row at A1.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Text;

namespace ELTADOR.BPS.TranslationImportExport
{
    internal class SubAttributesSheetGenerator
    {
        #region SubAttributesSheetGenerator
        internal static void Generate_SubAttributes(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            var scriptSubAttributes = new StringBuilder();
            scriptSubAttributes.AppendLine("select * from (");
            scriptSubAttributes.AppendLine(GenerateSubAttributeColumnName(LanID, LanName));
            scriptSubAttributes.AppendLine(" union all");
            scriptSubAttributes.AppendLine(GenerateSubAttributeFieldValidationExpressionErrorMessage(LanID, LanName));
            // Sorting Obj_Name descending puts FieldValidationExpressionErrorMessage before
            // ColumnName for the same dcn_id, because F sorts after C.
            scriptSubAttributes.AppendLine(" ) tab order by elemid asc, Obj_Name desc");

            // Both branches refer to @procId, so one parameter serves the whole union.
            var dt = ExportHelper.GetDataTableFromSQL(conn, scriptSubAttributes.ToString(), new SqlParameter("@procId", ProcID));

            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        /// <summary>
        /// Reaches each detail configuration of the process through WFConfigurations and
        /// wfdefinitions, using the owning configuration's prompt as Info and the validation error
        /// message as Value.
        /// </summary>
        private static string GenerateSubAttributeFieldValidationExpressionErrorMessage(string lanId, string lanName)
        {
            var script = new StringBuilder();
            string query = @"select '57' as ObjID,dcn_id as ElemID,WFCON_Prompt as Info,'FieldValidationExpressionErrorMessage' as Obj_Name,DCN_ValidationExpressionErrorMessage as Value," + ExportHelper.ColumnsForLanguage("57", "dcn_id", lanId, lanName) + @" from wfdetailconfigs join WFConfigurations on (dcn_wfconid=wfcon_id) join wfdefinitions on (wfcon_defid=def_id) where def_id=@procId 
                          ";

            script.AppendLine(query);

            return script.ToString();
        }

        /// <summary>
        /// Selects dcn_prompt as the value. As the first branch of the union, it also sets the
        /// result's column names.
        /// </summary>
        private static string GenerateSubAttributeColumnName(string lanId, string lanName)
        {
            var script = new StringBuilder();
            string query = @"select '15' as ObjID,dcn_id as ElemID,WFCON_Prompt as Info,'ColumnName' as Obj_Name,dcn_prompt as Value," + ExportHelper.ColumnsForLanguage("15", "dcn_id", lanId, lanName) + @" from wfdetailconfigs join WFConfigurations on (dcn_wfconid=wfcon_id) join wfdefinitions on (wfcon_defid=def_id) where def_id=@procId 
                          ";

            script.AppendLine(query);

            return script.ToString();
        }
        #endregion
    }
}
