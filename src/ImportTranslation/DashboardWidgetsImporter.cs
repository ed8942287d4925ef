/*
 * Applies one worksheet row's translation to a dashboard's widget configuration, which is a JSON
 * array stored in AppDashboards.ADS_Configuration. Import reads the row, loads and parses the
 * array, edits the matching control's translation list in memory, then serializes the whole array
 * back over the column. A control is picked by its type together with its position among all
 * controls. Then, depending on the type, an image alt text, a report tile header or footer text,
 * or a report display name is compared with the source text. A matching text gets its language
 * entry updated, appended or created with the language id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Aspose.Cells;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    /// <summary>
    /// Lower-case property names serialize to the languageName, value and languageId keys, which
    /// match the keys FindAndTransformTranslationValue searches and overwrites.
    /// </summary>
    internal class LabelTranslation
    {
        public string languageName { get; set; }
        public string value { get; set; }
        public string languageId { get; set; }
    }

    internal static class DashboardWidgetsImporter
    {
        public static void Import(Worksheet ws, SqlConnection conn, int i, string lanName, bool isUnicode, string lanId)
        {
            // Row layout: dashboard id in column 0, control type in column 2, source text in
            // column 3, control position in column 4 and translation in column 5. The position
            // must convert to an int.
            var elemId = ws.Cells[i, 0].Value.ToString();
            var typeIdFromExcel = ws.Cells[i, 2].Value.ToString();
            var orderFromExcel = ws.Cells[i, 4].Value.ToString();
            var value = ws.Cells[i, 3].Value.ToString();
            var translatedValue = ws.Cells[i, 5].Value.ToString();

            var configurationArray = GetConfiguration(elemId, conn);
            TransformConfiguration(lanName, configurationArray, typeIdFromExcel, value, translatedValue, lanId, Convert.ToInt32(orderFromExcel));
            UpdateConfiguration(configurationArray, elemId, conn, isUnicode);
        }

        private static void TransformConfiguration(string lanName, JArray configurationArray, string typeIdFromExcel, string value, string translatedValue, string lanId, int orderFromExcel)
        {
            // i counts every control across all entries in document order, matched or not, so
            // orderFromExcel is a zero-based position in that flattened list. With 3 controls in
            // the first entry and 2 in the second, the second control of the second entry has
            // position 4.
            int i=0;
            foreach (var jToken in configurationArray)
            {
                foreach (var controlsToken in jToken.SelectTokens("controls"))
                {
                    foreach (var control in controlsToken)
                    {
                        var controlTypeId = ((JValue) control.SelectToken("type")).Value.ToString();
                        // Only the control whose type and position both match is edited, and the
                        // type is compared as exact text.
                        if (controlTypeId == typeIdFromExcel && orderFromExcel==i)
                        {
                            var configuration = control.SelectToken("configuration");
                            switch (controlTypeId)
                            {
                                case Constants.ImageTypeNumber:
                                    if (configuration.SelectToken("alt") != null &&
                                        ((JValue) configuration.SelectToken("alt")).Value.ToString() == value)
                                    {
                                        var altTranslations = configuration.SelectToken("altTranslations");
                                        FindAndTransformTranslationValue(lanName, translatedValue, altTranslations, lanId, configuration, "altTranslations");
                                    }

                                    break;
                                case Constants.ReportTileTypeNumber:
                                {
                                    var checkedField = configuration.SelectToken("checkedField");
                                    if (checkedField==null)
                                        break;
                                    // Header and footer texts are checked separately, so a tile
                                    // whose header and footer both equal the source text gets both
                                    // translated.
                                    if (((JValue) checkedField.SelectToken("headerDisplay.text")).Value.ToString() == value)
                                    {
                                        var headerDisplay = checkedField.SelectToken("headerDisplay");
                                        var headerDisplayTextTranslations = checkedField.SelectToken("headerDisplay.textTranslations");
                                        FindAndTransformTranslationValue(lanName, translatedValue, headerDisplayTextTranslations, lanId, headerDisplay, "textTranslations");
                                    }
                                    if (((JValue) checkedField.SelectToken("footerDisplay.text")).Value.ToString() == value)
                                    {
                                        var footerDisplay = checkedField.SelectToken("footerDisplay");
                                        var footerDisplayTextTranslations = checkedField.SelectToken("footerDisplay.textTranslations");
                                        FindAndTransformTranslationValue(lanName, translatedValue, footerDisplayTextTranslations, lanId, footerDisplay, "textTranslations");
                                    }
                                }
                                    break;
                                case Constants.ReportTypeNumber:
                                case Constants.VacationChartTypeNumber:
                                    var checkedReport = configuration.SelectToken("checkedReport");
                                    // Report and vacation chart controls share this branch and
                                    // both match on checkedReport.displayName.
                                    if (checkedReport!=null && ((JValue)checkedReport.SelectToken("displayName")).Value.ToString()==value)
                                    {
                                        var nameTranslations = checkedReport.SelectToken("nameTranslations");
                                        FindAndTransformTranslationValue(lanName, translatedValue, nameTranslations, lanId, checkedReport,"nameTranslations");
                                    }

                                    break;
                            }
                        }

                        i++;
                    }
                }
            }
        }

        private static void FindAndTransformTranslationValue(string lanNameFromExcel, string translatedValue,
            JToken? labelTranslations, string lanId, JToken parentToken, string translationNodeName)
        {
            // With an existing non-empty list, the entry whose languageName equals the language
            // ignoring case has its value replaced, and the method stops. Otherwise a new entry
            // carrying languageId is appended to the parent's node.
            if (labelTranslations != null && labelTranslations.HasValues)
            {
                foreach (JToken labelTranslation in labelTranslations)
                {
                    if (string.Equals(((JValue) labelTranslation.SelectToken("languageName")).Value.ToString(),
                        lanNameFromExcel, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        labelTranslation["value"] = translatedValue;
                        return;
                    }
                }

                ((JArray)parentToken[translationNodeName]).Add(JToken.FromObject(new LabelTranslation()
                    { languageId = lanId, languageName = lanNameFromExcel, value = translatedValue }));
                return;
            }

            // A missing or empty node is replaced by a one-item array. For example, an absent
            // altTranslations with language 'Polish' becomes [{languageName:'Polish',
            // value:translatedValue, languageId:lanId}].
            var translations =new List<LabelTranslation>
            {
                new LabelTranslation()
                    { languageId = lanId, languageName = lanNameFromExcel, value = translatedValue }
            };
            parentToken[translationNodeName] =JToken.FromObject(translations);
        }

        /// <summary>
        /// Writes the whole serialized array back to ADS_Configuration, doubling quotes for the SQL
        /// literal and adding the N prefix when isUnicode is set.
        /// </summary>
        private static void UpdateConfiguration(JArray jsonObjectConfiguration, string elemId, SqlConnection conn,
            bool isUnicode)
        {
            var configuration = JsonConvert.SerializeObject(jsonObjectConfiguration);
            var updateCommand =
                $"UPDATE AppDashboards set ADS_Configuration= '{configuration.Replace(@"'", @"''")}' where ADS_ID = @id";
            if (isUnicode)
            {
                updateCommand =
                    $"UPDATE AppDashboards set ADS_Configuration= N'{configuration.Replace(@"'", @"''")}' where ADS_ID = @id";
            }

            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", elemId);
            updateCommandSql.ExecuteNonQuery();
        }

        private static JArray GetConfiguration(string dashboardId, SqlConnection conn)
        {
            // The id is parsed to int before entering the query. The first row's value must be a
            // JSON array, because JArray.Parse rejects an object.
            var query =
                $@"select ADS_Configuration as Configuration from AppDashboards where ADS_ID = {int.Parse(dashboardId)}";
            var dataTable = ExportHelper.GetDataTableFromSQL(conn, query);
            var configuration = dataTable.Rows[0][0].ToString();
            return JArray.Parse(configuration);
        }
    }
}
