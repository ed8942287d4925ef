/*
 * Exports translatable report column headers. AddReportColumnTranslations loads the app's reports
 * and parses each report's XML configuration. For every column item selected by
 * Constants.ColumnAndHeadersItems, it reads the Prompt, Header and FieldName texts. Header packs
 * one entry per language, and the entry whose language matches lanName supplies the translation.
 * Each item yields exactly one row, either with that translation or, through
 * AddRowWithEmptyTranslateValue, with an empty cell.
 */
using Aspose.Cells;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class ReportsColumnSheetGenerator
    {

        /// <summary>
        /// The table is filled in memory first, with ObjName always ReportColumnName and a last
        /// column named after the language, and is then imported at A1 and styled.
        /// </summary>
        internal static void Generate_ReportsColumnSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            var reportsColumnDataTable = new DataTable();
            reportsColumnDataTable.Columns.Add("ElemID");
            reportsColumnDataTable.Columns.Add("Info");
            reportsColumnDataTable.Columns.Add("ObjName");
            reportsColumnDataTable.Columns.Add("FieldName");
            reportsColumnDataTable.Columns.Add("PromptName");
            reportsColumnDataTable.Columns.Add(lanName);

            AddReportColumnTranslations(conn, appId, lanName, reportsColumnDataTable);

            ws.Cells.ImportDataTable(reportsColumnDataTable, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        private static void AddReportColumnTranslations(SqlConnection conn, string appId, string lanName, DataTable reportsDataTable)
        {
            string sqlstatement =
                $@"select ARP_ID as ElemID, ARP_NAME as Info, ARP_Configuration as Configuration, ARP_TypeID as Type from AppReports where ARP_APPID='{SqlHelper.EscapeLiteral(appId)}'";

            var reportsColumnConfiguration = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);

            for (int i = 0; i < reportsColumnConfiguration.Rows.Count; i++)
            {
                string reportConfiguration = reportsColumnConfiguration.Rows[i]["Configuration"].ToString();
                string type = reportsColumnConfiguration.Rows[i]["Type"].ToString();

                // Reports with a NULL or empty configuration add no rows. The same holds for
                // reports whose Type text equals Constants.VacationChartDicWebPartTypesTypeNumber.
                if (!string.IsNullOrEmpty(reportConfiguration) && !type.Equals(Constants.VacationChartDicWebPartTypesTypeNumber))
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // The configuration must be well-formed XML; otherwise LoadXml throws and the
                    // exception leaves this method.
                    xmldoc.LoadXml(reportConfiguration);

                    var xmlNodeList = xmldoc.SelectNodes(Constants.ColumnAndHeadersItems);
                    if (xmlNodeList != null)
                    {
                        for (int j = 0; j < xmlNodeList.Count; j++)
                        {
                            // Missing child nodes fall back to empty strings below, so an item
                            // without Prompt or FieldName still produces a row.
                            var promptNode = xmlNodeList[j].SelectSingleNode("Prompt");
                            var headerNode = xmlNodeList[j].SelectSingleNode("Header");
                            var fieldNameNode = xmlNodeList[j].SelectSingleNode("FieldName");

                            string headerValue = string.Empty;
                            if (headerNode != null)
                            {
                                headerValue = headerNode.InnerText;
                            }

                            string FieldNameValue = string.Empty;
                            if (fieldNameNode != null)
                            {
                                FieldNameValue = fieldNameNode.InnerText;
                            }
                                                        
                            string promptvalue = string.Empty;
                            if (promptNode != null)
                            {
                                promptvalue = promptNode.InnerText;
                            }

                            // An empty or absent Header means there are no translations, which
                            // gives an empty-translation row.
                            if (!string.IsNullOrEmpty(headerValue))
                            {
                                // StringSplitOptions.None keeps empty pieces. Each of them yields
                                // a single part in the next split and is skipped.
                                string[] translations = headerValue.Split(new string[] { Constants.ConfigsSeparator }, System.StringSplitOptions.None);
                                bool translateFound = false;

                                for (int z = 0; z < translations.Length; z++)
                                {
                                    string[] translationValue = translations[z].Split(new string[] { Constants.LanguagePromptSeparator }, System.StringSplitOptions.None);
                                    // Only entries that split into exactly two parts count, so an
                                    // entry whose text contains the language separator again is
                                    // ignored. For example, with entries English+separator+Amount
                                    // and Deutsch+separator+Betrag and lanName english, the result
                                    // is Amount, since case is ignored.
                                    if (translationValue.Length == 2)
                                    {
                                        string translationLanguage = translationValue[0];
                                        if (string.Equals(lanName, translationLanguage,
                                                System.StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            string translationHeaderValue = translationValue[1];

                                            var row = reportsDataTable.NewRow();
                                            row["ElemID"] = reportsColumnConfiguration.Rows[i]["ElemID"];
                                            row["Info"] = reportsColumnConfiguration.Rows[i]["Info"];
                                            row["ObjName"] = "ReportColumnName";
                                            row["FieldName"] = FieldNameValue;
                                            row["PromptName"] = promptvalue;
                                            row[lanName] = translationHeaderValue;
                                            reportsDataTable.Rows.Add(row);
                                            translateFound = true;
                                            // Only the first matching entry is used, which keeps
                                            // one row per column item.
                                            break;
                                        }
                                    }
                                }

                                // No entry matched, so the item is still listed, with an empty
                                // translation.
                                if (!translateFound)
                                {
                                    AddRowWithEmptyTranslateValue(lanName, reportsDataTable, reportsColumnConfiguration,
                                        i, promptvalue, FieldNameValue);
                                }
                            }
                            else
                            {
                                AddRowWithEmptyTranslateValue(lanName, reportsDataTable,
                                    reportsColumnConfiguration, i, promptvalue, FieldNameValue);
                            }

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Row i of the reports table supplies ElemID and Info.
        /// </summary>
        private static void AddRowWithEmptyTranslateValue(string lanName, DataTable dt, DataTable reportsTable, int i, string promptValue, string fieldNameValue)
        {

            var row = dt.NewRow();
            row["ElemID"] = reportsTable.Rows[i]["ElemID"];
            row["Info"] = reportsTable.Rows[i]["Info"];
            row["ObjName"] = "ReportColumnName";
            row["FieldName"] = fieldNameValue;
            row["PromptName"] = promptValue;
            // The empty language cell still lists the column, with its field name and prompt, when
            // it has no translation.
            row[lanName] = string.Empty;
            dt.Rows.Add(row);
        }
    }
}
