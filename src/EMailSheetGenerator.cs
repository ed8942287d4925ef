/*
 * Exports the message-template texts of a process definition from WFMessageTemplates.
 * Generate_EMailsSheet chains single-SELECT generators with UNION ALL. It adds the three CC
 * branches only when SqlHelper confirms their columns exist, because a SELECT naming an absent
 * column fails the whole statement. Each branch keys rows by WMT_ID and uses the template name as
 * Info; branches differ only in ObjID and source column. The sorted result is imported at A1 and
 * styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using ELTADOR.BPS.TranslationImportExport.ExportTranslation;


namespace ELTADOR.BPS.TranslationImportExport
{
    class EMailSheetGenerator
    {
        internal static void Generate_EMailsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            long procIdValue;
            // A non-integer id becomes NULL, so WMT_DEFID=NULL returns no templates.
            ProcID = long.TryParse(ProcID, NumberStyles.Integer, CultureInfo.InvariantCulture, out procIdValue) ? procIdValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"select * from (");
            sb.AppendLine(Generate_TemplateEmailSubject(ProcID, LanID, LanName));
            // Each optional branch brings its own trailing UNION ALL, and the unconditional
            // message-body branch closes the chain. A new optional branch placed last would leave
            // a dangling UNION ALL before the closing parenthesis.
            sb.AppendLine("union all ");
            if (SqlHelper.CheckIfColumnExist(conn, "WFMessageTemplates", "WMT_SubjectCCTasks"))
            {
                sb.AppendLine(Generate_TemplateEmailSubjectCC(ProcID, LanID, LanName));
                sb.AppendLine("union all ");
            }
            sb.AppendLine(Generate_TemplateEmailHeaderTitle(ProcID, LanID, LanName));
            sb.AppendLine("union all ");
            if (SqlHelper.CheckIfColumnExist(conn, "WFMessageTemplates", "WMT_HeaderTitleCCTasks"))
            {
                sb.AppendLine(Generate_TemplateEmailHeaderTitleCC(ProcID, LanID, LanName));
                sb.AppendLine("union all ");
            }
            sb.AppendLine(Generate_TemplateEmailSubtitle(ProcID, LanID, LanName));
            sb.AppendLine("union all ");
            if (SqlHelper.CheckIfColumnExist(conn, "WFMessageTemplates", "WMT_HeaderContentCCTasks"))
            {
                sb.AppendLine(Generate_TemplateEmailHeaderSubtitleCC(ProcID, LanID, LanName));
                sb.AppendLine("union all ");
            }
            sb.AppendLine(Generate_TemplateEmailMessageBody(ProcID, LanID, LanName));
            // Sorting by ElemID, then Obj_Name descending, keeps one template's rows together. For
            // example, 'Template e-mail subtitle' precedes 'Template e-mail subject', and
            // 'HeaderContentCCTasks' follows every label starting with 'Template'.
            sb.AppendLine(" ) tab order by elemid asc ,Obj_Name desc");
            var dt=ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
        /// <summary>
        /// ObjID 40 branch reading WMT_PropertyValue10. The filter is on WMT_DEFID itself; the
        /// inner join with wfdefinitions additionally drops templates that have no matching
        /// definition row.
        /// </summary>
        private static string Generate_TemplateEmailMessageBody(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '40' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'TemplateEmailMessageBody' as Obj_Name,WMT_PropertyValue10 as Value,"
                             + ExportHelper.ColumnsForLanguage("40", "WMT_ID", LanID, LanName) +
                                @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 39 branch for WMT_HeaderContentCCTasks. It is called only after the column check,
        /// since this text names that column directly.
        /// </summary>
        private static string Generate_TemplateEmailHeaderSubtitleCC(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '39' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'HeaderContentCCTasks' as Obj_Name,WMT_HeaderContentCCTasks as Value,"
                              + ExportHelper.ColumnsForLanguage("39", "WMT_ID", LanID, LanName) +
                                 @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 38 branch over WMT_PropertyValue5, labelled 'Template e-mail subtitle'.
        /// </summary>
        private static string Generate_TemplateEmailSubtitle(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '38' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'Template e-mail subtitle' as Obj_Name,WMT_PropertyValue5 as Value,"
                              + ExportHelper.ColumnsForLanguage("38", "WMT_ID", LanID, LanName) +
                                 @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 37 branch reading WMT_HeaderTitleCCTasks, guarded by the caller's column check.
        /// </summary>
        private static string Generate_TemplateEmailHeaderTitleCC(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '37' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'TemplateEmailHeaderTitleCC' as Obj_Name,WMT_HeaderTitleCCTasks as Value,"
                               + ExportHelper.ColumnsForLanguage("37", "WMT_ID", LanID, LanName) +
                                @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 34 branch. It comes first, so its aliases name every column of the union.
        /// </summary>
        private static string Generate_TemplateEmailSubject(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '34' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'Template e-mail subject' as Obj_Name,WMT_PropertyValue3 as Value,"
                              + ExportHelper.ColumnsForLanguage("34", "WMT_ID", LanID, LanName) +
                                @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 36 branch over WMT_PropertyValue4.
        /// </summary>
        private static string Generate_TemplateEmailHeaderTitle(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '36' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'TemplateEmailHeaderTitle' as Obj_Name,WMT_PropertyValue4 as Value,"
                             + ExportHelper.ColumnsForLanguage("36", "WMT_ID", LanID, LanName) +
                                @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 35 branch over WMT_SubjectCCTasks, included only when that column exists.
        /// </summary>
        private static string Generate_TemplateEmailSubjectCC(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @" select '35' as ObjID,WMT_ID as ElemID,WMT_NAME as Info,'Template e-mail subject CC' as Obj_Name,WMT_SubjectCCTasks as Value,"
                             + ExportHelper.ColumnsForLanguage("35", "WMT_ID", LanID, LanName) +
                                @" from WFMessageTemplates join wfdefinitions on (WMT_DEFID=def_id)
            where WMT_DEFID=" + ProcID + " ";
            sb.AppendLine(query);
            return sb.ToString();
        }
    }
}
