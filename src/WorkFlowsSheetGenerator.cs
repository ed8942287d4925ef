/*
 * Builds the workflow worksheet for one process definition from a single UNION ALL query that
 * returns one row per translatable workflow text. The rows are written to the sheet from A1 with a
 * header row. The workflow name, documentation description and description rows are always
 * present. The four attachment tab-name rows are added only when Check_IfShow finds their flag set
 * to true in the form's attachments XML, which costs one extra query per flag before the main
 * query runs. Every fragment joins WorkFlows to wfdefinitions and filters on the parsed ProcID,
 * and ExportHelper.ColumnsForLanguage supplies the remaining columns.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Text;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport
{
    internal class WorkFlowsSheetGenerator
    {

        internal static void Generate_WorkFlowsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StringBuilder queryBuilder = new StringBuilder();

            // Every SELECT in the union yields ObjID, ElemID, Info, Obj_Name and Value, followed
            // by the language columns. The union takes its column names from this first SELECT.
            queryBuilder.AppendLine(@"select * from (
                            select '3' as ObjID,wf_id as ElemID,wf_name as Info,'WorkFlowName' as Obj_Name,wf_name as Value,");
            queryBuilder.AppendLine(ExportHelper.ColumnsForLanguage("3", "wf_id", LanID, LanName));
            // ProcID is parsed to int before being concatenated, so only a number reaches the SQL
            // text.
            queryBuilder.AppendLine(@" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + int.Parse(ProcID)
            + @" 
                            union all ");
            // The description fragment ends without a connector, hence the explicit union all
            // after it. Each attachment fragment instead carries its own trailing union all, or is
            // empty.
            queryBuilder.AppendLine(Generate_WorkFlowDocumentationDescription(ProcID, LanID, LanName));
            queryBuilder.AppendLine(@" union all ");
            queryBuilder.AppendLine(Generate_WorkFlowParentAttachmentTabName(ProcID, LanID, LanName, conn));
            queryBuilder.AppendLine(Generate_WorkFlowChildAttachmentTabName(ProcID, LanID, LanName, conn));
            queryBuilder.AppendLine(Generate_WorkFlowCustomAttachmentSecondTabName(ProcID, LanID, LanName, conn));
            queryBuilder.AppendLine(Generate_WorkFlowCustomAttachmentThirdTabName(ProcID, LanID, LanName, conn));
            queryBuilder.AppendLine(Generate_WorkFlowCustomAttachmentTabName(ProcID, LanID, LanName, conn));
            // This last SELECT closes the chain that the optional fragments leave open, so the
            // text stays valid whether none or all of them are included. Its wf_Description column
            // lands under Value.
            queryBuilder.AppendLine(@"select '4' as ObjID,wf_id as ElemID,wf_name as Info,'WorkFlowDecription' as Obj_Name,wf_Description,");
            queryBuilder.AppendLine(ExportHelper.ColumnsForLanguage("4", "wf_id", LanID, LanName));
            // The outer query sorts by element id ascending and then by Obj_Name descending, which
            // keeps each workflow's rows together.
            queryBuilder.AppendLine(@" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id)  where def_id=" + int.Parse(ProcID)
            + @" 
                            ) tab order by elemid asc ,Obj_Name desc");

            System.Data.DataTable dt = ExportHelper.GetDataTableFromSQL(conn, queryBuilder.ToString());
            // With the second argument true, the DataTable's column names are written as a header
            // row at A1, and the data starts below it.
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        /// <summary>
        /// Adds the second custom attachment tab name, read from secondtabname in the form's
        /// attachments XML, only when showcustomattachmentssecondtab is true.
        /// </summary>
        private static string Generate_WorkFlowCustomAttachmentSecondTabName(string ProcID, string LanID, string LanName, SqlConnection conn)
        {
            if (Check_IfShow(ProcID, LanID, LanName, conn, "showcustomattachmentssecondtab"))
            {
                StringBuilder queryBuilder = new StringBuilder();
                // The join with WFStepForms returns one row per matching step form, and each reads
                // the first secondtabname node as varchar(5000).
                string query = @"  select '41' as ObjID,wf_id as ElemID,wf_name as Info,'CustomAttachmentSecondTabName' as Obj_Name,(cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/secondtabname)[1]','varchar(5000)') as Value," + ExportHelper.ColumnsForLanguage("41", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
                queryBuilder.AppendLine(query);
                queryBuilder.AppendLine(@" union all ");
                return queryBuilder.ToString();
            }

            return "";
        }

        /// <summary>
        /// Adds the third custom attachment tab name row only when showcustomattachmentsthirdtab is
        /// true.
        /// </summary>
        private static string Generate_WorkFlowCustomAttachmentThirdTabName(string ProcID, string LanID, string LanName, SqlConnection conn)
        {
            if (Check_IfShow(ProcID, LanID, LanName, conn, "showcustomattachmentsthirdtab"))
            {
                StringBuilder queryBuilder = new StringBuilder();
                string query = @"  select '42' as ObjID,wf_id as ElemID,wf_name as Info,'CustomAttachmentThirdTabName' as Obj_Name,(cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/thirdtabname)[1]','varchar(5000)') as Value," + ExportHelper.ColumnsForLanguage("42", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
                queryBuilder.AppendLine(query);
                queryBuilder.AppendLine(@" union all ");
                return queryBuilder.ToString();
            }

            return "";
        }

        /// <summary>
        /// Adds the parent attachment tab name row only when showparentattachments is true.
        /// </summary>
        private static string Generate_WorkFlowParentAttachmentTabName(string ProcID, string LanID, string LanName, SqlConnection conn)
        {
            if (Check_IfShow(ProcID, LanID, LanName, conn, "showparentattachments"))
            {
                StringBuilder queryBuilder = new StringBuilder();
                string query = @"  select '29' as ObjID,wf_id as ElemID,wf_name as Info,'ParentAttachmentTabName' as Obj_Name,(cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/parentTabName)[1]','varchar(5000)') as Value," + ExportHelper.ColumnsForLanguage("29", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
                queryBuilder.AppendLine(query);
                queryBuilder.AppendLine(@" union all ");
                return queryBuilder.ToString();
            }

            return "";
        }

        /// <summary>
        /// Adds the child attachment tab name row only when showchildattachments is true.
        /// </summary>
        private static string Generate_WorkFlowChildAttachmentTabName(string ProcID, string LanID, string LanName, SqlConnection conn)
        {
            if (Check_IfShow(ProcID, LanID, LanName, conn, "showchildattachments"))
            {
                StringBuilder queryBuilder = new StringBuilder();
                string query = @"  select '28' as ObjID,wf_id as ElemID,wf_name as Info,'ChildAttachmentTabName' as Obj_Name,(cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/childTabName)[1]','varchar(5000)') as Value," + ExportHelper.ColumnsForLanguage("28", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
                queryBuilder.AppendLine(query);
                queryBuilder.AppendLine(@" union all ");
                return queryBuilder.ToString();
            }
            return "";
        }

        /// <summary>
        /// Adds the custom attachment tab name row only when showcustomattachments is true.
        /// </summary>
        private static string Generate_WorkFlowCustomAttachmentTabName(string ProcID, string LanID, string LanName, SqlConnection conn)
        {
            if (Check_IfShow(ProcID, LanID, LanName, conn, "showcustomattachments"))
            {
                StringBuilder queryBuilder = new StringBuilder();
                string query = @"  select '24' as ObjID,wf_id as ElemID,wf_name as Info,'CustomAttachmentTabName' as Obj_Name,(cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/tabname)[1]','varchar(5000)') as Value," + ExportHelper.ColumnsForLanguage("24", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
                queryBuilder.AppendLine(query);
                queryBuilder.AppendLine(@" union all ");
                return queryBuilder.ToString();
            }
            return "";
        }

        private static bool Check_IfShow(string ProcID, string LanID, string LanName, SqlConnection conn, string nodeName)
        {
            // Reads the first nodeName element under subworkflowsattachmentsconfig from the form
            // XML. nodeName is concatenated into the XPath, so it must be a plain element name.
            string query = @"  select (cast(CAST(FRM_SubworkflowsAttachmentsConfig AS NTEXT) as xml)).value('(/subworkflowsattachmentsconfig/" + nodeName + @")[1]','varchar(5000)') as Value from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) join WFStepForms on FRM_WFID = def_id where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
            var dataTable = ExportHelper.GetDataTableFromSQL(conn, query);
            // Only the first returned row decides, and only an exact, case-sensitive 'true'
            // counts; no row, NULL, 'True' or 'false' all give false.
            if (dataTable.Rows.Count > 0 && string.Equals(dataTable.Rows[0][0].ToString(), "true", System.StringComparison.InvariantCulture))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the documentation description SELECT without a trailing union all, which the
        /// caller appends.
        /// </summary>
        private static string Generate_WorkFlowDocumentationDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder queryBuilder = new StringBuilder();
            string query = @"  select '18' as ObjID,wf_id as ElemID,wf_name as Info,'WorkFlowDocumentationDescription' as Obj_Name,WF_DocumentationDescription as Value," + ExportHelper.ColumnsForLanguage("18", "wf_id", LanID, LanName) + @" from WorkFlows join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + int.Parse(ProcID) + @"
                           
                          ";
            queryBuilder.AppendLine(query);
            return queryBuilder.ToString();
        }
    }
}
