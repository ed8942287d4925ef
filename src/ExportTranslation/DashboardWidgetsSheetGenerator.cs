/*
 * Exports translatable widget labels from the app's dashboard configurations.
 * PrepareResultWithTranslations parses each dashboard's JSON layout as an array of rows holding
 * controls. It reads a label only for the control types listed in its switch.
 * InsertRowForReportTileTranslation writes one row per label, with the original text and the entry
 * matching the target language, or it falls back to InsertRowWithEmptyTranslation. The static
 * Order counter, shared by these methods, stamps each row with its control's position inside the
 * dashboard.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Aspose.Cells;
using Newtonsoft.Json.Linq;
using System.Data;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    internal class DashboardWidgetsSheetGenerator
    {
        /// <summary>
        /// Position of the current control in its dashboard, counted from zero across all layout
        /// rows. It is static and read by the row builders rather than passed to them, so it must
        /// be set before they run, and it is shared by every call.
        /// </summary>
        public static int Order = 0;
        public static void Generate(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            // ElemID and Info come from the dashboard, TypeId and Order from the control, and the
            // column named by lanName holds the translation.
            var dt = new DataTable();
            dt.Columns.Add("ElemID");
            dt.Columns.Add("Info");
            dt.Columns.Add("TypeId");
            dt.Columns.Add("OriginalName");
            dt.Columns.Add("Order");
            dt.Columns.Add(lanName);

            PrepareResultWithTranslations(conn, appId, lanName, dt);

            ws.Cells.ImportDataTable(dt, true, "A1");
            ExportHelper.SetStyle(ws);
        }

        private static void PrepareResultWithTranslations(SqlConnection conn, string appId, string lanName, DataTable dt)
        {
            string sqlstatementBpsViewsConfigurations =
                $@"select ADS_Name as Info, ADS_ID as ElemID, ADS_Configuration as Configuration from AppDashboards
                                              where ADS_APPID = '{SqlHelper.EscapeLiteral(appId)}'";

            var configurationDataTable = ExportHelper.GetDataTableFromSQL(conn, sqlstatementBpsViewsConfigurations);

            for (int i = 0; i < configurationDataTable.Rows.Count; i++)
            {
                // The configuration must parse as a JSON array. Each element is a layout row whose
                // controls token holds the control list.
                var json = JArray.Parse(configurationDataTable.Rows[i]["Configuration"].ToString());

                // Reset per dashboard so numbering restarts at zero for each one.
                Order = 0;

                foreach (var rows in json)
                {
                    foreach (var controls in rows.SelectTokens("controls"))
                    {
                        foreach (var control in controls)
                        {
                            // type must be a scalar. Its text is compared with the string
                            // constants below and stored as TypeId.
                            var typeValue =
                                            ((JValue)control.SelectToken("type")).Value.ToString();

                            var config = control.SelectToken("configuration");
                            switch (typeValue)
                            {
                                case Constants.ImageTypeNumber:
                                    {
                                        // altTranslations may be absent; the helper then adds the
                                        // row with an empty translation.
                                        var translationsAlt = config.SelectToken("altTranslations");
                                        // Image controls without alt produce no row.
                                        if (config.SelectToken("alt") != null)
                                        {
                                            object labelTranslated = ((JValue)config.SelectToken("alt")).Value;

                                            InsertRowForReportTileTranslation(lanName, dt, translationsAlt, configurationDataTable, i, typeValue, labelTranslated);
                                        }

                                        break;
                                    }
                                case Constants.ReportTileTypeNumber:
                                    {
                                        // A report tile adds two rows with the same Order, header
                                        // first and then footer. checkedField must hold the
                                        // headerDisplay.text and footerDisplay.text scalars.
                                        var header = config.SelectToken("checkedField");
                                        if (header != null)
                                        {
                                            var labelTranslatedHeader = ((JValue)header.SelectToken("headerDisplay.text")).Value;
                                            var labelTranslationsHeader = header.SelectToken("headerDisplay.textTranslations");

                                            InsertRowForReportTileTranslation(lanName, dt, labelTranslationsHeader, configurationDataTable, i, typeValue, labelTranslatedHeader);

                                            var labelTranslatedFooter = ((JValue)header.SelectToken("footerDisplay.text")).Value;
                                            var labelTranslationsFooter = header.SelectToken("footerDisplay.textTranslations");

                                            InsertRowForReportTileTranslation(lanName, dt, labelTranslationsFooter, configurationDataTable, i, typeValue, labelTranslatedFooter);
                                        }

                                        break;
                                    }
                                // Both types read displayName and nameTranslations under
                                // checkedReport, and only their TypeId tells the rows apart.
                                case Constants.ReportTypeNumber:
                                case Constants.VacationChartTypeNumber:
                                    {
                                        var report = config.SelectToken("checkedReport");
                                        if (report != null)
                                        {
                                            var labelTranslatedReport = ((JValue)report.SelectToken("displayName")).Value;
                                            var labelTranslationsReport = report.SelectToken("nameTranslations");

                                            InsertRowForReportTileTranslation(lanName, dt, labelTranslationsReport, configurationDataTable, i, typeValue, labelTranslatedReport);
                                        }

                                        break;
                                    }
                            }

                            // Every control advances the counter, including types that add no row.
                            // For example, if the first layout row holds an image and an unlisted
                            // control and the second holds a report, the image row gets Order 0
                            // and the report row gets Order 2.
                            Order++;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// labelTranslations is iterated directly as an array of objects, each carrying
        /// languageName and value scalars.
        /// </summary>
        private static void InsertRowForReportTileTranslation(string lanName, DataTable dt, JToken labelTranslations, DataTable configurationDataTable, int i, string type, object labelTranslated)
        {
            if (labelTranslations != null)
            {
                foreach (var translate in labelTranslations)
                {

                    var languageNameValue = ((JValue)translate.SelectToken("languageName")).Value;
                    var valueValue = ((JValue)translate.SelectToken("value")).Value;

                    // The match ignores case, and the first match adds the row and returns, so
                    // there is one row per label.
                    if (string.Equals(languageNameValue.ToString(),
                            lanName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        var row = dt.NewRow();
                        row["ElemID"] = configurationDataTable.Rows[i]["ElemID"];
                        row["Info"] = configurationDataTable.Rows[i]["Info"];
                        row["TypeId"] = type;
                        row["OriginalName"] = labelTranslated;
                        row["Order"] = Order;
                        row[lanName] = valueValue;
                        dt.Rows.Add(row);

                        return;
                    }
                }

            }

            // Reached when the token is null or no language matched, so every label read above
            // yields exactly one row.
            InsertRowWithEmptyTranslation(lanName, dt, configurationDataTable, i, type, labelTranslated);

        }

        /// <summary>
        /// Same row layout as a match, with an empty string in the language column.
        /// </summary>
        private static void InsertRowWithEmptyTranslation(string lanName, DataTable dt, DataTable configurationDataTable, int i,
             string type, object labelTranslated)
        {
            var row = dt.NewRow();
            row["ElemID"] = configurationDataTable.Rows[i]["ElemID"];
            row["Info"] = configurationDataTable.Rows[i]["Info"];
            row["TypeId"] = type;
            row["OriginalName"] = labelTranslated;
            row["Order"] = Order;
            row[lanName] = string.Empty;
            dt.Rows.Add(row);
        }
    }
}
