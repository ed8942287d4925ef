/*
 * Applies one worksheet row's translation to a chart configuration stored as JSON in
 * AppReportViews.ARV_Sorting. Import reads the view id, chart id, source text and translation from
 * columns 0, 2, 3 and 4, loads and parses the stored JSON, edits it in memory, then serializes the
 * whole object and writes it back. In every chart whose Id matches, the Title, HorizontalAxisLabel
 * and VerticalAxisLabel nodes whose Original equals the source text get a Translations entry for
 * the language, either set or added. The steps must run load, transform, save, because the save
 * overwrites the column with whatever the transform left.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Aspose.Cells;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    /// <summary>
    /// Shape of one added translation entry: its property names serialize as the LanguageName and
    /// Value keys that FindAndTransformTranslationValue searches for.
    /// </summary>
    internal class Translate
    {
        public string LanguageName { get; set; }
        public string Value { get; set; }
    }
    internal static class BpsViewConfigurationImporter
    {
        public static void Import(Worksheet ws, SqlConnection conn, int i, string lanName, bool isUnicode)
        {
            var elemId = ws.Cells[i, 0].Value.ToString();
            var chartId = ws.Cells[i, 2].Value.ToString();
            var value = ws.Cells[i, 3].Value.ToString();
            var translatedValue = ws.Cells[i, 4].Value.ToString();

            var jsonObjectConfiguration = GetConfiguration(elemId, conn);

            // SelectTokens yields the ChartLevels token itself, so the outer loop in
            // TransformConfiguration runs once when the key exists and its inner loop visits each
            // element.
            var chartLevels = jsonObjectConfiguration.SelectTokens("ChartLevels");
            TransformConfiguration(lanName, chartLevels, chartId, value, translatedValue);
            UpdateConfiguration(jsonObjectConfiguration, elemId, conn, isUnicode);
        }

        private static void TransformConfiguration(string lanName, IEnumerable<JToken> chartLevels, string chartId, string value, string translatedValue)
        {
            foreach (var level in chartLevels)
            {
                foreach (var chart in level)
                {
                    // Id is compared as exact text against column 2, and every matching chart is
                    // processed, not just the first.
                    if (((JValue)chart.SelectToken("Id")).Value.ToString() == chartId)
                    {
                        var chartView = chart.SelectToken("View");
                        if (chartView != null)
                        {
                            var titleToken = chartView.SelectToken("Title");
                            var horizontalAxisToken = chartView.SelectToken("HorizontalAxisLabel");
                            var verticalAxisToken = chartView.SelectToken("VerticalAxisLabel");
                            FindAndTransformTranslationValue(lanName, value, translatedValue, titleToken);
                            FindAndTransformTranslationValue(lanName, value, translatedValue, horizontalAxisToken);
                            FindAndTransformTranslationValue(lanName, value, translatedValue, verticalAxisToken);
                        }
                    }
                }
            }
        }

        private static void FindAndTransformTranslationValue(string lanName, string value, string translatedValue, JToken jsonToken)
        {
            // Null tokens and tokens without child values are skipped, so a label stored as a
            // plain string or an empty object stays unchanged.
            if (jsonToken != null && jsonToken.HasValues)
            {
                var translationsToken = jsonToken.SelectTokens("Translations");
                var original = ((JValue)jsonToken.SelectToken("Original")).Value;
                // The label is edited only when Original matches the source text ignoring case, or
                // when Original's value is null. For example, Original 'Sales' with value 'SALES'
                // proceeds, while 'Costs' returns.
                if (original != null && !string.Equals(original.ToString(), value,System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                if (jsonToken["Translations"] == null)
                {
                    jsonToken["Translations"] = new JArray();
                }
                if (translationsToken != null)
                {
                    var hasTranslations = false;
                    // An entry whose LanguageName equals lanName ignoring case has its Value
                    // overwritten, and the method returns at once, so at most one entry changes.
                    // Entries without LanguageName are ignored.
                    foreach (var translationTokens in translationsToken)
                    {
                        foreach (var translationToken in translationTokens)
                        {
                            var languageNameToken = translationToken.SelectToken("LanguageName");
                            if (languageNameToken != null)
                            {
                                hasTranslations = true;
                                if (string.Equals(((JValue)languageNameToken).Value.ToString(), lanName,System.StringComparison.InvariantCultureIgnoreCase))
                                {
                                    translationToken["Value"] = translatedValue;
                                    return;
                                }
                            }
                        }

                        // When no entry carries LanguageName, the whole Translations node is
                        // replaced by a one-item array; otherwise a new entry is appended.
                        // Example: [{LanguageName:'English'}] with lanName 'Polish' ends as two
                        // entries, while 'english' only rewrites the English Value.
                        if (!hasTranslations)
                        {
                           var translateObject = new List<Translate>
                           {
                               new Translate {LanguageName = lanName,Value = translatedValue }
                           };
                           jsonToken["Translations"] = JToken.FromObject(translateObject);
                        }
                        else
                        {
                            ((JArray) jsonToken["Translations"])
                                .Add(JToken.FromObject(new Translate
                                    { LanguageName = lanName, Value = translatedValue }));
                        }
                    }
                }
            }
        } 
        
        /// <summary>
        /// Serializes the whole edited object and overwrites ARV_Sorting for the view. Quotes are
        /// doubled for the SQL literal, and isUnicode adds the N prefix.
        /// </summary>
        private static void UpdateConfiguration(JObject jsonObjectConfiguration ,string elemId, SqlConnection conn, bool isUnicode)
        {
            var configuration = JsonConvert.SerializeObject(jsonObjectConfiguration);
            var updateCommand = $"UPDATE AppReportViews set ARV_Sorting= '{configuration.Replace(@"'", @"''")}' where ARV_ID = @id";
            if (isUnicode)
            {

                updateCommand = $"UPDATE AppReportViews set ARV_Sorting= N'{configuration.Replace(@"'", @"''")}' where ARV_ID = @id";
            }

            using var updateCommandSql = new SqlCommand(updateCommand, conn);
            updateCommandSql.Parameters.AddWithValue("@id", elemId);
            updateCommandSql.ExecuteNonQuery();
        }

        private static JObject GetConfiguration(string bpsViewId, SqlConnection conn)
        {
            // The id is parsed to int before it enters the query, so a non-numeric cell throws
            // FormatException here. Rows[0] needs a stored row for that id, and its value must be
            // a JSON object for JObject.Parse.
            var query = $@"select ARV_Sorting as Configuration from AppReportViews where ARV_ID = {int.Parse(bpsViewId)}";
            var dataTable = ExportHelper.GetDataTableFromSQL(conn, query);
            var configuration= dataTable.Rows[0][0].ToString();
            return JObject.Parse(configuration);
        }
    }
}
