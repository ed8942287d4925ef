/*
 * Exports the translatable chart texts stored in report-view configurations to a worksheet.
 * Generate defines the output columns, the last one named after the target language.
 * PrepareResultWithTranslations reads every view of the app's reports, parses its JSON
 * configuration and walks the View section of each chart level. For a level's Title,
 * HorizontalAxisLabel and VerticalAxisLabel, InsertRowWithTranslation adds one row with the
 * original text and the matching translation. When nothing matches, InsertEmptyTranslate adds the
 * row with an empty language cell instead.
 */
using Aspose.Cells;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class BpsViewConfigurationSheetGenerator
    {
        public static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            var dt = new DataTable();
            dt.Columns.Add("ElemID");
            dt.Columns.Add("Info");
            dt.Columns.Add("ChartLevelId");
            dt.Columns.Add("OriginalName");
            // The language column is named by lanName, so the row builders below index it with
            // that same string.
            dt.Columns.Add(lanName);

            PrepareResultWithTranslations(conn, appId, lanName, dt);

            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyleForSubsPickerColumns(ws);
        }

        private static void PrepareResultWithTranslations(SqlConnection conn, string appId, string lanName,
            DataTable dt)
        {
            // Only ARV_Sorting is read as the configuration. Views are tied to the app through
            // their report's ARP_APPID.
            string sqlstatementBpsViewsConfigurations =
                $@"select ARV_Name as Info, ARV_ID as ElemID, ARV_Sorting as Configuration from AppReportViews
                                                join AppReports on ARV_ARPID = ARP_ID where ARP_APPID = '{SqlHelper.EscapeLiteral(appId)}'";

            var configurationDataTable = ExportHelper.GetDataTableFromSQL(conn, sqlstatementBpsViewsConfigurations);

            for (int i = 0; i < configurationDataTable.Rows.Count; i++)
            {
                string configurationValue = configurationDataTable.Rows[i]["Configuration"].ToString();
                // A NULL configuration turns into an empty string through ToString, so views with
                // NULL or empty configuration add no rows.
                if (!string.IsNullOrEmpty(configurationValue))
                {
                    var json = JObject.Parse(configurationValue);

                    // ChartLevels is walked as an array, and the inner loop visits each level
                    // object in it.
                    foreach (var chartLevels in json.SelectTokens("ChartLevels"))
                    {
                        foreach (var chartLevel in chartLevels)
                        {
                            // Each level needs a scalar Id. Its text goes into the ChartLevelId
                            // column of every row the level produces.
                            var chartLevelIdValue =
                                     ((JValue) chartLevel.SelectToken("Id")).Value.ToString();

                            var chartLevelSection = chartLevel.SelectToken("View");
                            
                            // Levels without a View section produce no rows.
                            if (chartLevelSection != null)
                            {
                                var title = chartLevelSection.SelectToken("Title");
                                var horizontalAxisLabel = chartLevelSection.SelectToken("HorizontalAxisLabel");
                                var verticalAxisLabel = chartLevelSection.SelectToken("VerticalAxisLabel");

                                // A label counts only when it is present and has child values, so
                                // a label given as a plain string or an empty object adds no row.
                                // Each counted label adds exactly one row, in the order title,
                                // horizontal, vertical.
                                if (title != null && title.HasValues)
                                {
                                    InsertRowWithTranslation(lanName, dt, title, configurationDataTable, i,
                                        chartLevelIdValue);
                                }

                                if (horizontalAxisLabel != null && horizontalAxisLabel.HasValues)
                                {
                                    InsertRowWithTranslation(lanName, dt, horizontalAxisLabel, configurationDataTable,
                                        i, chartLevelIdValue);
                                }

                                if (verticalAxisLabel != null && verticalAxisLabel.HasValues)
                                {
                                    InsertRowWithTranslation(lanName, dt, verticalAxisLabel, configurationDataTable, i,
                                        chartLevelIdValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves all three labels; the token passed as title must hold an Original scalar and a
        /// Translations array of objects with LanguageName and Value.
        /// </summary>
        private static void InsertRowWithTranslation(string lanName, DataTable dt, JToken title,
            DataTable configurationDataTable, int i, string chartLevelIdValue)
        {
            var originalTitleValue = ((JValue) title.SelectToken("Original")).Value;
            var titleTranslations = title.SelectTokens("Translations");
            if (titleTranslations != null)
            {
                foreach (var translates in titleTranslations)
                {
                    foreach (var translate in translates)
                    {
                        var languageNameValue = translate.SelectToken("LanguageName");
                        var valueValue = translate.SelectToken("Value");

                        // The language match ignores case, so an entry named english matches
                        // lanName English. Entries without LanguageName are passed over.
                        if (languageNameValue != null && string.Equals(
                                ((JValue) languageNameValue).Value.ToString(),
                                lanName, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            var titleValueProperty = ((JValue) valueValue).Value;

                            var row = dt.NewRow();
                            row["ElemID"] = configurationDataTable.Rows[i]["ElemID"];
                            row["Info"] = configurationDataTable.Rows[i]["Info"];
                            row["ChartLevelId"] = chartLevelIdValue;
                            row["OriginalName"] = originalTitleValue;
                            row[lanName] = titleValueProperty;
                            dt.Rows.Add(row);

                            // Returning after the first match keeps one row per label even when
                            // several entries share the language, and it skips the empty-row
                            // fallback below.
                            return;
                        }
                    }
                }

                // Reached when no entry matched, including when Translations is absent, because
                // SelectTokens then yields nothing rather than null.
                InsertEmptyTranslate(lanName, dt, configurationDataTable, i, chartLevelIdValue, originalTitleValue);
            }
        }

        /// <summary>
        /// Builds the same row as a match but with an empty language cell, so the label is still
        /// listed with its original text.
        /// </summary>
        private static void InsertEmptyTranslate(string lanName, DataTable dt, DataTable configurationDataTable, int i,
            string chartLevelIdValue, object originalValue)
        {
            var row = dt.NewRow();
            row["ElemID"] = configurationDataTable.Rows[i]["ElemID"];
            row["Info"] = configurationDataTable.Rows[i]["Info"];
            row["ChartLevelId"] = chartLevelIdValue;
            row["OriginalName"] = originalValue;
            row[lanName] = string.Empty;
            dt.Rows.Add(row);
        }
    }
}
