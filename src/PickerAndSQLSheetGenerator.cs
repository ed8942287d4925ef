/*
 * Exports, for one workflow definition and one language, the display column names of picker, SQL
 * grid and SQL row fields as worksheet rows, each beside a column for its translation.
 * Generate_PickerAndSQLGridColumns queries the configurations of those field types, parses each
 * one's XML and hands it to GeneratePicker for choose elements or to GenerateSQL for sqlgrid and
 * select elements. Both generators append rows to a shared output table cloned from the query's
 * schema, reading the key columns from the current source row by index. The finished table is
 * imported at A1 and styled with ExportHelper.SetStyle, whose six columns match the six the query
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using Aspose.Cells;
using System.Linq;

namespace ELTADOR.BPS.TranslationImportExport
{
    class PickerAndSQLSheetGenerator
    {
        #region Picker and SQl Grid Generator
        internal static void Generate_PickerAndSQLGridColumns(Worksheet ws, SqlConnection conn, string defId, string lanId, string lanName)
        {
            // The language name becomes a quoted column alias inside the SQL text, so single
            // quotes are doubled; e.g. Lan's becomes 'Lan''s'. defId, by contrast, is sent as a
            // parameter.
            string safeLanName = lanName == null ? null : lanName.Replace("'", "''");
            // Three selects tag rows by field type: types 4 and 14 as 'xx'/PickerColumnName, 22 as
            // 'yy'/SQLColumnName and 16 as 'zz'/SQLRowColumnName. Each adds a blank column named
            // after the language, which becomes the translation column. Rows are ordered by
            // element id, and within one element by Obj_Name descending.
            string qry_PickerAndSQLGridColumns = string.Format(@"select * from (
            select 'xx' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'PickerColumnName' as Obj_Name,WFCON_Config as Value, ' 'as'{0}' from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) join WFFieldDefinitions on (WFCON_FDEFID=fdef_id and FDEF_WFFieldTypeID in (4,14)) where def_id=@defId
            union all
            select 'yy' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'SQLColumnName' as Obj_Name,WFCON_Config, ' ' as'{0}' from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) join WFFieldDefinitions on (WFCON_FDEFID=fdef_id and FDEF_WFFieldTypeID in (22)) where def_id=@defId
            union all
            select 'zz' as ObjID,wfcon_id as ElemID,WFCON_Prompt as Info,'SQLRowColumnName' as Obj_Name,WFCON_Config as Value, ' 'as'{0}' from WFConfigurations join wfdefinitions on (wfcon_defid=def_id) join WFFieldDefinitions on (WFCON_FDEFID=fdef_id and FDEF_WFFieldTypeID =16) where def_id=@defId
            ) tab order by elemid asc ,Obj_Name desc", safeLanName);
            // A null defId is sent as DBNull, and def_id = NULL matches no row, so the result is a
            // sheet with headers only.
            DataTable dtResult = ExportHelper.GetDataTableFromSQL(conn, qry_PickerAndSQLGridColumns, new SqlParameter("@defId", (object)defId ?? DBNull.Value));
            // Clone copies the columns only, so dt has the same six columns, including the
            // language column, and starts empty. Source rows are never copied directly; only the
            // rows the generators build are exported.
            DataTable dt = dtResult.Clone();
            dt.Clear();

            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                string configValues = dtResult.Rows[i]["Value"].ToString();
                if (!string.IsNullOrEmpty(configValues))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the config are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    // Malformed XML throws XmlException here and ends the export for all rows.
                    xmlDoc.LoadXml(configValues);
                    XmlNodeList chooseNodes = xmlDoc.SelectNodes("/configuration/choose");
                    XmlNodeList sqlgridNodes = xmlDoc.SelectNodes("/configuration/sqlgrid");
                    XmlNodeList selectNodes = xmlDoc.SelectNodes("/configuration/select");
                    // The checks are independent, so a config containing more than one of these
                    // elements yields rows from each generator.
                    if (chooseNodes != null && chooseNodes.Count > 0)
                    {
                        GeneratePicker(xmlDoc, dtResult, chooseNodes, dt, i, lanName);
                    }
                    if (sqlgridNodes != null && sqlgridNodes.Count > 0)
                    {
                        GenerateSQL(xmlDoc, dtResult, sqlgridNodes, dt, i, lanName);
                    }
                    if (selectNodes != null && selectNodes.Count > 0)
                    {
                        GenerateSQL(xmlDoc, dtResult, selectNodes, dt, i, lanName);
                    }
                }
            }

            // Passing true writes the column names as row 1, which the styling then treats as
            // headers.
            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        /// <summary>
        /// Adds one row per displayNamesMappings child of each node, with Value set to the
        /// mapping's columnName text. A translations child whose fieldname equals that name exactly
        /// fills the language column, but only when the first language found under its
        /// fieldtranslation elements matches lanName after both are trimmed. E.g. columnName
        /// Amount, fieldname Amount, language 'de ', translationValue Betrag and lanName de give
        /// Value Amount and de = Betrag. Later matching translations overwrite earlier ones.
        /// </summary>
        internal static void GenerateSQL(XmlDocument xmlDoc, DataTable sourceTable, XmlNodeList nodes, DataTable dt, int i, string lanName)
        {
            foreach (XmlNode node in nodes)
            {
                foreach (XmlNode displayNamesMappings in node.SelectNodes("displayNamesMappings"))
                {
                    DataRow dr = dt.NewRow();
                    dr["ObjID"] = sourceTable.Rows[i]["ObjID"];
                    dr["ElemID"] = sourceTable.Rows[i]["ElemID"];
                    dr["Info"] = sourceTable.Rows[i]["Info"];
                    dr["Obj_Name"] = sourceTable.Rows[i]["Obj_Name"];
                    // A mapping without a columnName makes SelectSingleNode return null, and the
                    // InnerText access then throws NullReferenceException.
                    dr["Value"] = displayNamesMappings.SelectSingleNode("columnName").InnerText;
                    foreach (XmlNode translations in node.SelectNodes("translations"))
                    {
                        if (translations.SelectSingleNode("fieldname") != null &&
                            string.Equals(translations.SelectSingleNode("fieldname").InnerText, dr["Value"].ToString(), StringComparison.InvariantCulture))
                        {
                            dr["Value"] = translations.SelectSingleNode("fieldname").InnerText;
                            if (translations.SelectSingleNode("fieldtranslation//language") != null &&
                                translations.SelectSingleNode("fieldtranslation//translationValue") != null &&
                                string.Equals(translations.SelectSingleNode("fieldtranslation//language").InnerText.Trim(), lanName.Trim(), StringComparison.InvariantCulture))
                            {
                                dr[lanName] = translations.SelectSingleNode("fieldtranslation//translationValue").InnerText;
                            }
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Picker rows come from the first fields element in the document, a ';'-separated list
        /// whose entries keep the text before '#', each paired with its zero-based position; e.g.
        /// Name#a;Code#b gives (0, Name) and (1, Code). Translations are matched by that position,
        /// so a fieldname of 1 refers to Code.
        /// </summary>
        internal static void GeneratePicker(XmlDocument xmlDoc, DataTable sourceTable, XmlNodeList nodes, DataTable dt, int i, string lanName)
        {
            List<KeyValuePair<int, string>> columnNamesAndTheirIDs = new List<KeyValuePair<int, string>>();
            XmlNodeList fieldsNodes = xmlDoc.SelectNodes("/configuration/choose/fields");
            if (fieldsNodes != null && fieldsNodes.Count > 0)
            {
                string[] fields = fieldsNodes[0].InnerText.Split(';');
                int position = 0;
                foreach (string field in fields)
                {
                    columnNamesAndTheirIDs.Add(new KeyValuePair<int, string>(position, field.Split('#')[0]));
                    position++;
                }
                // Tests the raw config text of the source row, not the fields list: rows are
                // produced only if that text contains at least one ';'.
                if (sourceTable.Rows[i]["Value"].ToString().Split(';').Length > 1)
                {
                    foreach (XmlNode chooseNode in nodes)
                    {
                        foreach (var items in columnNamesAndTheirIDs)
                        {
                            bool isDataFound = false;
                            DataRow dr = dt.NewRow();
                            dr["ObjID"] = sourceTable.Rows[i]["ObjID"];
                            dr["ElemID"] = sourceTable.Rows[i]["ElemID"];
                            dr["Info"] = sourceTable.Rows[i]["Info"];
                            dr["Obj_Name"] = sourceTable.Rows[i]["Obj_Name"];
                            dr["Value"] = items.Value;
                            // dr is reused across matches, so each added copy holds the
                            // translation current at that moment; two matching fieldtranslation
                            // entries add two rows.
                            foreach (XmlNode translations in chooseNode.SelectNodes("translations"))
                            {
                                if (translations.SelectSingleNode("fieldtranslation//translationValue") != null)
                                {
                                    dr["Value"] = items.Value;

                                    XmlNodeList fieldTrans = translations.SelectNodes("fieldtranslation");
                                    if (fieldTrans.Count > 0)
                                    {
                                        foreach (XmlNode field in fieldTrans)
                                        {
                                            // A fieldtranslation without a language child throws
                                            // NullReferenceException here.
                                            if (string.Equals(field.SelectSingleNode("language").InnerText.Trim(), lanName.Trim(), StringComparison.InvariantCulture))
                                            {
                                                string fieldName = translations.SelectSingleNode("fieldname").InnerText;
                                                if (string.Equals(fieldName, items.Key.ToString(), StringComparison.InvariantCulture))
                                                {
                                                    dr[lanName] = field.SelectSingleNode("translationValue").InnerText;
                                                    // A copy of the row is added each time a translation
                                                    // matches.
                                                    dt.Rows.Add(dr.ItemArray);
                                                    isDataFound = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A field with no matching translation is still exported once, with
                            // the language column left empty.
                            if (!isDataFound)
                            {
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
