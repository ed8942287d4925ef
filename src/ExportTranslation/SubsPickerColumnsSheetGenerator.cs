/*
 * Exports the translations of fields listed in the XML configs of detail columns with
 * DCN_FieldDetailTypeID 5 under a workflow definition. Generate queries those configs, copies the
 * result's schema into an empty table and calls GenerateSubelementColumns for each config that has
 * /configuration/choose nodes. That method turns the first fields list into column names numbered
 * by position. For every choose node and field, it adds one row per matching translation, or a
 * single untranslated row. The filled table is then written from A1.
 */
namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;
    using Aspose.Cells;
    using System.Collections.Generic;

    internal class SubsPickerColumnsSheetGenerator
    {
        internal static void Generate(Worksheet ws, SqlConnection conn, string procId, string lanId, string lanName)
        {
            // The constant ' ' column named after lanName gives the result, and so the cloned
            // table, the language column that GenerateSubelementColumns fills.
            string sqlStatement = $@"select WFCON_Prompt as SubelementName, DCN_id as ElemID, DCN_Prompt as Info, DCN_Config as Value, ' 'as'{SqlHelper.EscapeLiteral(lanName)}' 
            from WFDetailConfigs join  WFConfigurations on DCN_WFCONID = WFCON_ID join wfdefinitions on (wfcon_defid=def_id) where def_id='{SqlHelper.EscapeLiteral(procId)}' and DCN_FieldDetailTypeID = 5";
            var dataTable = ExportHelper.GetDataTableFromSQL(conn, sqlStatement);
            // Clone copies only the columns, so the sheet receives just the rows that
            // GenerateSubelementColumns adds, not the query rows.
            var dtWithTranslate = dataTable.Clone();
            dtWithTranslate.Clear();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string value = dataTable.Rows[i]["Value"].ToString();
                // Configs with an empty or NULL DCN_Config produce no rows. Non-empty text must be
                // well-formed XML, or LoadXml throws.
                if (!string.IsNullOrEmpty(value))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(value);
                    var nodes = xmlDoc.SelectNodes("/configuration/choose");

                    if (nodes != null && nodes.Count > 0)
                    {
                        GenerateSubelementColumns(xmlDoc, dataTable, nodes, dtWithTranslate, i, lanName);
                    }
                }
            }

            ws.Cells.ImportDataTable(dtWithTranslate, true, "A1");
            ExportHelper.SetStyleForSubsPickerColumns(ws);
        }

        internal static void GenerateSubelementColumns(XmlDocument xmlDoc, DataTable sourceTable, XmlNodeList nodes, DataTable dt, int i, string lanName)
        {
            var fieldNodes = xmlDoc.SelectNodes("/configuration/choose/fields");

            //* sprawdzamy pola
            if (fieldNodes != null && fieldNodes.Count > 0)
            {
                // Only the first fields node is read, and its list is shared by every choose node
                // below.
                var fields = fieldNodes[0].InnerText.Split(';');

                var columnNamesAndTheirIDs = new List<KeyValuePair<int, string>>();
                var position = 0;
                foreach (var field in fields)
                {
                    // The text before the first '#' of each entry is the column name, and its
                    // zero-based position is the key. For example, Name#a;Code#b gives (0, Name)
                    // and (1, Code).
                    columnNamesAndTheirIDs.Add(new KeyValuePair<int, string>(position, field.Split('#')[0]));
                    position++;
                }

                // This tests the raw XML text of the config, not the fields list: rows are added
                // only when that text contains at least one ';'.
                if (sourceTable.Rows[i]["Value"].ToString().Split(';').Length > 1)
                {
                    // Every pair of choose node and field yields at least one row, so two choose
                    // nodes and three fields give six rows or more.
                    foreach (XmlNode node in nodes)
                    {
                        foreach (var kv in columnNamesAndTheirIDs)
                        {
                            // Each match adds its own copy of dr; dr itself is added only when
                            // nothing matched.
                            var hasTranslation = false;
                            //poniewaz moze byc wiele transaltion dodaje wiele wierszy 
                            var dr = dt.NewRow();
                            dr["SubelementName"] = sourceTable.Rows[i]["SubelementName"];
                            dr["ElemID"] = sourceTable.Rows[i]["ElemID"];
                            dr["Info"] = sourceTable.Rows[i]["Info"];
                            // Value is replaced by the field name, so the config XML itself never
                            // reaches the sheet.
                            dr["Value"] = kv.Value;

                            var translations = node.SelectNodes("translations");
                            foreach (XmlNode translation in translations)
                            {
                                // Translations without any fieldtranslation holding a
                                // translationValue are skipped.
                                if (translation.SelectSingleNode("fieldtranslation//translationValue") != null)
                                {
                                    dr["Value"] = kv.Value;
                                    var langs = translation.SelectNodes("fieldtranslation");
                                    if (langs.Count > 0)
                                    {
                                        foreach (XmlNode lang in langs)
                                        {
                                            // The language text and lanName are trimmed but
                                            // compared with case kept, unlike the case-insensitive
                                            // matches in the other sheets.
                                            if (string.Equals(lang.SelectSingleNode("language").InnerText.Trim(), lanName.Trim(),
                                                    System.StringComparison.InvariantCulture))
                                            {
                                                var fieldName = translation.SelectSingleNode("fieldname").InnerText;
                                                // fieldname is matched against the field's position,
                                                // not its name; with the example above, fieldname 1
                                                // targets Code.
                                                if (string.Equals(fieldName, kv.Key.ToString(), System.StringComparison.InvariantCulture))
                                                {
                                                    dr[lanName] = lang.SelectSingleNode("translationValue").InnerText;
                                                    dt.Rows.Add(dr.ItemArray);
                                                    hasTranslation = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // With no match, the row's language cell is never assigned.
                            if (!hasTranslation)
                            {
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }

            }
        }
    }
}
