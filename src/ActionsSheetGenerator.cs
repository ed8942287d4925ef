/*
 * Builds one SQL Server query that lists the action texts of a process definition, runs it and
 * writes the rows into an Aspose.Cells worksheet. Generate_Actions normalises the process id, then
 * joins the SELECT branches from the private generators into one UNION ALL inside a derived table.
 * Every branch must therefore yield the same column count in the same order. Each row carries an
 * ObjID literal, the element id, a readable path in Info, a label in Obj_Name, the source text in
 * Value, and the language columns from ExportHelper.ColumnsForLanguage.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using ELTADOR.BPS.TranslationImportExport.ExportTranslation;




namespace ELTADOR.BPS.TranslationImportExport
{
    class ActionsSheetGenerator
    {
        /// <summary>
        /// Runs the combined query over conn and imports the result with a header row at A1, then
        /// ExportHelper.SetStyle formats the sheet. The order in which generators are appended only
        /// shapes the SQL text; the row order comes from the final ORDER BY.
        /// </summary>
        internal static void Generate_Actions(Worksheet ws,SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            long procIdValue;
            // NumberStyles.Integer with the invariant culture accepts only an optionally signed
            // integer with optional surrounding whitespace, and re-emits it in invariant form. So
            // " 42 " becomes 42, while "abc" or a value beyond the long range becomes the literal
            // NULL. def_id=NULL then matches no rows under default ANSI null handling, and the
            // sheet gets only its header row.
            ProcID = long.TryParse(ProcID, NumberStyles.Integer, CultureInfo.InvariantCulture, out procIdValue) ? procIdValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            StringBuilder sb = new StringBuilder();
            // First pair of branches: names of actions attached to a step, with Info as
            // workflow/step/action, then names of actions tied directly to a workflow through
            // act_wfid, with Info as workflow/action.
            sb.AppendLine(@"select * from (
                            select '23' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info,'ActionName' as Obj_Name,act_name as Value,");
            // The text returned here sits between the comma after Value and the FROM clause, so it
            // must supply the remaining column expressions. It receives the same ObjID literal
            // that its branch selects.
            sb.AppendLine(ExportHelper.ColumnsForLanguage("23", "act_id", LanID, LanName));
            sb.AppendLine(" from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + @" 
                            union all
                            select '23' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ActionName' as Obj_Name,act_name,");
            sb.AppendLine(ExportHelper.ColumnsForLanguage("23", "act_id", LanID, LanName));
            sb.AppendLine(" from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID);
            // Every appended part is followed by its own UNION ALL, so the chain stays valid only
            // while the last part, the task description, is unconditional. A new optional part
            // must go before it and bring its own trailing UNION ALL, as the group block does.
            sb.AppendLine(" union all ");

            sb.AppendLine(GenerateValidationAction(ProcID, LanID, LanName));
            sb.AppendLine("union all ");

            sb.AppendLine(GenerateActionUpdateFieldErrorMessage(ProcID, LanID, LanName));
            sb.AppendLine("union all ");

            sb.AppendLine(Generate_ChooseAcceptorErrorMessage(ProcID, LanID, LanName));
            sb.AppendLine("union all ");
            sb.AppendLine(Generate_ActionTaskName(ProcID, LanID, LanName));
            sb.AppendLine("union all ");

            // The group branches name WFActionGroups, so they are added only when SqlHelper
            // reports that table. Referencing a missing table would make the whole statement fail,
            // not just these rows.
            if (SqlHelper.CheckIfTableExist(conn, "WFActionGroups"))
            {
                sb.AppendLine(Generate_ActionGroupNameAndDescription(ProcID, LanID, LanName));
                sb.AppendLine("union all ");
            }
            sb.AppendLine(Generate_ActionTaskDescription(ProcID, LanID, LanName));
            // Closes the derived table and sorts by ElemID, then by Obj_Name descending, so the
            // texts of one action stay together. For example, for an action with both labels,
            // 'ValidationErrorMessage' precedes 'ActionName'. Group rows are keyed by ACG_ID, so
            // they interleave with action rows by numeric id.
            sb.AppendLine(" ) tab order by elemid asc ,Obj_Name desc");
            var dt=ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
        /// <summary>
        /// Task description texts for actions with ACT_ActionKindID 26, taken from the first
        /// /configuration/TaskCreating/TaskDescription node of ACT_Configuration after casting the
        /// column to NTEXT and then to xml. An action whose configuration lacks the node still
        /// yields a row, with a NULL Value. Returns the step-level and workflow-level branches
        /// joined by UNION ALL, with no trailing separator.
        /// </summary>
        private static string Generate_ActionTaskDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            // The Obj_Name text differs between the two branches.
            string partOne = "select '22' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'ActionTaskDescripiton'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/TaskCreating/TaskDescription)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("22", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 26";
            sb.AppendLine(partOne);
            string partTwo = "select '22' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ActionTaskDescription' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/TaskCreating/TaskDescription)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("22", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 26";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();

        }
        /// <summary>
        /// Same shape as the task description generator, but reads TaskName and tags rows with
        /// ObjID 21. Both use ACT_ActionKindID 26, so one such action contributes both a 21 row and
        /// a 22 row.
        /// </summary>
        private static string Generate_ActionTaskName(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '21' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'ActionTaskName'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/TaskCreating/TaskName)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("21", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 26";
            sb.AppendLine(partOne);
            string partTwo = "select '21' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ActionTaskName' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/TaskCreating/TaskName)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("21", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 26";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();

        }


        /// <summary>
        /// ObjID 27 rows for actions with ACT_ActionKindID 2, read from the first
        /// UpdateFields/novaluemessage node. Actions without that node appear with a NULL Value.
        /// </summary>
        private static string GenerateActionUpdateFieldErrorMessage(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '27' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'UpdateFieldErrorMessage'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/UpdateFields/novaluemessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("27", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 2";
            sb.AppendLine(partOne);
            string partTwo = "select '27' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'UpdateFieldErrorMessage' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/UpdateFields/novaluemessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("27", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 2";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 30 rows for actions with ACT_ActionKindID 8, read from the
        /// ChooseAcceptor/novaluemessageexpression node, in the same step-level then workflow-level
        /// pair.
        /// </summary>
        private static string Generate_ChooseAcceptorErrorMessage(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '30' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'ChooseAcceptantErrorMessage'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ChooseAcceptor/novaluemessageexpression)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("30", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 8";
            sb.AppendLine(partOne);
            string partTwo = "select '30' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ChooseAcceptantErrorMessage' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ChooseAcceptor/novaluemessageexpression)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("30", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 8";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();
        }
        /// <summary>
        /// Two branches over WFActionGroups, reached only through steps. ObjID 31 carries ACG_Name
        /// and ObjID 32 carries ACG_Description; both are keyed by ACG_ID and use only the workflow
        /// name as Info.
        /// </summary>
        private static string Generate_ActionGroupNameAndDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '31' as ObjID,ACG_ID as ElemID,WF_NAME as Info,'GroupName' as Obj_Name,ACG_Name as Value,"
                           + ExportHelper.ColumnsForLanguage("31", "ACG_ID", LanID, LanName) +
                                 " from WFActionGroups join wfsteps on (ACG_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID;
            sb.AppendLine(partOne);
            string partTwo = "select '32' as ObjID,ACG_ID as ElemID,WF_NAME as Info,'GroupDescroption' as Obj_Name,ACG_Description as Value,"
                            + ExportHelper.ColumnsForLanguage("32", "ACG_ID", LanID, LanName)
              +    " from WFActionGroups join wfsteps on (ACG_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID;

            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();
        }
        /// <summary>
        /// Joins the error-message and success-message generators with a single UNION ALL. The
        /// result holds four SELECT branches and ends without a separator, so the caller appends
        /// its own.
        /// </summary>
        internal static string GenerateValidationAction(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = GenerateValidationActionErrorMessage(ProcID, LanID, LanName);          
            sb.AppendLine(partOne);

            string partTwo = GenerateValidationActionSuccessMessage(ProcID, LanID, LanName);
            sb.AppendLine("union all");    
            sb.AppendLine(partTwo);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 25 rows: the ExecuteValidationQuery/ValidationErrorMessage node of actions with
        /// ACT_ActionKindID 21, once for step-level and once for workflow-level actions.
        /// </summary>
        private static string GenerateValidationActionErrorMessage(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '25' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'ValidationErrorMessage'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ExecuteValidationQuery/ValidationErrorMessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("25", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 21";
            sb.AppendLine(partOne);
            string partTwo = "select '25' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ValidationErrorMessage' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ExecuteValidationQuery/ValidationErrorMessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("25", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 21";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 26 counterpart, reading ValidationSuccedMessage from the same
        /// ExecuteValidationQuery element for the same action kind. A kind-21 action therefore
        /// yields both a 25 row and a 26 row in each branch it matches.
        /// </summary>
        private static string GenerateValidationActionSuccessMessage(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string partOne = "select '26' as ObjID,act_id as ElemID,wf_name+'/'+stp_name+'/'+act_name as Info, 'ActionValidationSuccedMessage'as Obj_Name," +
                "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ExecuteValidationQuery/ValidationSuccedMessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("26", "act_id", LanID, LanName) +
                    " from wfactions join wfsteps on (ACT_STPID=stp_id) join WorkFlows on (stp_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 21";
            sb.AppendLine(partOne);
            string partTwo = "select '26' as ObjID,act_id as ElemID,wf_name+'/'+act_name as Info,'ActionValidationSuccedMessage' as Obj_Name," +
              "(cast(CAST(ACT_Configuration AS NTEXT) as xml)).value('(/configuration/ExecuteValidationQuery/ValidationSuccedMessage)[1]','varchar(5000)') as Value," +
                ExportHelper.ColumnsForLanguage("26", "act_id", LanID, LanName) +
                   " from wfactions join WorkFlows on (act_wfid=wf_id) join wfdefinitions on (WF_WFDEFID=def_id) where def_id=" + ProcID + " AND ACT_ActionKindID = 21";
            sb.AppendLine("union all");
            sb.AppendLine(partTwo);
            return sb.ToString();

        }
    }
}
