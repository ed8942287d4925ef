namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Class is used to create new translation nodes in XML.
    /// </summary>
    internal static class TranslationNodeCreator
    {
        /// <summary>
        /// Method creates new translation nodes for Picker.
        /// </summary>
        /// <param name="xmlDoc">
        /// Xml document with translations from db.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column.
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column display name.
        /// </param>
        /// <param name="language">
        /// Language of the import translations.
        /// </param>
        /// <returns>
        /// Xml with added new translations.
        /// </returns>
        public static XmlDocument CreateTranslateNodeInXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language)
        {
            XmlNodeList chooseNodes = xmlDoc.SelectNodes("/configuration/choose");
            if (chooseNodes != null && chooseNodes.Count > 0)
            {
                XmlNodeList fieldsNodes = xmlDoc.SelectNodes("/configuration/choose/fields");
                
                if (fieldsNodes != null && fieldsNodes.Count > 0)
                {
                    // Filters columns by display name, so a name appearing twice in fields yields
                    // two positions and two new translations nodes per choose node.
                    IEnumerable<KeyValuePair<int, string>> matchingColumns = from x in XmlForPickerHelper.GetFieldnameAndTranslationList(fieldsNodes[0].InnerText) where string.Equals(x.Value, columnDisplayValue) select x;
                    foreach (XmlNode node in chooseNodes)
                    {
                        // Nothing is appended when no column carries the display name.
                        foreach (KeyValuePair<int, string> item in matchingColumns)
                        {
                            XmlNode translations = xmlDoc.CreateNode(XmlNodeType.Element, "translations", null);
                            // A new translations node is added even if one for this fieldname
                            // already exists without this language, so the column can end up with
                            // several translations nodes.
                            node.AppendChild(translations);

                            XmlNode fieldName = xmlDoc.CreateNode(XmlNodeType.Element, "fieldname", null);
                            fieldName.InnerText = item.Key.ToString();
                            translations.AppendChild(fieldName);

                            XmlNode fldTrans = xmlDoc.CreateNode(XmlNodeType.Element, "fieldtranslation", null);
                            translations.AppendChild(fldTrans);

                            XmlNode languageNode = xmlDoc.CreateNode(XmlNodeType.Element, "language", null);
                            languageNode.InnerText = language;
                            fldTrans.AppendChild(languageNode);

                            XmlNode newTransValue = xmlDoc.CreateNode(XmlNodeType.Element, "translationValue", null);
                            newTransValue.InnerText = translatedValue;
                            fldTrans.AppendChild(newTransValue);
                        }
                    }
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Method create new translations for SQL Rows or SQL Grids.
        /// </summary>
        /// <param name="xmlDoc">
        /// Xml document with translations from db.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column.
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column display name.
        /// </param>
        /// <param name="language">
        /// Language of the import translations.
        /// </param>
        /// <param name="isSqlRow">
        /// Sql Element type check.
        /// </param>
        /// <returns>
        /// Xml with added new translations.
        /// </returns>
        public static XmlDocument CreateTranslateNodeInXmlForSQL(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language, bool isSqlRow)
        {
            XmlNodeList sqlParentNodes = isSqlRow ? xmlDoc.SelectNodes("/configuration/select") : xmlDoc.SelectNodes("/configuration/sqlgrid");
            if (sqlParentNodes != null && sqlParentNodes.Count > 0)
            {
                XmlNodeList displayNamesMappingsNodes = isSqlRow ?
                    xmlDoc.SelectNodes("/configuration/select/displayNamesMappings") :
                    xmlDoc.SelectNodes("/configuration/sqlgrid/displayNamesMappings");

                if (displayNamesMappingsNodes != null && displayNamesMappingsNodes.Count > 0)
                {
                    // Only columns whose mapped name equals the display value exactly get a new
                    // node; duplicates in the mappings produce duplicate nodes.
                    IEnumerable<string> columnNames = from x in XmlForSQLHelper.GetColumnsNamesID(displayNamesMappingsNodes) where string.Equals(x, columnDisplayValue) select x;
                    foreach (XmlNode node in sqlParentNodes)
                    {
                        foreach (string item in columnNames)
                        {
                            XmlNode translations = xmlDoc.CreateNode(XmlNodeType.Element, "translations", null);
                            node.AppendChild(translations);

                            XmlNode fieldName = xmlDoc.CreateNode(XmlNodeType.Element, "fieldname", null);
                            fieldName.InnerText = item;
                            translations.AppendChild(fieldName);

                            // The per-language entry is built by the shared routine so SQL and
                            // existing-node paths produce the same fieldtranslation shape.
                            CreateTranslationNode(xmlDoc, translatedValue, language, translations);
                        }
                    }
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Method used to create new nodes with translations.
        /// </summary>
        /// <param name="xmlDoc">
        /// Xml With old translations.
        /// </param>
        /// <param name="translatedValue">
        /// Translate value.
        /// </param>
        /// <param name="language">
        /// Language into which column name will be translated.
        /// </param>
        /// <param name="translationNode">
        /// Translation node which will get new nodes.
        /// </param>
        public static void CreateTranslationNode(XmlDocument xmlDoc, string translatedValue, string language, XmlNode translationNode)
        {
            // Appends without checking for an existing entry in the same language; callers only
            // reach here when none was found.
            XmlNode fldTrans = xmlDoc.CreateNode(XmlNodeType.Element, "fieldtranslation", null);
            translationNode.AppendChild(fldTrans);

            XmlNode languageNode = xmlDoc.CreateNode(XmlNodeType.Element, "language", null);
            languageNode.InnerText = language;
            fldTrans.AppendChild(languageNode);

            XmlNode newTransValue = xmlDoc.CreateNode(XmlNodeType.Element, "translationValue", null);
            newTransValue.InnerText = translatedValue;
            fldTrans.AppendChild(newTransValue);
        }
    }
}
