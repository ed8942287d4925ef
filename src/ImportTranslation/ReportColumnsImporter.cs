namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;
    using Aspose.Cells;

    /// <summary>
    /// Class is used in translation import. It holds methods, which work on XML with columns and headers of the report.
    /// </summary>
    internal static class ReportColumnsImporter
    { 
        /// <summary>
        /// Method is used to update translations in XML 
        /// </summary>
        /// <param name="ws">
        /// Worksheet in XLS file.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="i">
        /// Row counter in XLS file.
        /// </param>
        /// <param name="languageName">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <param name="isUnicode">
        /// Falue tells is database Unicode type.
        /// </param>
        public static void InsertOrUpdateReportColumnTranslates(Worksheet ws, SqlConnection conn, int i, string languageName, bool isUnicode)
        {
            // Here the report ID is in column 0 and the header's field name in column 3, not
            // column 4 as in the picker sheet.
            string repID = ws.Cells[i, 0].Value.ToString();

            string columnsDisplayValue = ws.Cells[i, 3].Value.ToString();
            string translatedValue = ws.Cells[i, 5].Value.ToString();

            XmlDocument xmlConfig = GetXmlConfiguration(repID, conn);
            // Only Items under ColumnsAndHeaders are searched; headers stored elsewhere in the
            // report XML are left unchanged.
            XmlNodeList headerNodes = xmlConfig.SelectNodes(Constants.ColumnAndHeadersItems);
            string xmlConfigurations = TransformXml(xmlConfig, columnsDisplayValue, translatedValue, languageName, headerNodes).InnerXml;
            UpdateConfiguration(xmlConfigurations, repID, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to get fetched the XML from DB.
        /// </summary>
        /// <param name="elemID">
        /// The ID of Report.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <returns>
        /// XML object with configurations.
        /// </returns>
        private static XmlDocument GetXmlConfiguration(string elemID, SqlConnection conn)
        {
            string sql = "select ARP_Configuration from AppReports where ARP_ID = @id";
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@id", elemID);
                adapter.Fill(dt);
            }

            string xml = dt.Rows[0][0].ToString();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            return xmlDoc;
        }

        /// <summary>
        /// Method is used to transform XML, it replaces nodes with new translations.
        /// </summary>
        /// <param name="xmlDoc">
        /// XML with translations from DB.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Column name - the header column name, we want to translate.
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column name.
        /// </param>
        /// <param name="languageName">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <param name="nodes">
        /// Nodes with translations from XML.
        /// </param>
        /// <returns>
        /// XML without old translations, already replaced with new ones.
        /// </returns>
        private static XmlDocument TransformXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string languageName, XmlNodeList nodes)
        {
            foreach (XmlNode headerNode in nodes)
            {
                XmlNode headerTextNode = headerNode.SelectSingleNode("Header");
                XmlNode fieldNameNode = headerNode.SelectSingleNode("FieldName");

                if (fieldNameNode != null)
                {
                    // The sheet value is matched against FieldName, the column's internal name,
                    // with an exact ordinal comparison.
                    if (string.Equals(columnDisplayValue, fieldNameNode.InnerText))
                    {
                        string headerText = string.Empty;
                        if (headerTextNode != null)
                        {
                            headerText = headerTextNode.InnerText;
                        }

                        if (headerTextNode == null)
                        {
                            XmlNode newHeader = xmlDoc.CreateNode(XmlNodeType.Element, "Header", null);

                            // Header text format is "Language%^%Translation", with entries for
                            // several languages joined by "%+%". Example:
                            // "Polish%^%Nazwa%+%English (US)%^%Name".
                            newHeader.InnerText = string.Format("{0}{1}{2}", languageName, Constants.LanguagePromptSeparator, translatedValue);
                            headerNode.AppendChild(newHeader);
                        }
                        else if (!string.IsNullOrEmpty(headerText))
                        {
                            // Parts without exactly one "%^%" separator are skipped, so malformed
                            // entries are kept but never updated.
                            string[] nameParts = headerText.Split(new string[] { Constants.ConfigsSeparator }, StringSplitOptions.None);
                            bool isCurrentLanguageTranslateExist = false;
                            foreach (string part in nameParts)
                            {
                                string[] langTranslPair = part.Split(new string[] { Constants.LanguagePromptSeparator }, StringSplitOptions.None);
                                if (langTranslPair.Length == 2)
                                {
                                    string language = langTranslPair[0];
                                    // Unlike the picker XML, language names here are compared
                                    // ignoring case.
                                    if (string.Equals(languageName, language, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        string translation = langTranslPair[1];
                                        isCurrentLanguageTranslateExist = true;
                                        // Replace swaps the whole "Language%^%OldValue" text
                                        // wherever it occurs, not only at this part's position, so
                                        // identical duplicate entries all change.
                                        headerTextNode.InnerText = headerText.Replace(string.Format("{0}{1}{2}", language, Constants.LanguagePromptSeparator, translation), string.Format("{0}{1}{2}", languageName, Constants.LanguagePromptSeparator, translatedValue));
                                    }
                                }
                            }

                            if (!isCurrentLanguageTranslateExist)
                            {
                                // A language with no entry yet is appended at the end, after a
                                // "%+%" separator.
                                headerTextNode.InnerText = string.Format("{0}{1}{2}{3}{4}", headerText, Constants.ConfigsSeparator, languageName, Constants.LanguagePromptSeparator, translatedValue);
                            }
                        }
                        else
                        {
                            // An existing but empty Header gets a single entry with no separator.
                            headerTextNode.InnerText = string.Format("{0}{1}{2}", languageName, Constants.LanguagePromptSeparator, translatedValue);
                        }
                    }
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Save updated Report configuration (only headers translations) into database 
        /// </summary>
        /// <param name="resultXmlConfig">
        /// Report XML with updated headers translations.
        /// </param>
        /// <param name="elemID">
        /// Report identifier to execute command
        /// </param>
        /// <param name="conn">
        /// Connection to sql database
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode
        /// </param>
        private static void UpdateConfiguration(string resultXmlConfig, string elemID, SqlConnection conn, bool isUnicode)
        {
            string sql = "UPDATE AppReports set ARP_Configuration= @config where ARP_ID = @id";

            using SqlCommand cmd = new SqlCommand(sql, conn);
            // Size -1 sends a max-length string so large report configurations are not cut off.
            cmd.Parameters.Add("@config", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = resultXmlConfig;
            cmd.Parameters.AddWithValue("@id", elemID);
            cmd.ExecuteNonQuery();
        }
    }
}
