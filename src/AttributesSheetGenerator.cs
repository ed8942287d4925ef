/*
 * Assembles one UNION ALL query over the field configurations and attachment configurations of a
 * process definition, runs it and fills a worksheet. Generate_Attributes normalises the id and
 * then chains seven single-SELECT generators, placing " union all" between them so none carries
 * its own separator. Field rows come from WFConfigurations, keyed by wfcon_id with the field
 * prompt as Info. Attachment rows come from WFAttachmentConfigs, keyed by ACN_ID with a fixed Info
 * label. The result is sorted by ElemID and then Obj_Name descending, imported at A1 and styled.
 */
using Aspose.Cells;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;


namespace ELTADOR.BPS.TranslationImportExport
{
    class AttributesSheetGenerator
    {
        internal static void Generate_Attributes(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            long procIdValue;
            // A non-integer id becomes the literal NULL, so the query returns no rows and the
            // sheet keeps only its header.
            ProcID = long.TryParse(ProcID, NumberStyles.Integer, CultureInfo.InvariantCulture, out procIdValue) ? procIdValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"select * from (");
            // This branch comes first, so its aliases name the columns of the whole union.
            sb.AppendLine(Generate_Attriutes_FieldName(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_Attriutes_DocumentationDescription(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_Attriutes_FieldDescription(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_Attriutes_FieldValidationExpressionErrorMessage(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_AttachmentAttributeName(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_AttachmentAttributeDescription(ProcID, LanID, LanName));
            sb.AppendLine(" union all");
            sb.AppendLine(Generate_AttachmentAttributeDocumentationDescription(ProcID, LanID, LanName));
            // wfcon_id and ACN_ID come from different tables, so equal ids from both sources sort
            // next to each other, ordered only by Obj_Name descending.
            sb.AppendLine(" ) tab order by elemid asc ,Obj_Name desc");
            var dt=ExportHelper.GetDataTableFromSQL(conn, sb.ToString());
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }
        /// <summary>
        /// ObjID 56 branch: each field configuration's validation error message, labelled with the
        /// field prompt in Info.
        /// </summary>
        private static string Generate_Attriutes_FieldValidationExpressionErrorMessage(string procId, string lanId, string lanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '56' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'FieldValidationExpressionErrorMessagen' as Obj_Name,WFCON_ValidationExpressionErrorMessage as Value,"
                             + ExportHelper.ColumnsForLanguage("56", "wfcon_id", lanId, lanName) +
                                @" from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) where def_id=" + procId + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// The ObjID 44, 45 and 46 branches share the same join and the fixed 'Attachment
        /// attribute' Info. They differ only in the column read: ACN_Prompt, ACN_Description or
        /// ACN_DocumentationDescription.
        /// </summary>
        private static string Generate_AttachmentAttributeName(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '44' as ObjID,ACN_ID as ElemID,'Attachment attribute' as Info,'Attachment attribute name' as Obj_Name,ACN_Prompt as Value,"
                               + ExportHelper.ColumnsForLanguage("44", "ACN_ID", LanID, LanName) +
                                 @" from WFAttachmentConfigs join wfdefinitions on (acn_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        private static string Generate_AttachmentAttributeDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '45' as ObjID,ACN_ID as ElemID,'Attachment attribute' as Info,'Attachment attribute description' as Obj_Name,ACN_Description as Value,"
                               + ExportHelper.ColumnsForLanguage("45", "ACN_ID", LanID, LanName) +
                                 @" from WFAttachmentConfigs join wfdefinitions on (acn_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }

        private static string Generate_AttachmentAttributeDocumentationDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '46' as ObjID,ACN_ID as ElemID,'Attachment attribute' as Info,'Attachment Attribut eDocumentation Description' as Obj_Name,ACN_DocumentationDescription as Value,"
                               + ExportHelper.ColumnsForLanguage("46", "ACN_ID", LanID, LanName) +
                                 @" from WFAttachmentConfigs join wfdefinitions on (acn_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }

        /// <summary>
        /// ObjID 11 branch; the prompt serves both as Info and as Value.
        /// </summary>
        private static string Generate_Attriutes_FieldName(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '11' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'FieldName' as Obj_Name,wfcon_prompt as Value,"
                             + ExportHelper.ColumnsForLanguage("11", "wfcon_id", LanID, LanName) +
                                @" from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 12 branch. Its wfcon_Description column has no alias, but it is still reported
        /// under Value because a union takes its column names from the first SELECT.
        /// </summary>
        private static string Generate_Attriutes_FieldDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '12' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'FieldDecription' as Obj_Name,wfcon_Description,"
                             + ExportHelper.ColumnsForLanguage("12", "wfcon_id", LanID, LanName) +
                                @" from WFConfigurations join wfdefinitions on (wfcon_defid=def_id)  where def_id=" + ProcID + @"  
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }
        /// <summary>
        /// ObjID 16 branch reading WFCON_DocumentationDescription for each field of the definition.
        /// </summary>
        private static string Generate_Attriutes_DocumentationDescription(string ProcID, string LanID, string LanName)
        {
            StringBuilder sb = new StringBuilder();
            string query = @"  select '16' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'DocumentationDescription' as Obj_Name,WFCON_DocumentationDescription as Value,"
                             + ExportHelper.ColumnsForLanguage("16", "wfcon_id", LanID, LanName) +
                                @" from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) where def_id=" + ProcID + @" 
                          ";
            sb.AppendLine(query);
            return sb.ToString();
        }


    }
}
